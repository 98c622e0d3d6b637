// Stand-in for NGUI's Localization (with the game's two additions, Get(key, languageIndex) and
// GetFont()). Reads the CSV TextAsset "Localization" (header `KEY,<language>,...`); the chosen
// language is kept in PlayerPrefs["Language"], and changing it sends OnLocalize to every active object.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public static class Localization
{
    static Dictionary<string, string[]> mDictionary;
    static string[] mLanguages;

    public static string[] knownLanguages
    {
        get
        {
            Load();
            return mLanguages;
        }
    }

    public static string language
    {
        get
        {
            Load();
            string lang = PlayerPrefs.GetString("Language", mLanguages[0]);
            return Array.IndexOf(mLanguages, lang) < 0 ? mLanguages[0] : lang;
        }
        set
        {
            Load();
            if (Array.IndexOf(mLanguages, value) < 0) return;
            PlayerPrefs.SetString("Language", value);
            foreach (GameObject go in EngineHost.AllObjects)
                go.SendMessage("OnLocalize", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// The text for key in the current language; the key itself when it is missing.
    public static string Get(string key)
    {
        return Get(key, Array.IndexOf(knownLanguages, language));
    }

    /// The text for key in language column languageIndex (0 = the first language of the header).
    public static string Get(string key, int languageIndex)
    {
        Load();
        string[] vals;
        if (key == null || !mDictionary.TryGetValue(key, out vals)) return key;
        if (languageIndex >= 0 && languageIndex < vals.Length && vals[languageIndex].Length > 0)
            return vals[languageIndex];
        return vals.Length > 0 && vals[0].Length > 0 ? vals[0] : key;
    }

    /// The language's bitmap font. Fonts are art assets that are not here, so there is none.
    public static UIFont GetFont()
    {
        return null;
    }

    static void Load()
    {
        if (mDictionary != null) return;
        string csv = null;
        TextAsset asset = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
        if (asset != null) csv = asset.text;
        else
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.csv");
            if (File.Exists(path)) csv = File.ReadAllText(path);
        }
        var dict = new Dictionary<string, string[]>();
        string[] langs = new string[] { "English" };
        if (csv != null)
        {
            List<List<string>> rows = ParseCsv(csv);
            if (rows.Count > 0 && rows[0].Count > 1) langs = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
            for (int i = 1; i < rows.Count; i++)
            {
                List<string> r = rows[i];
                if (r.Count < 2 || r[0].Length == 0) continue;
                string[] vals = new string[langs.Length];
                for (int j = 0; j < vals.Length; j++) vals[j] = j + 1 < r.Count ? r[j + 1] : "";
                dict[r[0]] = vals;
            }
        }
        mLanguages = langs;
        mDictionary = dict;
    }

    /// CSV rows: fields split by commas; a quoted field may hold commas, newlines and "" for a quote.
    static List<List<string>> ParseCsv(string text)
    {
        var rows = new List<List<string>>();
        var row = new List<string>();
        var field = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c != '"') field.Append(c);
                else if (i + 1 < text.Length && text[i + 1] == '"') field.Append(text[++i]);
                else quoted = false;
            }
            else if (c == '"') quoted = true;
            else if (c == ',')
            {
                row.Add(field.ToString());
                field.Clear();
            }
            else if (c == '\n' || c == '\r')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                row.Add(field.ToString());
                field.Clear();
                rows.Add(row);
                row = new List<string>();
            }
            else field.Append(c);
        }
        if (field.Length > 0 || row.Count > 0)
        {
            row.Add(field.ToString());
            rows.Add(row);
        }
        return rows;
    }
}
