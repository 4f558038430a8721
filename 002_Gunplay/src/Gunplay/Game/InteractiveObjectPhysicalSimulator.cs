/*
 * Simulator for interactive objects whose Update ignores the elapsed time and the given position,
 * so it never moves them.
 */
using TrueSync;
using UnityEngine;

namespace Gunplay.Game
{
    /// <summary>
    /// 交互物体使用的 体积物理模拟器
    /// </summary>
    public class InteractiveObjectPhysicalSimulator : PhysicalSimulator
    {
        public InteractiveObjectPhysicalSimulator(string pName, TSVector pCurrentPosition) : base(pName, pCurrentPosition)
        {
        }

        public override void Update(FP pDeltaTime, TSVector pCurrentPosition)
        {
        }
    }
}
