/*
 * Builds and splits resource keys of the form code_id. GetResourceKey(3, "7") gives "3_7", and a
 * null or empty id gives just "3". GetResourceDefinitions splits on every underscore, so "3_7"
 * becomes ["3", "7"].
 */
using System.Linq;

namespace MasterWebApplication.Helpers
{
    public class IdHelper
    {
        private const char UNDERLINE = '_';

        public static string GetResourceKey(byte pResourceCode, string pResourceId = null)
        {
            if (string.IsNullOrEmpty(pResourceId))
            {
                return pResourceCode.ToString();
            }

        return string.Format("{0}{1}{2}", pResourceCode, UNDERLINE, pResourceId);
        }

        public static string[] GetResourceDefinitions(string pResourceKey)
        {
            return pResourceKey.Split(UNDERLINE).ToArray(); 
        }
    }
}
