/*
 * Record pairing an int ID with a free-text Note, which starts as string.Empty rather than null.
 */
namespace Gunplay.Data
{
	public class AIEditorData
	{
		public int ID;
		public string Note = string.Empty;
	}
}
