/*
 * Makes each assigned rigidbody hop at random moments. Every body has its own countdown drawn from
 * JUMP_INTERVAL_RANGE. When a countdown runs out, an upward impulse of random strength from
 * JUMP_POWER is applied and a new countdown is drawn.
 */
using UnityEngine;

public class ObjectProduction : MonoBehaviour {
	[SerializeField][Header("消しゴムくん達")]
	private Rigidbody[]	eraser;
	private float[]		eraserJumpInterval;

	[SerializeField][Header("ジャンプ遅延時間")]
	private Vector2		JUMP_INTERVAL_RANGE;

	[SerializeField][Header("ジャンプ力")]
	private Vector2		JUMP_POWER;
	
	// Use this for initialization
	void Start () {
		// Sized to match eraser, so Update depends on Start having run first.
		eraserJumpInterval = new float[eraser.Length];
		for( int i=0; i<eraserJumpInterval.Length; i++ ){
			eraserJumpInterval[i] = Random.Range( JUMP_INTERVAL_RANGE.x, JUMP_INTERVAL_RANGE.y );
		}
	}
	
	// Update is called once per frame
	void Update () {
		for( int i=0; i<eraser.Length; i++ ){
			// Null or inactive bodies are skipped, so their countdowns pause rather than run down.
			if( eraser[i] == null || eraser[i].gameObject.activeSelf == false ){
				continue;
			}

			eraserJumpInterval[i] -= Time.deltaTime;
			if( eraserJumpInterval[i] <= 0.0f ){
				eraser[i].AddForce( 0.0f, Random.Range( JUMP_POWER.x, JUMP_POWER.y ), 0.0f, ForceMode.Impulse );
				eraserJumpInterval[i] = Random.Range( JUMP_INTERVAL_RANGE.x, JUMP_INTERVAL_RANGE.y );
			}
		}
	}
}
