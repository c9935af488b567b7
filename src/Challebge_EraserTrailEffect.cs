/*
 * A static flag shared by every instance decides whether each effect object stays active at Start.
 * An instance with EFFECT_NON_ACTIVE set clears the flag in Awake, and destroying any instance
 * sets it back to true.
 */
using UnityEngine;


// 最初に描かれたときだけエフェクトを表示する
public class Challebge_EraserTrailEffect : MonoBehaviour 
{



	void Awake () 
    {
	    if(EFFECT_NON_ACTIVE == true)
        {
            EFFECT_ACTIVE = false;
        }
	}

	void Start () 
    {
        this.gameObject.SetActive(EFFECT_ACTIVE);
	}

    private static bool EFFECT_ACTIVE = true;

    [SerializeField]
    private bool EFFECT_NON_ACTIVE;


    void OnDestroy()
    {
        EFFECT_ACTIVE = true;
    }


}
