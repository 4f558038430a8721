/*
 * Picks targets for one character from lists that TrueSyncHolder keeps per camp: the nearest
 * attackable enemy within attack range, and the lowest-HP living ally within that range.
 * DoInitialization must supply the owning unit before any search, because both searches read its
 * AtkRange. The enemy choice is refreshed when Update sees a FocusEnemy timeout or when the
 * current enemy's dead callback fires. Each refresh raises the matching change callback with
 * (previous, current), but only when the pick differs.
 */
using TrueSync;

namespace Gunplay.Game
{
	public class PlayerObjectDetector
	{
		#region Constructors
		public PlayerObjectDetector(byte pCamp, UnityEngine.Transform pTransform)
		{
			Camp = pCamp;
			Transform = pTransform;
		}
		#endregion

		#region Public Fields and Properties
		public System.Action<CharacterInputController, CharacterInputController> FocusEnemyChangedCallback;
		public System.Action<CharacterInputController, CharacterInputController> NearbyAllyChangedCallback;

        CharacterInputController _currentFocusEnemy;
        /// <summary>
        /// The setter moves the DeadCallback subscription from the old enemy to the new one, so
        /// only the enemy currently in focus can trigger an immediate re-search; assigning null
        /// just detaches.
        /// </summary>
        public CharacterInputController CurrentFocusEnemy
        {
            get { return _currentFocusEnemy; }
            private set 
            {
                if(_currentFocusEnemy != null)
                    _currentFocusEnemy.DeadCallback -= OnCurrentFocusEnemyDead;

                _currentFocusEnemy = value;

                if (_currentFocusEnemy != null)
                    _currentFocusEnemy.DeadCallback += OnCurrentFocusEnemyDead;
            }
        }

        /// <summary>
        /// Unlike the focused enemy, this is a plain field with no death subscription; it changes
        /// only through ReSearchAlly.
        /// </summary>
        public CharacterInputController CurrentNearbyAlly;

        TempTarget FocusEnemy = new TempTarget(0f, 1f);
        #endregion

		#region Public Methods
		public void DoInitialization(CharacterUnit pUnit)
		{
            OwnerUnit = pUnit;
		}

		public void DoFinalization()
		{
            // Clearing through the property also removes the DeadCallback handler from the last
            // focused enemy.
            CurrentFocusEnemy = null;
            OwnerUnit = null;
		}

        void OnCurrentFocusEnemyDead()
        {
            ReSearchEnemy();
            
        }

        void OnCurrentNearbyAllyDead()
        {
            ReSearchAlly();
            
        }

		private void ReSearchEnemy()
        {
            CurrentFocusEnemy = GetNearestLivingEnemy();

            // The callback fires before the previous value is overwritten, so handlers receive
            // both the old and the new target; a search that returns the same enemy stays silent.
            if (PrefviousFocusEnemy != CurrentFocusEnemy)
            {
                if (FocusEnemyChangedCallback != null)
                {
                    FocusEnemyChangedCallback(PrefviousFocusEnemy, CurrentFocusEnemy);
                }
            }

            PrefviousFocusEnemy = CurrentFocusEnemy;
        }

        private CharacterInputController GetNearestLivingEnemy()
        {
            float nearestSqrDistance = float.MaxValue;
            CharacterInputController nearestObject = null;
            float atkRange = OwnerUnit.AtkRange.AsFloat();
            // Comparing squared distances avoids square roots: with AtkRange 5 the limit is 25, so
            // an enemy 4 units away (16) qualifies and one 6 units away (36) does not.
            atkRange *= atkRange;

            System.Collections.Generic.List<CharacterInputController> list = TrueSyncHolder.Instance.GetAliveEnemysList(Camp);
            for (int i = 0; i < list.Count; i++)
            {
                CharacterInputController cic = list[i];
                if (!cic.IsCanBeAttacked)
                    continue;

                float objectSqrDistance = (cic.transform.position - Transform.position).sqrMagnitude;
                // Strict < keeps the earlier list entry on a tie; null is returned when no
                // attackable enemy is in range.
                if (objectSqrDistance < nearestSqrDistance && objectSqrDistance <= atkRange)
                {
                    nearestSqrDistance = objectSqrDistance;
                    nearestObject = cic;
                }
            }

            return nearestObject;
        }

        public void ReSearchAlly()
        {
            CurrentNearbyAlly = GetLowestHPAlly();

            if (PreviousNearbyAlly != CurrentNearbyAlly)
            {
                if (NearbyAllyChangedCallback != null)
                {
                    NearbyAllyChangedCallback(PreviousNearbyAlly, CurrentNearbyAlly);
                }
            }

            PreviousNearbyAlly = CurrentNearbyAlly;
        }
        
        private CharacterInputController GetLowestHPAlly()
        {
            float tempHPPercent = float.MaxValue;
            CharacterInputController targetObject = null;
            
            System.Collections.Generic.List<CharacterInputController> list = TrueSyncHolder.Instance.GetAlivePartnersList(Camp);
            for (int i = 0; i < list.Count; i++)
            {
                CharacterInputController cic = list[i];
                if (cic.IsDead || cic.gameObject.activeSelf == false)
                    continue;
                if (null == Transform)
                    continue;

                // 30 of 100 HP gives a ratio of 0.3, which beats an ally at 0.5. A zero MaxValue
                // yields Infinity or NaN, and neither compares below float.MaxValue, so such an
                // ally is never chosen.
                float hpPercent = (float)cic.Unit.HPData.Value / (float)cic.Unit.HPData.MaxValue;
                if (hpPercent < tempHPPercent)
                {
                    // The range test runs only after an ally beats the current lowest ratio; an
                    // out-of-range ally with less HP does not lower the bar for the allies checked
                    // after it.
                    if (cic.transform.position.IsClosest(Transform.position, OwnerUnit.AtkRange.AsFloat()))
                    {
                        tempHPPercent = hpPercent;
                        targetObject = cic;
                    }	
                }
            }

            return targetObject;
        }
        #endregion

		#region Private Fields and Properties
		private byte Camp;
        private UnityEngine.Transform Transform;

        CharacterInputController PrefviousFocusEnemy;
        CharacterInputController PreviousNearbyAlly;
        #endregion

		#region Update Methods
        public void Update()
        {
            // The enemy search repeats whenever the FocusEnemy timer reports a timeout, even if
            // the current focus is still alive.
            if (FocusEnemy.HasTimeout(true))
            {
                ReSearchEnemy();
            }
        }
		#endregion
        CharacterUnit OwnerUnit;
	}
}
