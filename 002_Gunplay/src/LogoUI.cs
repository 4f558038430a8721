/*
 * Startup screen whose Awake sets frame pacing, puts the HTTP handler in local emulator mode, and
 * resets and then starts the dynamic data loader whose done flag the sign-in screen polls.
 */
using Gunplay.Data;
using EvtaRio.Library;
using EvtaRio.Library.DataTransmission;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LogoUI : MonoBehaviour
{
    void Awake()
    {
        QualitySettings.vSyncCount = 2;
        Application.targetFrameRate = 30;

        HTTPHandler.Instance.SetMode(TransmissionMode.TO_LOCAL_EMULATOR);

        DynamicDataLoader.IsLoadDone = false;
        DynamicDataLoader.Init();
    }

    private void DownloadLocalized()
    {
    }

    void Update()
    {

    }

    void NextScene()
    {
        SceneManager.LoadScene("Patch");
        GC.Collect();
    }
}
