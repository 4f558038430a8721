/*
 * Vehicle animation states Init, Activate, Idle and Fire, numbered 0 to 3.
 */
namespace Gunplay.Character{
	public enum VehicleAnimState
	{
		Init,
		Activate,
		Idle,
		Fire
	};
}
