// Stand-in of the Unity engine (UnityEngine.Input): keys, mouse and one touch, fed from a queue that the start fills.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		LeftShift = 304, RightShift = 303, Menu = 319, Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> sHeld = new HashSet<KeyCode>(), sDown = new HashSet<KeyCode>(), sUp = new HashSet<KeyCode>();
		static readonly List<Action> sPending = new List<Action>();
		static bool sTouching;
		static Touch sTouch;


		// ---- the start's side: 次のフレームで起きる操作
		public static void QueueKey(KeyCode key, bool down)
		{
			sPending.Add(() => { if (down) { sHeld.Add(key); sDown.Add(key); } else { sHeld.Remove(key); sUp.Add(key); } });
		}
		public static void QueueTouch(TouchPhase phase, Vector2 pos)
		{
			sPending.Add(() =>
			{
				Vector2 delta = sTouching && phase != TouchPhase.Began ? pos - sTouch.position : Vector2.zero;
				sTouching = true;
				// tapCount is fixed at 1 and fingerId at 0 here, whereas Unity counts quick
				// repeated taps and gives each finger its own id.
				sTouch = new Touch { fingerId = 0, position = pos, deltaPosition = delta, deltaTime = Time.deltaTime, tapCount = 1, phase = phase };
			});
		}

		internal static void BeginFrame()
		{
			sDown.Clear(); sUp.Clear();
			if (sTouching)
			{
				if (sTouch.phase == TouchPhase.Ended || sTouch.phase == TouchPhase.Canceled) sTouching = false;
				else { Touch t = sTouch; t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; sTouch = t; }
			}
			foreach (Action a in sPending) a();
			sPending.Clear();
		}
		internal static void Reset() { sHeld.Clear(); sDown.Clear(); sUp.Clear(); sPending.Clear(); sTouching = false; }

		public static bool GetKey(KeyCode key) { return sHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return sDown.Contains(key); }

		public static int touchCount { get { return sTouching ? 1 : 0; } }
		public static Touch GetTouch(int index)
		{
			if (index != 0 || !sTouching) throw new ArgumentException("Index out of bounds.");
			return sTouch;
		}
		public static Touch[] touches { get { return sTouching ? new[] { sTouch } : new Touch[0]; } }

		// マウスは 1 本目のタッチに従う
		public static Vector3 mousePosition { get { return sTouch.position; } }
		/// <summary>
		/// Only button 0 can ever report a press here, and it is read from the single touch; Unity
		/// also reports buttons 1 and 2 from a real mouse.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && sTouching && sTouch.phase == TouchPhase.Began; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && sTouching && sTouch.phase == TouchPhase.Ended; }
		public static bool GetMouseButton(int button) { return button == 0 && sTouching && sTouch.phase != TouchPhase.Ended && sTouch.phase != TouchPhase.Canceled; }
	}
}
