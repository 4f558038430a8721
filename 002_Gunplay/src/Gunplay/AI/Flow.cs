using System.Collections.Generic;
using UnityEngine;

namespace Gunplay.AI
{
    /// <summary>
    /// 流程表格式
    /// </summary>
    public class Flow
    {
        /// <summary>
        /// 目前流程編號
        /// </summary>
        public int nowNodeID;
        /// <summary>
        /// 流程數據列表
        /// </summary>
        public List<AIFlowNodeData> listNodeDatas;
        public Flow()
        {
            nowNodeID = 0;
            listNodeDatas = new List<AIFlowNodeData>();
        }

        /// <summary>
        /// 取得當前流程
        /// </summary>
        public AIFlowNodeData NowFlowNode { get { return listNodeDatas[nowNodeID]; } }

        /// <summary>
        /// 重製流程狀態
        /// </summary>
        public void ResetState()
        {
            for (int i = 0; i < listNodeDatas.Count; i++)
                listNodeDatas[i].ResetState(); // 狀態改成失敗 false
        }

        /// <summary>
        /// 進入TrueNode
        /// </summary>
        public void NextTrueNode()
        {
            nowNodeID = listNodeDatas[nowNodeID].trueNodeID;
        }
        /// <summary>
        /// 進入FalseNode
        /// </summary>
        public void NextFalseNode()
        {
            nowNodeID = listNodeDatas[nowNodeID].falseNodeID;
        }
        /// <summary>
        /// 流程錯誤
        /// 流程錯誤會預設回第一個節點並返回 true
        /// </summary>
        /// <returns></returns>
        public bool IsError()
        {
            if (nowNodeID == -1)
            {
                nowNodeID = 0;
                return true;
            }
            return false;
        }
    }
}
