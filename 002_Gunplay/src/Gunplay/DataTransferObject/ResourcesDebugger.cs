/*
 * Debug text for a resource table (currency code or resource key -> amount): one line per entry.
 */
using System.Collections.Generic;

namespace Gunplay.DataTransferObject
{
    public class ResourcesDebugger
    {
        public static string ToDebugMessage<TKey>(Dictionary<TKey, int> pResources)
        {
            string debugMessage = string.Empty;
            foreach (var item in pResources)
            {
                debugMessage += string.Format("\n {0}: {1}", item.Key, item.Value);
            }
            return debugMessage;
        }
    }
}
