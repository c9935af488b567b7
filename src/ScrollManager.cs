/*
 * Moves mScrollObj between its starting local position and an end anchor along up to three axes,
 * in response to finger drags reported by TouchManager, with an optional draggable scroll bar knob
 * and snapping to anchor points. Control alternates between two state methods. StateScrollCheck
 * reads the knob and the finger, applies a damped velocity and clamps the result with an overshoot
 * allowance. StateAutoScroll eases toward mAutoScrollPos and then hands control back. Start must
 * run before the first Update, because it fixes mStartPos, the scroll span and the bar size that
 * every later calculation reads. Each frame Update also picks the nearest anchor and moves the
 * knob to match the scroll progress.
 */
using UnityEngine;

public class ScrollManager : StateBaseClass
{
	/// <summary>
	/// Each value is a distinct bit, and NONE is zero. The three per-axis type fields hold one
	/// value each and are compared with ==, while mOverFlg ORs several values together.
	/// </summary>
	public enum SCROLL_TYPE
	{
		NONE	= 0,
		UP		= 1 << 1,
		DOWN	= 1 << 2,
		LEFT	= 1 << 3,
		RIGHT	= 1 << 4,
		NEAR	= 1 << 5,
		FAR		= 1 << 6,
	};

	/// <summary>
	/// Selects which local axis GetNowScrollPer measures: VERTIVAL is y, HORIZONTAL is x and BACK
	/// is z.
	/// </summary>
	public enum SCROLL_DIR
	{
		VERTIVAL	= 1 << 1,
		HORIZONTAL	= 1 << 2,
		BACK		= 1 << 3,
	};

	/// <summary>
	/// Threshold on the length of mAccele when a drag ends: the full value applies with snapping
	/// enabled, and a tenth of it (3) applies without snapping.
	/// </summary>
	private float	AUTO_SCROLL_CHECK_SPEED = 30.0f;//オートスクロールを行うかチェックする速さ
	/// <summary>
	/// StateAutoScroll snaps to its target and finishes once the remaining distance is at or below
	/// this.
	/// </summary>
	private float	STOP_SCROLL_CHECK_LENGTH = 1.0f;//スクロールを強制停止するまでの距離

	// スクロールタイプ
	public SCROLL_TYPE	mScrollTypeVertical	= SCROLL_TYPE.NONE;
	/// <summary>
	/// Set each axis field to NONE or to one of its two directions; any other value leaves that
	/// axis unscrolled.
	/// </summary>
	public SCROLL_TYPE	mScrollTypeHorizon	= SCROLL_TYPE.NONE;
	public SCROLL_TYPE	mScrollTypeDepth	= SCROLL_TYPE.NONE;

	// スクロールさせたいオブジェクト
	public GameObject	mScrollObj;
	Vector3	mScrollObjPosBuf;

	/// <summary>
	/// Both bound checks read this transform live, so it must be assigned whenever scrolling is
	/// used.
	/// </summary>
	public GameObject	mEndAnchor;

	// 移動情報
	Vector3	mStartPos;		// 開始位置
	Vector3	mEndPos;		// 終了位置
	/// <summary>
	/// Per-axis absolute span from start to end, fixed in Start. It divides GetNowScrollPer and
	/// caps the anchor search distance.
	/// </summary>
	Vector3	maxScrollLength	= new Vector3(0.0f, 0.0f, 0.0f);

	//最小計測移動距離
	public Vector2	EFFECTIVE_NEED_LENGTH	= new Vector2(1.0f, 0.1f);

	/// <summary>
	/// Per-axis distances both drag components must reach before a touch counts as a scroll; see
	/// ScrollOperation.
	/// </summary>
	Vector3[]	CalcPos;

	//オートスクロールするか
	public bool		AUTO_SCROLL_FLG	= false;
	public float	AUTO_SCROLL_SPEED = 1.0f;
	public float	AUTO_SCROLL_NEED_LENGTH	= 2.0f;

	/// <summary>
	/// Set on release while snapping is enabled, and cleared when StateAutoScroll arrives.
	/// </summary>
	bool			mAutoScrollFlg;
	/// <summary>
	/// Anchor points the scroll snaps to. CheckNowScrollAnchorNo treats them as offsets from
	/// mStartPos, while ForcingMove and MovePos use them as local positions directly.
	/// </summary>
	public Vector3[]	mAutoScrollAnchor;
	Vector3[]			mAutoScrollAnchorBuf;
	/// <summary>
	/// Target local position for StateAutoScroll.
	/// </summary>
	Vector3			mAutoScrollPos;

	//オーバーするか
	public Vector3	SCROLL_OVER_LENGTH = new Vector3(0.0f, 0.0f, 0.0f);
	Vector3			mScrollOverLength = new Vector3(0.0f, 0.0f, 0.0f);

	// タッチフラグ
	bool	mTouchFlg	= false;
	/// <summary>
	/// Translation applied to mScrollObj each frame while scrolling. It is taken from the pointer
	/// delta during a drag and multiplied by 0.9 every frame after that.
	/// </summary>
	Vector3	mAccele		= new Vector3(0.0f, 0.0f, 0.0f);
	/// <summary>
	/// Static, so one call to SetAllDisableFlg pauses StateScrollCheck on every instance.
	/// </summary>
	static bool	mAllDisableFlg = false;

