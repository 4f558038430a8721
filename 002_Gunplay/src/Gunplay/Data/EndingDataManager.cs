/*
 * Collects the distinct portraits of the dialogs that endings refer to, reading each dialog
 * through the DialogDataManager instance, so the dialog table must be loaded first.
 */
using System;
using System.Collections.Generic;
namespace Gunplay.Data
{
	public class EndingDataManager : CynoFen.StaticBase<string, EndingData, EndingDataManager>
	{
		public List<string> GetPortraitList()
		{
			List<string> list = new List<string>();
			foreach (EndingData endingData in dictData.Values)
			{
				// Endings with no DialogID are skipped before any dialog lookup.
				if (string.IsNullOrEmpty(endingData.DialogID))
				{
					continue;
				}
				DialogData dialogData = CynoFen.StaticBase<string, DialogData, DialogDataManager>.Instance.Find(endingData.DialogID);
                // Dialogs with Side -1, portraits already listed, and null or empty portraits are
                // all left out.
                if (dialogData.Side != -1 && !list.Contains(dialogData.Portrait) && !string.IsNullOrEmpty(dialogData.Portrait))
				{
                    list.Add(dialogData.Portrait);
				}
			}
			return list;
		}
	}
}
