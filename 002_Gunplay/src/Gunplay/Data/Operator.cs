/*
 * Operator ids Plus, Multiply and Set, fixed at 0, 1 and 2.
 */
namespace Gunplay.Data
{
	public enum Operator
	{
		Plus		= 0,
		Multiply	= 1,
		Set			= 2, 
	};
}
