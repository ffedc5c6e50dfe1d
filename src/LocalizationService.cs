/*
 * Gives the current language's text for a key. The texts ship as Resources/Localization.txt: a
 * header line "key<TAB>English", then one tab-separated line per key; the first language column is
 * the current language. An unknown key returns the key itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VALRABEX.Localization
{
}

public class LocalizationService : MonoSingleton<LocalizationService>
{
    public string fileName = "Localization";

    private Dictionary<string, string> texts;

    public string GetTextByKey(string key)
    {
        if (texts == null)
        {
            Load();
        }
        string text;
        return key != null && texts.TryGetValue(key, out text) ? text : key;
    }

    private void Load()
    {
        texts = new Dictionary<string, string>();
        TextAsset asset = Resources.Load<TextAsset>(fileName);
        if (asset == null)
        {
            Debug.LogWarning("Localization file not found: " + fileName);
            return;
        }
        string[] lines = asset.text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 1; i < lines.Length; i++)
        {
            string[] columns = lines[i].TrimEnd('\r').Split('\t');
            if (columns.Length > 1)
            {
                texts[columns[0]] = columns[1];
            }
        }
    }
}
