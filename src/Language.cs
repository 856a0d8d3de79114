using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The UI's texts, from the key=value lines of Resources/Language.txt.
/// </summary>
public static class Language
{
    private static Dictionary<string, string> texts;

    /// <summary>
    /// The text of key, or the key itself when the file has none.
    /// </summary>
    public static string Get(string key)
    {
        if (texts == null)
        {
            texts = new Dictionary<string, string>();
            foreach (string line in Resources.Load<TextAsset>("Language").text.Split('\n'))
            {
                int equals = line.IndexOf('=');
                if (equals > 0)
                {
                    texts[line.Substring(0, equals)] = line.Substring(equals + 1).Trim();
                }
            }
        }
        string text;
        return texts.TryGetValue(key, out text) ? text : key;
    }
}
