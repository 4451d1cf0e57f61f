// Stand-in for the engine (UnityEngine): what the engine's serializer does to a component's fields:
// the defaults a new component starts with, and the field-by-field copy that Instantiate makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Serializer
	{
		/// <summary>
		/// Nested serializable classes are filled only this many levels deep, where Unity's
		/// serializer goes to ten levels.
		/// </summary>
		const int MaxDepth = 7;
		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

		/// <summary>Public or [SerializeField] instance fields of a type the serializer keeps.</summary>
		internal static List<FieldInfo> SerializedFields(Type type)
		{
			List<FieldInfo> fields;
			if (fieldCache.TryGetValue(type, out fields)) {
				return fields;
			}
			fields = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					bool marked = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
					if (marked && !f.IsInitOnly && !f.IsNotSerialized && IsSerializable(f.FieldType)) {
						fields.Add(f);
					}
				}
			}
			fieldCache[type] = fields;
			return fields;
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) {
				return true;
			}
			if (t.IsArray) {
				return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializable(t.GetElementType());
			}
			if (t.IsGenericType) {
				// Nested containers such as List<List<int>> or List<int[]> pass this check, though
				// Unity does not serialize them; only jagged arrays are turned away above.
				return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);
			}
			if (t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t) || t.Assembly == typeof(object).Assembly) {
				return false;
			}
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		/// <summary>Null strings, arrays, lists and serializable classes start as "", empty and new.</summary>
		internal static void FillDefaults(object obj, int depth = 0)
		{
			foreach (FieldInfo f in SerializedFields(obj.GetType())) {
				if (f.GetValue(obj) != null) {
					continue;
				}
				Type t = f.FieldType;
				if (t == typeof(string)) {
					f.SetValue(obj, "");
				} else if (t.IsArray) {
					f.SetValue(obj, Array.CreateInstance(t.GetElementType(), 0));
				} else if (t.IsGenericType) {
					f.SetValue(obj, Activator.CreateInstance(t));
				} else if (t.IsClass && !typeof(Object).IsAssignableFrom(t) && depth < MaxDepth) {
					object value = Activator.CreateInstance(t, true);
					FillDefaults(value, depth + 1);
					f.SetValue(obj, value);
				}
			}
		}

		/// <summary>Copies the serialized fields; references found in the map point to their clones.</summary>
		internal static void CopyInto(object source, object target, Dictionary<Object, Object> map, int depth = 0)
		{
			foreach (FieldInfo f in SerializedFields(source.GetType())) {
				f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			// A null field of a serializable class stays null in the clone here, whereas Unity's
			// serializer never keeps such a field null and gives the clone a new instance.
			if (value == null) {
				return null;
			}
			Object reference = value as Object;
			if (reference != null) {
				Object clone;
				return map.TryGetValue(reference, out clone) ? clone : value;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.Assembly == typeof(Object).Assembly || depth >= MaxDepth) {
				return value;
			}
			if (t.IsArray) {
				Array source = (Array)value;
				Array copy = Array.CreateInstance(t.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++) {
					copy.SetValue(CopyValue(source.GetValue(i), map, depth + 1), i);
				}
				return copy;
			}
			if (value is IList) {
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) {
					list.Add(CopyValue(item, map, depth + 1));
				}
				return list;
			}
			object result = Activator.CreateInstance(t, true);
			CopyInto(value, result, map, depth + 1);
			return result;
		}
	}

	/// <summary>Instantiate of a GameObject or component: clones the whole hierarchy.</summary>
	internal static class Cloner
	{
		internal static Object CloneHierarchy(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject sourceRoot = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<GameObject> created = new List<GameObject>();
			GameObject root = CloneTree(sourceRoot.transform, null, map, created);
			foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map)) {
				Serializer.CopyInto(pair.Key, pair.Value, map);
			}
			root.name = sourceRoot.name + "(Clone)";
			if (position.HasValue) {
				root.transform.position = position.Value;
				root.transform.rotation = rotation.Value;
			}
			foreach (GameObject go in created) {
				Engine.Register(go);
			}
			if (!root.isAsset && !Engine.building && root.activeInHierarchy) {
				Engine.Wake(root);
			}
			return map[original];
		}

		static GameObject CloneTree(Transform source, Transform parent, Dictionary<Object, Object> map, List<GameObject> created)
		{
			GameObject go = new GameObject(source.gameObject.name, Engine.buildingAsset);
			map[source.gameObject] = go;
			created.Add(go);
			foreach (Component c in source.gameObject.components) {
				if (c.destroyed) {
					continue;
				}
				Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
				map[c] = clone;
				go.AttachComponent(clone);
			}
			go.transform.m_Parent = parent;
			if (parent != null) {
				parent.children.Add(go.transform);
			}
			foreach (Transform child in source.children) {
				CloneTree(child, go.transform, map, created);
			}
			return go;
		}
	}
}
