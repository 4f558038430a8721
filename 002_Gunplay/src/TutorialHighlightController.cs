/*
 * When enabled with an autoTriggerID, checks whether that tutorial is unpassed and has steps. If
 * it does, the child animator jumps to the end of its current state. Two frames later,
 * TutorialService is asked to show the tutorial against this object's BaseUI.
 */
using UnityEngine;
using System.Collections;
using Gunplay.UI;
using EvtaRio.Library;
using Gunplay.Data;
using System.Collections.Generic;
using CynoFen;

[System.Serializable]
public class TutorialHighlightInfo
{
    public GameObject[] highlightTargetArray;
}

public class TutorialHighlight : MonoBehaviour
{
    public string autoTriggerID;
    public TutorialHighlightInfo[] highlightInfoArray;

    void OnEnable()
    {
        if (string.IsNullOrEmpty(autoTriggerID))
        {
            return;
        }

        Animator animator = GetComponentInChildren<Animator>();

        bool hasLoadState = TutorialService.LoadTutorialPassState(autoTriggerID);
        bool newTutorial = false;
        if (!hasLoadState)
        {
            List<TutorialData> tutorialList = StaticBase<string, TutorialData, TutorialDataManager>.Instance.GetAutoTriggerTutorialList(autoTriggerID);
            if (tutorialList.Count > 0)
            {
                newTutorial = true;
            }
        }
        if (animator != null && newTutorial)
        {
            // Normalized time 1 on layer 0 jumps to the end of the current state.
            animator.Play(animator.GetCurrentAnimatorStateInfo(0).fullPathHash, 0, 1f);
        }
        StartCoroutine(ShowAutoTriggerTutorial());
    }

    void OnDestroy()
    {
        if (string.IsNullOrEmpty(autoTriggerID))
        {
            return;
        }

        // Stops the pending delayed request if the object is destroyed before it runs.
        StopAllCoroutines();
    }

    private IEnumerator ShowAutoTriggerTutorial()
    {
        // The request waits until the end of the second frame after enabling.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        BaseUI baseUI = GetComponent<BaseUI>();
        TutorialService.ShowAutoTriggerTutorial(autoTriggerID, baseUI, null);
    }
}
