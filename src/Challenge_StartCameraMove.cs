/*
 * Plays an opening camera move: Start pushes the stage's 3D camera out by START_POS and sets its
 * field of view to FIELD_OF_VIEW. Two iTween tweens with the same time, delay and easing then
 * carry the position and the field of view back to the camera's original values.
 */
using UnityEngine;
/// <summary>
/// カメラを回す
/// </summary>
public class Challenge_StartCameraMove : MonoBehaviour {
    /// <summary>
    /// 開始位置
    /// </summary>
    [SerializeField]
    private Vector3 START_POS;
    /// <summary>
    /// 通常位置
    /// </summary>
    private Vector3 mCameraPos;
    /// <summary>
    /// 移動時間
    /// </summary>
     [SerializeField]
    private float MOVE_TIME;
     /// <summary>
     /// ディレイ時間
     /// </summary>
     [SerializeField]
    private float DELAY_TIME;
     /// <summary>
     /// 始まりの視界角度
     /// </summary>
     [SerializeField]
    private float FIELD_OF_VIEW;
     /// <summary>
     /// 通常時の視界角度
     /// </summary>
     private float mFieldOfView;
	private void Start () 
    {
        mCameraPos = SingletonCustom<Challenge_StageManager>.Instance.Get3DCamera().transform.position;
        SingletonCustom<Challenge_StageManager>.Instance.Get3DCamera().transform.position = mCameraPos + START_POS;
        iTween.MoveTo( SingletonCustom<Challenge_StageManager>.Instance.Get3DCamera().gameObject , iTween.Hash (iTween.PARAM_LIST.X , mCameraPos.x , iTween.PARAM_LIST.Y , mCameraPos.y , iTween.PARAM_LIST.Z , mCameraPos.z ,iTween.PARAM_LIST.TIME , MOVE_TIME , iTween.PARAM_LIST.DELAY , DELAY_TIME , iTween.PARAM_LIST.EASE_TYPE , iTween.EaseType.easeOutQuart));
         // The normal field of view is read before it is overwritten, so the tween has a value to
         // return to.
         mFieldOfView = SingletonCustom<Challenge_StageManager>.Instance.Get3DCamera().fieldOfView ;
         SingletonCustom<Challenge_StageManager>.Instance.Get3DCamera().fieldOfView = FIELD_OF_VIEW;
         iTween.ValueTo ( gameObject , iTween.Hash ( iTween.PARAM_LIST.FROM , FIELD_OF_VIEW , iTween.PARAM_LIST.TO , mFieldOfView , iTween.PARAM_LIST.TIME , MOVE_TIME , iTween.PARAM_LIST.DELAY , DELAY_TIME , iTween.PARAM_LIST.EASE_TYPE , iTween.EaseType.easeOutQuart ,iTween.PARAM_LIST.CALL_UPDATE_METHOD , "UpdateHandler"));
	}
	
    /// <summary>
    /// iTween calls this by the name passed in Start on each tween step, with a value between
    /// FIELD_OF_VIEW and the saved one, so renaming it stops the zoom.
    /// </summary>
    void UpdateHandler( float value )
    {
        SingletonCustom<Challenge_StageManager>.Instance.Get3DCamera().fieldOfView = value;
    }
}
