/*
 * Keeps a child node on its owner: Update takes the followed target's movement position each
 * frame, and SetPosition places the node directly.
 */
using TrueSync;
using UnityEngine;

namespace Gunplay.Game
{
    /// <summary>
    /// 领主的6个子节点使用的 体积物理模拟器
    /// </summary>
    public class LeaderPhysicalSimulator : PhysicalSimulator
    {
        public LeaderPhysicalSimulator(string pName, TSVector pCurrentPosition) : base(pName, pCurrentPosition)
        {
        }

        public override void Update(FP pDeltaTime, TSVector pCurrentPosition)
        {
            // Without a target or a Movement on it, Update leaves the node where it was.
            if (FollowTarget != null && FollowTarget.Movement != null)
                UpdateMovement(FollowTarget.Movement.Position);
        }
        public void SetPosition(TSVector pCurrentPosition)
        {
            UpdateMovement(pCurrentPosition);
        }
    }

}
