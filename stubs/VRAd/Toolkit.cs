// Stand-in for the VRAd ad SDK (outside ad service): builds the ad request from its fields and
// hands the image address back to the caller; no ad server is contacted.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VRAd
{
	/// <summary>A named request value.</summary>
	public class Field
	{
		public string name;
		public string value;

		public Field(string name, string value)
		{
			this.name = name;
			this.value = value;
		}

		public Field(string name, int value) : this(name, value.ToString()) {}

		public static explicit operator string(Field field)
		{
			return field.value;
		}
	}

	public static class Toolkit
	{
		/// <summary>The ad server's address: the VRAD_SERVER setting, else this machine.</summary>
		public static string ServerAddress = Environment.GetEnvironmentVariable("VRAD_SERVER") ?? "http://localhost:8080";

		/// <summary>What was reported: "report", "visible NAME" and "hidden NAME".</summary>
		public static readonly List<string> Reported = new List<string>();

		/// <summary>Builds the image request from the fields, waits a frame and sends the caller "Load" with its address.</summary>
		public static IEnumerator RequestAdImageURL(Field comid, Field appid, Field dimension, Field ios_adid, Field google_adid,
			Field device_model, Field device_os, Field language, Field carrier, Field carrier_code, Field demo_gender, GameObject caller)
		{
			List<string> query = new List<string>();
			foreach (Field field in new Field[] { comid, appid, dimension, ios_adid, google_adid, device_model, device_os, language, carrier, carrier_code, demo_gender }) {
				query.Add(Uri.EscapeDataString(field.name) + "=" + Uri.EscapeDataString(field.value ?? ""));
			}
			string url = ServerAddress.TrimEnd('/') + "/ad/image?" + string.Join("&", query.ToArray());
			yield return null;
			caller.SendMessage("Load", url);
		}

		public static void Report()
		{
			Reported.Add("report");
		}

		public static IEnumerator VisibleRoutine(GameObject go)
		{
			Reported.Add("visible " + go.name);
			yield break;
		}

		public static void OnHidden(GameObject go)
		{
			Reported.Add("hidden " + go.name);
		}
	}
}
