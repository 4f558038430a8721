/*
 * Moves a projectile each Update along FlightDirection at Speed, plus a rising-then-falling
 * vertical term, and ends the flight after a set time, at a set distance from a start point, or on
 * reaching ground height.
 */
using System;
using TrueSync;
using UnityEngine;

namespace Gunplay.Game
{
    /// <summary>
	/// 导弹类 体积物理模拟器
	/// </summary>
	public class ProjectilePhysicalSimulator : PhysicalSimulator   
	{
		public enum AutoDestroyCheck
        {
			None = 0,
			ByTime,
			ByDistance,
		}

		public Action DestroyTimeUpCallback;
		public Action HitGroundCallback;
		public bool IsUpdate = false;
		// 飞行方向
		private TSVector FlightDirection;
		// 投掷力量
		private FP ThrowPower;
		// 总共 的 投射距离
		private FP TotalThrowDistance;
		// 已 投射的距离
		private FP CurThrowDistance;
		// 触地时的Y轴坐标
		private FP GroundY;

		private FP AutoDestroyTime;
		[AddTracking]
		private FP AutoDestroyTimer;
		private TSVector InitPos;
		private FP AutoDestroyDistance;
		private AutoDestroyCheck CheckMethod = AutoDestroyCheck.None;
		public ProjectilePhysicalSimulator(string pName, TSVector pCurrentPosition) : base(pName, pCurrentPosition)
		{

		}

		/// <summary>
		/// Whichever of this or SetAutoDestroyDistance is called last decides the single active
		/// check.
		/// </summary>
		public void SetAutoDestroyTime(FP pAutoDestroyTime)
        {
			AutoDestroyTime = pAutoDestroyTime;
			CheckMethod = AutoDestroyCheck.ByTime;
        }

		public void SetAutoDestroyDistance(TSVector pInitPos, FP pAutoDestroyDistance)
		{
			InitPos = pInitPos;
			AutoDestroyDistance = pAutoDestroyDistance;
			CheckMethod = AutoDestroyCheck.ByDistance;
		}

		public void SetFlightDirection(TSVector pFlightDirection)
        {
			FlightDirection = pFlightDirection;
		}

		public void SetThrowPower(FP pThrowPower, FP pThrowDistance, FP pGroundY)
        {
			ThrowPower = pThrowPower;
			TotalThrowDistance = pThrowDistance;
			CurThrowDistance = 0;
			GroundY = pGroundY;
		}

        /// <summary>
        /// Makes throwFactor -0.5 at once, so the projectile only descends from here.
        /// </summary>
        public void ThrowAndHitObstacle()
        {
			CurThrowDistance = TotalThrowDistance;
		}

		/// <summary>
		/// Copies AutoDestroyTime into the timer, so SetAutoDestroyTime must be called before this.
		/// </summary>
		public void StartUpdate()
		{
			AutoDestroyTimer = AutoDestroyTime;
			IsUpdate = true;
		}

		public void StopUpdate()
		{
			IsUpdate = false;
		}

		public override void Update(FP pDeltaTime, TSVector pCurrentPosition)
		{
			if (!IsUpdate)
				return;

			UpdateNewPositionIfNeeded(ref pCurrentPosition);

			// The timer is lowered only after this check: with AutoDestroyTime 1 and delta 0.5,
			// the third Update ends the flight.
			bool timeUp = CheckMethod == AutoDestroyCheck.ByTime && AutoDestroyTimer <= 0;
			bool distanceReached = CheckMethod == AutoDestroyCheck.ByDistance && TSVector.Distance(InitPos, pCurrentPosition) >= AutoDestroyDistance;
			// The distance limit also reports through DestroyTimeUpCallback.
			if (timeUp || distanceReached)
			{
				IsUpdate = false;
				if (DestroyTimeUpCallback != null)
					DestroyTimeUpCallback();
				return;
			}

			if (AutoDestroyTimer > 0)
				AutoDestroyTimer -= pDeltaTime;

			// 抛物线的纵向系数: 前半段上升, 后半段下降
			FP throwFactor = 0;
			if (TotalThrowDistance > 0)
			{
				// IsUpdate stays true here, so this callback repeats on each Update until
				// StopUpdate is called.
				if (pCurrentPosition.y <= GroundY && HitGroundCallback != null)
				{
					HitGroundCallback();
					return;
				}
				// The factor is 0.5 at launch, 0 at half distance and -0.5 at the end; with
				// ThrowPower 10 and delta 0.1 that lifts by 0.5 per step, then sinks by 0.5.
				throwFactor = (FP)0.5f - CurThrowDistance / TotalThrowDistance;
			}

			FP deltaX = Speed * pDeltaTime * FlightDirection.x;
			FP deltaY = Speed * pDeltaTime * FlightDirection.y + ThrowPower * pDeltaTime * throwFactor;
			FP deltaZ = Speed * pDeltaTime * FlightDirection.z;
			pCurrentPosition.x += deltaX;
			pCurrentPosition.y += deltaY;
			pCurrentPosition.z += deltaZ;

			if (CurThrowDistance < TotalThrowDistance)
				CurThrowDistance += new TSVector(deltaX, 0, deltaZ).magnitude;

			UpdateMovement(pCurrentPosition);
		}
	}
}
