/*
 * Finds tutorials in the tutorial table by stage ID or by auto-trigger ID; each call scans every
 * entry and returns a new list, empty when nothing matches, so callers may change it freely.
 */
using System.Collections.Generic;
namespace Gunplay.Data
{
	public class TutorialDataManager : CynoFen.StaticBase<string, TutorialData, TutorialDataManager>
	{
		public List<TutorialData> GetStageTutorialList(int pStageID)
		{
			List<TutorialData> list = new List<TutorialData>();
			foreach (TutorialData tutorialData in dictData.Values)
			{
				if (tutorialData.StageID == pStageID)
				{
					list.Add(tutorialData);
				}
			}
			return list;
		}

		public List<TutorialData> GetAutoTriggerTutorialList(string pAutoTriggerID)
		{
			List<TutorialData> list = new List<TutorialData>();
			foreach (TutorialData tutorialData in dictData.Values)
			{
				if (tutorialData.AutoTriggerID == pAutoTriggerID)
				{
					list.Add(tutorialData);
				}
			}
			return list;
		}
	}
}
