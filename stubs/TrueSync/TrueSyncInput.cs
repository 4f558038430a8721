// Stand-in for TrueSync's InputData, TrueSyncInput, StateTracker, [AddTracking] and TrueSyncConfig.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TrueSync
{
    // One frame's input: values by type and key, so an int and a byte under the same key don't collide.
    public class InputData
    {
        internal readonly Dictionary<(Type, byte), object> values = new Dictionary<(Type, byte), object>();

        public void CleanUp()
        {
            values.Clear();
        }
    }

    public static class TrueSyncInput
    {
        // Setters write the input being gathered; getters read the input being simulated.
        public static InputData CurrentInputData { get; set; }
        public static InputData CurrentSimulationData { get; set; }

        private static void Set<T>(byte pKey, T pValue)
        {
            CurrentInputData.values[(typeof(T), pKey)] = pValue;
        }

        private static bool Has<T>(byte pKey)
        {
            return CurrentSimulationData.values.ContainsKey((typeof(T), pKey));
        }

        private static T Get<T>(byte pKey)
        {
            return CurrentSimulationData.values.TryGetValue((typeof(T), pKey), out object v) ? (T)v : default;
        }

        public static void SetInt(byte pKey, int pValue) { Set(pKey, pValue); }
        public static bool HasInt(byte pKey) { return Has<int>(pKey); }
        public static int GetInt(byte pKey) { return Get<int>(pKey); }
        public static void SetByte(byte pKey, byte pValue) { Set(pKey, pValue); }
        public static bool HasByte(byte pKey) { return Has<byte>(pKey); }
        public static byte GetByte(byte pKey) { return Get<byte>(pKey); }
        public static void SetByteArray(byte pKey, byte[] pValue) { Set(pKey, pValue); }
        public static bool HasByteArray(byte pKey) { return Has<byte[]>(pKey); }
        public static byte[] GetByteArray(byte pKey) { return Get<byte[]>(pKey); }
        public static void SetFP(byte pKey, FP pValue) { Set(pKey, pValue); }
        public static FP GetFP(byte pKey) { return Get<FP>(pKey); }
        public static void SetTSVector(byte pKey, TSVector pValue) { Set(pKey, pValue); }
        public static TSVector GetTSVector(byte pKey) { return Get<TSVector>(pKey); }
    }

    // Marks state that a rollback would restore.
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class AddTrackingAttribute : Attribute
    {
    }

    public static class StateTracker
    {
        // Tracking only serves rollback, which the single-player manager never does.
        public static void AddTracking(object pObject)
        {
        }
    }

    public class TrueSyncConfig : ScriptableObject
    {
    }
}
