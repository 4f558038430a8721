/*
 * Builds the AI editor's note table. The base Init fills it from JSON, then three generated
 * entries are added for every skill row, and finally the table is rebuilt in ascending ID order.
 * Only skills already in the skill table when Init runs get entries.
 */
using System.Collections.Generic;
using System.Linq;
namespace Gunplay.Data
{
	public class AIEditorDataManager : CynoFen.StaticBase<int, AIEditorData, AIEditorDataManager>
	{
		public override void Init(string json)
		{
			base.Init(json);
			// Skill rows are read through StaticBase's shared Instance for the skill table, so
			// that table must be loaded before this Init is called.
			var skillDatas = CynoFen.StaticBase<int, Data.SkillData, Data.SkillDataManager>.Instance.ToArray();

			foreach (var data in skillDatas)
			{
				var aied = new AIEditorData();
				// IDs fall into three bands by offset, so skill 42 yields 1000042, 2000042 and
				// 3000042. The bands stay apart only while skill IDs are below 1000000.
				aied.ID = 1000000 + data.ID;
				// The three notes label using the skill, asking whether its cooldown has finished,
				// and using it directly once the cooldown has finished; each embeds the skill ID
				// and Note1.
				aied.Note = string.Format("使用技能 {0} - {1}", data.ID, data.Note1);
				this.Add(aied.ID, aied);

				aied = new AIEditorData();
				aied.ID = 2000000 + data.ID;
				aied.Note = string.Format("技能 {0} - {1} 是否 CD 完畢？", data.ID, data.Note1);
				this.Add(aied.ID, aied);
				
				aied = new AIEditorData();
				aied.ID = 3000000 + data.ID;
				aied.Note = string.Format("技能 {0} - {1} CD 完畢則直接使用技能", data.ID, data.Note1);
				this.Add(aied.ID, aied);
			}

			// Rebuilding by inserting in key order places the generated entries among the authored
			// ones by ID, instead of after them, for code that enumerates dictData.
			var dict = new Dictionary<int, AIEditorData>();
			foreach (var i in this.dictData.OrderBy(i => i.Key))
			{
				dict.Add(i.Key, i.Value);
			}
			this.dictData = dict;
		}
	}
}
