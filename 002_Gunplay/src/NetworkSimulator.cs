/*
 * Stands in for the network in local emulator mode. On first use it initializes a simulated
 * database and registers one emulator per request kind. Each request then goes to every registered
 * emulator that reports support for it, and the answer returns through that emulator's OnResponse,
 * which is reassigned to the caller's callback on every send.
 */
using CosmosDatabaseLibrary.Utility;
using EvtaRio.Library.DataTransmission;
using EvtaRio.Library;
using System;
using UnityEngine;

public class NetworkSimulator : MonoBehaviorSingleton<NetworkSimulator>
{
    private bool hasInitialized;

    /// <summary>
    /// Only TO_LOCAL_EMULATOR triggers startup, and only once per instance; other modes leave it
    /// uninitialized.
    /// </summary>
    public void InitIfNeeded(TransmissionMode pMode)
    {
        if (pMode == TransmissionMode.TO_LOCAL_EMULATOR && !hasInitialized)
        {
            StartUp();
            hasInitialized = true;
        }
    }

    private void StartUp()
    {
        // The simulated database is initialized before any emulator is created.
        Singleton<DatabaseSimulator>.Instance.DoInitialization();

        // Account
        MonoBehaviorSingleton<EmulatorManager>.Instance.CreateEmulator<RegisterEmulator>();
        MonoBehaviorSingleton<EmulatorManager>.Instance.CreateEmulator<LoginEmulator>();

        // Join camp
        MonoBehaviorSingleton<EmulatorManager>.Instance.CreateEmulator<JoinCampEmulator>();
        // Camp Activity
        MonoBehaviorSingleton<EmulatorManager>.Instance.CreateEmulator<ActivityStatusEmulator>();
        // World war
        MonoBehaviorSingleton<EmulatorManager>.Instance.CreateEmulator<WorldWarActivityStatusEmulator>();

        // Shop
        MonoBehaviorSingleton<EmulatorManager>.Instance.CreateEmulator<BuyGoodsEmulator>();

        // PVE
        MonoBehaviorSingleton<EmulatorManager>.Instance.CreateEmulator<StageCompletedEmulator>();
        // PVP
        MonoBehaviorSingleton<EmulatorManager>.Instance.CreateEmulator<ScoreEmulator>();

        // Task
        MonoBehaviorSingleton<EmulatorManager>.Instance.CreateEmulator<TaskStatusEmulator>();

        // Activity Record
        MonoBehaviorSingleton<EmulatorManager>.Instance.CreateEmulator<ActivityRecordEmulator>();

        // Formation
        MonoBehaviorSingleton<EmulatorManager>.Instance.CreateEmulator<FormationEmulator>();

        // Rank
        MonoBehaviorSingleton<EmulatorManager>.Instance.CreateEmulator<TopScoreEmulator>();

        // Character upgrade
        MonoBehaviorSingleton<EmulatorManager>.Instance.CreateEmulator<EquipUpgradeEmulator>();

        // Claim reward
        MonoBehaviorSingleton<EmulatorManager>.Instance.CreateEmulator<ClaimRewardEmulator>();

        // Mail
        MonoBehaviorSingleton<EmulatorManager>.Instance.CreateEmulator<ReceiveMailEmulator>();

        // Equip
        MonoBehaviorSingleton<EmulatorManager>.Instance.CreateEmulator<EquipEmulator>();

        // Accessory
        MonoBehaviorSingleton<EmulatorManager>.Instance.CreateEmulator<ManufactureAccessoryEmulator>();
        MonoBehaviorSingleton<EmulatorManager>.Instance.CreateEmulator<ReplaceAccessoryEmulator>();

    }

    public void SendRequest(object pRequest, Action<object> pResponseCallback)
    {
        bool tHandleSuccessfully = false;
        foreach (var tEmulator in MonoBehaviorSingleton<EmulatorManager>.Instance.GetEmulators())
        {

            if (tEmulator.IsSupport(pRequest))
            {
                // Reassigned on every send, so an emulator holds only the most recent caller's
                // callback.
                tEmulator.OnResponse = (pResponse) =>
                {
                    if (pResponseCallback != null) pResponseCallback(pResponse);
                };
                tEmulator.OnRequest(pRequest);
                // Every matching emulator gets the request, so more than one may answer.
                tHandleSuccessfully = true;
            }
        }

        // An unhandled request only logs a warning, and the callback is never called.
        if (!tHandleSuccessfully)
        {
            Debug.LogWarning(string.Format("No ServiceEmulator handle '{0}'", pRequest.GetType().Name));
        }
    }
}
