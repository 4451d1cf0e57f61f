/*
 * Fetches an ad banner URL first through the native library's init and request calls, and falls
 * back to a Toolkit coroutine started on the supplied behaviour when no URL comes back. A URL from
 * the native path reaches the caller GameObject through SendMessage; the fallback is handed the
 * caller too. Any exception along the native path, from parsing the dimension or age to a missing
 * native library, is logged and treated as an empty URL.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;
using VRAd;

public class Honeycomb : MonoBehaviour
{
    [DllImport("hc_sdk_core")]
    private static extern void honeycomb_init(string app_id, string company_id, string campaign_id, string google_adid, 
        string ios_adid, int screen_width, int screen_height, string device_model, string language, string carrier, string carrier_code, int demo_gender, int demo_age);

    private enum HCTargetGender {
        Undefined,
        Male,
        Female,
    }

    public enum AdType
    {
        None,
        Image
    }

    struct HCAdPlain
    {
        public String bannerUrl;
        public String promotedUrl;
    }


    [DllImport("hc_sdk_core")]
    private static extern HCAdPlain honeycomb_requestAd(int ad_width, int ad_height, int type, string[] keywords, int keywords_size);

    public static void RequestAd(MonoBehaviour thiz, Field comid, Field appid, Field dimension, 
        Field ios_adid, Field google_adid, Field carrier, Field carrier_code, Field demo_gender, Field demo_age, GameObject caller)
    {
        string url = null;
        try
        {
            // For example, full_960x640 leaves 960x640 after the first underscore, which splits
            // into width 960 and height 640; a name without both parts throws and lands in the
            // fallback.
            var dim = (string)dimension;
            var size = dim.Substring(dim.IndexOf('_') + 1);
            var wh = size.Split('x');
            var width = int.Parse(wh[0]);
            var height = int.Parse(wh[1]);
            // "m" maps to Male, "f" to Female, and anything else to Undefined.
            var gender = demo_gender.value == "m" ? HCTargetGender.Male : demo_gender.value == "f" ? HCTargetGender.Female : HCTargetGender.Undefined;


            // Initialization runs on every request. The gender travels as its enum position (0
            // Undefined, 1 Male, 2 Female), and the age text must parse as an integer.
            honeycomb_init(appid.value, comid.value, null, google_adid.value, ios_adid.value, Screen.width, Screen.height, 
                SystemInfo.deviceModel, LanguageHelper.Get2LetterISOCodeFromSystemLanguage(), carrier.value, carrier_code.value,
                (int)gender, int.Parse(demo_age.value));
            // No keywords are passed.
            var result = honeycomb_requestAd(width, height, (int)AdType.Image, new string[0], 0);
            Debug.Log("native core result=" + result.bannerUrl);
            url = result.bannerUrl;
        }
        catch (Exception ex)
        {
            Debug.Log("ERROR" + ex.ToString());
        }

        if (string.IsNullOrEmpty(url))
        {
            thiz.StartCoroutine(Toolkit.RequestAdImageURL(comid, appid, dimension, 
                ios_adid, google_adid,
                new Field("device_model", SystemInfo.deviceModel ), new Field("device_os", SystemInfo.operatingSystem),
                new Field("language", LanguageHelper.Get2LetterISOCodeFromSystemLanguage()),
                carrier, carrier_code, demo_gender, caller));
        }
        else
        {
            // SendMessage reaches every component on the caller that has a Load(string) method,
            // including FenteRa.Load.
            caller.SendMessage("Load", url);
        }
    }
}
