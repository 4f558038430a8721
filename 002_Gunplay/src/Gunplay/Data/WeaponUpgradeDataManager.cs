/*
 * Scans the whole upgrade table for a weapon's row at one level, or sums every row up to a level.
 */
using System.Collections.Generic;
namespace Gunplay.Data
{
	public class WeaponUpgradeDataManager : CynoFen.StaticBase<string, WeaponUpgradeData, WeaponUpgradeDataManager>
	{
		public WeaponUpgradeData GetUpgradeData(int pWeaponID, int pLevel)
		{
			foreach (KeyValuePair<string, WeaponUpgradeData> kvp in dictData)
			{
				WeaponUpgradeData upgradeData = kvp.Value;
				if (pWeaponID == upgradeData.UpgradedResourceID
					&& pLevel == upgradeData.Level)
				{
					return upgradeData;
				}
			}
			return null;
		}

		public WeaponUpgradeData GetAccumulatedUpgradeData(int pWeaponID, int pLevel)
		{
			// Starts fresh at level 1, so a weapon with no rows at or below pLevel gets zero stats
			// and level 1.
			WeaponUpgradeData accumulatedUpgradeData = new WeaponUpgradeData();
			accumulatedUpgradeData.Level = 1;
			foreach (KeyValuePair<string, WeaponUpgradeData> kvp in dictData)
			{
				WeaponUpgradeData upgradeData = kvp.Value;
				if (pWeaponID == upgradeData.UpgradedResourceID
					&& upgradeData.Level <= pLevel)
				{
					accumulatedUpgradeData += upgradeData;
                    // The + operator leaves Level alone, so it is set here; it ends at the highest
                    // matched level, e.g. rows 1, 2 and 3 with pLevel 2 give 2.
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
