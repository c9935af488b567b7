/*
 * Once both players have reached the goal, and until the result is shown, makes this rigidbody hop
 * with an upward impulse of 0.2. Each hop plays a jump sound and then waits a new random 0.9 to
 * 1.2 seconds.
 */
using UnityEngine;


public class IchigoChanScript : MonoBehaviour
{
    float clearAnimTimeCount = 0f;
    float clearAnimTimeInterval = Random.Range(0.9f, 1.2f);

    void Update()
    {
        if (Scene_GoEraser.isShowResult) { return; }
        if (SingletonCustom<GoEraserPlayerManager>.Instance.IsGoal(0) && SingletonCustom<GoEraserPlayerManager>.Instance.IsGoal(1))
        {
            clearAnimTimeCount += Time.deltaTime;
            if(clearAnimTimeCount >= clearAnimTimeInterval)
            {
                gameObject.rigidbody.AddForce(0, 0.2f, 0f, ForceMode.Impulse);
                clearAnimTimeCount = 0;
                clearAnimTimeInterval = Random.Range(0.9f, 1.2f);
                // Ends with only rotation frozen, so the hop lifts it without tipping it over.
                rigidbody.constraints = RigidbodyConstraints.None;
                rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
                SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ERASER_JUMP2);
            }
        }
    }
}
