/*
 * Applies a skill's effects to the characters it reaches and drives the pooled particle spawners
 * that show cast, hit, loop and AOE-hit visuals. CheckAndApplyEffects finds the hit target's
 * anchor position and camp. For each effect it collects area targets through
 * UpdateAOEAffectPlayerList, or the single target that passes CheckIfTargetValid, and ApplyEffect
 * gives each target its own duplicate of the effect. The Perform* methods take a cached spawner
 * object from GameObjectHolder, set its owner, target and position, subscribe a LoadNext* handler
 * that places each child particle, and then call BeginSpawn. Loop spawners are tracked in
 * loopSpawnerDict together with the particles they spawn, so StopEffectLoops can later find and
 * stop them.
 */
using System;
using System.Collections.Generic;
using EvtaRio.Library;
using UnityEngine;
using UnityEngine.Assertions;
using CynoFen;
using TrueSync;
using Gunplay.Data;

namespace Gunplay.Game
{
    /// <summary>
    /// 處理角色技能施展。
    /// 包含一般技能(透過Skill ID)施展方式，技能效果(透過Effect ID)施展方式。
    /// </summary>
    public class SkillService
    {
        /// <summary>
        /// Root folder for spawner prefabs; the Create Spawner region joins it with each folder
        /// name, e.g. SPAWNER_HIT_PATH becomes "Prefab/ParticleSpawners/Hit Particle/".
        /// </summary>
        private const string PARTICLE_SPAWNERS_PATH = "Prefab/ParticleSpawners/";
        private const string SPAWNER_CAST_FOLDER_NAME = "Skill Particle";
        private const string SPAWNER_HIT_FOLDER_NAME = "Hit Particle";
        private const string SPAWNER_LOOP_FOLDER_NAME = "Loop Particle";   // 持續掛在身上最後才消失的特效(像康復領域效果)
        private const string SPAWNER_AOE_HIT_FOLDER_NAME = "AOE Hit Particle";
        private const string EFFECT_PREFAB_PATH = "Prefab/Effect/";
        private const string PREFAB_SPAWNED_FOLDER_NAME = "[Effect_FP]";
        private const string PREFAB_WALL_HIT_FOLDER_NAME = "[Effect_HP]";
        private const string PREFAB_AOE_FOLDER_NAME = "[Effect_AOE]";
        private const string PREFAB_LOOP_FOLDER_NAME = "[Effect_Loop]";

        //! 連續投丟多枚技能投射物時，須使用index來判定計算。
        public static int bombingCount = 0;

        #region Effect

        static int castEffectIndex = 0;

        static GameObject particleSpawnerRoot;

        static Action<ParticleSpawner, ParticleSetting> OnLoadNextCastEffectPrefab;
        static Action<ParticleSpawner, ParticleSetting> OnLoadNextHitEffectPrefab;
        static Action<ParticleSpawner, ParticleSetting> OnLoadNextLoopEffectPrefab;
        static Action<ParticleSpawner, ParticleSetting> OnLoadNextEffectAOEHitPrefab;
        static Action<ParticleSpawner, ParticleSetting> OnLoadNextSkillHitEffectPrefab;
        static Action<ParticleSpawner, ParticleSetting> OnLoadNextSkillAOEEffectPrefab;

        /// <summary>
        /// Shared across calls: each key is a spawner started by PerformEffectLoops, and its list
        /// collects every particle that LoadNextLoopEffect spawns for it. StopEffectLoops stops
        /// that list and removes the entry.
        /// </summary>
        static Dictionary<ParticleSpawner, List<GameObject>> loopSpawnerDict = new Dictionary<ParticleSpawner, List<GameObject>>();

        //! 對實體建立Duplicated之後不需要放再Game FSM的Data Struct(例如砲塔)
        public static List<DynamicEffectData> GetDynamicEffectDataList(SkillData pSkillData, CharacterUnit pOwnerUnit, byte pOwnerID)
        {
            // Builds one DynamicEffectData per effect ID, in the order of EffectIDs. Each one is
            // looked up in EffectDataManager and bound to the owner unit and owner ID. The
            // capacity is preset to the ID count, and an empty EffectIDs array yields an empty
            // list.
            List<DynamicEffectData> dynamicList = new List<DynamicEffectData>(pSkillData.EffectIDs.Length);

            for (int i = 0; i < pSkillData.EffectIDs.Length; i++)
            {
                EffectData ed = EffectDataManager.Instance.Find(pSkillData.EffectIDs[i]);
                DynamicEffectData ded = new DynamicEffectData(ed, pOwnerUnit, pOwnerID);
                dynamicList.Add(ded);
            }

            return dynamicList;
        }

