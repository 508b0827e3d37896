/*
 * Shows at most one of four language-specific objects and hides the others, based on
 * LanguageManager's current language. Start applies the language once. While the component is
 * enabled, it subscribes to languageChangedCallback, so a later change applies again.
 * GetLanguageObject walks a fallback order for the language and skips unassigned fields.
 * ApplyLanguage then passes that choice to SetLanguageObject for each of the four fields.
 */
using UnityEngine;

public class ActiveByLanguage : MonoBehaviour
{

    public GameObject ChineseSimplified;//Chinese(zh-cn)

    public GameObject ChineseTraditional;//Chinese(zh-tw)

    public GameObject English;//English

    public GameObject Japanese;//Japanese

    void Start()
    {
        OnApplyLanguage();
    }
    void OnApplyLanguage()
    {
        // This reads LanguageManager.singleton without a null check, so a LanguageManager must
        // exist by the time Start runs.
        ApplyLanguage(LanguageManager.singleton.language);
    }

    void OnEnable()
    {
        // If no LanguageManager exists when the component is enabled, nothing subscribes, and
        // later language changes are missed until the component is enabled again.
        if (LanguageManager.singleton)
        {
            LanguageManager.singleton.languageChangedCallback += OnApplyLanguage;
        }

    }

    void OnDisable()
    {
        if (LanguageManager.singleton)
        {
            LanguageManager.singleton.languageChangedCallback -= OnApplyLanguage;
        }
    }

    //language ui
    void ApplyLanguage(SystemLanguage language)
    {
        GameObject languageObject = GetLanguageObject(language);

        SetLanguageObject(languageObject, ChineseSimplified);
        SetLanguageObject(languageObject, ChineseTraditional);
        SetLanguageObject(languageObject, English);
        SetLanguageObject(languageObject, Japanese);
    }

    void SetLanguageObject(GameObject languageObject, GameObject ui)
    {
        // Every assigned field other than the chosen one is deactivated, and null fields are
        // skipped. A null choice therefore hides every assigned field.
        if (languageObject != ui) {
            if (ui)
            {
                ui.SetActive(false);
            }
        }
        else if (languageObject == ui && ui)
        {
            ui.SetActive(true);
        }
    }


    GameObject GetLanguageObject(SystemLanguage language)
    {
        //If available load related language
        GameObject[] priority;
        switch (language)
        {
            case SystemLanguage.ChineseSimplified:
                priority = new GameObject[] { ChineseSimplified, ChineseTraditional, English };
                break;
            case SystemLanguage.ChineseTraditional:
                priority = new GameObject[] { ChineseTraditional, ChineseSimplified, English };
                break;

            case SystemLanguage.Japanese:
                priority = new GameObject[] { Japanese, ChineseTraditional, ChineseSimplified, English };
                break;

            case SystemLanguage.English:
                priority = new GameObject[] { English, ChineseSimplified, ChineseTraditional };
                break;
            default:
                priority = new GameObject[] { English, ChineseSimplified, ChineseTraditional };
                break;
        }
        // Example: for Japanese with the Japanese field unassigned, the loop tries
        // ChineseTraditional, then ChineseSimplified, then English. If all are null it returns
        // null. Japanese appears only in the Japanese order, so no other language can select it.
        var languageObject = priority[0];
        //Set default language
        for (int i = 1; languageObject == null && i < priority.Length; i++)
        {
            languageObject = priority[i];
        }

        return languageObject;

    }
}
