/*
 * Maps a total of experience to a rank ID.
 */
using System.Collections.Generic;
namespace Gunplay.Data
{
	public class RankDataManager : CynoFen.StaticBase<int, RankData, RankDataManager>
	{
		/// <summary>
		/// Returns the key of the last row, in enumeration order, whose Exp is at most the total,
		/// or 0 if there is none. With ranks 1:0, 2:100 and 3:250, a total of 180 gives 2.
		/// </summary>
		public int GetLevel(int pTotalExp)
		{
			int level = 0;
			foreach (KeyValuePair<int, RankData> keyValuePair in dictData)
			{
				if (pTotalExp >= keyValuePair.Value.Exp)
				{
                    level = keyValuePair.Key;
				}
			}
			return level;
		}
	}
}
