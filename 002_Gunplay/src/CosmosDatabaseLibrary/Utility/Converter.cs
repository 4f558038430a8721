/*
 * Maps an object onto another type by a JSON round trip with Json.NET, so members carry over where
 * their JSON names match. ConvertList applies the same conversion to each element in order and
 * returns a new list; a null list throws when Count is read.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CosmosDatabaseLibrary.Utility
{
    public class Converter
    {
        public Converter()
        {
        }

        public static T Convert<T>(object pData)
        {
            var serializedData = JsonConvert.SerializeObject(pData);
            return JsonConvert.DeserializeObject<T>(serializedData);
        }

        public static List<TOutput> ConvertList<T, TOutput>(List<T> pDataList)
        {
            List<TOutput> result = new List<TOutput>();
            for (int i = 0; i < pDataList.Count; i++)
            {
                result.Add(Convert<TOutput>(pDataList[i]));
            }

            return result;
        }
    }
}
