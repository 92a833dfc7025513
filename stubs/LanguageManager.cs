// Replacement for Smart Localization's LanguageManager, with only the members that LocalizedText
// calls: it reads the game's language table, Resources/Language.txt beside the program, as
// key=value lines.
using System;
using System.Collections.Generic;
using System.IO;

namespace SmartLocalization
{
    public class LanguageManager
    {
        static LanguageManager instance;
        readonly Dictionary<string, string> table = new Dictionary<string, string>();

        public static LanguageManager Instance => instance ??= new LanguageManager();
        public static bool HasInstance => instance != null;
        public event Action<LanguageManager> OnChangeLanguage;

        LanguageManager()
        {
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Language.txt")))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) table[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
        }

        public string GetTextValue(string key) => table.TryGetValue(key, out string value) ? value : null;
    }
}
