/*
 * Holds the app language as a singleton value. On the first instance, Awake reads the language
 * from PlayerPrefs or derives it from the system language. The setter saves it and notifies
 * languageChangedCallback subscribers such as ActiveByLanguage. Later instances destroy
 * themselves.
 */
using UnityEngine;
using System;

public class LanguageManager : MonoBehaviour {
    public static LanguageManager singleton { get; private set; }
    private SystemLanguage _language;
    public Action languageChangedCallback;

    public SystemLanguage language{
    	get{
    		return _language;
    	}
    	set{
            print("LanguageManager.language " + value);
    		_language = value;
            // The language is saved under its enum name, so Awake can parse it back.
            PlayerPrefs.SetString("language", value.ToString());
            PlayerPrefs.Save();
            // Subscribers are called after the field is stored, so reading language inside a
            // callback gives the new value.
            if (languageChangedCallback != null) {
                languageChangedCallback();
            }
    	}
    }

    void Awake ()
    {
        if (singleton)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            singleton = this;
        }
        // With no saved value the language follows the machine's, through GetPreferLanguage. A saved
        // value must be a SystemLanguage name, or Enum.Parse throws.
        var lang = PlayerPrefs.GetString("language", "");
        if (String.IsNullOrEmpty(lang))
        {
            _language = GetPreferLanguage();
        }
        else {
            _language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), lang);
        }
        print("LanguageManager:" + _language);
    }

    SystemLanguage GetPreferLanguage()
    {
        switch (Application.systemLanguage)
        {
            // Generic Chinese maps to Simplified, and a Japanese system starts in
            // ChineseTraditional, so Japanese is reached only through the setter.
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
                return SystemLanguage.ChineseSimplified;
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Japanese:
                return SystemLanguage.ChineseTraditional;
            default:
                return SystemLanguage.English;
        }
    }

    public bool showLanguageUI {
        // This is false only when both the system language and the chosen language are
        // ChineseSimplified.
        get { return Application.systemLanguage != SystemLanguage.ChineseSimplified || _language != SystemLanguage.ChineseSimplified; }
    }
}
