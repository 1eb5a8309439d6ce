/*
 * Loads Config/Language once, on first Instance access, into a key-to-text dictionary;
 * GetValueByKey falls back to the key itself, so a missing entry shows its key instead of failing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BralaVio.FightCorpse.Common
{
    /// <summary>
    /// 多语言文本，Config/Language 每行 KEY 制表符 文本
    /// </summary>
    public class LanguageManager
    {
        private static LanguageManager _instance;

        public static LanguageManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LanguageManager();
                }
                return _instance;
            }
        }

        private Dictionary<string, string> languageDic = new Dictionary<string, string>();

        private LanguageManager()
        {
            // Carriage returns are removed first so Windows line endings do not end up at the end
            // of values.
            foreach (string line in Resources.Load<TextAsset>("Config/Language").text.Replace("\r", "").Split('\n'))
            {
                int tab = line.IndexOf('\t');
                // Lines with no tab, or with a tab in first place (an empty key), are skipped;
                // only the first tab splits, so "K\ta\tb" gives K the value "a\tb". A repeated key
                // keeps its last line.
                if (tab > 0)
                {
                    languageDic[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
            }
        }

        public string GetValueByKey(string key)
        {
            string value;
            return languageDic.TryGetValue(key, out value) ? value : key;
        }
    }
}
