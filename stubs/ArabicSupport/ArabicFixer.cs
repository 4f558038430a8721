// Stand-in for the ArabicSupport asset's ArabicFixer: joins Arabic/Persian letters into their presentation forms and reverses them for left-to-right display.
using System.Collections.Generic;
using System.Text;

namespace ArabicSupport
{
    public static class ArabicFixer
    {
        // letter -> (isolated presentation form, joins the following letter too). Forms follow as isolated, final, initial, medial.
        // Hamza and tatweel are left out: they stay as they are and break the joining.
        static readonly Dictionary<char, (char isolated, bool dual)> letters = new Dictionary<char, (char, bool)>();

        static ArabicFixer()
        {
            const string right = "\u0622\u0623\u0624\u0625\u0627\u0629\u062F\u0630\u0631\u0632\u0648\u0649";
            char form = '\uFE81';
            for (char c = '\u0622'; c <= '\u064A'; c++)
            {
                if (c > '\u063A' && c < '\u0641') continue;
                bool dual = right.IndexOf(c) < 0;
                Add(c, form, dual);
                form += (char)(dual ? 4 : 2);
            }
            Add('\u067E', '\uFB56', true);
            Add('\u0686', '\uFB7A', true);
            Add('\u0698', '\uFB8A', false);
            Add('\u06A9', '\uFB8E', true);
            Add('\u06AF', '\uFB92', true);
            Add('\u06CC', '\uFBFC', true);
        }

        // The isolated form itself is accepted as the letter too (callers pre-map some Persian letters to it).
        static void Add(char pLetter, char pIsolated, bool pDual)
        {
            letters[pLetter] = letters[pIsolated] = (pIsolated, pDual);
        }

        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
        {
            string[] lines = str.Split('\n');
            for (int i = 0; i < lines.Length; i++) lines[i] = FixLine(lines[i], showTashkeel, useHinduNumbers);
            return string.Join("\n", lines);
        }

        static bool IsTashkeel(char c)
        {
            return (c >= '\u064B' && c <= '\u065F') || c == '\u0670';
        }

        static string FixLine(string pLine, bool pShowTashkeel, bool pUseHinduNumbers)
        {
            bool arabic = false;
            foreach (char c in pLine) arabic |= letters.ContainsKey(c);
            if (!arabic) return pLine;

            var shaped = new StringBuilder();
            for (int i = 0; i < pLine.Length; i++)
            {
                char c = pLine[i];
                if (IsTashkeel(c))
                {
                    if (pShowTashkeel) shaped.Append(c);
                    continue;
                }
                if (pUseHinduNumbers && c >= '0' && c <= '9') c = (char)(c - '0' + '\u0660');
                if (!letters.TryGetValue(c, out var letter))
                {
                    shaped.Append(c);
                    continue;
                }
                int previous = Neighbour(pLine, i, -1), next = Neighbour(pLine, i, 1);
                bool joinsPrevious = previous >= 0 && letters[pLine[previous]].dual;
                (char isolated, bool dual) nextLetter = next >= 0 ? letters[pLine[next]] : default;
                // Lam followed by an alef becomes one lam-alef ligature.
                int alef = next >= 0 && letter.isolated == '\uFEDD' ? "\uFE81\uFE83\uFE87\uFE8D".IndexOf(nextLetter.isolated) : -1;
                if (alef >= 0)
                {
                    shaped.Append((char)('\uFEF5' + alef * 2 + (joinsPrevious ? 1 : 0)));
                    i = next;
                    continue;
                }
                bool joinsNext = letter.dual && next >= 0;
                shaped.Append((char)(letter.isolated + (joinsPrevious ? (joinsNext ? 3 : 1) : (joinsNext ? 2 : 0))));
            }

            // Reversed for a left-to-right renderer; runs of Latin letters and digits keep their own order.
            char[] chars = shaped.ToString().ToCharArray();
            System.Array.Reverse(chars);
            for (int start = 0; start < chars.Length; start++)
            {
                if (!IsLeftToRight(chars[start])) continue;
                int end = start;
                for (int k = start; k < chars.Length && !IsRightToLeft(chars[k]); k++)
                {
                    if (IsLeftToRight(chars[k])) end = k;
                }
                System.Array.Reverse(chars, start, end - start + 1);
                start = end;
            }
            return new string(chars);
        }

        static bool IsRightToLeft(char c)
        {
            return (c >= '\u0590' && c < '\u0800' && !char.IsDigit(c)) || (c >= '\uFB1D' && c <= '\uFEFC');
        }

        static bool IsLeftToRight(char c)
        {
            return !IsRightToLeft(c) && char.IsLetterOrDigit(c);
        }

        // The nearest letter before (pStep -1) or after (+1) index pIndex, skipping tashkeel; -1 when a non-letter comes first.
        static int Neighbour(string pLine, int pIndex, int pStep)
        {
            for (int i = pIndex + pStep; i >= 0 && i < pLine.Length; i += pStep)
            {
                if (IsTashkeel(pLine[i])) continue;
                return letters.ContainsKey(pLine[i]) ? i : -1;
            }
            return -1;
        }
    }
}
