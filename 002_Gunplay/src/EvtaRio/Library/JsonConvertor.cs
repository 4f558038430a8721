/*
 * Holds Newtonsoft converters that store compact values as a single JSON string. Arrays become
 * comma-joined text, while dictionaries and probability tables become JSON text embedded inside a
 * string. Each ReadJson reverses its WriteJson. The probability converter also rejects tables
 * whose percentages total less than 100.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EvtaRio.Library
{
    /// <summary>
    /// Inherit from JsonConverter for Newtonsoft.Json.
    /// Support array format starting with a simple float. ex [0.1,0.3,0.3]
    /// </summary>
    public class CustomArrayConverter<T> : JsonConverter
    {
        private const char COMMA = ',';

        /// <summary>
        /// Only an exact T[] is matched, so a List&lt;T&gt; of the same elements is not handled by
        /// this converter.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            if (objectType == typeof(T[]))
            {
                return true;
            }
            return false;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // The value must arrive as a JSON string such as "2,3,5", not as a JSON array token.
            if (!(reader.Value is string))
            {
                throw new FormatException(string.Format("Data {0} should be string type, not {1} type", reader.Value, reader.Value == null ? "null" : reader.Value.GetType().Name));
            }

            var stringSplit = (string)reader.Value;

            // An empty string gives a zero-length array instead of one element parsed from "".
            if (string.IsNullOrEmpty(stringSplit))
            {
                return new T[0];
            }

            // Example: "2,3,5" splits into "2", "3" and "5", which become the ints 2, 3 and 5
            // below.
            string[] values = stringSplit.Split(COMMA);

            var result = new T[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                // Each piece is converted on its own, and one piece that cannot become T makes
                // ChangeType throw, failing the whole read.
                var value = (T)Convert.ChangeType(values[i], typeof(T));
                result[i] = value;
            }
            return result;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Builds text such as [2,3] → "2,3", with the separator skipped after the last
            // element; an empty array writes "".
            string appendString = string.Empty;

            if (value.GetType() == typeof(T[]))
            {
                var list = (T[])value;
                for (int i = 0; i < list.Length; i++)
                {
                    if (i == list.Length - 1)
                    {
                        appendString += list[i].ToString();
                    }
                    else
                    {
                        appendString += list[i].ToString() + COMMA;
                    }
                }
            }
            else
            {
                throw new Exception(string.Format("{0} is not {1}[] object.", value.GetType(), typeof(T)));
            }

            // Written as one JSON string, so ReadJson receives exactly the string form it expects.
            writer.WriteValue(appendString);
        }
    }

    /// <summary>
    /// Inherit from JsonConverter for Newtonsoft.Json
    /// Support array format starting with a simple int. ex [2,3,5,7]
    /// </summary>
    public class CustomIntArrayConverter : CustomArrayConverter<int>
    {

    }

    /// <summary>
    /// Inherit from JsonConverter for Newtonsoft.Json.
    /// Support array format starting with a simple string. ex [0001,0002,0005,0007]
    /// </summary>
    public class CustomStringArrayConverter : CustomArrayConverter<string>
    {

    }

    /// <summary>
    /// Inherit from JsonConverter for Newtonsoft.Json
    /// Support dictionary format for string mapping. ex {"A":"1","B":"2"}
    /// </summary>
    public class CustomStringDictionaryConverter : JsonConverter
    {
        /// <summary>
        /// Only Dictionary&lt;string, int&gt; is matched, so the quoted values in the example are
        /// read as ints.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            if (objectType == typeof(Dictionary<string, int>))
            {
                return true;
            }
            return false;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // The token holds the whole dictionary as escaped JSON text, which is parsed a second
            // time here.
            var stringSplit = (string)reader.Value;

            Dictionary<string, int> result = JsonConvert.DeserializeObject<Dictionary<string, int>>(stringSplit);
            return result;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Serialized to JSON text first and then written as a string, which keeps the
            // nested-string form ReadJson parses.
            string appendString = JsonConvert.SerializeObject(value);
            writer.WriteValue(appendString);
        }
    }

    /// <summary>
    /// [JsonProperty] makes Newtonsoft include these properties even though their setters are
    /// private.
    /// </summary>
    public class ProbabilityItem
    {
        public ProbabilityItem(float pProbability, string pItemId)
        {
            Probability = pProbability;
            ItemId = pItemId;
        }

        [JsonProperty]
        public float Probability { get; private set; }

        [JsonProperty]
        public string ItemId { get; private set; }
    }

    /// <summary>
    /// Inherit from JsonConverter for Newtonsoft.Json
    /// Support dictionary format for string mapping. ex {"A":"1","B":"2"}
    /// </summary>
    public class CustomStringProbabilityConverter : JsonConverter
    {
        private const char COMMA = ',';

        public override bool CanConvert(Type objectType)
        {
            if (objectType == typeof(List<ProbabilityItem>))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The string holds an object of item ID to percentage, for example {"A":"60","B":"40"}.
        /// That table yields items A=60 and B=40, totalling 100, and passes. {"A":"60","B":"30"}
        /// totals 90 and throws. Totals above 100 are not rejected.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var stringSplit = (string)reader.Value;

            Dictionary<string, string> inputDict = JsonConvert.DeserializeObject<Dictionary<string, string>>(stringSplit);
            List<ProbabilityItem> result = new List<ProbabilityItem>();

            foreach (KeyValuePair<string, string> data in inputDict)
            {
                float probability = float.Parse(data.Value, System.Globalization.CultureInfo.InvariantCulture);
                result.Add(new ProbabilityItem(probability, data.Key));
            }

            float amount = CountProbabilityAmount(result);
            if (amount < 100f)
            {
                throw new ProbabilityNotReachHundredPercentageException(string.Format("Amount is {0}%", amount));
            }

            return result;
        }

        /// <summary>
        /// Plain sum of every item's Probability, used for the 100-percent check.
        /// </summary>
        private float CountProbabilityAmount(List<ProbabilityItem> pProbabilityItemList)
        {
            float amount = 0f;
            foreach (var item in pProbabilityItemList)
            {
                amount += item.Probability;
            }
            return amount;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            string appendString = JsonConvert.SerializeObject(value);
            writer.WriteValue(appendString);
        }
    }
}
