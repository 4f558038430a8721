/*
 * Holds battlefield CG rows and returns the rows for one battlefield.
 */
using System.Collections.Generic;
namespace Gunplay.Data
{
	public class BattlefieldCGDataManager : CynoFen.StaticBase<string, BattlefieldCGData, BattlefieldCGDataManager>
	{
		/// <summary>
		/// Scans every row and builds a new list on each call, matching with ordinal string
		/// equality. Order follows dictData enumeration, and no match gives an empty list.
		/// </summary>
		public List<CGData> GetBattlefieldCGDataList(string pBattlefieldID)
		{
			List<CGData> list = new List<CGData>();
			foreach (BattlefieldCGData cgData in dictData.Values)
			{
				if (cgData.BattlefieldID == pBattlefieldID)
				{
					list.Add(cgData);
				}
			}
			return list;
		}
	}
}
