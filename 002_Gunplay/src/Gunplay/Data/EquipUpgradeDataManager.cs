/*
 * Looks up equipment upgrade rows by item and level, returning either the single row for one level
 * or the sum of every row up to a level.
 */
using System.Collections.Generic;
namespace Gunplay.Data
{
	public class EquipUpgradeDataManager : CynoFen.StaticBase<string, EquipUpgradeData, EquipUpgradeDataManager>
	{
		/// <summary>
		/// pWeaponID is matched against UpgradedResourceID. The first match in enumeration order
		/// wins, and null means there is no row.
		/// </summary>
		public EquipUpgradeData GetUpgradeData(int pWeaponID, int pLevel)
		{
			foreach (KeyValuePair<string, EquipUpgradeData> kvp in dictData)
			{
				EquipUpgradeData upgradeData = kvp.Value;
				if (pWeaponID == upgradeData.UpgradedResourceID
					&& pLevel == upgradeData.Level)
				{
					return upgradeData;
				}
			}
			return null;
		}

		/// <summary>
		/// If rows for levels 1, 2 and 3 give MaxHP 10, 15 and 20, asking for level 2 yields MaxHP
		/// 25 and Level 2. Duplicate rows for one level are all added, and no match yields zero
		/// stats with Level 1.
		/// </summary>
		public EquipUpgradeData GetAccumulatedUpgradeData(int pWeaponID, int pLevel)
		{
			// The sums go into a fresh object because operator + writes into its left operand;
			// summing into a table row would change the table itself.
			EquipUpgradeData accumulatedUpgradeData = new EquipUpgradeData();
			accumulatedUpgradeData.Level = 1;
			foreach (KeyValuePair<string, EquipUpgradeData> kvp in dictData)
			{
				EquipUpgradeData upgradeData = kvp.Value;
				if (pWeaponID == upgradeData.UpgradedResourceID
					&& upgradeData.Level <= pLevel)
				{
					accumulatedUpgradeData += upgradeData;
                    if (upgradeData.Level > accumulatedUpgradeData.Level)
                    {
                        accumulatedUpgradeData.Level = upgradeData.Level;
                    }
				}
			}
			return accumulatedUpgradeData;
		}
	}
}
