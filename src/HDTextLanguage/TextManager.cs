using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace HDTextLanguage
{
    /// <summary>
    /// The game's texts by key, read from Resources/Text/[language].json. The chosen language is
    /// kept in PlayerPrefs, so it holds after the logo scene reloads.
    /// </summary>
    public class TextManager
    {
        public const string DefaultLanguage = "English";

        private static TextManager sInstance;

        private Dictionary<string, string> vText;

        public string mLanguage;

        public static TextManager instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = new TextManager();
                    sInstance.LoadText(PlayerPrefs.GetString("Language", DefaultLanguage));
                }
                return sInstance;
            }
        }

        /// <summary>
        /// A key without a text comes back as it is.
        /// </summary>
        public string GetText(string key)
        {
            string text;
            if (vText.TryGetValue(key, out text))
                return text;
            return key;
        }

        public void ChangeLanguage(string language)
        {
            PlayerPrefs.SetString("Language", language);
            LoadText(language);
        }

        private void LoadText(string language)
        {
            mLanguage = language;
            vText = JsonMapper.ToObject<Dictionary<string, string>>(Resources.Load<TextAsset>("Text/" + language).text);
        }
    }
}
