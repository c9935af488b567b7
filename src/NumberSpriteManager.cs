/*
 * Lays out a row of digit sprites, one child per character of a number string, cloned from
 * mSpritePref and placed left to right from a start point chosen by mAnchorType. SetNumber builds
 * or reuses the mSprite array. The getters read back a slot's transform, digit or position, and
 * fall back to this object when the slot is missing or inactive. SetFont and SetAlpha act on the
 * slots already built.
 */
using UnityEngine;

public class NumberSpriteManager : MonoBehaviour
{
	public enum ANCHOR_TYPE
	{
		LEFT = 0,
		RIGHT = 1,
		CENTER = 2,
	}

	public enum FONT_TYPE
	{
		TYPE_BLUE = 0,
		TYPE_RED,
		TYPE_YELLOW,
		NORMAL,
		MAX,
	}
	
	public FONT_TYPE mFontType;
	public tk2dSpriteCollectionData[] mFont;
	public tk2dSpriteController mSpritePref;
	
	private tk2dSpriteController mSpritePrev;
	/// <summary>
	/// One slot per character. The array only grows, so after a shorter number the extra slots stay
	/// inactive.
	/// </summary>
	private tk2dSpriteController[] mSprite;
	private string mNumber;
	private Vector3 mCalcVector3;
	
	public ANCHOR_TYPE mAnchorType;
	public float SIZE;
	public string NUM;
	public bool CREATE_FLG;
    #region UNITY_FUNCTION

    private void Awake()
	{
		if (CREATE_FLG)
		{
			SetNumber();
		}
	}
		
	#endregion
		
	/// <summary>
	/// number sprite create
	/// </summary>
	/// <param name="_num"> number string </param>
	/// <param name="_scale"> scale </param>
	/// <param name="_fontType"> font type </param>
	public void SetNumber(string _num = "null", float _scale = -1f, FONT_TYPE _fontType = FONT_TYPE.MAX)
	{
		// These are sentinels: FONT_TYPE.MAX keeps the current font, a negative scale falls back
		// to SIZE, and the literal string "null" falls back to NUM.
		if (_fontType != FONT_TYPE.MAX)
		{
			mFontType = _fontType;
		}
		if (_scale < 0f)
		{
			_scale = SIZE;
		}
		if (_num == "null")
		{
			_num = NUM;
		}

		mCalcVector3 = transform.position;
		if (mSprite == null)
		{
			mSprite = new tk2dSpriteController[_num.Length];
		}
		else if (mSprite.Length < _num.Length)
		{
			for (int i = 0; i < mSprite.Length; i++)
			{
				if (mSprite[i] != null)
				{
					Destroy(mSprite[i].gameObject);
				}
			}
			mSprite = new tk2dSpriteController[_num.Length];
		}
		else
		{
			for (int i = 0; i < mSprite.Length; i++)
			{
				if (mSprite[i] != null)
				{
					mSprite[i].gameObject.SetActive(false);
					// Dividing by Scale.x resets a reused sprite to x scale 1, so the multiply by
					// _scale below does not compound across calls.
					mSprite[i].Scale /= mSprite[i].Scale.x;
				}
			}	
		}
			
		// Moves the start to the first digit's centre, with w = prefab width × _scale. LEFT puts
		// the left edge at this position and RIGHT shifts back by n·w − w/2. For CENTER, n = 4
		// shifts by 1.5w, giving centres at −1.5w, −0.5w, 0.5w and 1.5w; n = 3 shifts by w, giving
		// −w, 0 and w.
		switch(mAnchorType)
		{
		case ANCHOR_TYPE.LEFT:
			mCalcVector3.x += mSpritePref.GetSize().x * _scale * 0.5f;
			break;
		case ANCHOR_TYPE.RIGHT:
			mCalcVector3.x -= (mSpritePref.GetSize().x  * _scale * _num.Length - mSpritePref.GetSize().x * _scale * 0.5f);
			break;
		case ANCHOR_TYPE.CENTER:
			if (_num.Length % 2 == 0)
			{
				mCalcVector3.x -= (mSpritePref.GetSize().x * _scale * (_num.Length / 2) - mSpritePref.GetSize().x * _scale * 0.5f);
			}
			else
			{
				mCalcVector3.x -= mSpritePref.GetSize().x * _scale * (_num.Length / 2);
			}
			break;
		}
					
		for (int i = 0; i < _num.Length; i++)
		{
			if (mSprite[i] != null)
			{
				mSprite[i].transform.position = mCalcVector3; 
				mSprite[i].gameObject.SetActive(true);
				mSprite[i].SetCollectionData(mFont[(int)mFontType]);
			}
			else
			{
				// The prefab gets the font before cloning, so the new instance starts with it.
				mSpritePref.SetCollectionData(mFont[(int)mFontType]);
				mSprite[i] = Instantiate(mSpritePref, mCalcVector3, Quaternion.identity) as tk2dSpriteController;
			}
					
			mSprite[i].transform.parent = transform;
			mSprite[i].TextureName = _num[i].ToString();
			mSprite[i].Scale *= _scale;
			// Advances by this sprite's Size.x, not by the prefab width used for the anchor.
			mCalcVector3.x += mSprite[i].Size.x;
		}
	}
		
