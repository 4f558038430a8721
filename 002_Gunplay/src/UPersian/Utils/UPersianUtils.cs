/*
 * String extensions for right-to-left text: RtlFix swaps a few characters around ArabicFixer.Fix,
 * and IsRtl detects Arabic-script characters.
 */
using UnityEngine;
using Gunplay.Data;

namespace UPersian.Utils {
    public static class UPersianUtils
    {

        public static string RtlFix(this string str)
        {

            str = str.Replace('ی', 'ﻱ');

            str = str.Replace('ک', 'ﻙ');

            str = ArabicSupport.ArabicFixer.Fix(str, true, false);

            str = str.Replace('ﺃ', 'آ');

            return str;
        }

        public static bool IsRtl(this string str)
        {
            var res = false;

            // Returns true as soon as one character falls in the Unicode Arabic block
            // (U+0600–U+06FF) or Arabic Presentation Forms-B (U+FE70–U+FEFF); an empty string
            // gives false.
            foreach (var c in str)
                if ((c >= 0x0600 && c <= 0x06FF) || (c >= 0xFE70 && c <= 0xFEFF))
                {
                    res = true;
                    break;
                }

            return res;
        }

    }
}
