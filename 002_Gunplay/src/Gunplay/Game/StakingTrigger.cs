/*
 * Follows the target of the local player's staking button. Once started it keeps the controller
 * whose staking range the player entered; each physics step it checks that the player is still in
 * that range and, if not, raises LOCAL_PLAYER_EXIT_STAKING_RANGE.
 */
using EvtaRio.Library;

namespace Gunplay.Game
{
    public class StakingTrigger
    {
        private static StakingTrigger instance;

        public static StakingTrigger Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new StakingTrigger();
                }
                return instance;
            }
        }

        private BasedControllerEnterRangeEventData StakingRange;

        public void DoInitialization()
        {
            EventCenter.AddListener(GameEvent.LOCAL_PLAYER_ENTER_STAKING_RANGE, OnEnterStakingRange);
            EventCenter.AddListener(GameEvent.LOCAL_PLAYER_EXIT_STAKING_RANGE, OnExitStakingRange);
        }

        public void DoFinalization()
        {
            EventCenter.RemoveListener(GameEvent.LOCAL_PLAYER_ENTER_STAKING_RANGE, OnEnterStakingRange);
            EventCenter.RemoveListener(GameEvent.LOCAL_PLAYER_EXIT_STAKING_RANGE, OnExitStakingRange);
            StakingRange = null;
        }

        public void Update()
        {
            if (StakingRange != null && !StakingRange.Target.CheckTheTargetIsInRange(StakingRange.Controller))
            {
                EventCenter.Notify(GameEvent.LOCAL_PLAYER_EXIT_STAKING_RANGE, null);
            }
        }

        private void OnEnterStakingRange(EventData pData)
        {
            StakingRange = pData as BasedControllerEnterRangeEventData;
        }

        private void OnExitStakingRange(EventData pData)
        {
            StakingRange = null;
        }
    }
}
