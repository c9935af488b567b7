/*
 * Shows a point cut-in. ShowCutIn spawns one PointAddDialog copy and slides it to the horizontal
 * centre. After a pause it slides the copy past the left side, and Update destroys the copy once
 * it gets there. Only one copy exists at a time, held in mCutInObj.
 */
using UnityEngine;

public class CutInManager : SingletonCustom<CutInManager>
{
    public PointAddDialog mPointAddObject;
    PointAddDialog mCutInObj;
	void Start ()
    {
        // Place the manager 1200 to the right of and 178 above half the width and height reported
        // by GlobalCameraManager, at depth 120.
        transform.position = new Vector3(SingletonCustom<GlobalCameraManager>.Instance.GetWidth() / 2 + 1200f, SingletonCustom<GlobalCameraManager>.Instance.GetHeight() / 2 + 178f, 120f);
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (mCutInObj != null)
        {
            // This x is the target of the second tween in ShowCutIn, so the copy is destroyed when
            // it finishes leaving, about 2.75 seconds after it was shown.
            if (mCutInObj.transform.position.x <= (SingletonCustom<GlobalCameraManager>.Instance.GetWidth() / 2 - 1200f))
            {
                Destroy(mCutInObj.gameObject);
            }
        }
    }

    public void ShowCutIn( int _value = 100)
    {
        // A cut-in still on screen is removed at once, so a new call restarts the show.
        if (mCutInObj != null)
        {
            Destroy(mCutInObj.gameObject);
        }
        mCutInObj = Instantiate(mPointAddObject) as PointAddDialog;
        mCutInObj.SetPoint(_value); 
        // Entry: reach half the width in 1 second, easing with an overshoot.
        iTween.MoveTo(mCutInObj.gameObject, iTween.Hash(
                            iTween.PARAM_LIST.X, SingletonCustom<GlobalCameraManager>.Instance.GetWidth() / 2,
                            iTween.PARAM_LIST.TIME, 1.0f,
                            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack
                           ));
         // Exit: wait 1.75 seconds, which is 0.75 seconds after the entry ends, then move to 1200
         // left of centre in 1 second.
         iTween.MoveTo(mCutInObj.gameObject, iTween.Hash(
                            iTween.PARAM_LIST.X, SingletonCustom<GlobalCameraManager>.Instance.GetWidth() / 2 - 1200f,
                            iTween.PARAM_LIST.TIME, 1.0f,
                            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack,
                            iTween.PARAM_LIST.DELAY, 1.75f
                           ));
    }
}
