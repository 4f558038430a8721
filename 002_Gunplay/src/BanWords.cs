/*
 * Reports whether a chat string contains any entry of a fixed list of blocked words, matched as
 * upper-case substrings.
 */
using System;

public class BanWords
{
    public static bool HasBanWords(string checkstring)
    {
        // The English entries are stored in upper case, so upper-casing the input makes them match
        // in any case. checkstring must not be null.
        checkstring = checkstring.ToUpper ();

        for (int i=0; i < Ban.Length; i++)
        {
            if (checkstring.Contains(Ban[i]))
            {
                return true;
            }
        }

        return false;
    }


    private static string[] Ban = new string[]
    {
        //Chinese
        "操",
        "屌",
        "幹",
        "淦",
        "嫩",
        "你老師",
        "你媽",
        "你娘",
        "你爹",
        "你爸",
        "他媽",
        "他爸",
        "她媽",
        "她爸",
        "它媽",
        "它爸",
        "他爹",
        "他娘",
        "她爹",
        "她娘",
        "它爹",
        "它娘",
        "雞掰",
        "雞雞",
        "三小",
        "老二",
        "射精",

        //English
        "FUCK",
        "NIGGER",
        "SUCK",
        "SHIT",
        "IDIOT"
    };
}
