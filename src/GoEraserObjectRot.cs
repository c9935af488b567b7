/*
 * Spins this rigidbody at ROT_SPEED once START_DERAY seconds have passed, and holds it still while
 * START_WAIT is set. It also keeps the rotation from two saves back, restored when a continue is
 * taken.
 */
using UnityEngine;

public class GoEraserObjectRot : MonoBehaviour
{
    /// <summary>
    /// 回転速度
    /// </summary>
    public Vector3 ROT_SPEED;

    /// <summary>
    /// 回転が始まるディレイ
    /// </summary>
    [SerializeField]
    float START_DERAY;
    /// <summary>
    /// ディレイをかけるためのタイム
    /// </summary>
    float timeCount = 0.0f;

    /// <summary>
    /// スタートを待つかどうか
    /// </summary>
    [SerializeField]
    bool START_WAIT;
    bool isStart;

    Vector3 axis;
    bool isContinued;

    Vector3 saveRot = Vector3.zero;
    Vector3 secondLastSaveRot = Vector3.zero;

    /// <summary>
    /// 重心を大幅にある軸の速度をリセットするため
    /// </summary>
    void Start()
    {
        // Centre of mass at the local origin makes the spin turn about the object's pivot.
        rigidbody.centerOfMass = axis = Vector3.zero;
    }

    void Update()
    {
        if (START_WAIT)
        {
            rigidbody.angularVelocity = CalcManager.mVector3Zero;
            return;
        }

        // Done once: when the continue pref reads 1, the spin stops and rotation returns to
        // secondLastSaveRot.
        if(PlayerPrefs.GetInt(Scene_GoEraser.PREF_CONTINUE_VIDEO_AD, 0) == 1 && !isContinued)
        {
            isContinued = true;
            rigidbody.angularVelocity = Vector3.zero;
            transform.localEulerAngles = secondLastSaveRot;
        }

        if (SingletonCustom<GoEraserPlayerManager>.Instance.IsSaveObj())
        {
            secondLastSaveRot = saveRot;
            saveRot = transform.localEulerAngles;
        }

        timeCount += Time.deltaTime;

        if (timeCount >= START_DERAY)
        {

            if(!isStart)
            {
                isStart = true;
                rigidbody.AddTorque(ROT_SPEED.x, ROT_SPEED.y, ROT_SPEED.z);
            }
            // Reassigned every frame so the spin stays at exactly ROT_SPEED.
            rigidbody.angularVelocity = ROT_SPEED;
        }
    }
}