        /// <summary>
        /// Anyone and None pass for every pair of camps, Enemy needs different camps, and Ally
        /// needs equal camps. Any other value returns false. Example: Enemy with fromCamp 1 and
        /// toCamp 2 gives true; with toCamp 1 it gives false.
        /// </summary>
        public static bool CheckIfTargetValid(byte fromCamp, byte toCamp, int targetType)
        {
            // Check if target is invalid or not
            bool isValidTarget = false;
            Target target = (Target)targetType; 
            if (target == Target.Anyone ||
                target == Target.None ||
                (target == Target.Enemy && fromCamp != toCamp) ||
                (target == Target.Ally && fromCamp == toCamp))
            {
                isValidTarget = true;
            }

            return isValidTarget;
        }

        /// <summary>
        /// 檢查技能對象，並將特效套用到技能所施展的對象上。
        /// </summary>
        /// <param name="ownerID">施法人</param>
        public static void CheckAndApplyEffects(byte ownerID, byte fromCamp, MonoBehaviour skillHitTarget, Vector3 hitTargetPos, SkillData skillData, List<DynamicEffectData> effectDataList)
        {
            // Holds the current effect; affectTargetList is reused for every effect and emptied
            // after each one.
            DynamicEffectData effectData;
            List<MonoBehaviour> affectTargetList = new List<MonoBehaviour>();
            Vector3 hitTargetPos2 = Vector3.zero;
            byte hitTargetCamp = 0;

            // Resolves the target's anchor position and camp once, before the effect loop. If the
            // target is neither a CharacterInputController nor an EscortTargetCharacter, the
            // position stays zero and the camp stays 0.
            if (skillHitTarget != null)
            {
                var hitTargetController = skillHitTarget as CharacterInputController;
                if (hitTargetController != null)
                {
                    // Prefers the chest bone so hit visuals sit at the body's core, and falls back
                    // to the root transform when there is no chest bone.
                    if (hitTargetController.ChestBone != null)
                    {
                        //Because hit point of particle should be on character's core position
                        hitTargetPos2 = hitTargetController.ChestBone.position;
                    }
                    else
                    {
                        hitTargetPos2 = hitTargetController.transform.position;
                    }
                    hitTargetCamp = hitTargetController.Camp;
                }

                // Escort targets report their position from the waist anchor and have their Camp
                // narrowed to a byte for the camp comparison.
                var hitETC = skillHitTarget as EscortTargetCharacter;
                if (hitETC != null)
                {
                    hitTargetPos2 = hitETC.GetWaistAnchor().position;
                    hitTargetCamp = (byte)hitETC.Camp;
                }
            }

            for (int i = 0; i < effectDataList.Count; i++)
            {
                effectData = effectDataList[i];

                // A positive EffectAOE selects the area path. The AOE visual centres on the
                // resolved anchor when there is a hit target, and otherwise on the passed
                // hitTargetPos. The target search below is given hitTargetPos.
                if (effectData.EffectData.EffectAOE > 0)
                {
                    Vector3 aoeCenterPos = hitTargetPos;
                    if (skillHitTarget != null)
                    {
                        aoeCenterPos = hitTargetPos2;
                    }

                    // play skill aoe effect
                    if (!string.IsNullOrEmpty(skillData.AOEEffect))
                    {
                        PlaySkillEffect(SkillEffectType.AOE, ownerID, skillData, aoeCenterPos);
                    }

                    UpdateAOEAffectPlayerList(ownerID, fromCamp, skillHitTarget, hitTargetPos, skillData, effectData, ref affectTargetList);
                }
                //瞄準對象非空
                else if (skillHitTarget != null && 
                         CheckIfTargetValid(fromCamp, hitTargetCamp, effectData.EffectData.EffectTarget))
                {
                    // Single-target path: the hit target is added only when it exists and its camp
                    // passes the effect's target rule. An unresolved target type keeps camp 0 for
                    // this check.
                    affectTargetList.Add(skillHitTarget);
                }

                // Applies this effect to the targets collected for it alone. Clearing the list
                // afterwards stops the next effect from inheriting these targets.
                ApplyEffect(effectData, affectTargetList);

                affectTargetList.Clear();
            }
        }

        /// <summary>
        /// Returns the largest EffectAOE among the skill's effects as a float, or 0 when there are
        /// no effects or none has a positive radius. Example: radii 3 and 5 give 5.
        /// </summary>
        public static float GetEffectMaxRange(SkillData skillData)
        {
            float maxRange = 0f;
            for (int i = 0; i < skillData.EffectIDs.Length; i++)
            {
                EffectData effectData = EffectDataManager.Instance.Find(skillData.EffectIDs[i]);
                if (effectData.EffectAOE > maxRange)
                {
                    maxRange = effectData.EffectAOE.AsFloat();
                }
            }

            return maxRange;
        }

        /// <summary>
        /// Same maximum as the SkillData overload, but read from effects that are already resolved,
        /// so no manager lookup is needed.
        /// </summary>
        public static float GetEffectMaxRange(List<DynamicEffectData> effectDataList)
        {
            float maxRange = 0f;
            for (int i = 0; i < effectDataList.Count; i++)
            {
                if (effectDataList[i].EffectData.EffectAOE > maxRange)
                {
                    maxRange = effectDataList[i].EffectData.EffectAOE.AsFloat();
                }
            }

            return maxRange;
        }

