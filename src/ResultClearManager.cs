/*
 * Animates a stage-clear screen. Enabling the object grows the clear text and plays its effects.
 * SetClearRank then drops in one star per rank point from anchor positions in a staggered
 * sequence, each with a particle burst and a shake of the backdrop. It also saves the rank if it
 * beats the stored one.
 */
using UnityEngine;
using System.Collections;

public class ResultClearManager : MonoBehaviour {
    public tk2dSprite[] mRankSprite;
    public ParticleSystem[] mRankEffect;
    public GameObject[] mStarMoveAnchor;
    public GameObject mClearBack;
    public GameObject mClearText;
    public ParticleSystem mClearTextApperEffect;
    public ParticleSystem mClearTextEffect;

    public float SCALE_TIME = 0.5f;
    public float STAR_SCALE = 0.3f;
    public float SCALE_DELAY = 0.3f;
    public float SHAKE_POWER = 5f;
    public float DIRECTION_DELAY = 0.5f;
    public float CLEAR_TEXT_EXPAND_TIME = 1f;

    public void OnEnable()
    {
        iTween.ScaleTo(mClearText.gameObject, iTween.Hash(iTween.PARAM_LIST.X, 1, iTween.PARAM_LIST.Y, 1, iTween.PARAM_LIST.TIME, CLEAR_TEXT_EXPAND_TIME));
        mClearTextApperEffect.Play();
        // With the default expand time of 1 s, the second clear-text effect starts 0.8 s in, just
        // before the text finishes growing.
        StartCoroutine(_ShowClearTextEffect(CLEAR_TEXT_EXPAND_TIME * 0.8f));
    }

	//クリアしたランク
	public void SetClearRank(int _rank) {
        //星が上から出てくるように
        for (int i = 0; i < mRankSprite.Length; i++)
        {
            // Only the first _rank stars are animated; a rank of 0 or less shows none.
            if (i > _rank - 1)
            {
                break;
            }

            // Star i starts at i*SCALE_DELAY + CLEAR_TEXT_EXPAND_TIME + DIRECTION_DELAY. With the
            // defaults, stars 0, 1 and 2 start at 1.5, 1.8 and 2.1 s, and their effects fire
            // SCALE_TIME later, at 2.0, 2.3 and 2.6 s.
            iTween.ScaleTo(mRankSprite[i].gameObject, iTween.Hash(iTween.PARAM_LIST.X, STAR_SCALE, iTween.PARAM_LIST.Y, STAR_SCALE, iTween.PARAM_LIST.TIME, SCALE_TIME, iTween.PARAM_LIST.DELAY, i * SCALE_DELAY + CLEAR_TEXT_EXPAND_TIME + DIRECTION_DELAY, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear));
            iTween.MoveFrom(mRankSprite[i].gameObject, iTween.Hash(iTween.PARAM_LIST.X, mStarMoveAnchor[i].transform.position.x, iTween.PARAM_LIST.Y, mStarMoveAnchor[i].transform.position.y, iTween.PARAM_LIST.TIME, SCALE_TIME, iTween.PARAM_LIST.DELAY, i * SCALE_DELAY + CLEAR_TEXT_EXPAND_TIME + DIRECTION_DELAY, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear));
            StartCoroutine(_ShowStar(i, i * SCALE_DELAY + CLEAR_TEXT_EXPAND_TIME + DIRECTION_DELAY));
            StartCoroutine(_ShowStarEffect(i, SCALE_TIME + i * SCALE_DELAY + CLEAR_TEXT_EXPAND_TIME + DIRECTION_DELAY));
        }

        //進化システムではないため０が上書きされて赤キューブが消えないバグ修正
        if (_rank > GameSaveData.LoadStageData(Main3DObjectManger.GetSelectAreaNo(), Main3DObjectManger.GetSelectMapNo()))
        {
                    // The stored value is capped at 3, so a rank of 5 saves 3, and the star trophy
                    // check runs only after a save.
                    GameSaveData.SaveMapData(Main3DObjectManger.GetSelectAreaNo(), Main3DObjectManger.GetSelectMapNo(), _rank <= 3 ? _rank : 3);
                    GameSaveData.CheckTorophyTotalStar();
        }
	}

    public IEnumerator _ShowClearTextEffect(float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime);
        mClearTextEffect.Play();
    }

    public IEnumerator _ShowStar(int _no, float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime);
        // Only the alpha changes, so the star keeps its tint.
        mRankSprite[_no].color = new Color(mRankSprite[_no].color.r, mRankSprite[_no].color.g, mRankSprite[_no].color.b, 1);
    }

    public IEnumerator _ShowStarEffect(int _no, float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime);
        mRankEffect[_no].Play();
        if (_no > 0)
        {
            // Parenting the previous star to the backdrop makes it move with the shake that
            // follows.
            mRankSprite[_no - 1].transform.parent = mClearBack.transform;
        }
        iTween.ShakePosition(mClearBack, iTween.Hash("amount", new Vector3(1, 1, 0) * SHAKE_POWER));
    }

	//Retryボタンが押された
	public void ClickRetryButton() {

        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
        {
            return;
        }
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.MAIN, LoadingManager.FADE_TYPE.OUT);
	}
}