	/// <summary>
	/// change font type
	/// </summary>
	/// <param name="_font"> font type </param>
	public void SetFont(FONT_TYPE _font)
	{
		if (mSprite != null)
		{
			for (int i = 0; i < mSprite.Length; i++)
			{
				if (mSprite[i] != null)
				{
					mSprite[i].SetCollectionData(mFont[(int)_font]);
				}
			}
		}
		
		mFontType = _font;
	}
		
	public void SetAlpha(float _alpha)
	{
		for (int i = 0; i < mSprite.Length; i++)
		{
			mSprite[i].ColorA = _alpha;
		}
	}

	public Transform GetTransform(int _no = -1)
	{
		if (mSprite != null)
		{
			// An index of −1 or one past the end, or a missing or inactive slot, falls back to
			// this object's transform.
			if (_no != -1 && 
				_no < mSprite.Length)
			{
				if (mSprite[_no] != null &&
					mSprite[_no].gameObject.activeSelf)
				{
					return mSprite[_no].transform;
				}
			}
		}

		return transform;
	}

	public int GetNumber(int _no = -1)
	{
		if (mSprite != null)
		{
			if (_no != -1 && 
				_no < mSprite.Length)
			{
				if (mSprite[_no] != null &&
					mSprite[_no].gameObject.activeSelf)
				{
					// Parses the character stored as TextureName, so a non-digit character makes
					// int.Parse throw.
					return int.Parse(mSprite[_no].TextureName);
				}
			}
		}

		return 0;
	}

	public Vector3 GetCenterPos(int _no = -1)
	{
		if (mSprite != null)
		{
			// A valid index returns that slot's position, or this object's position if the slot is
			// inactive. An index of −1 or one past the end instead returns the midpoint of the
			// active run that starts at slot 0.
			if (_no != -1 && 
				_no < mSprite.Length)
			{
				if (mSprite[_no] != null &&
					mSprite[_no].gameObject.activeSelf)
				{
					return mSprite[_no].transform.position;
				}
			}
			else
			{
				for (int i = 0; i < mSprite.Length; i++)
				{
					if (mSprite[i] == null 
						|| !mSprite[i].gameObject.activeSelf)
					{
						if (i == 0)
						{
							return transform.position;
						}
						else
						{
							// The first inactive slot marks the end of the row; the midpoint is
							// taken with the last active slot before it.
							return mSprite[0].transform.position - ((mSprite[0].transform.position - mSprite[i - 1].transform.position) / 2f);
						}
					}

					if (i == mSprite.Length - 1)
					{
						// When every slot is active, the result is the midpoint of the first and
						// last slots; for example, x 0 and 3 give 1.5.
						return mSprite[0].transform.position - ((mSprite[0].transform.position - mSprite[mSprite.Length - 1].transform.position) / 2f);
					}
				}
			}
		}

		return transform.position;
	}
}
