/*
 * Target ids, from Self at 0 to Anyone at 3; None (no restriction, like Anyone) is 4.
 */
namespace Gunplay.Data
{
	public enum Target 
	{
		Self 	= 0,
		Ally 	= 1,
		Enemy 	= 2,
		Anyone 	= 3,
		None 	= 4
	};
}
