/*
 * Base for AI decision nodes that inspect the game and steer their AIController through its
 * decision graph. A subclass implements UpdateFlow and reports a yes or no through NextNode, which
 * moves the controller to its true or false branch. To decide, it reads protected properties that
 * find the nearest ally, enemy, attacker, banner, leader base or escort target relative to the
 * controlled character. Those lookups pass through the GetNearestTrueSync overloads; the filtered
 * ones skip self, inactive, dead and predicate-rejected characters. Ally and enemy results are
 * held in TempTarget caches that are recomputed on timeout or when empty.
 */
using System.Collections.Generic;
using Gunplay.Data;
using Gunplay.Feature;
using Gunplay.Game;
using UnityEngine;

namespace Gunplay.AI {

    /// <summary>
    /// AI判断条件节点基类
    /// </summary>
	public abstract class AIFlowBase : AIStaticData {
        
        /// <summary>
        /// 所属AI控制器
        /// </summary>
        protected AIController controller;

        /// <summary>
        /// 我方视角
        /// </summary>
        private const byte PLAYER_1P = (byte)1;

        public AIFlowBase(AIController controller) {
            this.controller = controller;
        }

        #region 缓存对象
        // 安全相关帖
        
        /// <summary>
        /// 附近正在攻击我的敌人
        /// </summary>
        protected CharacterInputController NearestEnemyWhoAttackingMe {
            get {
                // The attacker comes from the character's GetAttackingMe. The cast yields null
                // when that object is not a CharacterInputController.
                return controller.Character.GetAttackingMe() as CharacterInputController;
            }
        }

        /// <summary>
        /// 附近正在攻击玩家的敌人
        /// </summary>
        protected CharacterInputController NearestEnemyWhoAttackingPlayer {
            get {
                // Same lookup, applied to the player chosen by SameGroupPlayerController instead
                // of this AI's own character.
                return SameGroupPlayerController.GetAttackingMe() as CharacterInputController;
            }
        }

        // 同组同伴
        /// <summary>
        /// 最近的同伴
        /// </summary>
        protected CharacterInputController NearestAllyController {
            get {
                // The cached ally is recomputed from living partners when the holder reports a
                // timeout. If the cache is still null, every partner in the camp's dictionary is
                // searched instead, using the dictionary-values overload and its state filter.
                if (CurrentFocusAlly.HasTimeout(false)) {
                    var list = TrueSyncHolder.Instance.GetAlivePartnersList(controller.Character.camp);
                    CurrentFocusAlly.CurrentController = GetNearestTrueSync(list);
                }

                if(CurrentFocusAlly.CurrentController == null) { 
                     var RawDict = TrueSyncHolder.Instance.GetPartnersDict(controller.Character.camp);
                    CurrentFocusAlly.CurrentController = GetNearestTrueSync(RawDict.Values);
                }

                return CurrentFocusAlly.CurrentController;
            }
        }

        // 敌方目标
        /// <summary>
        /// 最近的敌人
        /// </summary>
        protected CharacterInputController NearestEnemyController {
            get {
                // Only living enemies without the Invisible effect qualify. The predicate's cast
                // cannot produce null, because CheckCharacterState calls match only for objects
                // whose exact type is CharacterInputController.
                if (CurrentFocusEnemy.HasTimeout(true)) {
                    var list = TrueSyncHolder.Instance.GetAliveEnemysList(controller.Character.camp);
                    CurrentFocusEnemy.CurrentController = GetNearestTrueSync(list, d => {
                        return !(d as CharacterInputController).Unit.HasEffectStatus(EffectStatus.Invisible);
                    });
                }
                // Fallback when no visible living enemy qualifies. GetAnyNearestTrueSync applies
                // no filter, so the result may be dead, inactive or invisible, and it is null only
                // when the enemy dictionary is empty.
                if(CurrentFocusEnemy.CurrentController == null) {
                    var dictEnemy = TrueSyncHolder.Instance.GetEnemysDict(controller.Character.camp);
                    CurrentFocusEnemy.CurrentController = GetAnyNearestTrueSync(dictEnemy.Values);
                }

                return CurrentFocusEnemy.CurrentController;
            }
        }

        static bool check = true;

        /// <summary>
        /// These caches are per instance, so each flow node keeps its own focus. The ally and enemy
        /// holders are built with different arguments.
        /// </summary>
        private TempTarget CurrentFocusAlly = new TempTarget(0.3f, 1);
        private TempTarget CurrentFocusEnemy = new TempTarget(0.1f, 1);


        //
        // 基地对象获取
        // 

        /// <summary>
        /// 获取最近的基地
        /// </summary>
        protected BasedController NearestBasedController {
            get {
                return GetNearestTrueSync(BasedControllerManager.Instance.Controllers);
            }
        }

