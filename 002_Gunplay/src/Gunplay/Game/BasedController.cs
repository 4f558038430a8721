/*
 * Tracks which human-controlled characters are within a trigger radius of this object and raises
 * enter, exit and all-left hooks for subclasses. A subclass calls CheckPlayersAreInRange, which
 * tests controllers against TriggerRange, updates the playersInRange map and sets isEnter; once no
 * non-AI entry remains, OnAllPlayersExitRange fires once and isEnter resets. OnInitialization
 * fills TriggerRange from config when it is unset, then runs the OnNewInitialization hook. Spawn
 * stores the index, lets subclasses build a model and turns the object toward the world origin.
 */
using System.Collections.Generic;
using UnityEngine;
using TrueSync;
using EvtaRio.Library;
using CynoFen;
using Gunplay.Data;
using Gunplay.Character;
using Gunplay.Feature;

//感应器的生命周期
//float=============初始化================
//
//
//
//float===========player进入感应器范围=========
//
//
//
//float===========移除感应器==================

//Based Controller
namespace Gunplay.Game
{
    public class BasedController : TrueSyncBaseBehaviour
    {
        //感應器狀態
        public enum BasedState
        {
            Node,
            Enter,
            Exit
        }
        public int Index { get; protected set; }
        public BasedStateController BasedStateController { get; protected set; }
        public byte Camp { get; protected set; }
        public string ObjectLayer { get; protected set; }
        public float TriggerRange { get; protected set; }
        public CharacterInputController PlayerController;
        //當前角色是否在範圍內
        //是否进入范围内
        protected bool isEnter;
        /// <summary>
        /// Keyed by owner.Id, so there is one entry per owner; adding an id already present is
        /// ignored and removing an absent one does nothing.
        /// </summary>
        protected Dictionary<byte, CharacterInputController> playersInRange = new Dictionary<byte, CharacterInputController>();

        protected void AddPlayerInRange(CharacterInputController pInputController) {
            if (!playersInRange.ContainsKey(pInputController.owner.Id)) {
                playersInRange.Add(pInputController.owner.Id, pInputController);
            }
        }
        protected void RemovePlayerInRange(CharacterInputController pInputController) {
            if (playersInRange.ContainsKey(pInputController.owner.Id)) {
                playersInRange.Remove(pInputController.owner.Id);
            }
        }

        //检查声明范围内是否有玩家对象,注意:AI对象不算

        public bool HasPlayerInRange() {
            foreach (var kp in playersInRange) {
                // AI entries are skipped, so a map holding only AI controllers counts as empty.
                if (!kp.Value.IsAIController) {
                    return true;
                }
            }

            return false;
        }

        public Dictionary<byte, CharacterInputController> PlayersInRange {
            get { return playersInRange; }
        }

        public bool IsNoneCamp {
            get {
                return GameCamp.IsNoneCamp(Camp);
            }
        }

        public bool IsPlayerCamp {
            get {
                return GameCamp.IsPlayerCamp(Camp);
            }
        }

        public bool IsEnemyCamp {
            get {
                return GameCamp.IsEnemyCamp(Camp);
            }
        }

        //设置控件的对象层
        public void SetObjectLayer(string objectLayer) {
            ObjectLayer = objectLayer;
        }

        //设置控件的阵营
        public void SetCamp(byte pCamp) {
            Camp = pCamp;
            // Prefixes rather than replaces, so calls stack: camp 2 on "Tower" gives
            // "Camp2_Tower", and a later camp 3 gives "Camp3_Camp2_Tower".
            name = string.Format("Camp{0}_{1}", Camp, name);
        }

        //Spawn对象
        public void Spawn(int pIndex) {
            Index = pIndex;
            Debug.Log("Initialize : " + Index);
            SpawnModel(Index);

            // Runs after SpawnModel and turns the object to face the world origin; the overload
            // below sets Index only and skips both steps.
            tsTransform.LookAt(TSVector.zero);
        }

        public virtual void Spawn(int pIndex, GameObject Model) {
            Index = pIndex;
        }

        public virtual void SpawnModel(int pIndex) {

        }

        public override void OnInitialization() {
            // A zero range counts as unset, so a subclass that assigns TriggerRange before
            // initialization keeps its own value; otherwise the shared config range is used.
            if (MathUtil.FloatEqualZero(TriggerRange)) {
                TriggerRange = ConfigDataManager.Instance.Find("King_Of_The_Hill_Occupy_Range").GetValueToFloat();
            }

            OnNewInitialization();
        }

        //调用的初始化函数
        public virtual void OnNewInitialization() {

        }

        public virtual string GetPrefabName(int pIndex) {
            return string.Empty;
        }

        //播放动画
        public virtual void PlayAction() {

        }

        //停止动画
        public virtual void StopAction() {

        }

        public virtual void Update() {

        }

        //检查玩家是否进入感应范围
        protected void CheckPlayersAreInRange(string pConfigKey) {
            // Before battle starts nothing is tested and the exit check below is skipped too, so
            // the map and isEnter keep their state.
            if (!IdleState.IsStartBattle) {
                return;
            }

            if (MatchData.Instance.AreMultiPlayer) {
                foreach (var kp in TrueSyncHolder.Instance.Controllers) {

                    CheckPlayerIsInRange(kp.Value);
                }
            }
            else {
                // In single-player only the local player is tested, so no other controller enters
                // the map.
                CharacterInputController cic = TrueSyncHolder.Instance.GetPlayer(TrueSyncHolder.Instance.LocalPlayer.Id);
                CheckPlayerIsInRange(cic);
            }

            //退出范围判断
            if (!HasPlayerInRange()) {
                // isEnter makes the callback fire once per change from occupied to empty, not on
                // every check while empty.
                if (isEnter) {
                    OnAllPlayersExitRange();
                }

                isEnter = false;
            }
        }

        private void CheckPlayerIsInRange(CharacterInputController cic) {
            // AI controllers are neither added nor removed here.
            if (cic.IsAIController) {
                return;
            }

            //检查角色是否在范围内
            bool isInner = cic.transform.position.IsClosest(transform.position, TriggerRange);
            
            //是否在范围之内
            if (isInner) {
                AddPlayerInRange(cic);
                isEnter = true;
                // Fires on every check while the player stays inside, not only on first arrival,
                // so overrides must tolerate repeated calls.
                OnPlayerEnterRange(cic);
            }
            else {
                // Exit is raised only for players already recorded, and before removal, so
                // overrides still find them in PlayersInRange.
                if (playersInRange.ContainsKey(cic.owner.Id)) {
                    OnPlayerExitRange(cic);
                    RemovePlayerInRange(cic);
                }
            }
        }

        protected virtual void OnPlayerEnterRange(CharacterInputController pPlayerController) {

        }

        protected virtual void OnPlayerExitRange(CharacterInputController pPlayerController) {

        }

        protected virtual void OnAllPlayersExitRange() {

        }

        //运输交互
        public virtual void PlayTransfer(System.Action Callback) {

        }

        //时候在范围1
        public bool CheckTheTargetIsInRange(CharacterInputController cic) {

            // Uses the same distance test as CheckPlayerIsInRange, but applies no AI filter and
            // leaves the map, isEnter and the hooks untouched.
            bool isInner = cic.transform.position.IsClosest(transform.position, TriggerRange);

            return isInner;
        }
    }
}
