/*
 * Holds one AI agent's runtime state: a bit set of active states and a list of flows, each a graph
 * of nodes joined by true and false node ids. InitAIMode builds a flow from JSON mode data looked
 * up by mode id, splicing sub-mode graphs into it, and either replaces the first flow or appends a
 * new one. The agent then walks the flow at flowIndex through NextTrueNode and NextFalseNode, so
 * InitAIMode must have run before those calls or NowFlowNode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Gunplay.AI
{
    public class AIState
    {
        /// <summary>
        /// 動態資料(狀態, 現在所在的流程ID, 導航路線ID...)
        /// </summary>

        /// <summary>
        /// 當前狀態
        /// </summary>
        public AIStateFlags nowState = AIStateFlags.Idel; // 預設為待機狀態
        /// <summary>
        /// 狀態列表
        /// </summary>
        [Flags]
        public enum AIStateFlags
        {
            Idel = 0x1,
            Run = 0x2,
            Attack = 0x4,
            Death = 0x8,
            Carry = 0x10,   // 搬運
            Banner = 0x20,   // 出旗
        }
        /// <summary>
        /// 當前流程位置
        /// </summary>
        protected int flowIndex; // 0~(Count-1)
        /// <summary>
        /// 流程列表
        /// </summary>
        protected List<Flow> listFlow = new List<Flow>(); // 避免被時間軸覆蓋



        /// <summary>
        /// 主模式ID
        /// </summary>
        protected int mainAIModeID; // 基本模式ID
        /// <summary>
        /// AI資料
        /// </summary>
        public Gunplay.Data.AIData StaticAIData { get; private set; }

        /// <summary>
        /// 建構介面
        /// </summary>
        /// <param name="AIID">AI編號(AIData)</param>
        public AIState(int AIID)
        {
            // Static data row for the given id; the constructor builds no flow.
            StaticAIData = CynoFen.StaticBase<int, Gunplay.Data.AIData, Gunplay.Data.AIDataManager>.Instance.Find(AIID);
        }

        /// <summary>
        /// 初始化 AI模式
        /// </summary>
        /// <param name="modeID">模式ID</param>
        /// <param name="isAddMode">追加模式</param>
        public void InitAIMode(int modeID, bool isAddMode)
        {
            Flow flow = new Flow();
            string jsonData;
            AIJonsDataFormat tmpAJDF;
            // 流程創建
            if (isAddMode == false)  // 非追加模式 (覆蓋第一條)
            {
                // In replace mode flow 0 becomes an empty Flow, or is created when the list is
                // empty, so the nodes below start from none.
                if (listFlow.Count == 0)
                    listFlow.Add(new Flow());
                else
                    listFlow[0] = new Flow();
                flow = listFlow[0];
            }

            // 起始節點(判斷死亡<搬運>)，主模式
            if (modeID > 3000000 && modeID < 4000000)  // 搬運模式
            {
                flow.listNodeDatas.Add(new AIFlowNodeData(0, 25001, 1, -1)); // 判斷狀態: 死亡
                flow.listNodeDatas.Add(new AIFlowNodeData(1, modeID, 0, -1));// 執行模式
            }
            else
            {
                // JSON node ids are copied as they stand, so they must match list positions for
                // NextTrueNode to index correctly.
                jsonData = CynoFen.StaticBase<int, Gunplay.Data.AIModeData, Gunplay.Data.AIModeDataManager>.Instance.Find(modeID).Data;  // 取得流程資料
                tmpAJDF = JsonUtility.FromJson<AIJonsDataFormat>(jsonData);
                // 轉換成自己的格式 (添加進現有流程，初始化給流程在行為節點用到的資料)
                foreach (AIJonsData x in tmpAJDF.listAIDatas)
                    flow.listNodeDatas.Add(new AIFlowNodeData(x.id, x.eventID, x.trueNodeID, x.falseNodeID));
            }


            // 節點轉換(副模式)
            for (int i = 0; i < flow.listNodeDatas.Count; i++)
            {
                int nowID = flow.listNodeDatas[i].eventID;
                // 轉換子模式
                if (flow.listNodeDatas[i].eventID >= 32000 &&
                    flow.listNodeDatas[i].eventID < 40000)
                {
                    int trueNodeID_bak = flow.listNodeDatas[i].trueNodeID;
                    int falseNodeID_bak = flow.listNodeDatas[i].falseNodeID;

                    jsonData = CynoFen.StaticBase<int, Gunplay.Data.AIModeData, Gunplay.Data.AIModeDataManager>.Instance.Find(flow.listNodeDatas[i].eventID).Data;  // 子模式流程資料
                    tmpAJDF = JsonUtility.FromJson<AIJonsDataFormat>(jsonData);
                    // 將第一節點 整併到 當前節點
                    int st = flow.listNodeDatas.Count - 1;
                    AIJonsData jonsData0 = tmpAJDF.listAIDatas[0];
                    // The sub-mode's first node overwrites node i in place, keeping index i, with
                    // its links shifted by st; -1 stays -1.
                    flow.listNodeDatas[i] = new AIFlowNodeData(i, jonsData0.eventID,
                        (jonsData0.trueNodeID != -1) ? jonsData0.trueNodeID + st : -1,
                        (jonsData0.falseNodeID != -1) ? jonsData0.falseNodeID + st : -1);
                    // 並不添加第一節點
                    foreach (AIJonsData x in tmpAJDF.listAIDatas)
                    {
                        if (x.id == jonsData0.id) continue;
                        // 轉換數據 (transID, ID, trueNodeID, falseNodeID) 
                        flow.listNodeDatas.Add(new AIFlowNodeData(x.id + st, x.eventID,
                                                                    (x.trueNodeID == 0) ? i : ((x.trueNodeID != -1) ? x.trueNodeID + st : -1),
                                                                    (x.falseNodeID == 0) ? i : ((x.falseNodeID != -1) ? x.falseNodeID + st : -1)));


                        // 串接結尾 (將trueNodeID, falseNodeID改接到 跳出點)
                        int lastIndex = flow.listNodeDatas.Count - 1;
                        // End nodes of the sub-mode take over the replaced node's exits: events 2
                        // and 4 get its true link, event 3 its false link; a saved -1 is logged as
                        // an incomplete chain.
                        switch (flow.listNodeDatas[lastIndex].eventID)
                        {
                            case 2:  // 片段結束 true
                            case 4:
                                flow.listNodeDatas[lastIndex].trueNodeID = trueNodeID_bak;
                                if (trueNodeID_bak == -1)
                                    Debug.LogError("AI 模式編號 " + modeID + " 流程錯誤! " + nowID + " 串接不完整!");
                                break;
                            case 3:  // 片段結束 false
                                flow.listNodeDatas[lastIndex].falseNodeID = falseNodeID_bak;
                                if (falseNodeID_bak == -1)
                                    Debug.LogError("AI 模式編號 " + modeID + " 流程錯誤! " + nowID + " 串接不完整!");
                                break;
                        }
                    }
                }
            }

            // 列表添加
            if (isAddMode == true)  // 追加模式
                listFlow.Add(flow);
            else
                listFlow[0] = flow;
        }

        /// <summary>
        /// 重製狀態(清除所有狀態，這只能讓他逃家躲避追捕罷了，狀態優先級沒辦法直接勾銷)
        /// </summary>
        public void ResetState()
        {
            // Clears all accumulated bits back to Idel alone and resets the nodes of each flow;
            // flowIndex and each flow's current node stay as they are.
            nowState = AIStateFlags.Idel;
            for (int i = 0; i < listFlow.Count; i++)
                listFlow[i].ResetState();
        }
        /// <summary>
        /// 添加狀態
        /// </summary>
        public void AddtState(AIStateFlags state)
        {
            // Bits only accumulate; e.g. Idel then Run gives 0x3, and only ResetState removes one.
            nowState |= state;
        }
        bool EqualsState(AIStateFlags state)
        {
            // True when every bit of state is set, so a combined mask such as Run|Attack needs
            // both.
            return ((nowState & state) == state);
        }
        public bool IsIdel { get { return EqualsState(AIStateFlags.Idel); } }
        public bool IsRun { get { return EqualsState(AIStateFlags.Run); } }
        public bool IsAttack { get { return EqualsState(AIStateFlags.Attack); } }
        public bool IsDeath { get { return EqualsState(AIStateFlags.Death); } }
        public bool IsCarry { get { return EqualsState(AIStateFlags.Carry); } }
        public bool IsBanner { get { return EqualsState(AIStateFlags.Banner); } }

        /// <summary>
        /// 目前流程節點
        /// </summary>
        protected AIFlowNodeData NowFlowNode { get { return listFlow[flowIndex].NowFlowNode; } }
        /// <summary>
        /// TrueNode
        /// </summary>
        public void NextTrueNode() { listFlow[flowIndex].NextTrueNode(); }
        /// <summary>
        /// FalseNode
        /// </summary>
        public void NextFalseNode() { listFlow[flowIndex].NextFalseNode(); }
    }
}
