/*
 * Runs stage tutorials and auto-triggered tutorials through one shared TutorialUI. Each finished
 * tutorial is recorded in PlayerPrefs under "TutorialPass" plus its ID. Each Show method stores
 * the caller's callback and the tutorialID in static fields, shows the tutorial only when it is
 * unpassed and has steps, and otherwise calls its end handler at once. The end handlers mark the
 * ID as passed, hide the UI and invoke the stored callback a single time. While a stage tutorial
 * is showing, auto-trigger requests are answered immediately.
 */
using UnityEngine;
using System.Collections.Generic;
using Gunplay.Data;
using EvtaRio.Library;
using Gunplay.UI;
using Gunplay.Game;
using CynoFen;

public class TutorialService
{
    
    private static System.Action onStageTutorialEndCallback;
    private static System.Action onAutoTriggerEndCallback;
    private static bool isStageTutorialShowing;

    public static bool LoadTutorialPassState(string pTutorialID)
    {
		string key = "TutorialPass" + pTutorialID;
		bool passed = PlayerPrefsManager.GetKey<bool>(key);

		return passed;
    }

    public static void SaveTutorialPassState(string pTutorialID)
    {
		string key = "TutorialPass" + pTutorialID;
		PlayerPrefsManager.SetKey(key, true);
    }

    /// <summary>
    /// Shared by both flows, so each end handler saves whichever ID was set last.
    /// </summary>
    private static string tutorialID;

    public static void ShowStageTutorial(int pStageID, System.Action pOnStageTutorialEndCallback)
    {
        onStageTutorialEndCallback = pOnStageTutorialEndCallback;
        tutorialID = pStageID.ToString();
        // A passed tutorial is never loaded again, and an unpassed ID with no steps is treated as
        // finished and saved as passed.
        bool hasLoadState = LoadTutorialPassState(tutorialID);
        bool newTutorial = false;
        List<TutorialData> tutorialList = null;
        if (!hasLoadState)
        {
            tutorialList = StaticBase<string, TutorialData, TutorialDataManager>.Instance.GetStageTutorialList(pStageID);
            if (tutorialList.Count > 0)
            {
                newTutorial = true;
            }
        }

        if (newTutorial)
        {
            isStageTutorialShowing = true;
            UIManager.HideUI("Common/DialogUI");
            GameHUD gameHUD = UIManager.GetUI("GameHUD") as GameHUD;
            UIManager.ShowUI(gameHUD);

            TutorialUI tutorial = UIManager.GetUI("Common/TutorialUI") as TutorialUI;
            tutorial.OnTutorialEndCallback = OnStageTutorialEnd;
            // The tutorial UI receives its steps together with the GameHUD and the joystick
            // canvas.
            tutorial.SetData(tutorialList, gameHUD, GameObjectHolder.Instance.InputManager.joystickUICanvas);
            // Moving it to the last sibling makes it draw above its siblings.
            tutorial.transform.SetAsLastSibling();
            UIManager.ShowUI(tutorial);
        }
        else
        {
            // Ending at once still runs the joystick restore and the stored callback below.
            OnStageTutorialEnd();
        }
    }

    private static void OnStageTutorialEnd()
    {
        isStageTutorialShowing = false;
        SaveTutorialPassState(tutorialID);

        UIManager.HideUI("GameHUD");
        TutorialUI tutorial = UIManager.GetUI("Common/TutorialUI") as TutorialUI;
        tutorial.OnTutorialEndCallback = null;
        UIManager.HideUI(tutorial);

        // Puts the joystick canvas back into screen-space overlay at sorting order 0, with its
        // raycaster and joystick enabled.
        if (GameObjectHolder.Instance.InputManager.joystickUICanvas != null)
        {
            GameObjectHolder.Instance.InputManager.SetJoystickUICanvasActiveState(false);
            Canvas joystickUICanvasComponent = GameObjectHolder.Instance.InputManager.joystickUICanvas.GetComponent<Canvas>();
            joystickUICanvasComponent.renderMode = RenderMode.ScreenSpaceOverlay;
            joystickUICanvasComponent.sortingOrder = 0;
            UnityEngine.UI.GraphicRaycaster raycaster = joystickUICanvasComponent.GetComponent<UnityEngine.UI.GraphicRaycaster>();
            raycaster.enabled = true;
            UltimateJoystick joytick = GameObjectHolder.Instance.InputManager.joystickUICanvas.GetComponentInChildren<UltimateJoystick>(true);
            joytick.enabled = true;
        }

        // The callback runs once and is then cleared.
        if (onStageTutorialEndCallback != null)
        {
            onStageTutorialEndCallback();
            onStageTutorialEndCallback = null;
        }
    }

    public static void ShowAutoTriggerTutorial(string pAutoTriggerID, BaseUI pTargetUI, System.Action pOnAutoTriggerEndCallback)
    {
        // An auto-trigger request during a stage tutorial finishes at once, without showing
        // anything or saving a pass state.
        if (isStageTutorialShowing)
        {
            if (pOnAutoTriggerEndCallback != null)
            {
                pOnAutoTriggerEndCallback();
            }
            return;
        }
        onAutoTriggerEndCallback = pOnAutoTriggerEndCallback;
        tutorialID = pAutoTriggerID;
        bool hasLoadState = LoadTutorialPassState(tutorialID);
        bool newTutorial = false;
        List<TutorialData> tutorialList = null;
        if (!hasLoadState)
        {
            tutorialList = StaticBase<string, TutorialData, TutorialDataManager>.Instance.GetAutoTriggerTutorialList(pAutoTriggerID);
            if (tutorialList.Count > 0)
            {
                newTutorial = true;
            }
        }

        if (newTutorial)
        {
            TutorialUI tutorial = UIManager.GetUI("Common/TutorialUI") as TutorialUI;
            tutorial.OnTutorialEndCallback = OnAutoTriggerTutorialEnd;
            // This flow passes no joystick canvas.
            tutorial.SetData(tutorialList, pTargetUI, null);
            tutorial.transform.SetAsLastSibling();
            UIManager.ShowUI(tutorial);
        }
        else
        {
            OnAutoTriggerTutorialEnd();
        }
    }

    private static void OnAutoTriggerTutorialEnd()
    {
        SaveTutorialPassState(tutorialID);
        TutorialUI tutorial = UIManager.GetUI("Common/TutorialUI") as TutorialUI;
        tutorial.OnTutorialEndCallback = null;
        UIManager.HideUI(tutorial);

        if (onAutoTriggerEndCallback != null)
        {
            onAutoTriggerEndCallback();
            onAutoTriggerEndCallback = null;
        }
    }
}
