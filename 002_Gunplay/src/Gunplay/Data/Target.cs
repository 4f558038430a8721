/*
 * Target ids, from Self at 0 to Anyone at 3.
 */
namespace Gunplay.Data
{
	public enum Target 
	{
		Self 	= 0,
		Ally 	= 1,
		Enemy 	= 2,
		Anyone 	= 3
	};
}
