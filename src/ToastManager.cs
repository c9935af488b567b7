/*
 * Shows queued toast messages one at a time. Each fades in over FADE_TIME, holds for
 * FADE_INTERVAL, then fades out before the next text is shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToastManager : SingletonCustom<ToastManager> 
{
	public float FADE_TIME;
	public float FADE_ALPHA;
	public float FADE_INTERVAL;

	public SpriteRenderer mBackFade;
	public TextMesh mToastText;

	private enum FADE_STATE
	{
		IN,
		OUT,
	}

	private FADE_STATE mFadeState;
	private Color mColor;
	private List<string> mTextList;
	private float mFadeTime;
	private float mIntervalTime;

	#region UNITY_FUNCTION

	private void Awake()
	{
		mTextList = new List<string>();
		mColor = mBackFade.color;
		mIntervalTime = 0f;
	}

	private void Update()
	{
		// The countdown keeps running while idle, and playback waits while the queue is empty or
		// the hold is still running.
		mIntervalTime -= Time.deltaTime;
		if (mTextList.Count <= 0 ||
		    mIntervalTime > 0f)
		{
			return;
		}
		mFadeTime += Time.deltaTime;

		switch (mFadeState)
		{
		case FADE_STATE.IN:
			mColor.a = mFadeTime / FADE_TIME * FADE_ALPHA;
			if (mFadeTime >= FADE_TIME)
			{
				mFadeTime = 0f;
				mColor.a = FADE_ALPHA;
				mFadeState = FADE_STATE.OUT;
				mIntervalTime = FADE_INTERVAL;
			}
			break;
		case FADE_STATE.OUT:
			mColor.a = (1 - (mFadeTime / FADE_TIME)) * FADE_ALPHA;
			if (mFadeTime >= FADE_TIME)
			{
				mFadeTime = 0f;
				mColor.a = 0f;
				mTextList.RemoveAt(0);
				if (mTextList.Count > 0)
				{
					mFadeState = FADE_STATE.IN;
					mToastText.text = mTextList[0];
				}
			}
			break;
		}
		mBackFade.color = mColor;
		// Background alpha peaks at FADE_ALPHA while text alpha reaches 1. With FADE_ALPHA 0.5,
		// halfway through the fade-in the background is 0.25 and the text is 0.5; the text also
		// takes the background's RGB.
		mColor.a /= FADE_ALPHA;
		mToastText.color = mColor;
	}

	#endregion

	public void ShowToast(string _text)
	{
		// Only an empty queue shows the text at once and restarts the fade-in; otherwise the text
		// waits its turn.
		if (mTextList.Count <= 0)
		{
			mToastText.text = _text;
			mFadeState = FADE_STATE.IN;
		}
		mTextList.Add(_text);
	}
}
