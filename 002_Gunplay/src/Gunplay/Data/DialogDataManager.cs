/*
 * Stores dialog lines and answers per-stage queries by scanning every row: either the lines of one
 * dialog type, or the distinct portraits used.
 */
using System;
using System.Collections.Generic;
namespace Gunplay.Data
{
	public class DialogDataManager : CynoFen.StaticBase<string, DialogData, DialogDataManager>
	{
        /// <summary>
        /// The DialogType is compared through its int value against the stored Type, and the result
        /// keeps dictData enumeration order.
        /// </summary>
        public List<DialogData> GetDialogDataList(int pStageID, DialogType pDialogType)
		{
			List<DialogData> list = new List<DialogData>();
			foreach (DialogData dialogData in dictData.Values)
			{
                if (dialogData.StageID == pStageID && dialogData.Type == (int)pDialogType)
				{
					list.Add(dialogData);
				}
			}
			return list;
		}

		/// <summary>
		/// Rows with Side -1 are skipped, and each portrait is listed once, in first-seen order.
		/// Null or empty portraits are not filtered out here.
		/// </summary>
		public List<string> GetPortraitList(int pStageID)
		{
			List<string> list = new List<string>();
			foreach (DialogData dialogData in dictData.Values)
			{
				if (dialogData.StageID == pStageID && dialogData.Side != -1)
				{
                    if (!list.Contains(dialogData.Portrait))
					{
                        list.Add(dialogData.Portrait);
					}
				}
			}
			return list;
		}
	}
}
