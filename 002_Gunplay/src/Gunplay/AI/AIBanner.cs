/*
 * Keeps the banner point assigned to one AI unit and its BannerIndex, and tests whether that
 * unit's character stands inside the banner's trigger range.
 */
using Gunplay.Game;
using EvtaRio.Library;
using UnityEngine;

namespace Gunplay.AI
{
    public class AIBanner
    {
        private AIController controllerThis;
        private BannerController targetController;

        public AIBanner( AIController controllerThis )
        {
            this.controllerThis = controllerThis;
        }

        public int BannerIndex { get; set; }

        public void SetBannerTarget( BannerController targetController )
        {
            this.targetController = targetController;
        }

        public BannerController GetBannerTarget()
        {
            return targetController;
        }

        /// <summary>
        /// 檢查自己是不是在攻城點的範圍內
        /// </summary>
        public bool CheckSelfIsInTheBannerTargetRange()
        {
            if( targetController == null )
                return false;

            // Passes the banner's TriggerRange to the library IsClosest extension, comparing the
            // banner position with the owning AIController's character position.
            return targetController.transform.position.IsClosest( controllerThis.Character.transform.position, targetController.TriggerRange );
        }
    }
}
