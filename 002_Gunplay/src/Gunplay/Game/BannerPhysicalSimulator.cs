/*
 * Subclasses the simulator so that the position is changed only at construction or through
 * SetPosition.
 */
namespace Gunplay.Game
{
    using TrueSync;

    public class BannerPhysicalSimulator : PhysicalSimulator
    {
        public BannerPhysicalSimulator(string pName, TSVector pCurrentPosition) : base(pName, pCurrentPosition)
        {
        }

        /// <summary>
        /// Both arguments are ignored, so each tick leaves the stored position unchanged.
        /// </summary>
        public override void Update(FP pDeltaTime, TSVector pCurrentPosition)
        {
        }

        public void SetPosition(TSVector pCurrentPosition)
        {
            UpdateMovement(pCurrentPosition);
        }
    }
}
