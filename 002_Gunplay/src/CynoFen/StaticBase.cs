/*
 * Base for singleton static data tables keyed by ID. A table is filled from a JSON object through
 * Init, or entry by entry through Add, and then read with Find, TryGetValue or ToArray. Missing
 * keys log an error and return one shared default value instead of throwing. TChildType is the
 * derived table type, created on first access to Instance.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CynoFen
{
    public class StaticBase<TKey, TValue, TChildType>
    {
        protected static TChildType _Instance;
        protected Dictionary<TKey, TValue> dictData = new Dictionary<TKey, TValue>();
        /// <summary>
        /// Made once when the table is built and returned for every missing key, so changes to it
        /// show up in later misses too.
        /// </summary>
        protected TValue defaultValue = Activator.CreateInstance<TValue>();

        /// <summary>
        /// 单例对象
        /// </summary>
        public static TChildType Instance
        {
            get
            {
                if (_Instance == null)
                {
                    // Created through its parameterless constructor on first read; the setter can
                    // replace it at any time.
                    _Instance = Activator.CreateInstance<TChildType>();
                }

                return _Instance;
            }
            set
            {
                _Instance = value;
            }
        }

        public virtual void Init(string json)
        {
            // Replaces the whole dictionary, so entries added before Init are lost, and a
            // dictionary obtained from an earlier GetDataContainer call no longer belongs to the
            // table.
            dictData = JsonConvert.DeserializeObject<Dictionary<TKey, TValue>>(json);
        }

        /// <summary>
        /// 放值
        /// </summary>
        public virtual void Add(TKey key, TValue value)
        {
            // A duplicate key is logged and ignored, so the first value stays.
            if (dictData.ContainsKey(key))
            {
                string str = string.Format("{0} : key {1} already exists.", typeof(TValue).Name, key);
                Debug.LogError(str);
                return;
            }

            dictData.Add(key, value);
        }

        /// <summary>
        /// 查询
        /// </summary>
        public virtual TValue Find(TKey id)
        {
            if (!dictData.ContainsKey(id))
            {
                string str = string.Format("{0} : id {1} is null.", typeof(TValue).Name, id);
                Debug.LogError(str);
                return defaultValue;
            }

            return dictData[id];
        }

        /// <summary>
        /// 是否包含
        /// </summary>
        public virtual bool ContainsKey(TKey id)
        {
            return dictData.ContainsKey(id);
        }

        /// <summary>
        /// 安全的查询
        /// </summary>
        public virtual bool TryGetValue(TKey id, out TValue value)
        {
            // On a miss, value is set to the shared default instead of being left at
            // default(TValue).
            if (!dictData.TryGetValue(id, out value))
            {
                string str = string.Format("{0} : id {1} is null.", typeof(TValue).Name, id);
                Debug.LogError(str);
                value = defaultValue;
                return false;
            }

            return true;
        }

        /// <summary>
        /// return data as a TValue[] array；
        /// 
        /// attention：
        /// The order is not fixed,
        /// depends on the deserialization sequence from json.
        /// </summary>
        public virtual TValue[] ToArray()
        {
            TValue[] all = new TValue[dictData.Count];
            dictData.Values.CopyTo(all, 0);

            return all;
        }

        /// <summary>
        /// 获取字典指针
        /// </summary>
        public Dictionary<TKey, TValue> GetDataContainer()
        {
            // Returns the live dictionary, not a copy, so changes made through it change the
            // table.
            return dictData;
        }
    }
}
