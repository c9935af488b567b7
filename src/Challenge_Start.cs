/*
 * Plays the start animation as a chain of states on StateBaseClass: the start texts scale in one
 * after another and fall under a downward force, an eraser sweeps across, and then the texts fade
 * out. STATE_START begins the chain, and each update state moves to the next through SetState once
 * mStateTime passes its limit. IsGameStart turns true as soon as the eraser sweep begins, before
 * the fade.
 */
using UnityEngine;

public class Challenge_Start : StateBaseClass
{
	public tk2dSpriteController[]	mStartText;
	public tk2dSpriteController		mStartEraser;
	private Vector3					mEraserTargetPos;

	private float					mStartDirectionDelay;

	public float		FADE_TIME = 0.3f;
	public float		FADE_DELAY = 0.2f;
	public float		FALL_SPEED = 5000;
	public float		FALL_TIME = 1.0f;
	public float		ERASER_MOVE_SPEED = 3.0f;
	public float		ERASER_MOVE_TIME = 2.0f;
	public float		DELETE_TIME = 0.5f;
	public float		DELETE_DELAY = 0.5f;

	private bool		mIsGameStart = false;
	public override void Init()
	{
	}

	public void STATE_START( float _delay = 0.0f )
	{
		// The delay only lengthens the falling phase, which lasts FALL_TIME plus this value.
		mStartDirectionDelay = _delay;
		SetState( StateFallTextInit, StateFallText );

		for( int i=0; i < mStartText.Length; ++i )
		{
			// Resets every text to full opacity, since StateDestroy leaves them at 0.
			mStartText[ i ].ColorA = 1.0f;
		}

		mEraserTargetPos = mStartEraser.gameObject.transform.position * -1.0f;

	}

	void StateFallTextInit()
	{
		//文字を縮小

		for( int i=0; i < mStartText.Length; ++i )
		{
			// Each text starts scaling FADE_DELAY later than the one before; with the defaults,
			// the text at index 2 begins after 0.4 s.
			iTween.ScaleTo(mStartText[ i ].gameObject,
			               iTween.Hash(iTween.PARAM_LIST.X,1,
			                           iTween.PARAM_LIST.Y,1,
			                           iTween.PARAM_LIST.TIME,FADE_TIME,
			                           iTween.PARAM_LIST.DELAY,FADE_DELAY * i));
		}

	}

	void StateFallText()
	{
		for( int i=0; i < mStartText.Length; ++i )
		{
			mStartText[ i ].gameObject.rigidbody.AddForce( Vector3.down.normalized * FALL_SPEED * Time.deltaTime,
			                                              ForceMode.Force);
		}

		if (mStateTime >= FALL_TIME + mStartDirectionDelay) {
			SetState( StateEraserCrashInit, StateEraserCrash );
		}

	}

	void StateEraserCrashInit()
	{
		// The game is flagged as started when the eraser begins to move, not when the whole
		// animation ends.
		mIsGameStart = true;
	}

	void StateEraserCrash()
	{
		CalcManager.mCalcVector3 = mStartEraser.gameObject.transform.position;
		// Moves the eraser toward negative x at ERASER_MOVE_SPEED units per second while the texts
		// keep falling.
		CalcManager.mCalcVector3.x -= ERASER_MOVE_SPEED * Time.deltaTime;
		mStartEraser.gameObject.transform.position = CalcManager.mCalcVector3;

		for( int i=0; i < mStartText.Length; ++i )
		{
			mStartText[ i ].gameObject.rigidbody.AddForce( Vector3.down.normalized * FALL_SPEED * Time.deltaTime,
			                                              ForceMode.Force);
		}

		if (mStateTime > ERASER_MOVE_TIME) {
			SetState( StateDestroyInit, StateDestroy );
		}

	}

	void StateDestroyInit()
	{
	}

	void StateDestroy()
	{
		for( int i=0; i < mStartText.Length; ++i )
		{
			// Alpha falls linearly from 1 to 0 over DELETE_TIME; at half of DELETE_TIME it is 0.5.
			mStartText[ i ].ColorA = 1.0f - mStateTime / DELETE_TIME;
		}

		// Ends when the fade over DELETE_TIME is done.
		if (mStateTime >= DELETE_TIME) {

			for( int i=0; i < mStartText.Length; ++i )
			{
				// Clamps to exactly 0, since the ratio above can overshoot below 0; the eraser is
				// hidden here as well.
				mStartText[ i ].ColorA = 0.0f;
				mStartEraser.ColorA = 0.0f;
			}
			SetState( StateEndInit, StateEnd );
		}
	}


	void StateEndInit()
	{
	}

	void StateEnd()
	{

	}

	public float GetDirectionTime()
	{
		// With the defaults this is 0.3 + 0.2 * 5 + 0.5 + 0.5 = 2.3 s; FALL_TIME, ERASER_MOVE_TIME
		// and the start delay do not enter it.
		return FADE_TIME
			 + FADE_DELAY * 5
			 + DELETE_DELAY + DELETE_TIME;
	}

	public bool IsGameStart()
	{
		return mIsGameStart;
	}

}	