	//無効化フラグ
	bool	mDisableFlg			= false;

	//スクロールフラグ
	bool	mScrollFlg			= false;

	//タッチ判定エリアの中心座標
	public Vector2	mEffectAreaCenter	= new Vector2(0.0f, 0.0f);
	/// <summary>
	/// Scratch buffers filled from mEffectAreaCenter and mEffectAreaSize before each hit test and
	/// gizmo draw.
	/// </summary>
	Vector3	mEffectAreaCenterBuf;

	//タッチ判定エリアの大きさ
	public Vector2	mEffectAreaSize		= new Vector2(0.0f, 0.0f);
	Vector3	mEffectAreaSizeBuf;

	//スクロール制限に触れているか
	int		mOverFlg;

	//現在のアンカーナンバー
	int mNowAnchorNo;
	/// <summary>
	/// Scratch values for CheckNowScrollAnchorNo.
	/// </summary>
	int	mNowAnchorNoTemp;
	float	mAutoScrollAnchorDistance;

	/// <summary>
	/// World position of mScrollObj, held from the moment the finger went down; see
	/// GetScrollLength.
	/// </summary>
	Vector3	mTouchDownObjPos;

	//テスト
	[SerializeField]	bool	SHOW_TOUCH_AREA	= false;

	[HeaderAttribute("スクロールバーの有無")]
	[SerializeField]	bool	IS_SCROLL_BAR	= true;

	[HeaderAttribute("スクロールバー")]
	[SerializeField]	Transform	scrollBar = null;

	[SerializeField]	[HeaderAttribute("スクロールバーのつまみ")]
	Transform	scrollBarKnob = null;

	[SerializeField]	[HeaderAttribute("スクロールバー中心アンカー")]
	Transform	scrollBarCenterAnchor = null;

	/// <summary>
	/// World position of the knob at Start, which is the end of the bar that maps to zero progress.
	/// </summary>
	Vector3 scrollBarKnobDefPos;
	bool	isTouchScrollBarKnob;
	Vector3 scrollBarSize;

	Color	mGizmosColor	= new Color(0.45f, 0.75f, 0.45f, 0.25f);
	Color	mGizmosWireColor = new Color(0.55f, 0.95f, 0.55f, 1.0f);

	public void Start ()
	{
		// Every position read and written afterwards is this object's local position, so the end
		// anchor is expected to share its parent.
		if(mScrollObj == null)	mScrollObj = this.gameObject;	// 指定がなければ自分を利用する

		mStartPos	= mScrollObj.transform.localPosition;		// スクロールオブジェの初期位置

		// Without an end anchor mEndPos stays at the zero vector, but IsOutScrollArea and
		// CheckScrollArea still dereference mEndAnchor.
		if(mEndAnchor != null)	mEndPos	= mEndAnchor.transform.localPosition;	// 終了位置

		// 終了位置と開始位置の差分をとり、可能移動範囲を返す
		maxScrollLength.x	= Mathf.Abs( mEndPos.x - mStartPos.x );
		maxScrollLength.y	= Mathf.Abs( mEndPos.y - mStartPos.y );
		maxScrollLength.z	= Mathf.Abs( mEndPos.z - mStartPos.z );

		mTouchFlg			= false;
		mAutoScrollFlg		= false;
		mDisableFlg			= false;
		mScrollFlg			= false;

		// Requires mAutoScrollAnchor to be assigned at this point, because CheckNowScrollAnchorNo
		// indexes this buffer every frame.
		mAutoScrollAnchorBuf	= new Vector3[mAutoScrollAnchor.Length];

		mOverFlg			= 0;
		mNowAnchorNo			= 0;


		if( IS_SCROLL_BAR )
		{
			// The knob starts at one end of the bar and the center anchor sits in the middle, so
			// doubling the gap gives the full length. For example, a center at y=0 and a knob at
			// y=2 give a size of 4, and the knob is later limited to y between -2 and 2.
			scrollBarSize.x = Mathf.Abs(scrollBarCenterAnchor.position.x - scrollBarKnob.position.x) * 2.0f;
			scrollBarSize.y = Mathf.Abs(scrollBarCenterAnchor.position.y - scrollBarKnob.position.y) * 2.0f;
			scrollBarSize.z = Mathf.Abs(scrollBarCenterAnchor.position.z - scrollBarKnob.position.z) * 2.0f;

			//現在のつまみの位置を保存
			scrollBarKnobDefPos = scrollBarKnob.position;
		}

		// Installs StateScrollCheck as the current state method.
		SetState(new StateMethod(StateScrollCheck));
	}