        /// <summary>
        /// Picks the candidate pool from the effect's target rule. Anyone and None use the living
        /// members of PlayerCamp, Ally uses the caster's own camp, and Enemy uses the caster's
        /// enemies. Each candidate in range that passes CheckIfTargetValid is appended to
        /// tempAffectTargetList.
        /// </summary>
        private static void UpdateAOEAffectPlayerList(byte ownerID, byte fromCamp, MonoBehaviour skillHitTarget, Vector3 applyPos, SkillData skillData, DynamicEffectData effectData, ref List<MonoBehaviour> tempAffectTargetList)
        {

            List<CharacterInputController> partners = null;
            if (effectData.EffectData.EffectTarget == (byte)Target.Anyone || effectData.EffectData.EffectTarget == (byte)Target.None)//Target.Anyone
            {
                partners = TrueSyncHolder.Instance.GetAlivePartnersList(GameplayCamp.PlayerCamp);
            }
            else if (effectData.EffectData.EffectTarget == (byte)Target.Ally)
            {
                partners = TrueSyncHolder.Instance.GetAlivePartnersList(fromCamp);
            }
            else if (effectData.EffectData.EffectTarget == (byte)Target.Enemy)
            {
                partners = TrueSyncHolder.Instance.GetAliveEnemysList(fromCamp);
            }
            
            CharacterInputController cibc;
            // The radius is squared for the distance test, e.g. an AOE of 4 becomes 16.
            float aoe = effectData.EffectData.EffectAOE.AsFloat();
            //evade using sqr distance for using Vector3.IsClosest_Fast
            aoe *= aoe;
            // The escort target (controller index 0 of EscortTarget) is considered only when a
            // BasedControllerManager exists, the caster is in EnemyCamp and the effect targets
            // Enemy or Anyone. It is added ahead of the partner candidates.
            if (GameObjectHolder.Instance.BasedControllerManager != null &&
                fromCamp == (byte)GameplayCamp.EnemyCamp &&
                (effectData.EffectData.EffectTarget == (byte)Target.Enemy ||
                effectData.EffectData.EffectTarget == (byte)Target.Anyone))
            {
                var cibc_basedController = GameObjectHolder.Instance.BasedControllerManager.GetController<EscortTarget>(0);
                if (cibc_basedController != null && 
                    applyPos.IsClosest_Fast(cibc_basedController.transform.position, aoe) && 
                    CheckIfTargetValid(fromCamp, cibc_basedController.Camp, effectData.EffectData.EffectTarget))
                {   
                    // play aoe hit effect
                    if (!string.IsNullOrEmpty(effectData.EffectData.AOEHitSpawner))
                    {
                        // Unlike the partner loop below, the escort target gets the AOE hit visual
                        // even when it is also the directly hit target.
                        PerformEffectAOEHits(ownerID, cibc_basedController, applyPos, effectData.EffectData.AOEHitSpawner, null);
                    }

                    tempAffectTargetList.Add(cibc_basedController);
                }
            }
            // Skips null, dead, inactive and invincible candidates before the distance test, so
            // none of them receives the effect or the AOE hit visual.
            for (int i = 0; i < partners.Count; i++)
            {
                cibc = partners[i];
                if (cibc == null || cibc.IsDead ||
                    !cibc.gameObject.activeSelf)
                {
                    continue;
                }

                if (cibc.Unit.HasEffectStatus(EffectStatus.Invincible))
                    continue;

                if (!applyPos.IsClosest_Fast(cibc.transform.position, aoe))
                {
                    continue;
                }

                if (CheckIfTargetValid(fromCamp, cibc.Camp, effectData.EffectData.EffectTarget))
                {
                    // play aoe hit effect
                    if (skillHitTarget != cibc && !string.IsNullOrEmpty(effectData.EffectData.AOEHitSpawner))
                    {
                        PerformEffectAOEHits(ownerID, cibc, applyPos, effectData.EffectData.AOEHitSpawner, null);
                    }

                    tempAffectTargetList.Add(cibc);
                }
            }
        }

