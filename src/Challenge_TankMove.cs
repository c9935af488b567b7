/*
 * Drives tanks forward until something stops them, and clears the stage once all are knocked over.
 * Each frame during play, every still-moving tank gets its moveVec added as a velocity change and
 * its spin zeroed. Trigger hits stop one tank or all of them and free their constraints so they
 * can topple, and IsAllKnockDown decides the clear.
 */
using UnityEngine;
/// <summary>
/// 戦車の移動
/// </summary>
public class Challenge_TankMove : MonoBehaviour {

	/// <summary>
	/// 戦車情報
	/// </summary>
	[System.Serializable]
	public struct TankData{
		[SerializeField]
        [Header("戦車")]
		public Rigidbody obj;
		[SerializeField]
        [Header("戦車移動力")]
		public Vector3 moveVec;
	};
	[SerializeField]
    [Header("戦車情報")]
	private TankData[] tankData;
	/// <summary>
	/// 戦車が動くか
	/// </summary>
	private bool[] isTankMove;
    [SerializeField]
    [Header("落下アンカー")]
    private Transform knockDownAnchor;

	void Start(){
		isTankMove = new bool[tankData.Length];
		for ( int i = 0; i < isTankMove.Length; i++ ) {
			isTankMove[i] = true;
		}
	}

	void Update () {
		if(!SingletonCustom< Challenge_PlayerManager>.Instance.GetGameStartFlg() || SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed()  || SingletonCustom<Challenge_StageManager>.Instance.IsGameClear() || SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile()) { return; }

		for ( int i = 0; i < tankData.Length; i++ ) {
			if(isTankMove[i])
            {
                tankData[i].obj.AddForce ( tankData[i].moveVec , ForceMode.VelocityChange);
                // Zeroing angular velocity every frame keeps a moving tank from turning off its
                // line.
                tankData[i].obj.angularVelocity = Vector3.zero;
            }
		}
		if(IsAllKnockDown())
        {
           
            SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
        }
	}

	public void OnTriggerEnter ( Collider _col ) {
        Debug.Log("_col.tag = " + _col.tag + " : Name = " +_col.transform.parent.gameObject );
		if ( _col.tag == Challenge_Data.TAG_TARGET ) {
			for ( int i = 0; i < tankData.Length ; i++ ) {
				// Only the tank whose object is the parent of the touching collider is stopped.
				if(tankData[i].obj.gameObject == _col.transform.parent.gameObject)
				{
					tankData[i].obj.velocity = Vector3.zero;
					tankData[i].obj.angularVelocity = Vector3.zero;
					tankData[i].obj.constraints = RigidbodyConstraints.None;
					isTankMove[i] = false;
				}
			}
		}

		// A "MyPack" hit stops every tank that is still moving at once.
		if(_col.tag == "MyPack")
		{
			for ( int i = 0; i < tankData.Length ; i++ ) {
					if(isTankMove[i])
					{
						tankData[i].obj.velocity = Vector3.zero;
						tankData[i].obj.angularVelocity = Vector3.zero;
						tankData[i].obj.constraints = RigidbodyConstraints.None;
						isTankMove[i] = false;
					}
			}
		}
	}
    /// <summary>
    /// Returns true only when every tank is tipped 45 to 315 degrees on x or z and, if
    /// knockDownAnchor is set, still above its height. A tank tipped to 90 that has fallen below
    /// the anchor fails the check, and an empty tankData gives true.
    /// </summary>
    private bool IsAllKnockDown()
    {
        for(int i = 0; i < tankData.Length; i++ )
        {
            if((TransformExtension.GetNegativeNumberRotation ( tankData[i].obj.transform ).x >= 45 && TransformExtension.GetNegativeNumberRotation ( tankData[i].obj.transform ).x <= 315 ||
                TransformExtension.GetNegativeNumberRotation ( tankData[i].obj.transform ).z >= 45 && TransformExtension.GetNegativeNumberRotation ( tankData[i].obj.transform ).z <= 315) &&
               (knockDownAnchor == null || tankData[i].obj.transform.position.y > knockDownAnchor.position.y))
            {
                continue;
            }
            return false;
        }
        return true;
    }
}
