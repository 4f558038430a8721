using UnityEngine;
using TrueSync;

namespace Gunplay.Game
{
    /// <summary>
    /// 持有更新方式的可更新物件介面。
    /// </summary>
    public interface IUpdatable {
        /// <summary>
        /// 更新。
        /// </summary>
        /// <param name="pDeltaTime">流逝時間，單位：秒。</param>
        void Update(FP pDeltaTime);
    }
}
