/*
 * Maps a zero-based index to a banner image name under the banner folder.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Gunplay.UI
{
    public class BannerIcon : ImageIcon
    {
        protected override string GetPathName()
        {
            return "Image/Banner/";
        }

        protected override string GetImageName(int pIndex)
        {
            // One is added and the result padded to two digits, so index 0 gives UI_President01.
            string idString = "UI_President" + (pIndex + 1).ToString("D2");
            return idString;
        }
    }
}
