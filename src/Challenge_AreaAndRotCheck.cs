/*
 * Clears the stage while the player's stopped eraser stays inside this trigger with its rotation
 * matching the configured angles. Each flagged axis is passed to CalcManager.ChackRange with that
 * axis's target and range. The first axis that fails returns without clearing, and unflagged axes
 * are ignored. With no axis flagged, stopping inside is enough.
 */
using UnityEngine;

// 指定エリアに入って指定の角度だったらゲームクリア
// Player
// EraserTrail
public class Challenge_AreaAndRotCheck : MonoBehaviour 
{

	// Update is called once per frame
	void Update ()
    {
        
	}


    void OnTriggerEnter(Collider other)
    {
        

    }


    void OnTriggerStay(Collider other)
    {

        // Runs for every collider on each stay, before the player filter.
        Debug.Log("Stay : " + other.transform.parent.tag);


        // プレイヤーで、しかも止まった判定が出ているならば
        if (other.transform.parent.tag == Challenge_Data.TAG_PLAYER && other.transform.parent.GetComponent<Challenge_Player>().IsStop())
        {
            // チェック範囲指定

            if(CHECK_ROT_X == true)
            {
                // もし指定範囲内ではないなら
                Vector3 _rot = other.transform.parent.GetNegativeNumberRotation();
                if(CalcManager.ChackRange(_rot.x, CHECK_ROT.x, CHECK_ROT_RANGE.x) == false)
                {
                    return;
                }
            }

            if (CHECK_ROT_Y == true)
            {

                // もし指定範囲内ではないなら
                Vector3 _rot = other.transform.parent.GetNegativeNumberRotation();
                if (CalcManager.ChackRange(_rot.y, CHECK_ROT.y, CHECK_ROT_RANGE.y) == false)
                {
                    return;
                }
            }

            if (CHECK_ROT_Z == true)
            {
                // もし指定範囲内ではないなら

                if (CalcManager.ChackRange(other.transform.parent.GetNegativeNumberRotation().z, CHECK_ROT.z, CHECK_ROT_RANGE.z) == false)
                {
                    return;
                }
            }

            
            // 指定範囲内ならOK
            SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
        }
       
    }

    void OnTriggerExit(Collider other)
    {

    }


    /// <summary>
    /// Each checked axis must lie within CHECK_ROT_RANGE of CHECK_ROT (read as 0..360).
    /// </summary>
    public Vector3 CHECK_ROT;
    /// <summary>
    /// Per-axis allowed range, paired with CHECK_ROT by component.
    /// </summary>
    public Vector3 CHECK_ROT_RANGE;

    // それぞれのチェック判定をかけるか
    public bool CHECK_ROT_X;
    public bool CHECK_ROT_Y;
    public bool CHECK_ROT_Z;
  
}
