/*
 * Maps Unity's Application.systemLanguage to an upper-case two-letter language code. Honeycomb
 * uses it both when initializing the native library and as the language field of the fallback
 * request. Each listed language has a fixed code, and any SystemLanguage value without a case
 * yields EN. The method holds no state and reads the platform setting on every call.
 */
using UnityEngine;

public class LanguageHelper
{
    public static string Get2LetterISOCodeFromSystemLanguage()
    {
        SystemLanguage language = Application.systemLanguage;

        // Default for any language the switch does not list; English and Unknown set the same
        // value explicitly.
        string returnString = "EN";


        // Only the system language is consulted; no region or culture setting affects the result.
        switch (language)
        {
            case SystemLanguage.Afrikaans:
                returnString = "AF";
                break;
            case SystemLanguage.Arabic:
                returnString = "AR";
                break;
            case SystemLanguage.Basque:
                returnString = "EU";
                break;
            case SystemLanguage.Belarusian:
                returnString = "BY";
                break;
            case SystemLanguage.Bulgarian:
                returnString = "BG";
                break;
            case SystemLanguage.Catalan:
                returnString = "CA";
                break;
            // Chinese maps to ZH alone, with no distinction of script or region.
            case SystemLanguage.Chinese:
                returnString = "ZH";
                break;
            case SystemLanguage.Czech:
                returnString = "CS";
                break;
            case SystemLanguage.Danish:
                returnString = "DA";
                break;
            case SystemLanguage.Dutch:
                returnString = "NL";
                break;
            case SystemLanguage.English:
                returnString = "EN";
                break;
            case SystemLanguage.Estonian:
                returnString = "ET";
                break;
            case SystemLanguage.Faroese:
                returnString = "FO";
                break;
            case SystemLanguage.Finnish:
                returnString = "FI";
                break;
            case SystemLanguage.French:
                returnString = "FR";
                break;
            case SystemLanguage.German:
                returnString = "DE";
                break;
            case SystemLanguage.Greek:
                returnString = "EL";
                break;
            // IW, like IN for Indonesian and SH for SerboCroatian below, is an older ISO 639 code,
            // so whatever receives these codes must accept those forms.
            case SystemLanguage.Hebrew:
                returnString = "IW";
                break;
            case SystemLanguage.Hungarian:
                returnString = "HU";
                break;
            case SystemLanguage.Icelandic:
                returnString = "IS";
                break;
            case SystemLanguage.Indonesian:
                returnString = "IN";
                break;
            case SystemLanguage.Italian:
                returnString = "IT";
                break;
            case SystemLanguage.Japanese:
                returnString = "JA";
                break;
            case SystemLanguage.Korean:
                returnString = "KO";
                break;
            case SystemLanguage.Latvian:
                returnString = "LV";
                break;
            case SystemLanguage.Lithuanian:
                returnString = "LT";
                break;
            // NO is the general Norwegian code, covering both written forms.
            case SystemLanguage.Norwegian:
                returnString = "NO";
                break;
            case SystemLanguage.Polish:
                returnString = "PL";
                break;
            case SystemLanguage.Portuguese:
                returnString = "PT";
                break;
            case SystemLanguage.Romanian:
                returnString = "RO";
                break;
            case SystemLanguage.Russian:
                returnString = "RU";
                break;
            case SystemLanguage.SerboCroatian:
                returnString = "SH";
                break;
            case SystemLanguage.Slovak:
                returnString = "SK";
                break;
            case SystemLanguage.Slovenian:
                returnString = "SL";
                break;
            case SystemLanguage.Spanish:
                returnString = "ES";
                break;
            case SystemLanguage.Swedish:
                returnString = "SV";
                break;
            case SystemLanguage.Thai:
                returnString = "TH";
                break;
            case SystemLanguage.Turkish:
                returnString = "TR";
                break;
            // UK here is the language code for Ukrainian, not a country code.
            case SystemLanguage.Ukrainian:
                returnString = "UK";
                break;
            // Unknown is handled explicitly but gives the same EN as the default, so callers
            // cannot tell an undetected language from English.
            case SystemLanguage.Unknown:
                returnString = "EN";
                break;
            case SystemLanguage.Vietnamese:
                returnString = "VI";
                break;
        }

        // Never null or empty: every path leaves a two-letter value.
        return returnString;
    }
}
