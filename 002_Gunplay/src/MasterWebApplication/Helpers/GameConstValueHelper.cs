/*
 * Reads named integer constants from the config table: GetConstValue finds the config record for a
 * key, such as the three maximum keys here, and parses its Value with int.Parse, which throws on
 * non-integer text.
 */
using Gunplay.Data;

namespace MasterWebApplication.Helpers
{
    public class GameConstValueHelper
    {
        public const string KEY_CURRENCY_MAXIMUM = "Currency_Maximum";
        public const string KEY_SCORE_MAXIMUM = "Score_Maximum";
        public const string KEY_MATERIAL_MAXIMUM = "Material_Maximum";

        public static int GetConstValue(string pKey)
        {
            var data = ConfigDataManager.Instance.Find(pKey);
            return int.Parse(data.Value);
        }
    }
}
