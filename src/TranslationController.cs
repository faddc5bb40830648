/*
 * Downloads the translation table for the player's locale through APIController and looks up
 * strings by key, returning the key itself when no entry exists.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class TranslationController : MonoBehaviour
{

    private static TranslationController instance;

    private JSONNode data;

    public static TranslationController GetInstance()
    {
        return instance;
    }

    void Start()
    {
        instance = this;
    }

    public void Init()
    {
        var p = new Dictionary<string, string>();
        // The path is built from the locale; for example, locale "fr" requests
        // /export/translation-fr. The reply arrives later in OnTranslationComplete.
        APIController.GetInstance().Request("/export/translation-" + PlayerController.GetInstance().playerSettings.locale, p, OnTranslationComplete, OnTranslationError);
    }

    public void OnTranslationComplete(JSONNode d) {
        data = d["data"]["translations"];
    }

    public void OnTranslationError(string e) {
        Debug.LogError(e);
    }

    /// <summary>
    /// data stays null until OnTranslationComplete has stored it, and indexing a null reference
    /// throws, so lookups must wait for the download.
    /// </summary>
    public string GetTranslation(string key) {
        if (data[key] != null)
            return data[key].Value;

        return key;
    }
}
