/*
 * Drops a bombing skill on a timer once the battle has started. Every DropSpacingTime seconds,
 * Update picks a target point and passes it with SkillID to SkillService.Bombing. The point
 * follows the local player, or the first living partner once the player is dead, and can be pushed
 * 20 units ahead with random scatter. Otherwise it is scattered around this object.
 */
using System;
using Gunplay.Character;
using Gunplay.Data;
using Gunplay.Game;
using TrueSync;
using UnityEngine;
using Random = UnityEngine.Random;

public class Bombing : MonoBehaviour
{
    public int SkillID;
    public bool FollowController = true;
    public float DropSpacingTime = 1;
    public bool ControllerFront = true;

    /// <summary>
    /// Countdown to the next drop. It starts at 0, so the first drop happens on the first frame
    /// after battle start.
    /// </summary>
    private float time;
    private bool hasCache;
    
    private void CreateCache()
    {
        // hasCache is set only when this call initializes the caches, so while the pool already
        // exists the lookup runs again every frame.
        if(hasCache)
            return;

        var skillData = CynoFen.StaticBase<int, SkillData, SkillDataManager>.Instance.Find(SkillID);
		if (!GameObjectHolder.Instance.ObjectPool.HasPools(skillData.SpawnedEffect))
        {
            GameObjectHolder.Instance.InitializeSkillRelatedCaches(skillData);
            hasCache = true;
        }
    }

    private void Update()
    {
        if (!IdleState.IsStartBattle)
            return;
        
        CreateCache();
        
        time -= Time.deltaTime;
        if (time > 0)
            return;
        time = DropSpacingTime;

        var pos = TSVector.zero;
        Random.seed = DateTime.Now.Millisecond;
        
        if (FollowController)
        {
            var controller = CharacterInputController.GetLocalController();
            if (!controller.IsDead)
                pos = controller.GetCurrentPosition();
            else
            {
                var list = TrueSyncHolder.Instance.GetAlivePartnersList(GameplayCamp.PlayerCamp);
                foreach (var c in list)
                {
                    if (c.IsDead) continue;
                    pos = c.GetCurrentPosition();
                    break;
                }
            }
            if (ControllerFront)
            {
                var front = controller.gameObject.transform.forward.normalized;
                const float dropRange = 20;
                pos += new TSVector(front.x * dropRange, 0, front.z * dropRange);
                // The integer Range(1, 10) gives 1 to 9, so the drop lands within 9 units of the
                // point 20 units ahead. The other branch uses 5 to 19.
                var circlePos = Random.insideUnitCircle * Random.Range(1, 10);
                pos += new TSVector(circlePos.x, 0, circlePos.y);
            }              
        }
        else
        {
            pos = new TSVector(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z);
            var circlePos = Random.insideUnitCircle * Random.Range(5, 20);
            pos += new TSVector(circlePos.x, 0, circlePos.y);
        }
        SkillService.Bombing(SkillID, pos);
    }
}
