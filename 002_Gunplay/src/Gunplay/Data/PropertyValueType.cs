/*
 * Property value kinds INT and FLOAT, fixed at 0 and 1.
 */
namespace Gunplay.Data
{
	public enum PropertyValueType
	{
		INT = 0,
		FLOAT = 1
	}
}
