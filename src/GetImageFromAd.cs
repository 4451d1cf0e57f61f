/*
 * Requests an ad image at Start by wrapping its inspector values as named fields and handing them
 * to Honeycomb.RequestAd. This component hosts any coroutine, and its GameObject receives the
 * result.
 */
using UnityEngine;
using VRAd;

public class GetImageFromAd : MonoBehaviour {

	public enum Gender{
		none,		
		m,
		f		
	};

	/// <summary>
	/// Names follow full_WIDTHxHEIGHT, which RequestAd parses into the width and height it
	/// requests.
	/// </summary>
	public enum Dimension{
		full_320x480,
		full_480x320,
		full_960x640,
        full_640x960,
		full_1024x768,
		full_768_1024,
	};
	
	public int Age;

	public string CompanyID;
    public string ApplicationID;
	public string Carrier;
	public string CarrierCode;	
	public string Keywords;
    public string iOSAdID;
    public string GoogleAdID;

	public Gender Sex = Gender.none;
	public Dimension AdImageDimension;

    Field comid { get { return new Field("comid", CompanyID); } }
    Field appid { get { return new Field("appid", ApplicationID); } }
    Field dimension { get { return new Field("dimension", AdImageDimension.ToString()); } }
    Field ios_adid { get { return new Field("ios_adid", iOSAdID); } }
    Field google_adid { get { return new Field("google_adid", GoogleAdID); } }
    Field carrier { get { return new Field("carrier", Carrier); } }
    Field carrier_code { get { return new Field("carrier_code", CarrierCode); } }
    /// <summary>
    /// The enum name is sent, so m and f match RequestAd's gender mapping and none falls to
    /// Undefined.
    /// </summary>
    Field demo_gender { get { return new Field("demo_gender", Sex.ToString()); } }
    Field demo_keywords { get { return new Field("demo_keywords", Keywords); } }
    Field age { get { return new Field("age", Age); } }

	// Use this for initialization
	void Start() {
        Honeycomb.RequestAd(this, comid, appid, dimension,
            ios_adid, google_adid, carrier, carrier_code, demo_gender, age, gameObject);
    }
}
