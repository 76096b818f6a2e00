// Stand-in for the maker's AbLanguage library: the shipped languages, the current one, and the
// swap of the app's dictionary (Languages/<code>.xaml) in the application's merged dictionaries.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using AbLanguage.Model;

namespace AbLanguage.Model
{
    public class LanguageMeta
    {
        public LanguageMeta(string code, string name)
        {
            Code = code;
            Name = name;
        }

        public string Code { get; }
        public string Name { get; }

        public override string ToString()
        {
            return Name;
        }
    }
}

namespace AbLanguage
{
    public class LanguageManager
    {
        public List<LanguageMeta> Languages { get; } = new List<LanguageMeta>
        {
            new LanguageMeta("en", "English"),
            new LanguageMeta("de", "Deutsch")
        };

        /// <summary>
        /// Starts as the language of the user's culture when it is shipped, else English.
        /// </summary>
        public LanguageMeta CurrentLanguage { get; private set; }

        public event Action<LanguageMeta> LanguageChanged;

        public LanguageManager()
        {
            CurrentLanguage = Languages.FirstOrDefault(l => l.Code == CultureInfo.CurrentUICulture.TwoLetterISOLanguageName) ?? Languages[0];
        }

        /// <summary>
        /// Puts the app's dictionary for the language in place of the previous one.
        /// </summary>
        public void LoadLanguage(LanguageMeta language)
        {
            var dictionaries = Application.Current.Resources.MergedDictionaries;
            foreach (ResourceDictionary old in dictionaries.Where(d => d.Source != null && d.Source.OriginalString.Contains("Languages/")).ToList())
            {
                dictionaries.Remove(old);
            }
            dictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/Languages/" + language.Code + ".xaml") });
            CurrentLanguage = language;
            LanguageChanged?.Invoke(language);
        }
    }
}
