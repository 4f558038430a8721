/*
 * Weapon categories in Gunplay.Data, valued 0 to 8 in declaration order. They are separate from
 * Gunplay.Game.WeaponType, whose members and values differ.
 */
using UnityEngine;

namespace Gunplay.Data
{
    /// <summary>
    /// 武器類型。
    /// </summary>
    public enum WeaponType
    {
        Handgun, // 手槍
        SMG, // 衝鋒槍
        Shotgun, // 散彈槍
        AssaultRifle, // 突擊步槍
        Vulcan, // 重機槍
        MachineGun, // 輕機槍
        GrenadeLauncher, // 榴彈發射器
        SniperRifle, // 狙擊槍
        RPG // 火箭筒
    }
}
