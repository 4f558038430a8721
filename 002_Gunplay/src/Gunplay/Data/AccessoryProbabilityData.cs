/*
 * Holds a weighted list of item IDs plus material counts, and picks one item from a random draw by
 * walking cumulative probability ranges.
 */
using System.Collections.Generic;
using EvtaRio.Library;
using Newtonsoft.Json;
using UnityEngine;

namespace Gunplay.Data
{
	public class AccessoryProbabilityData
	{
        public string ID { get; set; }

		[JsonConverter(typeof(CustomStringProbabilityConverter))]
		public List<ProbabilityItem> Probabilities { get; set; }

		[JsonConverter(typeof(CustomStringDictionaryConverter))]
		public Dictionary<string, int> Materials { get; set; }

		/// <summary>
		/// Each item owns the range from the sum of the earlier weights up to that sum plus its own
		/// weight, excluding the upper end. With weights 0.2, 0.5 and 0.3, a draw of 0.6 skips the
		/// first item (0 to 0.2) and lands in the second (0.2 to 0.7). pRandomValue must be on the
		/// same scale as the weights.
		/// </summary>
		public string GetItemId(float pRandomValue)
		{
			float start = 0.0f;
			float end = 0.0f;
            string itemId = null;
			foreach (ProbabilityItem item in Probabilities)
			{
				end += item.Probability;
                if (pRandomValue >= start && pRandomValue < end)
                {
                    itemId = item.ItemId;
                    break;
                }
				start = end;
			}
            // A draw outside every range, such as a negative value or one at or above the total
            // weight, falls back to the last item. An empty list makes that index -1, which List
            // rejects.
            if (itemId == null)
            {
			    itemId = Probabilities[Probabilities.Count - 1].ItemId;
            }
			return itemId;
		}

	}
}
