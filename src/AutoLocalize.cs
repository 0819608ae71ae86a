/*
 * Picks a startup language index from the device's default Java locale, read through Android JNI
 * calls, and stores the matching entry of Localization.knownLanguages as the active language.
 * GetStartLanguage calls GetLanguage, and calls GetCountry only for Chinese. Each helper returns
 * "Error" when its calls fail.
 */
using UnityEngine;

public class AutoLocalize {

    public static int GetStartLanguage() {
        string systemLanguage = GetLanguage();
        // -1 is only a starting value, because every branch below assigns 0, 1 or 2.
        int language = -1;
        
        if (systemLanguage == "en") {
            language = 0;
        }
        else if (systemLanguage == "ja") {
            language = 0;
        }
        else if (systemLanguage == "ko") {
            language = 0;
        }
        else if (systemLanguage == "zh") {
            // Chinese splits by region: country "CN" gives 1, and any other country, including
            // "Error", gives 2.
            if (GetCountry() == "CN") {
                language = 1;
            }
            else {
                language = 2;
            }
        }
        else {
            language = 0;
        }
        // knownLanguages must hold at least three entries, since index 2 is reachable.
        Localization.language = Localization.knownLanguages[language];
        return language;
    }

    public static string GetLanguage() {
        try {
            AndroidJavaClass cls_Locale = new AndroidJavaClass("java.util.Locale");
            AndroidJavaObject obj_Locale = cls_Locale.CallStatic<AndroidJavaObject>("getDefault");
            return obj_Locale.Call<string>("getLanguage");
        }
        catch (System.Exception e) {
            // Any exception from the JNI calls yields "Error", which GetStartLanguage does not
            // recognise and so maps to 0.
            return "Error";
        }
    }

    public static string GetCountry() {
        try {
            AndroidJavaClass cls_Locale = new AndroidJavaClass("java.util.Locale");
            AndroidJavaObject obj_Locale = cls_Locale.CallStatic<AndroidJavaObject>("getDefault");
            return obj_Locale.Call<string>("getCountry");
        }
        catch (System.Exception e) {
            return "Error";
        }
    }
}
