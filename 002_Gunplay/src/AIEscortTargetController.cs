/*
 * Each frame, checks the escorted object's surroundings and reports one of three situations
 * through the callbacks given to Init: an enemy is within AlertRadius, no partner is within
 * EscortRadius, or partners are near and no enemy is. Init must run first, because it fills the
 * enemy and partner lists and sets both radii; until then Update returns early.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Gunplay.Game;
using Gunplay.Data;

/// <summary>
/// 护送目标AI的控制脚本
/// </summary>
public class AIEscortTargetController : MonoBehaviour {

    public byte EnemyCamp;
    public float AlertRadius;
    public float EscortRadius;
    private bool AlertType = false;

    private List<CharacterInputController> EnemyCharList = new List<CharacterInputController>();
    private List<CharacterInputController> PartnerCharList = new List<CharacterInputController>();

    public Action HaveEnemyCallback;
    public Action NotHaveEnemyCallback;
    public Action NotHavePartnerCallback;

    /// <summary>
    /// 初始化参数
    /// </summary>
    /// <param name="haveCallback">发现敌军后的回调</param>
    /// <param name="notHaveCallback">没有发现敌军的回调</param>
    /// <param name="notHavePartnerCallback">没有发现己方的回调</param>
    /// <param name="alertRadius">报警半径</param>
    /// <param name="escortRadius">护送半径</param>
    public void Init(Action haveCallback, Action notHaveCallback, Action notHavePartnerCallback, float alertRadius, float escortRadius) {
        HaveEnemyCallback = haveCallback;
        NotHavePartnerCallback = notHavePartnerCallback;
        NotHaveEnemyCallback = notHaveCallback;
        // 获取当前玩家字典
        Dictionary<byte, CharacterInputController> AllPlayerDict = null;
        AllPlayerDict = TrueSyncHolder.Instance.GetPlayerDict();
        // Camp 1 is always treated as the enemy, overwriting any value set on the public field,
        // and a character of any other camp counts as a partner.
        EnemyCamp = 1;
        AlertRadius = alertRadius;
        EscortRadius = escortRadius;

        // 遍历字典获取空间里角色赋值
        foreach (KeyValuePair<byte, CharacterInputController> pair in AllPlayerDict) {
            if (pair.Value.Camp == EnemyCamp) {
                EnemyCharList.Add(pair.Value);
            } else {
                PartnerCharList.Add(pair.Value);
            }
        }
    }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update () {
        // Any of these four guards skips the frame with no callback, so nothing is reported until
        // both radii are positive and each list holds at least one character.
        if (this.AlertRadius <= 0) {
            return;
        }
        if (this.EnemyCharList.Count <= 0) {
            return;
        }
        if (this.EscortRadius <= 0) {
            return;
        }
        if (this.PartnerCharList.Count <= 0) {
            return;
        }
        
        // Reset each frame so the alert reflects current positions only. The distance test is
        // strict, so with AlertRadius 5 an enemy at 4.9 raises the alert but one at exactly 5 does
        // not.
        this.AlertType = false;
        for (int i = 0; i < EnemyCharList.Count; i++) {
            if (!EnemyCharList[i].IsDead && EnemyCharList[i].gameObject.activeSelf) {
                var distance = Vector3.Distance(this.gameObject.transform.position, EnemyCharList[i].gameObject.transform.position);
                if (distance < this.AlertRadius) {
                    this.AlertType = true;
                }
            }
        }
        
        bool hasPartner = false;
        for (int k = 0; k < PartnerCharList.Count; k++) {
            if (!PartnerCharList[k].IsDead && PartnerCharList[k].gameObject.activeSelf) {
                var distance = Vector3.Distance(this.gameObject.transform.position, PartnerCharList[k].gameObject.transform.position);
                if (distance < this.EscortRadius) {
                    hasPartner = true;
                }
            }
        }

        // One callback fires on every frame that passes the guards, each invoked without a null
        // check. An enemy in range takes priority even when no partner is near.
        if (AlertType) {
            this.HaveEnemyCallback();
        } else {
            if (!hasPartner) {
                this.NotHavePartnerCallback();
                return;
            }
            this.NotHaveEnemyCallback();
        }
    }
}
