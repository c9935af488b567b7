// Stand-in of the Unity engine: Instantiate's copy of a GameObject tree, its components and their serialized
// fields, with references inside the tree pointing at the clone's own objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static GameObject CloneTree(GameObject src)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneObjects(src, null, map, pairs);
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			return root;
		}

		static GameObject CloneObjects(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.name, true);
			dst.tag = src.tag; dst.layer = src.layer; dst.mActiveSelf = src.mActiveSelf; dst.mPlaceholder = src.mPlaceholder;
			map[src] = dst;
			if (src.transform is RectTransform) dst.AddComponent(typeof(RectTransform));
			map[src.transform] = dst.transform;
			pairs.Add(new KeyValuePair<Component, Component>(src.transform, dst.transform));
			if (parent != null) dst.transform.SetParentRaw(parent, false);
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			foreach (Component c in src.mComponents)
			{
				if (c is Transform || c.mDestroyed) continue;
				Component copy = dst.AddComponentRaw(c.GetType());
				if (c is Behaviour b) ((Behaviour)copy).mEnabled = b.mEnabled;
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in src.transform.Children) CloneObjects(child.gameObject, dst.transform, map, pairs);
			return dst;
		}

		static bool IsEngineType(Type t) { string a = t.Assembly.GetName().Name; return a == "UnityEngine" || a == "Plugins"; }

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
			return IsSerializableType(f.FieldType);
		}
		static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			// Arrays and lists of arrays or lists pass here, though Unity serializes neither
			// nested arrays nor lists of lists.
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsGenericType && !IsEngineType(t)) return false;
			// Any struct passes here, while Unity serializes a script's own struct only if it is
			// marked [Serializable].
			return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engine = IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					// Engine and Plugins types have every writable instance field copied, private
					// or not, where Unity copies only a script's serialized fields.
					if (engine ? f.IsStatic || f.IsInitOnly : !IsSerialized(f)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			// Null stays null here, whereas a clone made by Unity's serializer has an empty
			// string, array or list, or a new [Serializable] object, in place of null.
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			object mapped;
			if (map.TryGetValue(v, out mapped)) return mapped;
			if (v is Delegate d && d.Target != null && map.TryGetValue(d.Target, out mapped)) return Delegate.CreateDelegate(d.GetType(), mapped, d.Method);	// 複製の中の部品への呼び出しは複製の部品へ
			if (v is Object || v is Delegate) return v;
			Type t = v.GetType();
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object o in (IList)v) copy.Add(CopyValue(o, map));
				return copy;
			}
			if (t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null)
			{
				if (t.IsValueType && t.Namespace == "UnityEngine") return v;
				object copy = t.IsValueType ? v : Activator.CreateInstance(t);
				for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields(Fields)) if (!f.IsStatic) f.SetValue(copy, CopyValue(f.GetValue(v), map));
				return copy;
			}
			return v;
		}

		internal static Object CloneAsset(Object original)
		{
			Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
			for (Type t = original.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields)) if (!f.IsStatic && !f.IsInitOnly) f.SetValue(copy, f.GetValue(original));
			copy.name = original.name + "(Clone)";
			return copy;
		}
	}

	internal static class Placeholders
	{
		const int MaxDepth = 6;

		internal static GameObject Create(string path)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			GameObject go = new GameObject(name, true) { mPlaceholder = true };
			Type type = FindProjectType(name);
			if (type != null) AddBlank(go, type);
			return go;
		}

		internal static Type FindProjectType(string name)
		{
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition) return t;
			}
			return null;
		}

		/// <summary>プレファブの代わり: 空の部品を付け、null の serialized field に空の値を入れる</summary>
		internal static Component AddBlank(GameObject go, Type type)
		{
			bool asset = go.mIsAsset;
			int first = go.mComponents.Count;
			go.mIsAsset = true;
			Component c = go.AddComponent(type);
			go.mIsAsset = asset;
			int depth = 0;
			for (Transform t = go.transform; t.parent != null; t = t.parent) depth++;
			// RequireComponent で一緒に付いた部品も埋める
			foreach (Component added in go.mComponents.GetRange(first, go.mComponents.Count - first))
			{
				for (Type t = added.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!Cloner.IsSerialized(f) || f.GetValue(added) != null) continue;
						object blank = Blank(go, f, depth, asset);
						if (blank != null) f.SetValue(added, blank);
					}
				}
				if (!asset) Engine.ComponentAdded(added);
			}
			return c;
		}

		static object Blank(GameObject owner, FieldInfo f, int depth, bool asset)
		{
			Type t = f.FieldType;
			if (t == typeof(string)) return "";
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
			// 同じプレファブの上の階層に同じ型があれば、それを指す (輪にならないように)
			if (typeof(Component).IsAssignableFrom(t) && !typeof(Transform).IsAssignableFrom(t))
				for (Transform a = owner.transform; a != null; a = a.parent)
				{
					Component existing = a.gameObject.GetComponentRaw(t);
					if (existing != null) return existing;
				}
			if (depth >= MaxDepth) return null;
			if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
			{
				GameObject child = new GameObject(f.Name, asset) { mPlaceholder = true };
				child.transform.SetParentRaw(owner.transform, false);
				if (t == typeof(GameObject)) return child;
				if (t == typeof(Transform)) return child.transform;
				return AddBlank(child, t);
			}
			if (!typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && t.IsClass && t.GetConstructor(Type.EmptyTypes) != null && t.IsDefined(typeof(SerializableAttribute), false))
				return Activator.CreateInstance(t);
			if (typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Object) && t.GetConstructor(Type.EmptyTypes) != null)
				return Activator.CreateInstance(t);
			return null;
		}
	}
}
