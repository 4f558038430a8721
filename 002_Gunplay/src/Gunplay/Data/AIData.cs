/*
 * Plain record of one AI profile, keyed by ID: visual, follow, protect and attack ranges, movement
 * speed and a penetration flag.
 */
using UnityEngine;
namespace Gunplay.Data
{
	public class AIData
	{
		public int ID;
		public float VisualRange;
		public float FollowRange;
		public float ProtectRange;
		public float AttackRange;
		public float MovementSpeed;
		public bool CanPenetrate;
	}
}
