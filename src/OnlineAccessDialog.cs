/*
 * Drives the "connecting / searching for an opponent" dialog. Show opens either the plain dialog
 * or the match dialog, which pops in by scale, and it can show a native ad once. Hide shrinks the
 * match frame, and 0.3 s later HideInvoke closes both dialogs and releases the ad. Update runs on
 * its own and cycles trailing dots on two text meshes.
 */
using UnityEngine;

public class OnlineAccessDialog : MonoBehaviour {
    [SerializeField]    GameObject      dialog;
    [SerializeField]    GameObject      frame;

    [SerializeField]
    TextMesh        text;

    [SerializeField]
    TextMesh        text2;

    [SerializeField]
    GameObject dialogFind;
    [SerializeField]
    GameObject frameFind;

    int textAnimeNum;
    float textAnimeInterval;
    private bool seFlg;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

        // After every 0.3 s of accumulated frame time, the counter moves 0→1→2→3→0 and both texts
        // get that many dots. Any time past 0.3 s is dropped on reset, and the first tick shows
        // one dot.
        if( textAnimeInterval < 0.3f )
        {
            textAnimeInterval   += Time.deltaTime;
        }
        else
        {
            textAnimeInterval   = 0f;

            if (textAnimeNum < 3)
            {
                textAnimeNum++;
            }
            else
            {
                textAnimeNum = 0;
            }

            if( textAnimeNum == 0 )
            {
                text.text   = "通信中";
                text2.text  = "対戦相手を探しています";
            }

            if (textAnimeNum == 1)
            {
                text.text   = "通信中.";
                text2.text = "対戦相手を探しています.";
            }

            if (textAnimeNum == 2)
            {
                text.text   = "通信中..";
                text2.text = "対戦相手を探しています..";
            }

            if (textAnimeNum == 3)
            {
                text.text   = "通信中...";
                text2.text = "対戦相手を探しています...";
            }
        }
	}

    bool isShowNativeAd = false;
    public void Show(bool find = false, bool _isNativeAd = true)
    {
        if( find == false )
        {
            dialog.SetActive(true);
        }
        else
        {
            dialogFind.SetActive(true);

            frameFind.transform.localScale  = new Vector3(0,0, frameFind.transform.localScale.z );

            iTween.ScaleTo(frameFind, iTween.Hash("x", 1, "y", 1,
                                    "time", 0.2f,
                                    "islocal", true,
                                    "easetype", iTween.EaseType.easeOutQuad));
        }

        // isShowNativeAd keeps repeated Show calls from calling ShowNativeAd again until
        // HideInvoke clears the flag.
        if (isShowNativeAd == false)
        {
            if (_isNativeAd == true)
            {
                AdManager.Instance.ShowNativeAd(false);
                isShowNativeAd = true;
            }
        }
    }

    public void Hide()
    {
        iTween.ScaleTo(frameFind, iTween.Hash("x", 0, "y", 0,
            "time", 0.2f,
            "islocal", true,
            "easetype", iTween.EaseType.easeOutQuad));

        // Invoke finds HideInvoke by name, so renaming that method breaks the delay. The 0.3 s
        // wait lets the 0.2 s shrink finish first.
        Invoke("HideInvoke", 0.3f );
    }

    public void HideInvoke()
    {
        if (isShowNativeAd == true)
        {
            AdManager.Instance.HideNativeAd(false);
            isShowNativeAd = false;
        }

        dialog.SetActive(false);
        dialogFind.SetActive(false);
    }
}