        /// <summary>
        /// 获取最近的已获取状态的基地
        /// </summary>
        protected BasedController NearestAllyBannerController {
            get {
                // Banners allied to this camp are kept only while HasHoldOnBanner is false. The
                // three banner properties below use the same pattern with a different camp test.
                var list = BasedControllerManager.Instance.Controllers.FindAll(d => d is BannerController && (d as BannerController).IsAllyBanner(controller.Character.Camp));
                List<BannerController> list2 = new List<BannerController>();
                foreach (var item in list) {
                    var ctrl = item as BannerController;
                    if (ctrl != null && !ctrl.HasHoldOnBanner()) {
                        list2.Add(item as BannerController);
                    }
                }
                // list2 is a List, so this call binds to the overload without a predicate, and no
                // character-state filter is applied.
                return GetNearestTrueSync(list2);
            }
        }

        /// <summary>
        /// 获取最近的已被敌方获取状态的基地
        /// </summary>
        protected BasedController NearestEnemyBannerController {
            get {
                var list = BasedControllerManager.Instance.Controllers.FindAll(d => d is BannerController && (d as BannerController).IsEmemyBanner(controller.Character.Camp));
                List<BannerController> list2 = new List<BannerController>();
                foreach (var item in list) {
                    var ctrl = item as BannerController;
                    if (ctrl != null && !ctrl.HasHoldOnBanner()) {
                        list2.Add(item as BannerController);
                    }
                }
                return GetNearestTrueSync(list2);
            }
        }

        /// <summary>
        /// 获取最近的需要占领的基地
        /// </summary>
        protected BasedController NearestUninhabitedBannerController {
            get {
                // Uses the same IsCanInteractive filter as NearestCanOccupiedBannerController, so
                // both properties resolve to the same banner.
                var list = BasedControllerManager.Instance.Controllers.FindAll(d => d is BannerController && (d as BannerController).IsCanInteractive(controller.Character.Camp));
                List<BannerController> list2 = new List<BannerController>();
                foreach (var item in list) {
                    var ctrl = item as BannerController;
                    if (ctrl != null && !ctrl.HasHoldOnBanner()) {
                        list2.Add(item as BannerController);
                    }
                }
                return GetNearestTrueSync(list2);
            }
        }

        /// <summary>
        /// 获取可以占领的最进基地
        /// </summary>
        protected BasedController NearestCanOccupiedBannerController {
            get {
                var list = BasedControllerManager.Instance.Controllers.FindAll(d => d is BannerController && (d as BannerController).IsCanInteractive(controller.Character.Camp));
                List<BannerController> list2 = new List<BannerController>();
                foreach (var item in list) {
                    var ctrl = item as BannerController;
                    if (ctrl != null && !ctrl.HasHoldOnBanner()) {
                        list2.Add(ctrl);
                    }
                }
                return GetNearestTrueSync(list2);
            }
        }

        /// <summary>
        /// 获取基地中心
        /// </summary>
        protected BasedController NearestLeaderController {
            get {
                // Only bases of this character's own camp that are LeaderController instances
                // count. The result is null when there are none.
                var list = BasedControllerManager.Instance.Controllers.FindAll(d => d.Camp == controller.Character.Camp);
                List<LeaderController> list2 = new List<LeaderController>();
                foreach (var item in list) {
                    var ctrl = item as LeaderController;
                    if(ctrl != null) {
                        list2.Add(ctrl);
                    }
                }
                return GetNearestTrueSync(list2);
            }
        }


        //
        // 护送目标
        //

        /// <summary>
        /// 护送目标对象
        /// </summary>
        protected EscortTarget EscortTarget {
            get {
                return TrueSyncHolder.Instance.GetEscortTarget();
            }
        }
        #endregion

        #region 缓存方法
        // 同伴方法
        /// <summary>
        /// 当前玩家，可能没有移动
        /// </summary>
        protected CharacterInputController SameGroupPlayerController {
            get {
                // In a three-player match the player with ID 1 is always the reference. Otherwise
                // the player grouped with this character's ID is used.
                if (MatchData.Instance.AreThreePlayers) {
                    return TrueSyncHolder.Instance.GetPlayer(PLAYER_1P);
                } else {
                    return TrueSyncHolder.Instance.GetSameGroupPlayer(controller.Character.ID);
                }
            }
        }
        #endregion

        #region AI决策影响方法
        public abstract void UpdateFlow(int eventID);
        #endregion

        #region AI状态影响方法
        /// <summary>
        /// 指向下一个节点
        /// </summary>
        /// <param name="result"></param>
        protected void NextNode(bool result) {
            // Routes the node's outcome: true follows the controller's true branch and false
            // follows its false branch.
            if (result) {
                controller.NextTrueNode();
            } else {
                controller.NextFalseNode();
            }
        }
        #endregion

