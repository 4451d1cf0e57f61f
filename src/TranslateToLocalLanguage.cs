/*
 * Awake caches the object's Renderer, TextMesh and MeshFilter, keeps the TextMesh's starting text
 * as a lookup key, then assigns the device language to CurrentLanguage. That setter loads a
 * per-language material, font and mesh from Resources through paths built from the object's name,
 * then calls Translate to replace the text. Translations come from one XML asset parsed once into
 * static storage and then flattened into a static map for a single language. Because that map is
 * static, it is built for the language of whichever instance reads it first and is reused by every
 * later instance and by the static Translate.
 */
using DL;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using VRAd;

/// <summary>
/// Switches this object's TextMesh text, font, material and optionally mesh to the device language
/// in Awake. A language that is not supported falls back to FallbackLanguage.
/// </summary>
public class TranslateToLocalLanguage : MonoBehaviour {

	/// <summary>
	/// Loaded through Resources.Load, so every path is relative to a Resources folder and carries
	/// no file extension.
	/// </summary>
	private const string LanguageUIResourcePath = "UI/TranslationMaterials/";
	private const string DefaultDictionaryPath = LanguageUIResourcePath + "Dictionary/DefaultDictionary";

	//------------------------ STATIC

	private static SystemLanguage FallbackLanguage = SystemLanguage.English;

	/// <summary>
	/// Only these languages get assets and text. FallbackLanguage must stay in this list, or the
	/// CurrentLanguage setter would recurse without end.
	/// </summary>
	private static SystemLanguage[] SupportedLanguages = { 
		SystemLanguage.Japanese,
		SystemLanguage.English
	};

	/// <summary>
	/// A null load result is not cached, so each read tries the load again until the asset is
	/// found.
	/// </summary>
	private static TextAsset DictionaryXML {
		get {
			if(dictionaryXML == null) {
				dictionaryXML = Resources.Load<TextAsset>(DefaultDictionaryPath);
			}
			return dictionaryXML;
		}
	}

	/// <summary>
	/// Parsed once and shared by all instances; the XML must match the TranslationDictionary shape
	/// below.
	/// </summary>
	private static TranslationDictionary DictionaryBase {
		get {
			if(dictionaryBase == null) {
				XmlSerializer serializer = new XmlSerializer(typeof(TranslationDictionary));
				var stream = new MemoryStream(DictionaryXML.bytes);
				dictionaryBase = (TranslationDictionary)serializer.Deserialize(stream);
				stream.Close();
			}
			return dictionaryBase;
		}
	}

	/// <summary>
	/// Expected shape: a dictionary element holding keys, each key holding a text element and a
	/// values list of value elements, each with a language attribute and a text element.
	/// </summary>
	[XmlRoot("dictionary")]
	public class TranslationDictionary {
		[XmlArray("keys")]
		[XmlArrayItem("key")]
		public List<Key> keys = new List<Key>();

		public struct Key {
			[XmlArray("values")]
			[XmlArrayItem("value")]
			public List<Value> values;
			public string text;
		}

		/// <summary>
		/// Language is compared with SystemLanguage.ToString(), so the attribute must spell the
		/// enum name exactly, such as Japanese.
		/// </summary>
		public struct Value {
			public string text;
			[XmlAttribute("language")]
			public string Language;
		}
	}

	//------------------------ STATIC

	public Dictionary<string, string> Dictionary {
		// The map is built once, using only the values whose language matches CurrentLanguage at
		// that moment; a later duplicate key for that language overwrites the earlier one instead
		// of throwing.
		get {
			if(dictionary == null) {
				string currentLanguage = CurrentLanguage.ToString();
				dictionary = new Dictionary<string, string>();
				List<TranslationDictionary.Key> keys = DictionaryBase.keys;

				for (int i = 0, length = keys.Count; i < length; i++)
				{
					List<TranslationDictionary.Value> values = keys[i].values;
					for(int j = 0, valuesLength = values.Count; j < valuesLength; j++) {
						if(values[j].Language == currentLanguage) {
							// Example: with CurrentLanguage Japanese, a key whose text is Start
							// and which has a Japanese value maps Start to that Japanese text.
							dictionary[keys[i].text] = values[j].text;
						}
					}
				}
			}
			return dictionary;
		}
	}

