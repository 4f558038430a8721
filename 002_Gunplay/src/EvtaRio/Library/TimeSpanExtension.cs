/*
 * ToCustomString fills the [d], [h], [m] and [s] placeholders of a template with the span's parts,
 * padded to two digits. For example, 1 day 3:05:09 with "[h]:[m]:[s]" gives "03:05:09".
 */
using System;
using UnityEngine;

namespace EvtaRio.Library {

    public static class TimeSpanExtension {

        private const string DIGITAL_FORMAT = "D2";

        public static string ToCustomString(this TimeSpan span, string pFormattedText) {

            pFormattedText = pFormattedText.Replace("[d]", span.Days.ToString(DIGITAL_FORMAT));
            pFormattedText = pFormattedText.Replace("[h]", span.Hours.ToString(DIGITAL_FORMAT));
            pFormattedText = pFormattedText.Replace("[m]", span.Minutes.ToString(DIGITAL_FORMAT));
            pFormattedText = pFormattedText.Replace("[s]", span.Seconds.ToString(DIGITAL_FORMAT));

            return pFormattedText;
        }
    }
}