        /// <summary>
        /// Gives each target its own Duplicate of the effect. Non-controller targets are searched
        /// for an EscortTargetCharacter component. Null entries and targets with neither component
        /// are skipped.
        /// </summary>
        private static void ApplyEffect(DynamicEffectData effectData, List<MonoBehaviour> affectTargetList)
        {

            // 開始施加技能效果
            for (int i=0; i< affectTargetList.Count; i++)
            {
                var target = affectTargetList[i];

                if (target != null)
                {
                    CharacterInputController cibc = target as CharacterInputController;
                    if (cibc != null)
                    {
                        // Apply to single but dup instance, since the effect duration used in its own controller.
                        cibc.ApplyEffect(effectData.Duplicate());
                    }
                    else
                    {
                        var cibs = target.GetComponent<EscortTargetCharacter>();
                        if (cibs != null)
                        {
                            cibs.ApplyEffect(effectData.Duplicate());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes the next cached wall-hit or AOE object for this skill from GameObjectHolder and
        /// moves it to pPos. Playback is left to the cached object itself.
        /// </summary>
        public static void PlaySkillEffect(SkillEffectType pSkillEffectType, byte pOwnerID, SkillData skillData, Vector3 pPos)
        {
            GameObject effectSpawned = null;
            switch (pSkillEffectType)
            {
                case SkillEffectType.WallHit:
                    effectSpawned = GameObjectHolder.Instance.GetNextSkillWallHitCacheObject(skillData);
                    break;
                case SkillEffectType.AOE:
                    effectSpawned = GameObjectHolder.Instance.GetNextSkillAOECacheObject(skillData);
                    break;
            }

            effectSpawned.transform.position = pPos;
        }

        /// <summary>
        /// Plays a cast-cache object as a single timed particle at pPos. A ParticleSystemExtension
        /// is added on first use, so later reuse of the same pooled object finds it already there.
        /// Its lifetime is then forced to lifeTime before playing.
        /// </summary>
        public static void PerformTriggerEffects(Vector3 pPos, float lifeTime, string pCastEffect, Action pEndCallback)
        {
            GameObject pfGameObj = GameObjectHolder.Instance.GetNextSkillCastCacheObject(pCastEffect);
            var ext = pfGameObj.GetComponent<ParticleSystemExtension>();
            if (null == ext)
            {
                ext = pfGameObj.AddComponent<ParticleSystemExtension>();
            }
            pfGameObj.transform.position = pPos;
            ext.SetForceLifeTime(lifeTime);
            ext.Play(false);
        }

        /// <summary>
        /// Begins spawn a cast effect.
        /// Spawn parameters are setup in ParticleSpawner prefab.
        /// </summary>
        /// <param name="pCastCharController">The caller who triggers particle spawn.</param>
        /// <param name="pCastEffect">The ParticleSpawner prefab name.</param>
        /// <param name="pEndCallback">The call back when effect ends.</param>
        public static void PerformCastEffects(CharacterInputController pCastCharController, string pCastEffect, Action pEndCallback)
        {
            // Owner ID and target object are set only when a caster is given. The handlers are
            // attached before BeginSpawn so they are in place when the spawner starts emitting.
            // LoadNextCastEffect then attaches each particle to the caster's model.
            var pfGameObj = GameObjectHolder.Instance.GetNextSkillCastCacheObject(pCastEffect);
            var ppscs = pfGameObj.GetComponent<ParticleSpawner>();
            // may happened when effect play try to spawn some deleted effect particle
            if (null != pCastCharController)
            {
                ppscs.SetOwnerID(pCastCharController.owner.Id);
                ppscs.SetTargetGameObject(pCastCharController.gameObject);
            }
            ppscs.OnParticleSpawnCallback += LoadNextCastEffect;
            ppscs.OnEndCallback += pEndCallback;
            ppscs.BeginSpawn();

            // play particle spawner voice
            if (null != pCastCharController)
            {
                // Sound needs a caster, because it plays through that character's
                // SkillAudioSource.
                PlayParticleSpawnerSound(pCastCharController.SkillAudioSource, ppscs);
            }
        }

        /// <summary>
        /// Plays the spawner's clip by name as a 3D sound on the given source; a spawner without a
        /// clip stays silent.
        /// </summary>
        private static void PlayParticleSpawnerSound(AudioSource audioSource, ParticleSpawner particleSpawner)
        {
            if (particleSpawner.audioClip != null)
            {
                AudioClip ac = particleSpawner.audioClip;
                EvtaRio.Library.AudioController.Instance.Play3DSound(audioSource, ac.name);
            }
        }

        /// <summary>
        /// Begins spawn a cast effect
        /// Spawn parameters are setup in ParticleSpawner prefab
        /// </summary>
        /// <param name="pos">Cast effect located position.</param>
        /// <param name="pCastEffect">The ParticleSpawner prefab name.</param>
        /// <param name="pEndCallback">The call back when effect ends.</param>
        public static void PerformCastEffects(TSVector pos, string pCastEffect, Action pEndCallback)
        {
            // Position-based overload: it sets a default position, which LoadNextCastEffect uses
            // for particles when the spawner has no target object.
            var pfGameObj = GameObjectHolder.Instance.GetNextSkillCastCacheObject(pCastEffect);
            var ppscs = pfGameObj.GetComponent<ParticleSpawner>();
            ppscs.SetDefaultTargetPos(pos.ToVector());
            ppscs.OnParticleSpawnCallback += LoadNextCastEffect;
            ppscs.OnEndCallback += pEndCallback;
            ppscs.BeginSpawn();
        }

        /// <summary>
        /// Begins spawn a cast effect.
        /// Cast effect is with the unit position.
        /// Trigger ParticleSpawner parameters are set up in ParticleSpawner prefab.
        /// Other parameters are able to further modified in invoker.
        /// </summary>
        /// <param name="pos">Cast effect located position.</param>
        /// <param name="pCastEffect">The ParticleSpawner prefab name.</param>
        /// <param name="pEndCallback">The call back when effect ends.</param>
        public static void PerformCastEffects(TSVector pos, string pCastEffect, float lifeTime, bool enableCollider, Action pEndCallback)
        {
            // The sphere collider, if the prefab has one, is switched on or off as asked.
            var pfGameObj = GameObjectHolder.Instance.GetNextSkillCastCacheObject(pCastEffect);
            var ppscs = pfGameObj.GetComponent<ParticleSpawner>();
            var sc = pfGameObj.GetComponent<SphereCollider>();
            if (null != sc)
            {
                sc.enabled = enableCollider;
            }
            // A zero lifeTime keeps the prefab's own timing. A non-zero value sets both
            // CastLifeTime and the spawner duration, and LoadNextCastEffect then forces each
            // spawned particle's lifetime to the same value. Bombing passes the skill's
            // CastEffectTime here.
            if (!MathUtil.FloatEqualZero(lifeTime))
            {
                ppscs.CastLifeTime = lifeTime;
                ppscs.SetDuration(lifeTime);
            }
            ppscs.SetDefaultTargetPos(pos.ToVector());
            ppscs.OnParticleSpawnCallback += LoadNextCastEffect;
            ppscs.OnEndCallback += pEndCallback;
            ppscs.BeginSpawn();
        }

        /// <summary>
        /// Perform the hit effect.
        /// </summary>
        /// <param name="pOwnerID">The caller who triggers the hit effect.</param>
        /// <param name="pTarget">The hit target.</param>
        /// <param name="pHitPos">Hit position.</param>
        /// <param name="pStaticSkillData">The setting of skill data.</param>
        /// <param name="pEndCallback">The call back after particle processing complete.</param>
        public static void PerformHitEffects(byte pOwnerID, MonoBehaviour pTarget, Vector3 pHitPos, SkillData pStaticSkillData, Action pEndCallback = null)
        {
            // The hit spawner runs only when the skill names one. The hit flash below is attempted
            // either way.
            if (!string.IsNullOrEmpty(pStaticSkillData.HitEffectSpawner))
            {
                var pfGameObj = GameObjectHolder.Instance.GetNextSkillHitCacheObject(pStaticSkillData.HitEffectSpawner);
                var ppscs = pfGameObj.GetComponent<ParticleSpawner>();
                // Play general hit particle
                ppscs.SetOwnerID(pOwnerID);
                ppscs.SetTargetGameObject(pTarget.gameObject);
                ppscs.SetDefaultTargetPos(pHitPos);
                ppscs.OnParticleSpawnCallback += LoadNextHitEffect;
                ppscs.OnEndCallback += pEndCallback;
                ppscs.BeginSpawn();

                // play particle spawner voice
                if(pTarget is CharacterInputController)
                {
                    PlayParticleSpawnerSound((pTarget as CharacterInputController).SkillAudioSource, ppscs);
                }                  
            }

            /// Effect hit flash
            Color c = Color.white;;
            // Parses the skill's HTML colour string (such as "#FF0000") into the flash colour.
            ColorUtility.TryParseHtmlString(pStaticSkillData.HitFlashColor, out c);
            // The flash goes to a character controller, or else to an escort target; other target
            // types get no flash.
            if (null != pTarget)
            {                
                var cic = pTarget as CharacterInputController;
                if (null != cic)
                {
                    cic.PlayHitFlash(c);
                }
                else
                {
                    var target_cic = pTarget as EscortTargetCharacter;
                    if (null != target_cic)
                    {
                        target_cic.PlayHitFlash(c);
                    }
                }
            }
        }

        /// <summary>
        /// Performs loop effect.
        /// The loop effect lasting forever until stop flag is true, while IsLoop parameter is set up in ParticleSpawner prefab.
        /// </summary>
        /// <param name="pOwnerID">Caller's ID.</param>
        /// <param name="pTargetController">Target's controller.</param>
        /// <param name="pHitEffect">Effectes on the character.</param>
        public static void PerformEffectLoops(byte pOwnerID, CharacterInputController pTargetController, string pHitEffect)
        {

            // The dictionary entry must exist before BeginSpawn, because LoadNextLoopEffect
            // indexes loopSpawnerDict[pSpawner] directly. Assigning a new list replaces any
            // earlier list for a reused spawner. IsLoop is forced on and no end callback is set,
            // so only StopEffectLoops ends it.
            var pfGameObj = GameObjectHolder.Instance.GetNextEffectLoopCacheObject(pHitEffect);
            var ppscs = pfGameObj.GetComponent<ParticleSpawner>();
            loopSpawnerDict[ppscs] = new List<GameObject>();
            ppscs.IsLoop = true;
            ppscs.SetOwnerID(pOwnerID);
            ppscs.SetTargetGameObject(pTargetController.gameObject);
            ppscs.OnParticleSpawnCallback += LoadNextLoopEffect;
            ppscs.BeginSpawn();
        }

        /// <summary>
        /// Performs the AOE hit effect.
        /// </summary>
        /// <param name="pOwnerID">The caller who triggers AOE hit effect.</param>
        /// <param name="pTarget">The target who is hitted by AOE.</param>
        /// <param name="pHitPos">Hit position.</param>
        /// <param name="pAOEHitEffect">The name of ParticleSpawner</param>
        /// <param name="pEndCallback">The call back after particle processing complete.</param>
        public static void PerformEffectAOEHits(byte pOwnerID, MonoBehaviour pTarget, Vector3 pHitPos, string pAOEHitEffect, Action pEndCallback = null)
        {
            // Same spawner setup as the hit effect, but it draws from the AOE-hit cache and places
            // particles through LoadNextAOEHitEffect.
            var pfGameObj = GameObjectHolder.Instance.GetNextEffectAOEHitCacheObject(pAOEHitEffect);
            var ppscs = pfGameObj.GetComponent<ParticleSpawner>();
            ppscs.SetOwnerID(pOwnerID);
            ppscs.SetTargetGameObject(pTarget.gameObject);
            ppscs.SetDefaultTargetPos(pHitPos);
            ppscs.OnParticleSpawnCallback += LoadNextAOEHitEffect;
            ppscs.OnEndCallback += pEndCallback;
            ppscs.BeginSpawn();
        }

        /// <summary>
        /// Finds the first tracked loop whose owner, target object and name match. "(Clone)" is
        /// stripped so that both Unity clone names and names set by CreatePrefabFromEffectTable
        /// compare equal to pHitEffect. When nothing matches, nothing happens.
        /// </summary>
        public static void StopEffectLoops(byte pOwnerID, CharacterInputController pTargetController, string pHitEffect)
        {
            ParticleSpawner spawnerToStop = null;
            List<GameObject> l = null;
            foreach (var pair in loopSpawnerDict)
            {
                spawnerToStop = pair.Key;
                if (spawnerToStop.OwnerID == pOwnerID &&
                    spawnerToStop.TargetGameObject == pTargetController.gameObject &&
                    spawnerToStop.name.Replace("(Clone)", string.Empty) == pHitEffect)
                {
                    l = pair.Value;
                    break;
                }
            }

            // Stops every particle the loop spawned, resets the spawner and drops its entry. The
            // removal happens after the foreach has ended, so the dictionary is not changed during
            // enumeration.
            if (l != null)
            {
                for (int j = 0; j < l.Count; ++j)
                {
                    var ext = l[j].GetComponent<ParticleSystemExtension>();
                    if (null != ext)
                    {
                        ext.Stop();
                    }
                }
                spawnerToStop.Reset();
                loopSpawnerDict.Remove(spawnerToStop);
            }
        }

        /// <summary>
        /// Spawner callback, run once per particle setting. It fetches the particle from the cast
        /// cache by prefab name and attaches it to the target character or escort. Without a target
        /// object it places the particle at the spawner's default position.
        /// </summary>
        static void LoadNextCastEffect(ParticleSpawner pSpawner, ParticleSetting pParticleSetting)
        {
            var pGameObj = GameObjectHolder.Instance.GetNextSkillCastCacheObject(pParticleSetting.Prefab.name);
            if (null != pSpawner.TargetGameObject)
            {
                if (pSpawner.TargetGameObject.GetComponent<CharacterInputController>() != null)
                {
                    AttachParticleToModelPos(pSpawner.TargetGameObject.GetComponent<CharacterInputController>(),
                                      pParticleSetting,
                                  pGameObj);
                }
                else
                {
                    var target_cic = pSpawner.TargetGameObject.GetComponent<EscortTargetCharacter>();
                    if (target_cic != null)
                    {
                        AttachParticleToModelPos(target_cic,
                                      pParticleSetting,
                                  pGameObj);
                    }

                }
            }
            else
            {
                pGameObj.transform.position = pSpawner.DefaultPos;
            }

            // A non-zero CastLifeTime, set by the timed PerformCastEffects overload, overrides
            // each particle's lifetime and replays it, provided the particle has a
            // ParticleSystemExtension.
            if (!MathUtil.FloatEqualZero(pSpawner.CastLifeTime))
            {
                var ext = pGameObj.GetComponent<ParticleSystemExtension>();
                if (null != ext)
                {
                    ext.SetForceLifeTime(pSpawner.CastLifeTime);
                    ext.Play(false);
                }
            }
        }

        /// <summary>
        /// Hit-cache version of the same placement as LoadNextCastEffect, without the lifetime
        /// override.
        /// </summary>
        static void LoadNextHitEffect(ParticleSpawner pSpawner, ParticleSetting pParticleSetting)
        {
            var pGameObj = GameObjectHolder.Instance.GetNextSkillHitCacheObject(pParticleSetting.Prefab.name);
            if (null != pSpawner.TargetGameObject)
            {
                if (pSpawner.TargetGameObject.GetComponent<CharacterInputController>() != null)
                {
                    AttachParticleToModelPos(pSpawner.TargetGameObject.GetComponent<CharacterInputController>(),
                                     pParticleSetting,
                                  pGameObj);
                }
                else
                {
                    var target_cic = pSpawner.TargetGameObject.GetComponent<EscortTargetCharacter>();
                    if (target_cic != null)
                    {
                        AttachParticleToModelPos(target_cic,
                                      pParticleSetting,
                                  pGameObj);
                    }

                }
            }
            else
            {
                pGameObj.transform.position = pSpawner.DefaultPos;
            }
        }

        /// <summary>
        /// Each particle is recorded under its spawner before placement, so StopEffectLoops can
        /// stop it later. With no target object, the particle is not moved.
        /// </summary>
        static void LoadNextLoopEffect(ParticleSpawner pSpawner, ParticleSetting pParticleSetting)
        {
            var pGameObj = GameObjectHolder.Instance.GetNextEffectLoopCacheObject(pParticleSetting.Prefab.name);
            loopSpawnerDict[pSpawner].Add(pGameObj);
            if (null != pSpawner.TargetGameObject)
            {
                if (pSpawner.TargetGameObject.GetComponent<CharacterInputController>() != null)
                {
                    AttachParticleToModelPos(pSpawner.TargetGameObject.GetComponent<CharacterInputController>(),
                                     pParticleSetting,
                                  pGameObj);
                } else
                {
                    var target_cic = pSpawner.TargetGameObject.GetComponent<EscortTargetCharacter>();
                    if (target_cic != null)
                    {
                        AttachParticleToModelPos(target_cic,
                                      pParticleSetting,
                                  pGameObj);
                    }

                }
            }
        }

        /// <summary>
        /// AOE-hit-cache version of the same placement, falling back to the spawner's default
        /// position.
        /// </summary>
        static void LoadNextAOEHitEffect(ParticleSpawner pSpawner, ParticleSetting pParticleSetting)
        {
            var pGameObj = GameObjectHolder.Instance.GetNextEffectAOEHitCacheObject(pParticleSetting.Prefab.name);
            if (null != pSpawner.TargetGameObject)
            {
                if(pSpawner.TargetGameObject.GetComponent<CharacterInputController>() != null)
                {
                    AttachParticleToModelPos(pSpawner.TargetGameObject.GetComponent<CharacterInputController>(),
                                      pParticleSetting,
                                  pGameObj);
                }
                else
                {
                    var target_cic = pSpawner.TargetGameObject.GetComponent<EscortTargetCharacter>();
                    if (target_cic != null)
                    {
                        AttachParticleToModelPos(target_cic,
                                      pParticleSetting,
                                  pGameObj);
                    }
                        
                }
            }
            else
            {
                pGameObj.transform.position = pSpawner.DefaultPos;
            }
        }

        /// <summary>
        /// A skillID of -1 passes null skill data. The projectile is initialised with zero start
        /// and target positions and then shows its passive range at pos.
        /// </summary>
        public static void PassiveRangeOnTheGround(int skillID, TSVector pos)
        {
            var skillData = skillID != -1 ? SkillDataManager.Instance.Find(skillID) : null;
            var projectileController = GameObjectHolder.Instance.GetNextSkillProjectileCacheObject(skillData);
            projectileController.InitAttributes(skillData, TSVector.zero, TSVector.zero);
            projectileController.PassiveRangeOnTheGround(pos);
        }

        /// <summary>
        /// Drops a projectile from 40 units above pos onto pos, e.g. pos (10, 0, 5) starts at (10,
        /// 40, 5). With a cast spawner, the aiming effect plays first with its collider off for
        /// CastEffectTime. The projectile launches only from that effect's end callback.
        /// </summary>
        public static void Bombing(int skillID, TSVector pos)
        {
            var skillData = skillID != -1 ? SkillDataManager.Instance.Find(skillID) : null;

            if (!string.IsNullOrEmpty(skillData.CastEffectSpawner))
            {
                //播放瞄準特效，然後才投射手榴彈，並且追擊對象位置
                SkillService.PerformCastEffects(pos, skillData.CastEffectSpawner, skillData.CastEffectTime.AsFloat(), false, () =>
                {
                    var projectileController = GameObjectHolder.Instance.GetNextSkillProjectileCacheObject(skillData);
                    var startProjectileY = pos;
                    startProjectileY.y += 40;
                    projectileController.InitAttributes(skillData, startProjectileY, pos);
                    projectileController.StartBombing(startProjectileY);
                });
            }
            else
            {
                var projectileController = GameObjectHolder.Instance.GetNextSkillProjectileCacheObject(skillData);
                var startProjectileY = pos;
                startProjectileY.y += 40;
                projectileController.InitAttributes(skillData, startProjectileY, pos);
                projectileController.StartBombing(startProjectileY);
            }
        }

        /// <summary>
        /// Parents the particle to the anchor chosen by the setting's Root: the character root, the
        /// weapon reference for Muzzle, the chest bone or the head bone. Zeroing the local position
        /// and rotation afterwards snaps it onto that anchor. Other Root values leave the parent as
        /// it was, but the particle is still zeroed.
        /// </summary>
        static void AttachParticleToModelPos(CharacterInputController pCastCharController,
                                             ParticleSetting pParticleSetting,
                                             GameObject pParticleGobj)
        {
            if (null != pCastCharController)
            {
                switch (pParticleSetting.Root)
                {
                    case ModelPos.Root:
                        pParticleGobj.transform.SetParent(pCastCharController.transform);
                        break;
                    case ModelPos.Muzzle:
                        pParticleGobj.transform.SetParent(pCastCharController.WeaponController.WeaponReference.transform);
                        break;
                    case ModelPos.Chest:
                        pParticleGobj.transform.SetParent(pCastCharController.ChestBone);
                        break;
                    case ModelPos.Head:
                        pParticleGobj.transform.SetParent(pCastCharController.HeadBone);
                        break;
                }

            }
            else
            {
                pParticleGobj.transform.SetParent(GameObjectHolder.Instance.EffectCacheRoot.transform);
            }

            pParticleGobj.transform.localPosition = Vector3.zero;
            pParticleGobj.transform.localRotation = Quaternion.identity;
        }

        /// <summary>
        /// Escort version: Chest maps to the waist anchor and Head to the head anchor. There is no
        /// Muzzle case, so Muzzle leaves the parent unchanged.
        /// </summary>
        static void AttachParticleToModelPos(EscortTargetCharacter pCastCharController,
                                             ParticleSetting pParticleSetting,
                                             GameObject pParticleGobj)
        {
            if (null != pCastCharController)
            {
                switch (pParticleSetting.Root)
                {
                    case ModelPos.Root:
                        pParticleGobj.transform.SetParent(pCastCharController.transform);
                        break;
                    case ModelPos.Chest:
                        pParticleGobj.transform.SetParent(pCastCharController.GetWaistAnchor());
                        break;
                    case ModelPos.Head:
                        pParticleGobj.transform.SetParent(pCastCharController.GetHeadAnchor());
                        break;
                }

            }
            else
            {
                pParticleGobj.transform.SetParent(GameObjectHolder.Instance.EffectCacheRoot.transform);
            }

            pParticleGobj.transform.localPosition = Vector3.zero;
            pParticleGobj.transform.localRotation = Quaternion.identity;
        }

        #endregion

        #region Create Spawner

        /// <summary>
        /// Full spawner folders built at compile time from the root path and folder names.
        /// </summary>
        const string SPAWNER_CAST_PATH = PARTICLE_SPAWNERS_PATH + SPAWNER_CAST_FOLDER_NAME + "/";
        const string SPAWNER_HIT_PATH = PARTICLE_SPAWNERS_PATH + SPAWNER_HIT_FOLDER_NAME + "/";
        const string SPAWNER_LOOP_PATH = PARTICLE_SPAWNERS_PATH + SPAWNER_LOOP_FOLDER_NAME + "/";
        const string SPAWNER_AOE_HIT_PATH = PARTICLE_SPAWNERS_PATH + SPAWNER_AOE_HIT_FOLDER_NAME + "/";

        /// <summary>
        /// Create a ParticleSpawner game object from the effect table.
        /// </summary>
        /// <returns>The particle spawner.</returns>
        /// <param name="pName">The effect name.</param>
        public static ParticleSpawner CreateParticleSpawner(string pName)
        {
            // Returns the ParticleSpawner component of the object that CreatePrefabFromEffectTable
            // builds.
            var go = CreatePrefabFromEffectTable(pName);
            return go.GetComponent<ParticleSpawner>();
        }

        public static GameObject CreateEffectPrefab(string pName)
        {
            return CreatePrefabFromEffectTable(pName);
        }

        static GameObject CreatePrefabFromEffectTable(string pName)
        {
            // Resolves the resource path through the effect table, loads it, and logs a warning
            // with the path on failure. The prefab is instantiated through
            // TrueSyncHolder.SyncedInstantiate. Renaming the instance to pName keeps its name
            // equal to the effect name that StopEffectLoops compares against.
            var path = GameObjectHolder.EffectTable.GetEffectPath(pName);
            var prefab = GameObjectSpawner.SpawnPrefabFromResource(path);
            if (null == prefab)
            {
                Debug.LogWarning(string.Format("Fail to load {0}", path));
            }
            var test = TrueSyncHolder.Instance.SyncedInstantiate(prefab);
            test.name = pName;
            prefab = null;
            return test;
        }

        #endregion
    }
}
