// Stand-in of the Unity engine (UnityEngine.Object): destroyed objects compare equal to null, Instantiate clones.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{

	public class Object
	{
		static int sNextId;
		readonly int mInstanceId = ++sNextId;
		internal bool mDestroyed;
		string mName;

		public virtual string name { get { return mName; } set { mName = value; } }
		public override int GetHashCode() { return mInstanceId; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && mDestroyed; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.mDestroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static Object Instantiate(Object original) { return Instantiate(original, null, false, null); }
		public static Object Instantiate(Object original, Transform parent) { return Instantiate(original, parent, false, null); }
		public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) { return Instantiate(original, parent, worldPositionStays, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate(original, null, false, Tuple.Create(position, rotation)); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Instantiate(original, parent, true, Tuple.Create(position, rotation)); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate(original, parent, false, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

		static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Tuple<Vector3, Quaternion> pose)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null) return Cloner.CloneAsset(original);
			GameObject clone = Cloner.CloneTree(srcGo);
			clone.name = srcGo.name + "(Clone)";
			if (parent != null) clone.transform.SetParentRaw(parent, worldPositionStays);
			if (pose != null) { clone.transform.position = pose.Item1; clone.transform.rotation = pose.Item2; }
			clone.SetAssetFlag(false);
			Engine.Refresh(clone);
			if (original is Component c)
			{
				int index = srcGo.mComponents.IndexOf(c);
				return clone.mComponents[index];
			}
			return clone;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			Engine.ScheduleDestroy(obj, Time.time + t);
		}
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (obj != null) Engine.DestroyNow(obj); }
		/// <summary>
		/// allowDestroyingAssets is ignored in this stub; Unity refuses to destroy an asset unless
		/// it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.mDontDestroy = true;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) { found.Add(go); continue; }
				foreach (Component c in go.mComponents)
				{
					if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) found.Add(c);
				}
			}
			return found.ToArray();
		}
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// This stub only calls the constructor, so Awake and OnEnable are not run, unlike Unity's
		/// CreateInstance, which calls them.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
	}
}
