/*
 * On first launch, while the saved language index is still -1, picks a language from the Android
 * default locale, saves its index in GameSaveManager and applies it to Localization. Only zh
 * selects something other than EN: country CN gives ZH_CN and any other country gives ZH_TW.
 */
using UnityEngine;
using System;
 
public class AutoLocalize : MonoBehaviour
{
    void Start()
    {
        // -1 marks that no language has been saved yet, so a stored choice is never overwritten
        // here.
        if (GameSaveManager.LanguagesIndex == -1)
        {
            StartLanguage();
        }
    }

    void StartLanguage()
    {
        string deviceLanguage = GetLanguage();

        if (deviceLanguage == "en")
        {
            GameSaveManager.LanguagesIndex = (int)GameGlobal.Language.EN;
        }
        else if (deviceLanguage == "ja")
        {
            GameSaveManager.LanguagesIndex = (int)GameGlobal.Language.EN;
        }
        else if (deviceLanguage == "ko")
        {
            GameSaveManager.LanguagesIndex = (int)GameGlobal.Language.EN;
        }
        else if (deviceLanguage == "zh")//Chinese
        {
            string country =  GetCountry();
            
            if (country == "CN")//Simple Chinese
            {
                GameSaveManager.LanguagesIndex = (int)GameGlobal.Language.ZH_CN;
            }
            else//Traditional Chinese
            {
                GameSaveManager.LanguagesIndex = (int)GameGlobal.Language.ZH_TW;
            }
        }
        else
        {
            GameSaveManager.LanguagesIndex = (int)GameGlobal.Language.EN;
        }

        // The enum value is used as an index into knownLanguages, so the enum order must match
        // that array.
        Localization.language = Localization.knownLanguages[GameSaveManager.LanguagesIndex];
    }

    /// <summary>
    /// Reads the locale through the Java bridge; any exception yields "Error", which matches no
    /// branch in StartLanguage and so falls back to EN.
    /// </summary>
    public static string GetLanguage()
    {
        try
        {
            AndroidJavaClass clsLocale = new AndroidJavaClass("java.util.Locale");
            AndroidJavaObject objLocale = clsLocale.CallStatic<AndroidJavaObject>("getDefault");
    
            return objLocale.Call<string>("getLanguage");
        }
        catch (Exception)
        {
            return "Error";
        }
    }

    public static string GetCountry()
    {
        try
        {
            AndroidJavaClass clsLocale = new AndroidJavaClass("java.util.Locale");
            AndroidJavaObject objLocale = clsLocale.CallStatic<AndroidJavaObject>("getDefault");
    
            return objLocale.Call<string>("getCountry");
        }
        catch (Exception)
        {
            return "Error";
        }
    }
}
