/*
 * Marks an escape exit. In ESCAPE mode, Awake spawns a helicopter prefab at the exit. Each frame,
 * Update calls OnCollision while any non-AI controller is within TriggerRange of the exit. Nothing
 * is checked until a listener assigns OnCollision, and the callback fires on every frame the
 * condition holds.
 */
using System;
using Gunplay.Data;
using Gunplay.Feature;
using Gunplay.Game;
using EvtaRio.Library;
using UnityEngine;

public class EscapeExit : MonoBehaviour
{
    public Action OnCollision;
    public GameObject Helicopter;

    public float TriggerRange = 5.7f;

    public void Awake()
    {
        GameMode mode = MatchData.Instance.GetStageGameMode();
        if (mode != GameMode.ESCAPE)
            return;
        GameObject helicopterRoot = new GameObject();
        helicopterRoot.transform.rotation = Quaternion.Euler(new Vector3(-90, 0, 0));
        helicopterRoot.transform.position = gameObject.transform.position;
        // The prefab is parented with worldPositionStays false, so it takes this root's -90° X
        // rotation, its 5×5×1 scale and the exit position.
        helicopterRoot.transform.localScale = new Vector3(5, 5, 1);
        helicopterRoot.name = "HelicopterRoot";

        Helicopter = Instantiate(Resources.Load("Prefab/GroundMark/HelicopterPerformance") as GameObject);
        Helicopter.transform.SetParent(helicopterRoot.transform, false);
    }

    private void Update()
    {
        if (OnCollision == null) return;
        
        bool hasAnyControllerTouchedExit = HasAnyControllerTouchedExit();
        if (hasAnyControllerTouchedExit)
        {
            OnCollision();
        }   
    }

    private bool HasAnyControllerTouchedExit()
    {
        bool result = false;
        foreach (var controller in TrueSyncHolder.Instance.Controllers.Values)
        {
            // Only player-driven controllers can trigger the exit. AI controllers are skipped.
            if (controller.IsAIController)
                continue;
                
            if (IsTouchedExit(controller))
            {
                result = true;
                break;
            }
        }
        return result;
    }

    private bool IsTouchedExit(CharacterInputController pCharacterController)
    {
        if (null == pCharacterController)
            return false;
        
        var point = pCharacterController.GetCurrentPosition().ToVector();
        // The range is passed squared, so 5.7 becomes 32.49.
        var result = gameObject.transform.position.IsClosest_Fast(point, TriggerRange * TriggerRange);
        return result;
    }
}