	void Update ()
	{
		base.Update();

		//アンカーナンバーの更新
		mNowAnchorNo = CheckNowScrollAnchorNo();

		//スクロールのためのつまみ移動
		if( IS_SCROLL_BAR && !isTouchScrollBarKnob )
		{
			if (mScrollTypeVertical == SCROLL_TYPE.UP 
				|| mScrollTypeVertical == SCROLL_TYPE.DOWN)
			{
				// Moves the knob from its rest end toward and past the center in proportion to the
				// scroll. With rest y=2, center 0, size 4 and progress 0.5, the result is 2 +
				// (-1)(4)(0.5) = 0. Progress 1 gives -2, the far end.
				scrollBarKnob.SetPositionY(scrollBarKnobDefPos.y + Mathf.Sign(scrollBarCenterAnchor.position.y - scrollBarKnobDefPos.y) * scrollBarSize.y * GetNowScrollPer(SCROLL_DIR.VERTIVAL));
			}
			if (mScrollTypeHorizon == SCROLL_TYPE.LEFT 
				|| mScrollTypeHorizon == SCROLL_TYPE.RIGHT)
			{
				scrollBarKnob.SetPositionX(scrollBarKnobDefPos.x + Mathf.Sign(scrollBarCenterAnchor.position.x - scrollBarKnobDefPos.x) * scrollBarSize.x * GetNowScrollPer(SCROLL_DIR.HORIZONTAL));
			}
			if (mScrollTypeDepth == SCROLL_TYPE.FAR
				|| mScrollTypeDepth == SCROLL_TYPE.NEAR)
			{
				scrollBarKnob.SetPositionZ(scrollBarKnobDefPos.z + Mathf.Sign(scrollBarCenterAnchor.position.z - scrollBarKnobDefPos.z) * scrollBarSize.z * GetNowScrollPer(SCROLL_DIR.BACK));
			}
		}

	}

	public void StateScrollCheck()
	{
		// Only this state checks the disable flags, so an auto scroll that is already running
		// still finishes.
		if (mDisableFlg || mAllDisableFlg) return; // 止める

		// The knob is handled before the finger drag, so on a frame where the knob is released its
		// snap or settle is requested first.
		ScrollBarOperation();

		ScrollOperation();

	}

	/// <summary>
	/// スクロールバーを操作したときの動き
	/// </summary>
	private void ScrollBarOperation()
	{
		//スクロールのつまみをタッチしたかチェック
		if( SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.DOWN)
			&& IS_SCROLL_BAR&& !isTouchScrollBarKnob && SingletonCustom<TouchManager>.Instance.CheckHitObject(scrollBarKnob.gameObject))
		{
			// Latched only when a press starts on the knob; while it is set, Update stops moving
			// the knob so the finger keeps control of it.
			isTouchScrollBarKnob = true;
		}

