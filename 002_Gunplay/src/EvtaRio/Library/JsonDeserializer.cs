/*
 * Turns JSON into a dictionary of records keyed by ID. With Newtonsoft, the JSON must already be
 * an object keyed by ID. With Unity's JsonUtility, the JSON must be a wrapper {"data":[...]}
 * holding a list. Each record is then indexed by its public field named ID, read by reflection.
 * Only int and string keys are supported.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace EvtaRio.Library
{
    /// <summary>
    /// JsonUtility cannot parse a top-level array, so the list must sit under a field named exactly
    /// data.
    /// </summary>
    [Serializable]
    public class BuiltInJsonFormat<TValue>
    {
        public List<TValue> data;
    }

    public class JsonDeserializer
    {
        private const string ID = "ID";

        public static Dictionary<TKey, TValue> Deserialize<TKey, TValue>(string pJson, bool pIsBuiltinJson)
        {
            if (pIsBuiltinJson)
            {
                BuiltInJsonFormat<TValue> jsonFormat = JsonUtility.FromJson<BuiltInJsonFormat<TValue>>(pJson);
                // A null list is reported as a format error naming TValue.
                if (jsonFormat.data == null)
                {
                    throw new FormatException(string.Format("Please check [System.Serializable] has been added on {0}.", typeof(TValue)));
                }
                return ConvertListToDictionary<TKey, TValue>(jsonFormat.data);
            }
            else
            {
                return JsonConvert.DeserializeObject<Dictionary<TKey, TValue>>(pJson);
            }
        }

        /// <summary>
        /// Convert Value List to Value Dictionary.
        /// </summary>
        /// <typeparam name="TKey"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="pDataList"></param>
        /// <returns></returns>
        private static Dictionary<TKey, TValue> ConvertListToDictionary<TKey, TValue>(List<TValue> pDataList)
        {
            // ParseKeyType throws for any key type other than int or string, so unsupported keys
            // fail before any record is read.
            KeyType keyType = ParseKeyType<TKey>();
            Dictionary<TKey, TValue> resultDict = new Dictionary<TKey, TValue>();

            if (keyType != KeyType.NONE)
            {
                for (int i = 0; i < pDataList.Count; i++)
                {
                    TValue data = pDataList[i];
                    // The key is read from the record itself, so the JSON list needs no separate
                    // key column.
                    object key = GetKey(data);

                    switch (keyType)
                    {
                        case KeyType.INT:
                            {
                                // Unboxing requires the ID field to be exactly int. Dictionary.Add
                                // throws on a duplicate ID.
                                resultDict.Add((TKey)key, data);
                            }
                            break;

                        case KeyType.STRING:
                            {
                                string keyValue = Convert.ToString(key);
                                // Records with a null or empty string ID are skipped. Int keys
                                // have no such filter, so an ID of 0 is kept.
                                if (!string.IsNullOrEmpty(keyValue))
                                {
                                    resultDict.Add((TKey)key, data);
                                }
                            }
                            break;
                    }
                }
            }
            return resultDict;
        }

        private static KeyType ParseKeyType<TKey>()
        {
            KeyType keyType = KeyType.NONE;

            if (typeof(TKey) == typeof(int))
            {
                keyType = KeyType.INT;
            }
            else if (typeof(TKey) == typeof(string))
            {
                keyType = KeyType.STRING;
            }
            else
            {
                throw new NotSupportedException(string.Format("{0} type not support!", typeof(TKey)));
            }

            return keyType;
        }

        /// <summary>
        /// Get ID of T object.
        /// </summary>
        /// <param name="pData"></param>
        /// <returns></returns>
        private static object GetKey(object pData)
        {
            Type type = pData.GetType();

            // Only a public field named exactly ID is found; a property with that name is not.
            FieldInfo info = type.GetField(ID);
            return info.GetValue(pData);
        }

        private enum KeyType
        {
            NONE,
            INT,
            STRING,
        }
    }
}
