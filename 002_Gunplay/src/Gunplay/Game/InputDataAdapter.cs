/*
 * Stores and reads deterministic per-frame input values in TrueSync's input table, each addressed
 * by a one-byte key. Every setter writes through TrueSyncInput and then calls SendInputToServer;
 * every getter and HasByte reads straight back from TrueSyncInput. The SyncedInputKey overloads
 * cast the enum to its byte value and forward to the byte-keyed methods, so both forms reach the
 * same slot.
 */
using UnityEngine;
using TrueSync;
using Gunplay.Game;

namespace Gunplay.Game
{
    public class InputDataAdapter
    {
        public static void SetFixedPoint(byte pKey, FP pValue)
        {
            TrueSyncInput.SetFP(pKey, pValue);
            SendInputToServer();
        }

        public static FP GetFixedPoint(byte pKey)
        {
            return TrueSyncInput.GetFP(pKey);
        }

        /// <summary>
        /// Packs the three values into a new three-element array in argument order, so whoever
        /// reads this key back must expect index 0 = pValue1, 1 = pValue2, 2 = pValue3.
        /// </summary>
        public static void SetBytes(byte pKey, byte pValue1, byte pValue2, byte pValue3)
        {
            byte[] l_BytesData = {
                pValue1,
                pValue2,
                pValue3
            };
            TrueSyncInput.SetByteArray(pKey, l_BytesData);
            SendInputToServer();
        }

        public static void SetByte(byte pKey, byte pValue)
        {
            TrueSyncInput.SetByte(pKey, pValue);
            SendInputToServer();
        }

        /// <summary>
        /// The enum is cast straight to byte, so two SyncedInputKey members with the same
        /// underlying value would share one slot.
        /// </summary>
        public static void SetByte(SyncedInputKey inputKey, TSPlayerInfo info, byte pValue)
        {
            SetByte((byte)inputKey, pValue);
        }

        public static byte GetByte(byte pKey)
        {
            return TrueSyncInput.GetByte(pKey);
        }

        public static byte GetByte(SyncedInputKey inputKey, TSPlayerInfo info)
        {
            return GetByte((byte)inputKey);
        }

        public static bool HasByte(byte pKey)
        {
            return TrueSyncInput.HasByte(pKey);
        }

        public static bool HasByte(SyncedInputKey inputKey, TSPlayerInfo info)
        {
            return HasByte((byte)inputKey);
        }

        public static void SetTrueSyncVector(byte pKey, TSVector pVector)
        {
            TrueSyncInput.SetTSVector(pKey, pVector);
            SendInputToServer();
        }

        public static void SetTrueSyncVector(SyncedInputKey inputKey, TSPlayerInfo info, TSVector pVector)
        {
            SetTrueSyncVector((byte) inputKey, pVector);
        }

        public static TSVector GetTrueSyncVector(byte pKey)
        {
            return TrueSyncInput.GetTSVector(pKey);
        }

        public static TSVector GetTrueSyncVector(SyncedInputKey inputKey, TSPlayerInfo info)
        {
            return GetTrueSyncVector((byte) inputKey);
        }

        private static void SendInputToServer()
        {
        }
    }
}