		if( isTouchScrollBarKnob )
		{
			//離したら
			if( SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.UP))
			{
				isTouchScrollBarKnob = false;

				if( AUTO_SCROLL_FLG )
				{
					// With snapping enabled, a slow release settles on the anchor
					// CheckNowScrollAnchorNo picked this frame.
					if( SingletonCustom<TouchManager>.Instance.Length(Vector3.zero, mAccele) <= AUTO_SCROLL_CHECK_SPEED)
					{
						//強制移動
						ForcingMove(mNowAnchorNo);
					}
				}
				else
				{
					if( SingletonCustom<TouchManager>.Instance.Length(Vector3.zero, mAccele) <= AUTO_SCROLL_CHECK_SPEED * 0.1f)
					{
						// Without snapping, the target is the current position clamped with no
						// overshoot, so a position past either end is eased back inside and a
						// position inside ends at once.
						mAutoScrollPos	= CheckScrollArea();

						SetState(new StateMethod(StateAutoScroll));
					}
				}

			}//引っ張られていたら
			else if( SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.MOVE))
			{
				//つまみを移動
				scrollBarKnob.SetPosition(
					Mathf.Max(scrollBarCenterAnchor.position.x - scrollBarSize.x / 2.0f, Mathf.Min(scrollBarCenterAnchor.position.x + scrollBarSize.x / 2.0f, SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.MAX, 0).x)),
					Mathf.Max(scrollBarCenterAnchor.position.y - scrollBarSize.y / 2.0f, Mathf.Min(scrollBarCenterAnchor.position.y + scrollBarSize.y / 2.0f, SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.MAX, 0).y)),
					Mathf.Max(scrollBarCenterAnchor.position.z - scrollBarSize.z / 2.0f, Mathf.Min(scrollBarCenterAnchor.position.z + scrollBarSize.z / 2.0f, SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.MAX, 0).z)));

				// Knob offset from its rest end divided by the bar length gives progress 0..1,
				// scaled into the scroll span along start→end. Axes with zero bar size keep their
				// current value. The result is an offset from mStartPos.
				mScrollObj.transform.SetLocalPosition(
					(scrollBarSize.x != 0.0f) ? mStartPos.x + (scrollBarKnobDefPos.x - scrollBarKnob.position.x) / scrollBarSize.x * Mathf.Sign(mStartPos.x - mEndPos.x) * maxScrollLength.x : mScrollObj.transform.localPosition.x,
					(scrollBarSize.y != 0.0f) ? mStartPos.y + (scrollBarKnobDefPos.y - scrollBarKnob.position.y) / scrollBarSize.y * Mathf.Sign(mStartPos.y - mEndPos.y) * maxScrollLength.y : mScrollObj.transform.localPosition.y,
					(scrollBarSize.z != 0.0f) ? mStartPos.z + (scrollBarKnobDefPos.z - scrollBarKnob.position.z) / scrollBarSize.z * Mathf.Sign(mStartPos.z - mEndPos.z) * maxScrollLength.z : mScrollObj.transform.localPosition.z
					);
			}

		}

	}

	/// <summary>
	/// スクロールしたときの動き
	/// </summary>
	private void ScrollOperation()
	{

		// Recorded every frame the finger is off the screen, so while it is down it holds the
		// position at press time for GetScrollLength. This is a world position, unlike the rest of
		// the class.
		if( !SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.DOWN) && !SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.MOVE) )mTouchDownObjPos = mScrollObj.transform.position;

			//離した場合にタッチ済みフラグを消す
			if( SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.UP) )
			{
				// Checked before MOVE, so on a release frame the velocity below is not refreshed
				// from the pointer.
				mTouchFlg	=	false;
			}
			else
				if( SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.MOVE) )
				{
					//初めてタッチした場合にタッチ済みフラグを立てる
					//引きずるフラグがたっていない状態で
					if( !mTouchFlg )
					{
						//有効タッチエリア指定
						mEffectAreaCenterBuf.x	= transform.position.x + mEffectAreaCenter.x;
						mEffectAreaCenterBuf.y	= transform.position.y + mEffectAreaCenter.y;
						mEffectAreaCenterBuf.z	= transform.position.z;

						mEffectAreaSizeBuf.x	= mEffectAreaSize.x;
						mEffectAreaSizeBuf.y	= mEffectAreaSize.y;
						mEffectAreaSizeBuf.z	= 0.0f;

						//新規タッチかつ、タッチ座標が有効エリア内ならタッチフラグを建てる
						if(		SingletonCustom<TouchManager>.Instance.CheckTouchInArea(mEffectAreaCenterBuf, mEffectAreaSizeBuf) )
						{
							mTouchFlg	= true;
						}
					}

					// A drag becomes a scroll only once both components of MoveVec2Length reach
					// EFFECTIVE_NEED_LENGTH; with the defaults that is 1.0 in x and 0.1 in y.
					// mScrollFlg then stays set until StateAutoScroll completes.
					if( mTouchFlg && !mScrollFlg )
					{
						//有効座標距離以上の移動がとられていたら
						Vector2	mCheckVec	= SingletonCustom<TouchManager>.Instance.MoveVec2Length();
						if( mCheckVec.x >= EFFECTIVE_NEED_LENGTH.x )
						{
							if( SingletonCustom<TouchManager>.Instance.MoveVec2Length().y >= EFFECTIVE_NEED_LENGTH.y )
							{
								mScrollFlg	= true;

								//かたよりリセット
								mScrollObjPosBuf	= mScrollObj.transform.localPosition;
							}
						}
					}
				}

		//オートスクロールを有効にしている場合

		//離していたらオートスクロールフラグを立てる
		if( (SingletonCustom<TouchManager>.Instance.CheckTouchUp()) && AUTO_SCROLL_FLG)
		{
			// With snapping enabled, a release discards the remaining velocity, so the object
			// stops dead before the snap below.
			mAutoScrollFlg				= true;
			mAccele						*= 0;
		}

		//引きずるフラグが立っていたら
		if( mTouchFlg )
		{
			//ベクトル計算　y軸
			if( mScrollTypeVertical == SCROLL_TYPE.UP )
			{
				// The direction type only flips the sign of the pointer delta. The depth axis is
				// driven by the vertical delta.
				mAccele.y	= SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().y;
			}
			else if( mScrollTypeVertical == SCROLL_TYPE.DOWN )
			{
				mAccele.y	= -SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().y;
			}

			//ベクトル計算　x軸
			if( mScrollTypeHorizon == SCROLL_TYPE.LEFT )
			{
				mAccele.x	= SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().x;
			}
			else if( mScrollTypeHorizon == SCROLL_TYPE.RIGHT )
			{
				mAccele.x	= -SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().x;
			}


			//ベクトル計算　z軸
			if( mScrollTypeDepth == SCROLL_TYPE.FAR )
			{
				mAccele.z	= SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().y;
			}
			else if( mScrollTypeDepth == SCROLL_TYPE.NEAR )
			{
				mAccele.z	= -SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().y;
			}
		}
		
		// The damping applies every frame, including during a drag: a velocity of 10 becomes 9 and
		// then 8.1 when nothing refreshes it.
		mAccele	*= 0.9f;
		
		// Translate without a Space argument moves along mScrollObj's own local axes.
		mScrollObj.transform.Translate( mAccele );

		//移動範囲を制限
		mScrollObj.transform.localPosition	= CheckScrollArea(true);
		
		//はみ出し値以上の値へ行っていたら移動diffを0
		if( IsOutScrollArea() )
		{
			// The bounds in IsOutScrollArea are inclusive, so touching either end exactly also
			// kills the velocity.
			mAccele *= 0;
		}
		
		//引きずるフラグが立っていなくて、指が移動済み
		if( !mTouchFlg && mScrollFlg )
		{
			//オートスクロールを有効にしている場合
			if((AUTO_SCROLL_FLG) | (mAutoScrollFlg))
			{
				//オートスクロールを使う
				if( SingletonCustom<TouchManager>.Instance.Length(Vector3.zero, mAccele) <= AUTO_SCROLL_CHECK_SPEED)
				{
					//オートスクロールの必要距離を以下だった場合
					if( Mathf.Abs(mScrollObj.transform.localPosition.x - mAutoScrollAnchor[mNowAnchorNo].x) <= AUTO_SCROLL_NEED_LENGTH )
					{
						//強制移動
						ForcingMove( mNowAnchorNo );
					}
					else
					{
						//オートスクロールの必要距離以上だったら
						if(mScrollObj.transform.localPosition.x < mAutoScrollAnchor[mNowAnchorNo].x)
						{
							//現在の位置から右に一つずらす
							ForcingMove( Mathf.Max(0, Mathf.Min(mNowAnchorNo + 1, mAutoScrollAnchor.Length-1)));
						}
						else
						{
							//現在の位置から左に一つずらす
							ForcingMove( Mathf.Min(mAutoScrollAnchor.Length - 1, Mathf.Max(mNowAnchorNo - 1, 0)));
						}
					}
				}
			}
			else
			{
				// Waits until the velocity has decayed to at most 3 before settling.
				if( SingletonCustom<TouchManager>.Instance.Length(Vector3.zero, mAccele) <= AUTO_SCROLL_CHECK_SPEED * 0.1f)
				{
					mAutoScrollPos	= CheckScrollArea();

					//オートスクロールをしない場合は終了
					SetState(new StateMethod(StateAutoScroll));
				}
			}
		}

	}
	
	/// <summary>
	/// オートスクロール
	/// </summary>
	public void StateAutoScroll()
	{
		//軸が無い場所に関しては動かない
		if( (mScrollTypeVertical == SCROLL_TYPE.UP) || (mScrollTypeVertical == SCROLL_TYPE.DOWN) )
		{
			mAutoScrollPos.x	= mScrollObj.transform.localPosition.x;
			mAutoScrollPos.z	= mScrollObj.transform.localPosition.z;
		}

		if( (mScrollTypeHorizon == SCROLL_TYPE.LEFT) || (mScrollTypeHorizon == SCROLL_TYPE.RIGHT) )
		{
			mAutoScrollPos.y	= mScrollObj.transform.localPosition.y;
			mAutoScrollPos.z	= mScrollObj.transform.localPosition.z;
		}

		if( (mScrollTypeDepth == SCROLL_TYPE.FAR) || (mScrollTypeDepth == SCROLL_TYPE.NEAR) )
		{
			mAutoScrollPos.x	= mScrollObj.transform.localPosition.x;
			mAutoScrollPos.y	= mScrollObj.transform.localPosition.y;
		}
		
		// Each frame the object covers speed × DELTA_TIME of the remaining gap. With speed 1, a
		// DELTA_TIME of 0.016 and a gap of 100, it moves 1.6; the gap shrinks geometrically until
		// the stop check catches it.
		mScrollObj.transform.localPosition += (mAutoScrollPos - mScrollObj.transform.localPosition) * AUTO_SCROLL_SPEED * DELTA_TIME;

		//終了地点からの距離が一定距離以内だった場合終了
		if( SingletonCustom<TouchManager>.Instance.Length( mScrollObj.transform.localPosition, mAutoScrollPos ) <= STOP_SCROLL_CHECK_LENGTH )
		{
			// Snaps exactly onto the target, then resets every drag flag so the next touch starts
			// fresh.
			mScrollObj.transform.localPosition	= mAutoScrollPos;
			mAutoScrollFlg						= false;

			//ステートをタッチ監視状態に戻し
			SetState(new StateMethod(StateScrollCheck));

			//スクロールフラグを0に
			mScrollFlg							= false;

			//動ベクトルをゼロに
			mAccele								*= 0;
		}
	}

	/// <summary>
	/// Recomputes mOverFlg from the current local position and returns whether any bit is set. Each
	/// axis adds at most one bit because the start check sits in an else branch. Both ends are
	/// inclusive, so a position exactly at the start already counts. It also overwrites
	/// TouchManager's shared mCalcVector3.
	/// </summary>
	bool	IsOutScrollArea()
	{
		mOverFlg = 0;

		SingletonCustom<TouchManager>.Instance.mCalcVector3	= mScrollObj.transform.localPosition;

		//y方向チェック
		if( mScrollTypeVertical == SCROLL_TYPE.UP )
		{
			// The end is read from mEndAnchor live, so SetEndAnchorPos changes this bound
			// immediately.
			if(mScrollObj.transform.localPosition.y >= mEndAnchor.transform.localPosition.y)
			{
				mOverFlg |= (int)SCROLL_TYPE.DOWN;
			}
			else if(mScrollObj.transform.localPosition.y <= mStartPos.y)
			{
				mOverFlg |= (int)SCROLL_TYPE.UP;
			}
		}
		else if( mScrollTypeVertical == SCROLL_TYPE.DOWN )
		{

			if(mScrollObj.transform.localPosition.y <= mEndAnchor.transform.localPosition.y)
			{
				mOverFlg |= (int)SCROLL_TYPE.UP;
			}
			else if(mScrollObj.transform.localPosition.y >= mStartPos.y)
			{
				mOverFlg |= (int)SCROLL_TYPE.DOWN;
			}
		}

		//x方向チェック
		if( mScrollTypeHorizon == SCROLL_TYPE.LEFT )
		{

			if(mScrollObj.transform.localPosition.x <= mEndAnchor.transform.localPosition.x)
			{
				mOverFlg |= (int)SCROLL_TYPE.RIGHT;
			}
			else if(mScrollObj.transform.localPosition.x >= mStartPos.x)
			{
				mOverFlg |= (int)SCROLL_TYPE.LEFT;
			}
		}
		else if( mScrollTypeHorizon == SCROLL_TYPE.RIGHT )
		{

			if(mScrollObj.transform.localPosition.x >= mEndAnchor.transform.localPosition.x)
			{
				mOverFlg |= (int)SCROLL_TYPE.LEFT;
			}
			else if(mScrollObj.transform.localPosition.x <= mStartPos.x)
			{
				mOverFlg |= (int)SCROLL_TYPE.RIGHT;
			}
		}

		//z方向チェック
		if( mScrollTypeDepth == SCROLL_TYPE.FAR )
		{
			if(mScrollObj.transform.localPosition.z >= mEndAnchor.transform.localPosition.z)
			{
				mOverFlg |= (int)SCROLL_TYPE.NEAR;
			}
			else if(mScrollObj.transform.localPosition.z <= mStartPos.z)
			{
				mOverFlg |= (int)SCROLL_TYPE.FAR;
			}
		}
		else if( mScrollTypeDepth == SCROLL_TYPE.NEAR )
		{
			if(mScrollObj.transform.localPosition.z <= mEndAnchor.transform.localPosition.z)
			{
				mOverFlg |= (int)SCROLL_TYPE.FAR;
			}
			else
				if(mScrollObj.transform.localPosition.z >= mStartPos.z)
				{
					mOverFlg |= (int)SCROLL_TYPE.NEAR;
				}
		}

		return (mOverFlg != 0);
	}

	// スクロールエリアをはみ出した場合の修正
	Vector3	CheckScrollArea(bool _overFlg = false)
	{
		return CheckScrollArea(mScrollObj.transform.localPosition, _overFlg);
	}
	/// <summary>
	/// Clamps _pos on each scrolled axis to the start and end bounds, widened by SCROLL_OVER_LENGTH
	/// only when _overFlg is true; axes set to NONE pass through unchanged. Example: RIGHT with
	/// start x 0 and end x 10 gives x=15 → 10, or 12 with an overshoot of 2.
	/// </summary>
	Vector3	CheckScrollArea(Vector3 _pos, bool _overFlg = false)
	{
		if( _overFlg )	mScrollOverLength	= SCROLL_OVER_LENGTH;
		else 
		{
			mScrollOverLength.x	= 0.0f;
			mScrollOverLength.y	= 0.0f;
			mScrollOverLength.z	= 0.0f;
		}

		// TouchManager's mCalcVector3 serves as scratch space. Vector3 is a struct, so the caller
		// receives a copy that later writes to it cannot change.
		SingletonCustom<TouchManager>.Instance.mCalcVector3	= _pos;

		//y方向チェック
		if( mScrollTypeVertical == SCROLL_TYPE.UP )
		{
			if(SingletonCustom<TouchManager>.Instance.mCalcVector3.y > mEndAnchor.transform.localPosition.y + mScrollOverLength.y)
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.y	= mEndAnchor.transform.localPosition.y + mScrollOverLength.y;
			}
			else if(SingletonCustom<TouchManager>.Instance.mCalcVector3.y < mStartPos.y - mScrollOverLength.y)
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.y	= mStartPos.y - mScrollOverLength.y;
			}
		}
		else if( mScrollTypeVertical == SCROLL_TYPE.DOWN )
		{
			if(SingletonCustom<TouchManager>.Instance.mCalcVector3.y < mEndAnchor.transform.localPosition.y - mScrollOverLength.y) 
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.y	= mEndAnchor.transform.localPosition.y - mScrollOverLength.y;
			}
			else if(SingletonCustom<TouchManager>.Instance.mCalcVector3.y > mStartPos.y + mScrollOverLength.y)
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.y	= mStartPos.y + mScrollOverLength.y;
			}
		}

		//x方向チェック
		if( mScrollTypeHorizon == SCROLL_TYPE.LEFT )
		{
			if(SingletonCustom<TouchManager>.Instance.mCalcVector3.x < mEndAnchor.transform.localPosition.x - mScrollOverLength.x)
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.x	= mEndAnchor.transform.localPosition.x - mScrollOverLength.x;
			}
			else if(SingletonCustom<TouchManager>.Instance.mCalcVector3.x > mStartPos.x + mScrollOverLength.x)
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.x	= mStartPos.x + mScrollOverLength.x;
			}
		}
		else if( mScrollTypeHorizon == SCROLL_TYPE.RIGHT )
		{
			if(SingletonCustom<TouchManager>.Instance.mCalcVector3.x > mEndAnchor.transform.localPosition.x + mScrollOverLength.x)
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.x	= mEndAnchor.transform.localPosition.x + mScrollOverLength.x;
			}
			else if(SingletonCustom<TouchManager>.Instance.mCalcVector3.x < mStartPos.x - mScrollOverLength.x)
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.x	= mStartPos.x - mScrollOverLength.x;
			}
		}

		//z方向チェック
		if( mScrollTypeDepth == SCROLL_TYPE.FAR )
		{
			if(SingletonCustom<TouchManager>.Instance.mCalcVector3.z > mEndAnchor.transform.localPosition.z + mScrollOverLength.z)
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.z	= mEndAnchor.transform.localPosition.z + mScrollOverLength.z;
			}
			else if(SingletonCustom<TouchManager>.Instance.mCalcVector3.z < mStartPos.z - mScrollOverLength.z)
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.z	= mStartPos.z - mScrollOverLength.z;
			}
		}
		else if( mScrollTypeDepth == SCROLL_TYPE.NEAR )
		{
			if(SingletonCustom<TouchManager>.Instance.mCalcVector3.z < mEndAnchor.transform.localPosition.z - mScrollOverLength.z)
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.z	= mEndAnchor.transform.localPosition.z - mScrollOverLength.z;
			}
			else if(SingletonCustom<TouchManager>.Instance.mCalcVector3.z > mStartPos.z + mScrollOverLength.z)
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.z	= mStartPos.z + mScrollOverLength.z;
			}
		}

		return SingletonCustom<TouchManager>.Instance.mCalcVector3;
	}

	//auto scroll ancor Pos
	public void	SetAutoScrollAnchor(Transform[] _checkObj)
	{
		// Replaces both arrays together so the buffer length always matches the anchor count that
		// CheckNowScrollAnchorNo loops over.
		mAutoScrollAnchor	= new Vector3[_checkObj.Length];
		mAutoScrollAnchorBuf	= new Vector3[mAutoScrollAnchor.Length];

		for( int i=0; i<mAutoScrollAnchor.Length; i++ )
		{
			mAutoScrollAnchor[i]	= _checkObj[i].transform.localPosition;
		}
	}

	public void	SetAutoScrollAnchor(Vector3[] _checkPos)
	{
		mAutoScrollAnchor	= new Vector3[_checkPos.Length];
		mAutoScrollAnchorBuf	= new Vector3[mAutoScrollAnchor.Length];

		for( int i=0; i<mAutoScrollAnchor.Length; i++ )
		{
			mAutoScrollAnchor[i]	= _checkPos[i];
		}
	}
	/// <summary>
	/// Copies only the first _num entries; _checkPos must hold at least that many.
	/// </summary>
	public void	SetAutoScrollAnchor(Vector3[] _checkPos, int _num)
	{
		mAutoScrollAnchor	= new Vector3[_num];
		mAutoScrollAnchorBuf	= new Vector3[mAutoScrollAnchor.Length];

		for( int i=0; i<mAutoScrollAnchor.Length; i++ )
		{
			mAutoScrollAnchor[i]	= _checkPos[i];
		}
	}

	//現在のスクロールエリアナンバーをチェック
	int	CheckNowScrollAnchorNo()
	{
		// Turns each anchor into a local position by adding mStartPos. Axes that do not scroll are
		// copied from the object, so they add no distance.
		for( int i=0; i<mAutoScrollAnchor.Length; i++ )
		{
			mAutoScrollAnchorBuf[i]	= mAutoScrollAnchor[i] + mStartPos;

			if( mScrollTypeVertical == SCROLL_TYPE.NONE )
			{
				mAutoScrollAnchorBuf[i].y	= mScrollObj.transform.localPosition.y;
			}

			if( mScrollTypeHorizon == SCROLL_TYPE.NONE )
			{
				mAutoScrollAnchorBuf[i].x	= mScrollObj.transform.localPosition.x;
			}

			if( mScrollTypeDepth == SCROLL_TYPE.NONE )
			{
				mAutoScrollAnchorBuf[i].z	= mScrollObj.transform.localPosition.z;
			}
		}

		mNowAnchorNoTemp		= mNowAnchorNo;
		// Only anchors within the full scroll span qualify. If none do, or the array is empty, the
		// previous index is returned unchanged.
		mAutoScrollAnchorDistance	= maxScrollLength.magnitude;

		for( int i=0; i<mAutoScrollAnchor.Length; i++ )
		{
			// Because of <=, a tie goes to the later index. Example: start 0, anchors at x 0 and
			// -10, object at x -6 on the horizontal axis gives distances 6 and 4, so index 1 is
			// chosen.
			if( (mAutoScrollAnchorBuf[i] - mScrollObj.transform.localPosition).magnitude <= mAutoScrollAnchorDistance)
			{
				mAutoScrollAnchorDistance	= (mAutoScrollAnchorBuf[i] - mScrollObj.transform.localPosition).magnitude;
				mNowAnchorNoTemp		= i;
			}
		}

		return mNowAnchorNoTemp;
	}

	//スクロールの割合
	//HORIZONTAL	横方向
	//VERTIVAL		縦方向
	//BACK			奥方向
	public float GetNowScrollPer( SCROLL_DIR _dir )
	{
		// Returns 0 at the start and 1 at the end, and more than 1 while overshooting. An axis
		// with zero span divides by zero, which gives infinity or NaN for floats.
		switch( _dir )
		{
		case		SCROLL_DIR.HORIZONTAL:	return	Mathf.Abs(mStartPos.x - mScrollObj.transform.localPosition.x) / maxScrollLength.x;
		case		SCROLL_DIR.VERTIVAL:	return	Mathf.Abs(mStartPos.y - mScrollObj.transform.localPosition.y) / maxScrollLength.y;
		case		SCROLL_DIR.BACK:		return	Mathf.Abs(mStartPos.z - mScrollObj.transform.localPosition.z) / maxScrollLength.z;
		default:
			return 0.0f;
		}
	}

	//指定位置に強制移動
	public	void	ForcingMove(Vector3 _pos)
	{
		// Not clamped, so the target can lie outside the scroll range.
		mAutoScrollPos = _pos;
		SetState(new StateMethod(StateAutoScroll));

	}
	public	void	ForcingMove(float _x, float _y, float _z)
	{
		mAutoScrollPos.x = _x;
		mAutoScrollPos.y = _y;
		mAutoScrollPos.z = _z;
		SetState(new StateMethod(StateAutoScroll));
	}
	//指定アンカー位置に移動
	public void	ForcingMove( int _anchorNo)
	{
		// Only logs; the index is still clamped and used. Example: 5 anchors and a request for 7
		// moves to index 4. An empty array gives index -1 and throws.
		if(_anchorNo < 0 || _anchorNo >= mAutoScrollAnchor.Length)
		{
			Debug.Log("アンカーがありません");
		}

		_anchorNo = Mathf.Min(Mathf.Max(_anchorNo, 0),mAutoScrollAnchor.Length - 1);
		mAutoScrollPos = mAutoScrollAnchor[_anchorNo];

		SetState(new StateMethod(StateAutoScroll));
	}

	//指定位置に移動
	public void MovePos(Vector3 _pos)
	{
		mAutoScrollPos = _pos;
		// Clamped with no overshoot, then eased toward by StateAutoScroll.
		mAutoScrollPos = CheckScrollArea(mAutoScrollPos);
		SetState(new StateMethod(StateAutoScroll));
	}
	public void MovePos(float _x, float _y, float _z)
	{
		mAutoScrollPos.x = _x;
		mAutoScrollPos.y = _y;
		mAutoScrollPos.z = _z;
		// Clamps and jumps at once without changing state, so whatever state is running continues.
		mAutoScrollPos = CheckScrollArea(mAutoScrollPos);
		mScrollObj.transform.localPosition = mAutoScrollPos;
	}
	//指定アンカー位置に移動
	public void MovePos(int _anchorNo)
	{
		if(_anchorNo < 0 || _anchorNo >= mAutoScrollAnchor.Length)
		{
			Debug.Log("アンカーがありません");
		}

		_anchorNo = Mathf.Min(Mathf.Max(_anchorNo, 0),mAutoScrollAnchor.Length - 1);
		// Jumps straight to the raw anchor with no clamping and no state change.
		mAutoScrollPos = mAutoScrollAnchor[_anchorNo];
		mScrollObj.transform.localPosition = mAutoScrollPos;
	}
	//無効化フラグを入れる
	public void	SetDisableFlg(bool _flg)
	{
		mDisableFlg	= _flg;
	}
	//すべての無効化フラグ
	public static	 void	SetAllDisableFlg(bool _flg)
	{
		mAllDisableFlg	= _flg;
	}
	//スクロールフラグを取得
	public	bool	GetScrollFlg()
	{
		return mScrollFlg;
	}

	//判定値
	public	bool	IsOverScroll( SCROLL_TYPE _flg )
	{
		// Tests the bits from the latest IsOutScrollArea call; passing NONE always returns false.
		return ( (mOverFlg & (int)_flg) != 0);
	}

	public	int		GetOverScrollFlg()
	{
		return mOverFlg;
	}

	//現在のアンカーナンバー
	public int GetNowAnchorNo()
	{
		return mNowAnchorNo;
	}

	//スクロールObjのスクロール開始地点からの距離を得る
	public float	GetScrollLength()
	{
		// Distance in world space since the finger went down; it is zero while no touch is held,
		// because the reference point is refreshed every untouched frame.
		return SingletonCustom<TouchManager>.Instance.Length( mTouchDownObjPos, mScrollObj.transform.position );
	}

	//end anchor position
	public void SetEndAnchorPos( Vector3 _localPos )
	{
		// Bound checks see the new end at once, but mEndPos and maxScrollLength keep their Start
		// values, so scroll progress, knob mapping and the anchor search still use the old span.
		mEndAnchor.transform.localPosition	= _localPos;
	}

	public void SetEndAnchorPos( float _localx, float _localy, float _localz )
	{
		mEndAnchor.transform.SetLocalPosition(_localx, _localy, _localz);
	}

	public Vector3	GetEndAnchorLocalPos()
	{
		return mEndAnchor.transform.localPosition;
	}

	//現在のスクロールObjを返す
	public Transform	GetScrollObj()
	{
		return mScrollObj.transform;
	}

	/// <summary>
	/// Repeats the touch-area calculation from ScrollOperation so the box drawn in the editor
	/// matches the area that is hit-tested.
	/// </summary>
	void	OnDrawGizmos ()
	{
		//マウス有効エリア表示
		if(SHOW_TOUCH_AREA)
		{

			//範囲の計算
			mEffectAreaCenterBuf.x	= transform.position.x + mEffectAreaCenter.x;
			mEffectAreaCenterBuf.y	= transform.position.y + mEffectAreaCenter.y;
			mEffectAreaCenterBuf.z	= transform.position.z;


			mEffectAreaSizeBuf.x	= mEffectAreaSize.x;
			mEffectAreaSizeBuf.y	= mEffectAreaSize.y;
			mEffectAreaSizeBuf.z	= 0.0f;

			Gizmos.color = mGizmosColor;
			Gizmos.DrawCube( mEffectAreaCenterBuf, mEffectAreaSizeBuf );

			Gizmos.color = mGizmosWireColor;
			Gizmos.DrawWireCube( mEffectAreaCenterBuf, mEffectAreaSizeBuf );
		}

	}
}
