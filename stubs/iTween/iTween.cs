// Stand-in of iTween (the tweening library) with the project's PARAM_LIST keys: each tween is an iTween
// component on the tweened object, run by its Update over the engine's time; callbacks go by SendMessage.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	// Hash のキー名
	public static class PARAM_LIST
	{
		public const string X = "x";
		public const string Y = "y";
		public const string Z = "z";
		public const string TIME = "time";
		public const string DELAY = "delay";
		public const string EASE_TYPE = "easetype";
		public const string LOOP_TYPE = "looptype";
		public const string IS_LOCAL = "islocal";
		public const string COLOR = "color";
		public const string FROM = "from";
		public const string TO = "to";
		public const string PATH = "path";
		public const string CALL_END_METHOD = "oncomplete";
		public const string CALL_END_METHOD_TARGET = "oncompletetarget";
		public const string CALL_UPDATE_METHOD = "onupdate";
		public const string IGNORE_TIME_SCLAE = "ignoretimescale";
	}

	// 並び順は数値で保存されるので変えない
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc, linear, spring,
		easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack,
		easeInElastic, easeOutElastic, easeInOutElastic
	}

	public enum LoopType { none, loop, pingPong }

	Hashtable mArgs;
	string mKind;			// ScaleTo / MoveTo / ColorTo / ValueTo / ShakePosition / ShakeRotation
	float mTime;
	float mDelay;
	float mWait;
	float mRun;
	EaseType mEase;
	LoopType mLoop;
	bool mLocal;
	bool mStarted;
	bool mReverse;
	bool mToSet;
	Vector3 mFrom;
	Vector3 mTo;
	Vector3[] mPath;
	tk2dSprite[] mSprites;
	Color[] mColors;
	Color mColor;

	public static Hashtable Hash(params object[] _args)
	{
		Hashtable table = new Hashtable();
		// With an odd argument count, this stub silently drops the last key. iTween's Hash instead
		// logs an error and returns null.
		for (int i = 0; i + 1 < _args.Length; i += 2)
			table[((string)_args[i]).ToLower()] = _args[i + 1];
		return table;
	}

	public static void ScaleTo(GameObject _target, Hashtable _args) { Launch(_target, _args, "ScaleTo"); }
	public static void ScaleFrom(GameObject _target, Hashtable _args) { Launch(_target, _args, "ScaleTo").SetFrom(); }
	public static void MoveTo(GameObject _target, Hashtable _args) { Launch(_target, _args, "MoveTo"); }
	public static void MoveFrom(GameObject _target, Hashtable _args) { Launch(_target, _args, "MoveTo").SetFrom(); }
	public static void ColorTo(GameObject _target, Hashtable _args) { Launch(_target, _args, "ColorTo"); }
	public static void ValueTo(GameObject _target, Hashtable _args) { Launch(_target, _args, "ValueTo"); }
	public static void ShakePosition(GameObject _target, Hashtable _args) { Launch(_target, _args, "ShakePosition"); }
	public static void ShakeRotation(GameObject _target, Hashtable _args) { Launch(_target, _args, "ShakeRotation"); }

	// 対象のTweenをすべて止める
	public static void Stop(GameObject _target)
	{
		foreach (iTween tween in _target.GetComponents<iTween>())
			tween.Dispose();
	}

	static iTween Launch(GameObject _target, Hashtable _args, string _kind)
	{
		iTween tween = _target.AddComponent<iTween>();
		tween.mArgs = _args;
		tween.mKind = _kind;
		tween.mTime = tween.F(PARAM_LIST.TIME, 1f);
		tween.mDelay = tween.mWait = tween.F(PARAM_LIST.DELAY, 0f);
		// Only an EaseType value is taken; a string name falls back to easeOutExpo here, whereas
		// iTween also parses the name from a string. The loop type on the next line is read the
		// same way.
		tween.mEase = _args[PARAM_LIST.EASE_TYPE] is EaseType ease ? ease : EaseType.easeOutExpo;
		tween.mLoop = _args[PARAM_LIST.LOOP_TYPE] is LoopType loop ? loop : LoopType.none;
		tween.mLocal = _args[PARAM_LIST.IS_LOCAL] is bool local && local;
		return tween;
	}

	// From系：すぐに指定の値へ置き、今の値へ戻す
	void SetFrom()
	{
		mTo = Get();
		mToSet = true;
		Set(Target(mTo));
	}

	void Update()
	{
		float dt = mArgs[PARAM_LIST.IGNORE_TIME_SCLAE] is bool ignore && ignore ? Time.unscaledDeltaTime : Time.deltaTime;
		if (0f < mWait)
		{
			mWait -= dt;
			return;
		}
		if (!mStarted) Begin();
		mRun += dt;
		float rate = mTime <= 0f ? 1f : Mathf.Clamp01(mRun / mTime);
		Apply(mReverse ? 1f - rate : rate);
		if (rate < 1f) return;

		if (mLoop == LoopType.none)
		{
			Dispose();
		}
		else
		{
			mRun = 0f;
			mWait = mDelay;
			mReverse = mLoop == LoopType.pingPong && !mReverse;
		}
		Send(PARAM_LIST.CALL_END_METHOD, null);
	}

	// 開始時：同じ種類の動いているTweenを止め、開始値を取る
	void Begin()
	{
		mStarted = true;
		foreach (iTween other in GetComponents<iTween>())
			if (other != this && other.mStarted && other.mKind == mKind && mKind != "ValueTo") other.Dispose();

		switch (mKind)
		{
		case "ColorTo":
			mSprites = GetComponentsInChildren<tk2dSprite>();
			mColors = Array.ConvertAll(mSprites, sprite => sprite.color);
			mColor = (Color)mArgs[PARAM_LIST.COLOR];
			break;
		case "ValueTo":
			// Only numeric from and to values are read, through Convert.ToSingle, so a Vector3 or
			// Color would throw InvalidCastException here. iTween's ValueTo also tweens Vector2,
			// Vector3, Color and Rect values.
			mFrom.x = F(PARAM_LIST.FROM, 0f);
			mTo.x = F(PARAM_LIST.TO, 0f);
			break;
		case "ShakePosition":
		case "ShakeRotation":
			mFrom = Get();
			mTo = mArgs["amount"] is Vector3 amount ? amount : Target(Vector3.zero);
			break;
		default:
			mFrom = Get();
			if (!mToSet) mTo = Target(mFrom);
			if (mArgs[PARAM_LIST.PATH] is Vector3[] path)
			{
				mPath = new Vector3[path.Length + 1];
				mPath[0] = mFrom;
				path.CopyTo(mPath, 1);
			}
			break;
		}
	}

	void Apply(float _rate)
	{
		float ease = Ease(mEase, _rate);
		switch (mKind)
		{
		case "ColorTo":
			for (int i = 0; i < mSprites.Length; i++)
				mSprites[i].color = mColors[i] + (mColor - mColors[i]) * ease;
			break;
		case "ValueTo":
			Send(PARAM_LIST.CALL_UPDATE_METHOD, mFrom.x + (mTo.x - mFrom.x) * ease);
			break;
		case "ShakePosition":
		case "ShakeRotation":
			// 揺れ幅は時間とともに小さくなり、最後に元へ戻る
			float power = _rate < 1f ? 1f - _rate : 0f;
			Set(mFrom + new Vector3(UnityEngine.Random.Range(-mTo.x, mTo.x), UnityEngine.Random.Range(-mTo.y, mTo.y), UnityEngine.Random.Range(-mTo.z, mTo.z)) * power);
			break;
		default:
			Set(mPath != null ? OnPath(ease) : mFrom + (mTo - mFrom) * ease);
			break;
		}
	}

	// パス上の位置（Catmull-Rom）
	Vector3 OnPath(float _rate)
	{
		int last = mPath.Length - 1;
		if (last == 0) return mPath[0];
		float u = _rate * last;
		int i = Mathf.Clamp(Mathf.FloorToInt(u), 0, last - 1);
		float t = u - i;
		Vector3 p0 = mPath[Mathf.Max(i - 1, 0)], p1 = mPath[i], p2 = mPath[i + 1], p3 = mPath[Mathf.Min(i + 2, last)];
		return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (t * t) + (3f * p1 - p0 - 3f * p2 + p3) * (t * t * t));
	}

	Vector3 Get()
	{
		switch (mKind)
		{
		case "ScaleTo": return transform.localScale;
		case "ShakeRotation": return mLocal ? transform.localEulerAngles : transform.eulerAngles;
		default: return mLocal ? transform.localPosition : transform.position;
		}
	}

	void Set(Vector3 _value)
	{
		if (mKind == "ScaleTo") transform.localScale = _value;
		else if (mKind == "ShakeRotation" && mLocal) transform.localEulerAngles = _value;
		else if (mKind == "ShakeRotation") transform.eulerAngles = _value;
		else if (mLocal) transform.localPosition = _value;
		else transform.position = _value;
	}

	// position または x/y/z で指定された値（指定のない軸はそのまま）
	Vector3 Target(Vector3 _value)
	{
		if (mArgs["position"] is Vector3 position) return position;
		_value.x = F(PARAM_LIST.X, _value.x);
		_value.y = F(PARAM_LIST.Y, _value.y);
		_value.z = F(PARAM_LIST.Z, _value.z);
		return _value;
	}

	float F(string _key, float _default)
	{
		return mArgs.Contains(_key) ? Convert.ToSingle(mArgs[_key]) : _default;
	}

	// コールバック：～target がなければ自分へ送る
	void Send(string _key, object _value)
	{
		if (!(mArgs[_key] is string method)) return;
		GameObject target = mArgs[_key + "target"] as GameObject ?? gameObject;
		target.SendMessage(method, _value, SendMessageOptions.DontRequireReceiver);
	}

	void Dispose()
	{
		enabled = false;
		Destroy(this);
	}

	static float Ease(EaseType _type, float _t)
	{
		if (_type == EaseType.linear) return _t;
		if (_type == EaseType.spring) return 1f - Mathf.Cos(_t * Mathf.PI * 2.5f) * (1f - _t) * (1f - _t);
		// 0～20 は Quad～Circ、23～ は Bounce/Back/Elastic の In / Out / InOut
		int n = _type < EaseType.linear ? (int)_type : (int)_type - 2;
		int family = n / 3;
		switch (n % 3)
		{
		case 0: return EaseIn(family, _t);
		case 1: return 1f - EaseIn(family, 1f - _t);
		default: return _t < 0.5f ? EaseIn(family, _t * 2f) * 0.5f : 1f - EaseIn(family, 2f - _t * 2f) * 0.5f;
		}
	}

	static float EaseIn(int _family, float _t)
	{
		if (_t <= 0f) return 0f;
		switch (_family)
		{
		case 4: return 1f - Mathf.Cos(_t * Mathf.PI * 0.5f);
		case 5: return Mathf.Pow(2f, 10f * (_t - 1f));
		case 6: return 1f - Mathf.Sqrt(1f - _t * _t);
		case 7: return 1f - BounceOut(1f - _t);
		case 8: return _t * _t * (2.70158f * _t - 1.70158f);
		case 9: return -Mathf.Pow(2f, 10f * (_t - 1f)) * Mathf.Sin((_t - 1.075f) * 2f * Mathf.PI / 0.3f);
		default: return Mathf.Pow(_t, _family + 2);
		}
	}

	static float BounceOut(float _t)
	{
		if (_t < 1f / 2.75f) return 7.5625f * _t * _t;
		if (_t < 2f / 2.75f) { _t -= 1.5f / 2.75f; return 7.5625f * _t * _t + 0.75f; }
		if (_t < 2.5f / 2.75f) { _t -= 2.25f / 2.75f; return 7.5625f * _t * _t + 0.9375f; }
		_t -= 2.625f / 2.75f;
		return 7.5625f * _t * _t + 0.984375f;
	}
}
