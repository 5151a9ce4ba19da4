/*
 * Loads tab-separated key and text pairs from LevelData/lang_eng once and serves them by key,
 * answering "UNDEFINED" for unknown keys.
 */
using System.Collections.Generic;
using UnityEngine;

public static class LanguageData
{
    private const string language = "eng";
    private static Dictionary<string, string> textList = new Dictionary<string, string>();
    private static bool initialized = false;

    public static void Initialize()
    {
        if (initialized) return;
        string path = "LevelData/lang_eng";
        TextAsset textFile = Resources.Load(path) as TextAsset;
        string[] lines = textFile.text.Split('\n');
        for (int i = 0; i < lines.Length; ++i)
        {
            string[] columns = lines[i].Split('\t');
            // A repeated key makes Dictionary.Add throw, and a line without a tab has no second
            // column. Either one stops loading before initialized is set.
            textList.Add(columns[0], columns[1]);
        }
        initialized = true;
    }

    public static string GetText(string key)
    {
        string result;
        if (textList.TryGetValue(key, out result) == true)
            return result;
        return "UNDEFINED";
    }
}