        #region AI帮助方法
        /// <summary>
        /// 指向最近的一个单位
        /// </summary>
        /// <param name="dictTrueSyncs"></param>
        /// <returns></returns>
        protected T GetNearestTrueSync<T>(Dictionary<byte, T> dictTrueSyncs, System.Predicate<TrueSyncBaseBehaviour> match = null) where T : TrueSyncBaseBehaviour {
            T nearestTrueSync = null;

            // Starting at infinity lets the first accepted item become the nearest. IsClosest_Fast
            // receives the running best distance by ref and reports whether this item beats it.
            // Empty or fully filtered input returns null.
            float Distance = Mathf.Infinity;
            foreach (var item in dictTrueSyncs.Values) {

                // CheckCharacterState returns true for items that must be skipped.
                if (CheckCharacterState(item, match)) continue;

                if(controller.Character.transform.position.IsClosest_Fast(item.transform.position, ref Distance)) {
                    nearestTrueSync = item;
                }
            }

            return nearestTrueSync;
        }

        /// <summary>
        /// 指向最近的一个单位
        /// </summary>
        /// <param name="dictTrueSyncs"></param>
        /// <returns></returns>
        protected T GetNearestTrueSync<T>(Dictionary<byte, T>.ValueCollection dictTrueSyncs, System.Predicate<TrueSyncBaseBehaviour> match = null) where T : TrueSyncBaseBehaviour {
            T nearestTrueSync = null;

            float Distance = Mathf.Infinity;
            foreach (var item in dictTrueSyncs) {
                if (CheckCharacterState(item, match)) continue;

                if (controller.Character.transform.position.IsClosest_Fast(item.transform.position, ref Distance)) {
                    nearestTrueSync = item;
                }
            }

            return nearestTrueSync;
        }

        /// <summary>
        /// 指向任意一个距离最近的对象
        /// </summary>
        /// <param name="dictTrueSyncs"></param>
        /// <returns></returns>
        protected T GetAnyNearestTrueSync<T>(Dictionary<byte, T>.ValueCollection dictTrueSyncs) where T : TrueSyncBaseBehaviour {
            // No filtering at all: each item, including this character and any dead or inactive
            // ones, competes on distance alone.
            T nearestTrueSync = null;

            float Distance = Mathf.Infinity;
            foreach (var item in dictTrueSyncs) {
                if (controller.Character.transform.position.IsClosest_Fast(item.transform.position, ref Distance)) {
                    nearestTrueSync = item;
                }
            }

            return nearestTrueSync;
        }

        /// <summary>
        /// 指向最近的一个单位
        /// </summary>
        /// <param name="listTrueSyncs"></param>
        /// <returns></returns>
        protected T GetNearestTrueSync<T>(List<T> listTrueSyncs, System.Predicate<TrueSyncBaseBehaviour> match = null) where T : TrueSyncBaseBehaviour {
            T nearestTrueSync = null;

            float Distance = Mathf.Infinity;
            for (int index = 0; index < listTrueSyncs.Count; index++) {
                T item = listTrueSyncs[index];

                if (CheckCharacterState(item, match)) continue;
                    
                if (controller.Character.transform.position.IsClosest_Fast(item.transform.position, ref Distance)) {
                    nearestTrueSync = item;
                }
            }

            return nearestTrueSync;
        }

        /// <summary>
        /// 指向最近的一个单位
        /// </summary>
        /// <param name="listTrueSyncs"></param>
        /// <returns></returns>
        protected T GetNearestTrueSync<T>(List<T> listTrueSyncs) where T : TrueSyncBaseBehaviour {
            T nearestTrueSync = null;

            float Distance = Mathf.Infinity;
            foreach (var item in listTrueSyncs) {
                if (controller.Character.transform.position.IsClosest_Fast(item.transform.position, ref Distance)) {
                    nearestTrueSync = item;
                }
            }

            return nearestTrueSync;
        }

        // 起一个统一角色对象筛选条件
        private bool CheckCharacterState(TrueSyncBaseBehaviour trueSyncObject, System.Predicate<TrueSyncBaseBehaviour> match) {
 
            // 过滤不是角色的对象
            if (typeof(CharacterInputController) != trueSyncObject.GetType()) {
                return false;
            }

            // Reaching here means the runtime type matched exactly. Any other type, even a
            // subclass, returned false above, so it is never skipped and never passed to match.
            CharacterInputController tryGetTarget = trueSyncObject as CharacterInputController;

            // 不检测自身和没被激活的对象
            if (tryGetTarget == controller.Character || !tryGetTarget.gameObject.activeSelf) {
                // Skipping self keeps the nearest-ally search from returning this AI's own
                // character.
                return true;
            }
            // 剔除死亡状态的对象
            if (tryGetTarget.IsDead) {
                return true;
            }

            // A predicate that rejects the target causes it to be skipped. A null predicate
            // accepts everything that passed the checks above.
            if (match != null) {
                if (!match(tryGetTarget)) {
                    return true;
                }
            }

            // Returning false keeps the item as a candidate.
            return false;
        }
        #endregion
    }
}
