/*
 * Record of an AI mode: a string ID, a raw Data string and a Note.
 */
namespace Gunplay.Data
{
	public class AIModeData
	{
		public string ID;		
		public string Data;
		public string Note;
	}
}
