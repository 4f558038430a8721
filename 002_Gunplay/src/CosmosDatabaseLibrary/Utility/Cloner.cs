/*
 * Deep-copies an object by serializing it to JSON with Json.NET and reading it back as the same
 * type; a null source returns default(T) without serializing.
 */
using Newtonsoft.Json;

namespace CosmosDatabaseLibrary.Utility
{
    public class Cloner
    {
        public Cloner()
        {
        }

        public static T DeepClone<T>(T pSource)
        {
            if (pSource != null)
            {
                var serializedSource = JsonConvert.SerializeObject(pSource);
                return JsonConvert.DeserializeObject<T>(serializedSource);
            }

            return default(T);
        }
    }
}
