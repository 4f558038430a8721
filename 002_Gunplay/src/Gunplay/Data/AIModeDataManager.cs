/*
 * Table of AIModeData keyed by int, even though AIModeData's own ID is a string.
 */
namespace Gunplay.Data
{
	public class AIModeDataManager : CynoFen.StaticBase<int, AIModeData, AIModeDataManager>
	{

	}
}
