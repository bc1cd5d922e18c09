/*
 * Looks up text by integer key in a shared static table, returning "????" for unknown keys.
 */
using System.Collections.Generic;
using LitJson;

public class GameLanguage
{
    public static string GetWords(int key)
    {
        if (words.ContainsKey(key))
            return words[key];
        return "????";
    }

    public static Dictionary<int, string> words = new Dictionary<int, string>();
}
