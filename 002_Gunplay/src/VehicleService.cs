/*
 * Boards characters onto a vehicle. In turret defense, every alive partner of the driver's camp
 * boards; in any other mode, only the driver does. The vehicle takes the driver's fire cooldown
 * button. Each boarding character has movement disabled and auto-reload cancelled before it is
 * added as a passenger.
 */
using UnityEngine;
using System.Collections.Generic;
using Gunplay.Game;
using Gunplay.Feature;


public class VehicleService
{
    public VehicleService()
    {
    }

    public static void MoveCharsToVehicle(CharacterInputController pDriver, VehicleController pVehicle)
    {
        List<CharacterInputController> charList = null;
        if (MatchData.Instance.GetStageGameMode() == Gunplay.Data.GameMode.TURRET_DEFENSE)
        {
            charList = TrueSyncHolder.Instance.GetAlivePartnersList(pDriver.Camp);
        }
        else
        {
            charList = new List<CharacterInputController>();
            charList.Add(pDriver);
        }

        pVehicle.SetFireCDButton(pDriver.WeaponController.FireCDButton);

        CharacterInputController character = null;
        for (int i = 0; i < charList.Count; ++i)
        {
            character = charList[i];
            character.DisableMovementBeforeGetInVehicle();
            character.WeaponController.CancelAutoReload();
            pVehicle.AddPassenger(character);
        }
    }
}
