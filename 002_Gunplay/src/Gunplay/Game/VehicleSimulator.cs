/*
 * Vehicle simulator with a no-op Update and a null Movement, since it uses the one-argument
 * constructor.
 */
namespace Gunplay.Game
{
    using TrueSync;

    public class VehicleSimulator : PhysicalSimulator
    {
        public VehicleSimulator(string pName) : base(pName) { }

        public override void Update(FP pDeltaTime, TSVector pCurrentPosition) { }
    }
}
