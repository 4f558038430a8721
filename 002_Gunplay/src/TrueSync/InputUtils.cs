/*
 * Turns a non-zero movement input into a unit vector with the same heading from forward. For
 * example, (-1,0,0) is 90 degrees from forward, becomes 270, and gives sin -1 and cos 0.
 */
namespace TrueSync{
	
	public class InputUtils {
		
		private static FP _radians;

		public static CharacterMovementInput UpdateInputPointAroundCircle(CharacterMovementInput pInputDirection) {

			if (pInputDirection == CharacterMovementInput.Zero) {
				return pInputDirection;
			}
			
			_radians = GetDegreeWithForward(pInputDirection.ToTSVector());

			_radians *= TSMath.Deg2Rad;

			pInputDirection.Update(TSMath.Sin(_radians), TSMath.Cos(_radians));
			
			return pInputDirection;
		}
		
		private static FP GetDegreeWithForward(TSVector pDirection) {
			
			FP degree = TSVector.Angle(TSVector.forward, pDirection);
			
			// Angle only returns 0 to 180, so a negative x maps the heading into 180 to 360.
			if (pDirection.x < 0) {
				degree = 360 - degree;
			}
			
			return degree;
		}
	}
}
