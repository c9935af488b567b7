/*
 * A debug toggle: ClickSwitch flips DebugFailedFlg, and Update rewrites the label every frame to
 * show ON or OFF.
 */
using UnityEngine;

public class OnlineDebugAccessFailed : MonoBehaviour {

    public  bool                DebugFailedFlg;

    [SerializeField]
    TextMesh                    text;

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {

        if( DebugFailedFlg == true )
        {
            text.text   = "通信失敗：ON";
        }
        else
        {
            text.text   = "通信失敗：OFF";
        }

	}

    public void ClickSwitch()
    {
        DebugFailedFlg  = !DebugFailedFlg;
    }
}
