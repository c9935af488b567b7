/*
 * Holds one stage piece: it finds its start and end anchors as soon as it exists, and the stage
 * manager uses them to join pieces end to start. It can also report a camera position for the
 * clear view to the player manager. A piece marked as the goal fills its anchors with the
 * characters other than the current second eraser, in shuffled order, turned into frozen props.
 */
using UnityEngine;

public class GoEraserStageObject : MonoBehaviour {
	public enum STAGE_TYPE
	{
		NORMAL,
		BETWEEN,
		RANDOM,
	}

	private Transform startAnchor;
	private Transform endAnchor;

	public Transform[] stageObject;

	private int mStageNo = 0;
	private STAGE_TYPE stageType = STAGE_TYPE.NORMAL;

	[SerializeField]
	[Header( "クリア時のカメラの位置アンカー" )]
	private Transform clearCameraAnchor;

	//ゴール時はランダムでどのチャレンジャーを配置するか決めて、ランダム以外の誰かを配置
	[Header( "ゴールのステージかどうか" )]
	[SerializeField]
	private bool isGoalStage = false;//ゴールのステージにしかサブキャラは配置されない

	[SerializeField]
	[Header( "サブキャラ生成位置" )]
	private Transform[] subCharaCreateAnchor;

	[Header( "サブキャラプレハブ" )]
	[SerializeField]
	private GameObject[] subCharaPrefab = null;

	private void Awake()
	{
		// Done in Awake so the anchors are set when the stage manager reads them right after
		// Instantiate.
		this.startAnchor = transform.FindChild( "AnchorStart" );
		this.endAnchor = transform.FindChild( "AnchorEnd" );
	}

	private void Start()
	{
		if ( clearCameraAnchor != null ) {
			SingletonCustom<GoEraserPlayerManager>.Instance.SetClearCameraPos( clearCameraAnchor.position );
		}
		// Only the goal stage places characters.
		if ( isGoalStage ) {
			//ゴールステージだったらオブジェクトを生成する

			//iosのランダムがぐがばだったため、作ったよ
			int cnt = 0;
			int[] num = new int[5];
			// Collects the indices 0 to the anchor count, skipping the current second eraser
			// character; e.g. with five anchors and character 2 this gives 0, 1, 3, 4, 5.
			for ( int i = 0; i < subCharaCreateAnchor.Length + 1; i++ ) {
				if ( i != SingletonCustom<GoEraserStageManager>.Instance.GetSubCharacterNo() ) {
					num[cnt] = i;
					cnt++;
				}
			}

			//シャッフル
			cnt = num.Length;
			// Fisher-Yates shuffle; the upper bound cnt + 1 is needed because the integer
			// Random.Range excludes its maximum.
			while ( cnt > 1 ) {
				cnt--;
				int rand = Random.Range( 0, cnt + 1 );
				int rValue = num[rand];
				num[rand] = num[cnt];
				num[cnt] = rValue;
			}

			for ( int i = 0; i < subCharaCreateAnchor.Length; i++ ) {
				GameObject obj = ( GameObject )Instantiate( subCharaPrefab[num[i]], subCharaCreateAnchor[i].position, subCharaCreateAnchor[i].rotation );
				obj.transform.parent = this.transform;
				// The player script is swapped for IchigoChanScript and all rigidbody motion is
				// frozen, so the placed characters stand still and are not driven as players.
				Destroy( obj.GetComponent<EraserKunScript>() );
				obj.AddComponent<IchigoChanScript>();
				obj.rigidbody.constraints = RigidbodyConstraints.FreezeAll;


				// Each character index gets its own local height.
				switch ( num[i] ) {
					case 0:
					case 5:
						obj.transform.SetLocalPositionY( 0.7f );
						break;
					case 1:
						obj.transform.SetLocalPositionY( 1.0f );
						break;
					case 2:
						obj.transform.SetLocalPositionY( 0.95f );
						break;
					case 3:
						obj.transform.SetLocalPositionY( 1.15f );
						break;
					case 4:
						obj.transform.SetLocalPositionY( 1.4f );
						break;
				}
			}
		}
	}

	/// <summary>
	/// ステージの開始アンカーを返す
	/// </summary>
	/// <returns></returns>
	public Transform GetStartAnchor()
	{
		return startAnchor;
	}

	/// <summary>
	/// ステージの終了アンカーを返す
	/// </summary>
	/// <returns></returns>
	public Transform GetEndAnchor()
	{
		return endAnchor;
	}

	/// <summary>
	/// ステージの番号を適応
	/// </summary>
	/// <param name="_no"></param>
	public void SetStageNo( int _no )
	{
		mStageNo = _no;
	}

	/// <summary>
	/// ステージの番号を返す
	/// </summary>
	/// <returns></returns>
	public int GetStageNo()
	{
		return mStageNo;
	}

	/// <summary>
	/// ステージ種類の設定
	/// </summary>
	/// <param name="_stageType"></param>
	public void SetStageType( STAGE_TYPE _stageType )
	{
		stageType = _stageType;
	}

	/// <summary>
	/// ステージ種類の取得
	/// </summary>
	/// <returns></returns>
	public STAGE_TYPE GetStageType()
	{
		return stageType;
	}
}
