/*
 * Each frame, Update samples up to four pointers and compares each with the previous frame to set
 * DOWN, UP and MOVE edge flags. It also stores their positions, converted to world space through
 * the global 2D camera. The query methods only read these arrays, so they return the results of
 * the most recent Update.
 */
using UnityEngine;

/// <summary>
/// タッチ(マウス)入力の管理。座標はグローバル2Dカメラのワールド座標で扱う
/// </summary>
public class TouchManager : SingletonCustom<TouchManager>
{
	public enum TOUCH_TYPE
	{
		DOWN,		// 押した瞬間
		UP,			// 離した瞬間
		MOVE,		// 押したまま
		MAX,		// 座標取得では現在位置
	}

	// 管理するタッチ数(番号はプレイヤー番号)
	private const int TOUCH_NUM = 4;

	// 計算用
	public Vector3 mCalcVector3;

	private bool[,] mTouchFlg = new bool[(int)TOUCH_TYPE.MAX, TOUCH_NUM];
	/// <summary>
	/// This array has one more row than the flags. The MAX row holds the current position, and the
	/// other rows hold the last press, release and held positions, which keep their values after
	/// release.
	/// </summary>
	private Vector3[,] mTouchPos = new Vector3[(int)TOUCH_TYPE.MAX + 1, TOUCH_NUM];
	private bool[] mHoldFlg = new bool[TOUCH_NUM];
	private Vector3[] mDeltaPos = new Vector3[TOUCH_NUM];
	private Camera mCamera;

	void Update()
	{
		mCamera = SingletonCustom<GlobalCameraManager>.Instance.GetMainCamera().GetComponent<Camera>();
		for (int i = 0; i < TOUCH_NUM; i++)
		{
			// タッチがあればタッチ、なければ0番はマウスを見る
			bool touchFlg = i < Input.touchCount;
			// The mouse stands in for slot 0, and only while there are no touches at all.
			bool mouseFlg = i == 0 && Input.touchCount == 0;
			bool holdFlg = touchFlg ? Input.GetTouch(i).phase != TouchPhase.Ended && Input.GetTouch(i).phase != TouchPhase.Canceled : mouseFlg && Input.GetMouseButton(0);

			// Not held last frame but held now is DOWN; held last frame but not now is UP; held in
			// both frames is MOVE.
			mTouchFlg[(int)TOUCH_TYPE.DOWN, i] = holdFlg && !mHoldFlg[i];
			mTouchFlg[(int)TOUCH_TYPE.UP, i] = !holdFlg && mHoldFlg[i];
			mTouchFlg[(int)TOUCH_TYPE.MOVE, i] = holdFlg && mHoldFlg[i];

			// 1フレームの移動量(押した瞬間は0)
			mDeltaPos[i] = Vector3.zero;
			// The position is also updated on the release frame, so UP records where the pointer
			// was let go.
			if ((touchFlg || mouseFlg) && (holdFlg || mHoldFlg[i]))
			{
				mCalcVector3 = mCamera.ScreenToWorldPoint(touchFlg ? (Vector3)Input.GetTouch(i).position : Input.mousePosition);
				// The delta stays zero on the press frame, because there is no earlier position to
				// subtract.
				if (mHoldFlg[i]) mDeltaPos[i] = mCalcVector3 - mTouchPos[(int)TOUCH_TYPE.MAX, i];
				mTouchPos[(int)TOUCH_TYPE.MAX, i] = mCalcVector3;
			}
			if (mTouchFlg[(int)TOUCH_TYPE.DOWN, i]) mTouchPos[(int)TOUCH_TYPE.DOWN, i] = mTouchPos[(int)TOUCH_TYPE.MAX, i];
			if (holdFlg) mTouchPos[(int)TOUCH_TYPE.MOVE, i] = mTouchPos[(int)TOUCH_TYPE.MAX, i];
			if (mTouchFlg[(int)TOUCH_TYPE.UP, i]) mTouchPos[(int)TOUCH_TYPE.UP, i] = mTouchPos[(int)TOUCH_TYPE.MAX, i];
			mHoldFlg[i] = holdFlg;
		}
	}

	public bool CheckTouchFlg(TOUCH_TYPE _type, int _no = 0)
	{
		return mTouchFlg[(int)_type, _no];
	}

	public bool CheckTouchDown(int _no = 0)
	{
		return CheckTouchFlg(TOUCH_TYPE.DOWN, _no);
	}

	public bool CheckTouchUp(int _no = 0)
	{
		return CheckTouchFlg(TOUCH_TYPE.UP, _no);
	}

	// DOWN:押した位置 UP:離した位置 MOVE:押している間の位置 MAX:現在位置
	public Vector3 GetTouchPos(TOUCH_TYPE _type, int _no = 0)
	{
		return mTouchPos[(int)_type, _no];
	}

	// 押した位置から現在位置までの距離
	public float MoveLength(int _no = 0)
	{
		return Length(mTouchPos[(int)TOUCH_TYPE.DOWN, _no], mTouchPos[(int)TOUCH_TYPE.MAX, _no]);
	}

	// 押した位置から現在位置への向き
	public Vector3 MoveDir(int _no = 0)
	{
		return (mTouchPos[(int)TOUCH_TYPE.MAX, _no] - mTouchPos[(int)TOUCH_TYPE.DOWN, _no]).normalized;
	}

	// 押した位置からの縦横それぞれの移動距離
	public Vector2 MoveVec2Length(int _no = 0)
	{
		// Gives the absolute distance on each axis: pressed at (10,20) and now at (-5,50) gives
		// (15,30).
		return new Vector2(Mathf.Abs(mTouchPos[(int)TOUCH_TYPE.MAX, _no].x - mTouchPos[(int)TOUCH_TYPE.DOWN, _no].x),
			Mathf.Abs(mTouchPos[(int)TOUCH_TYPE.MAX, _no].y - mTouchPos[(int)TOUCH_TYPE.DOWN, _no].y));
	}

	public float Length(Vector3 _a, Vector3 _b)
	{
		return (_a - _b).magnitude;
	}

	public Vector3 GetMouseDeltaPos(int _no = 0)
	{
		return mDeltaPos[_no];
	}

	// 現在位置が中心_center、大きさ_sizeの範囲(xy)内か
	public bool CheckTouchInArea(Vector3 _center, Vector3 _size, int _no = 0)
	{
		// Edges count as inside, so center (0,0) with size (100,40) accepts (50,20).
		return Mathf.Abs(mTouchPos[(int)TOUCH_TYPE.MAX, _no].x - _center.x) <= _size.x / 2f
			&& Mathf.Abs(mTouchPos[(int)TOUCH_TYPE.MAX, _no].y - _center.y) <= _size.y / 2f;
	}

	// 押している位置から2Dカメラの奥へ飛ばして最初に当たるのが_objか
	public bool CheckHitObject(GameObject _obj, int _no = 0)
	{
		RaycastHit hit;
		// Returns false when the pointer is not held. Otherwise, a ray from the current world
		// position along the camera's forward must hit _obj's collider before any other.
		return mHoldFlg[_no]
			&& Physics.Raycast(new Ray(mTouchPos[(int)TOUCH_TYPE.MAX, _no], mCamera.transform.forward), out hit)
			&& hit.collider.gameObject == _obj;
	}
}