	/// <summary>
	/// Before any instance has built the map, or when a key is absent, the input comes back
	/// unchanged; a null argument throws from ContainsKey.
	/// </summary>
	public static string Translate(string originalText) {
		if (dictionary != null && dictionary.ContainsKey(originalText)) {
			return dictionary[originalText];
		}
		return originalText;
	}

	public SystemLanguage CurrentLanguage {
		get {
			return currentLanguage;
		}
		// Example: French is not in SupportedLanguages, so the loop ends and the fallback branch
		// reassigns English, which then loads English assets and text.
		set {
			int length = SupportedLanguages.Length;
			for(int i = 0; i < length; i++) {
				if (SupportedLanguages[i] == value) {
					currentLanguage = value;
					string languageString = currentLanguage.ToString();
					// Paths depend on the GameObject name: an object named Title in Japanese looks
					// for UI/TranslationMaterials/Materials/TitleJapanese, so renaming the object
					// changes which assets load.
					string materialPath = LanguageUIResourcePath + "Materials/" + this.name + languageString;
					string fontPath = LanguageUIResourcePath + "Fonts/" + languageString;
					string meshPath = LanguageUIResourcePath + "Meshs/" + this.name + languageString;
					// The order matters: a font that loads replaces the material with the font's
					// own material. A null font, material or mesh leaves the current one.
					ObjectMaterial = Resources.Load<Material>(materialPath);
					ObjectFont = Resources.Load<Font>(fontPath);
					ObjectMesh = Resources.Load<Mesh>(meshPath);
					// Runs last, after the assets are swapped, and depends on originalText, which
					// Awake sets before assigning the language.
					this.Translate ();
					return;
				}
			}		
			CurrentLanguage = FallbackLanguage;
		}
	}

	private Mesh ObjectMesh {
		get {
			if(objectMeshFilter != null) {
				return objectMeshFilter.mesh;
			}
			return null;
		}
		// Changes the mesh only when SwitchMeshInMeshFilter is on, a MeshFilter exists and the
		// load found a mesh.
		set {
			if (value != null && objectMeshFilter != null && SwitchMeshInMeshFilter) {
				objectMeshFilter.mesh = value;
			}
		}
	}

	private Font ObjectFont {
		get {
			return objectTextMesh.font;
		}
		// The font's material goes through ObjectMaterial, so it still needs a Renderer to take
		// effect.
		set {
			if (value != null && objectTextMesh != null) {
				objectTextMesh.font = value;
				//! On VR, TextMesh font isn't refreshed wenn applied new font.
				ObjectMaterial = value.material;
			}
		}
	}

	private Material ObjectMaterial {
		get {
			return objectRenderer.material;
		}
		// A null value or a missing Renderer leaves the current material in place.
		set {
			if (value != null && objectRenderer != null) {
				objectRenderer.material = value;
			}
		}
	}

	/// <summary>
	/// Off by default, so meshes are never swapped unless this is enabled on the component.
	/// </summary>
	public bool SwitchMeshInMeshFilter;

	/// <summary>
	/// The text the TextMesh had in Awake; it is the lookup key for every later translation, so the
	/// dictionary keys must match the authored text.
	/// </summary>
	private string originalText;
	private static TextAsset dictionaryXML;
	private Renderer objectRenderer;
	private TextMesh objectTextMesh;
	private MeshFilter objectMeshFilter;
	private static TranslationDictionary dictionaryBase;
	private static Dictionary<string, string> dictionary;
	private SystemLanguage currentLanguage;

	/// <summary>
	/// Does nothing without a TextMesh; a missing key throws a UnityException, which propagates out
	/// of the CurrentLanguage setter and Awake.
	/// </summary>
	private void Translate() {
		if (objectTextMesh != null) {
			if (!Dictionary.ContainsKey(originalText)) {
				throw new UnityException("Translation Dictionary does not contain value for " + originalText);
			}
			objectTextMesh.text = Dictionary[originalText];
		}
	}

	/// <summary>
	/// Components and originalText are captured first, because the CurrentLanguage setter reads
	/// them right away.
	/// </summary>
	private void Awake() {
		objectRenderer = GetComponent<Renderer>();
		objectTextMesh = GetComponent<TextMesh>();
		objectMeshFilter = GetComponent<MeshFilter>();
		if (objectTextMesh != null) {
			originalText = objectTextMesh.text;
		}
		CurrentLanguage = Application.systemLanguage;
	}
}
