/*
 * Typed access to PlayerPrefs: bool and int values are stored as ints (a bool as 1 or 0), anything
 * else as a string. A key that was never set reads as the type's default value.
 */
using UnityEngine;

namespace EvtaRio.Library
{
    public static class PlayerPrefsManager
    {
        public static T GetKey<T>(string pKey)
        {
            if (!PlayerPrefs.HasKey(pKey))
            {
                return default(T);
            }

            object value;
            if (typeof(T) == typeof(bool))
            {
                value = PlayerPrefs.GetInt(pKey) != 0;
            }
            else if (typeof(T) == typeof(int))
            {
                value = PlayerPrefs.GetInt(pKey);
            }
            else
            {
                value = PlayerPrefs.GetString(pKey);
            }
            return (T)value;
        }

        public static T GetOrCreateKey<T>(string pKey, T pDefaultValue)
        {
            if (!PlayerPrefs.HasKey(pKey))
            {
                SetKey(pKey, pDefaultValue);
            }
            return GetKey<T>(pKey);
        }

        public static void SetKey<T>(string pKey, T pValue)
        {
            if (pValue is bool)
            {
                PlayerPrefs.SetInt(pKey, (bool)(object)pValue ? 1 : 0);
            }
            else if (pValue is int)
            {
                PlayerPrefs.SetInt(pKey, (int)(object)pValue);
            }
            else
            {
                PlayerPrefs.SetString(pKey, pValue == null ? null : pValue.ToString());
            }
            PlayerPrefs.Save();
        }

        public static void DeleteKey(string pKey)
        {
            PlayerPrefs.DeleteKey(pKey);
        }
    }
}
