/*
 * Text component whose text getter turns Unity's wrapped layout lines into hard line breaks and
 * then reshapes the result with RtlFix; the setter and BaseText work with the raw string.
 */
using System.Collections.Generic;
using UPersian.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace UPersian.Components
{
    [AddComponentMenu("UI/RtlText")]
    public class RtlText : Text
    {

        protected char LineEnding = '\n';

        public string BaseText
        {
            get { return base.text; }
        }

        public override string text
        {
            get
            {
                var str = base.text;

                // Lays out the raw text at the current rect size, so the line starts match what is
                // drawn.
                cachedTextGenerator.Populate(str, GetGenerationSettings(rectTransform.rect.size));

                var lines = cachedTextGenerator.lines as List<UILineInfo>;

                if (lines == null) return null;

                var result = string.Empty;
                for (var i = 0; i < lines.Count; i++)
                {
                    // Each line except the last is cut from its own start to the next line's start
                    // and gets LineEnding unless it already ends in \n or \r, so "abcdef" wrapped
                    // at index 3 becomes "abc\ndef".
                    if (i < lines.Count - 1)
                    {
                        var start = lines[i].startCharIdx;
                        var count = lines[i + 1].startCharIdx - lines[i].startCharIdx;
                        result += str.Substring(start, count);

                        if (result.Length > 0)
                            if (result[result.Length - 1] != '\n' && result[result.Length - 1] != '\r')
                                result += LineEnding;
                    }
                    else
                        result += str.Substring(lines[i].startCharIdx);
                }

                return result.RtlFix();
            }
            set
            {
                base.text = value;
            }
        }

    }

}
