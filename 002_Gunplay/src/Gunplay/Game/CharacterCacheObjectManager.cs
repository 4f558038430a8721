/*
 * Keeps, for each owner id, a fixed array of pre-made objects and hands them out round-robin.
 * AddCacheObjects registers one array per id, and a repeated id makes Dictionary.Add throw.
 * GetNextCacheObject returns the current slot and advances, and BackToPreviousObject steps back
 * one slot. An id that was never registered throws KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Gunplay.Game
{
    public class CharacterCacheObjectManager<T> : MonoBehaviour
    {
        public class CacheDATA<T1>
        {
            public int Index
            {
                get;
                private set;
            } = 0;

            public T1[] Objects
            {
                get;
                private set;
            } = null;

            public CacheDATA()
            {
                Index = 0;
                Objects = null;
            }

            public void AddObjects(T1[] pCacheObjects)
            {
                Index = 0;
                Objects = pCacheObjects;
            }

            public void DecIndex()
            {
                --Index;

                if (Index < 0)
                {
                    // Stepping back from slot 0 wraps to the last slot, for example to slot 2 when
                    // there are 3 objects.
                    Index = Objects.Length - 1;
                }
            }

            public T1 GetObject()
            {
                // Objects must be a non-empty array. With 3 objects, successive calls return slots
                // 0, 1, 2, then 0 again.
                T1 aReturnObject = Objects[Index];

                ++Index;

                if (Index >= Objects.Length)
                {
                    Index = 0;
                }

                return aReturnObject;
            }
        };

        private Dictionary<byte, CacheDATA<T>> Cahce = new Dictionary<byte, CacheDATA<T>>();

        public void AddCacheObjects(byte pOwnerId, T[] pCacheObjects)
        {
            var temp = new CacheDATA<T>();
            temp.AddObjects(pCacheObjects);
            Cahce.Add(pOwnerId, temp);
        }

        public void BackToPreviousObject(byte pOwnerId)
        {
            Cahce[pOwnerId].DecIndex();
        }

        public T GetNextCacheObject(byte pOwnerId)
        {
            return Cahce[pOwnerId].GetObject();
        }
    }
}
