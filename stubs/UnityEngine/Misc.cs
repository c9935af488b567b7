// Stand-in of the Unity engine: attributes, SceneManagement, UnityEvents, uGUI data holders, WWW.EscapeURL and
// the Android Java bridge (which does nothing here).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	public abstract class PropertyAttribute : Attribute { }
	public sealed class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
	public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type t) { m_Type0 = t; }
		public RequireComponent(Type t, Type t1) { m_Type0 = t; m_Type1 = t1; }
		public RequireComponent(Type t, Type t1, Type t2) { m_Type0 = t; m_Type1 = t1; m_Type2 = t2; }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Always false in this stub, whereas Unity reports whether the device has a gyroscope.
		/// </summary>
		public static bool supportsGyroscope { get { return false; } }
	}

	public class WWW
	{
		/// <summary>UTF-8 の URL エンコード (空白は +)</summary>
		public static string EscapeURL(string s)
		{
			StringBuilder b = new StringBuilder();
			foreach (byte c in Encoding.UTF8.GetBytes(s))
			{
				if (c >= 'a' && c <= 'z' || c >= 'A' && c <= 'Z' || c >= '0' && c <= '9' || c == '-' || c == '_' || c == '.' || c == '*') b.Append((char)c);
				else if (c == ' ') b.Append('+');
				else b.Append('%').Append(c.ToString("x2"));
			}
			return b.ToString();
		}
	}

	// Android の Java 呼び出し: ここには Java は無いので何もしない
	public class AndroidJavaObject : IDisposable
	{
		/// <summary>
		/// No Java class is loaded here: every call, get or set does nothing and generic calls give
		/// default(T), whereas Unity runs them in the Java VM on Android.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args) { }
		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return default(T); }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
		public T Get<T>(string fieldName) { return default(T); }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public void Set<T>(string fieldName, T value) { }
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 a);
	public delegate void UnityAction<T0, T1>(T0 a, T1 b);
	public class UnityEvent
	{
		readonly List<UnityAction> mCalls = new List<UnityAction>();
		public void AddListener(UnityAction call) { mCalls.Add(call); }
		public void RemoveListener(UnityAction call) { mCalls.Remove(call); }
		public void RemoveAllListeners() { mCalls.Clear(); }
		public void Invoke() { foreach (UnityAction a in mCalls.ToArray()) a(); }
	}
	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> mCalls = new List<UnityAction<T0>>();
		// インスペクタで登録した (プレファブに保存された) 引数なしの呼び出し: 先に呼ばれ、Instantiate で複製の部品に付け替わる
		readonly List<UnityAction> mPersistentCalls = new List<UnityAction>();
		public void AddListener(UnityAction<T0> call) { mCalls.Add(call); }
		public void AddPersistentListener(UnityAction call) { mPersistentCalls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { mCalls.Remove(call); }
		public void RemoveAllListeners() { mCalls.Clear(); }
		public void Invoke(T0 a) { foreach (UnityAction p in mPersistentCalls.ToArray()) p(); foreach (UnityAction<T0> c in mCalls.ToArray()) c(a); }
	}
	public class UnityEvent<T0, T1>
	{
		readonly List<UnityAction<T0, T1>> mCalls = new List<UnityAction<T0, T1>>();
		public void AddListener(UnityAction<T0, T1> call) { mCalls.Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { mCalls.Remove(call); }
		public void RemoveAllListeners() { mCalls.Clear(); }
		public void Invoke(T0 a, T1 b) { foreach (UnityAction<T0, T1> c in mCalls.ToArray()) c(a, b); }
	}
}

namespace UnityEngine.EventSystems
{
	[RequireComponent(typeof(RectTransform))]
	public class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public Material material;
		public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
	}
	public class MaskableGraphic : Graphic { }
	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
		protected internal override string DumpText() { return text; }
	}
	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public Sprite sprite;
		public Type type;
		public void SetNativeSize() { if (sprite != null) rectTransform.sizeDelta = sprite.rect.size; }
		protected internal override string DumpText() { return sprite != null ? sprite.name : null; }
	}
	public class RawImage : MaskableGraphic
	{
		public Texture texture;
	}
	public class InputField : UIBehaviour
	{
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		string mText = "";
		public Text textComponent;	// 入力した文字を見せる Text
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		// 変わった時だけ: 変更を知らせてから、表示の Text に今の文字を出す
		public string text { get { return mText; } set { if (mText == (value ?? "")) return; mText = value ?? ""; onValueChanged.Invoke(mText); if (textComponent != null) textComponent.text = mText; } }
		protected internal override string DumpText() { return mText; }
	}
	public class ScrollRect : UIBehaviour
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }
		public class ScrollRectEvent : UnityEvent<Vector2> { }
		public MovementType movementType = MovementType.Elastic;
		public RectTransform content, viewport;
		public bool horizontal = true, vertical = true;
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();
		Vector2 mPos = new Vector2(0, 1);
		/// <summary>
		/// Setting only stores the value and fires onValueChanged at once, even if the value did
		/// not change; Unity's ScrollRect moves the content to match the new position.
		/// </summary>
		public Vector2 normalizedPosition { get { return mPos; } set { mPos = value; onValueChanged.Invoke(value); } }
	}
}

namespace UnityEngine
{

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta, anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f), offsetMin, offsetMax;
		/// <summary>
		/// Here anchoredPosition is plain localPosition and the rect below comes from sizeDelta
		/// alone, whereas in Unity both also depend on the anchors and the parent's rect.
		/// </summary>
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
		public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public enum UserScope { Global, FriendsOnly }
}
