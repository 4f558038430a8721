/*
 * Splits a key on underscores and builds a ResourceKey from the pieces, so pieces after the second
 * are dropped.
 */
using System;

namespace Gunplay.Feature
{  
    public class ResourceKeyParser
    {
        private const char Delimiter = '_';

        public static ResourceKey GetResourceKey(string pKey)
        {
            string[] texts = pKey.Split(Delimiter);

            return new ResourceKey(texts);
        }
    }
}
