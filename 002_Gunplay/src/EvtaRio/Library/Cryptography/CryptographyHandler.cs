/*
 * A static holder for the active ICryptographer, chosen by CryptographyType. CreateInstance must
 * run before Instance is read, or Instance is null. Calling it again replaces the current
 * instance.
 */
using System;

namespace EvtaRio.Library.Cryptography
{
    public class CryptographyHandler
    {
        private static ICryptographer instance;

        public static ICryptographer Instance
        {
            get
            {
                return instance;
            }
        }

        public static void CreateInstance(CryptographyType pType)
        {
            switch (pType)
            {
                case CryptographyType.NONE:
                    instance = new None();
                    break;

                case CryptographyType.BASE_64:
                    instance = new Base64();
                    break;

                default:
                    // An unlisted type throws and leaves the previous instance in place.
                    throw new ArgumentException();
            }
        }
    }
}
