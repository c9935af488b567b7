/*
 * Moves this object through a list of target transforms. It starts once the game has begun (when
 * required) and an optional delay has run out, and it stops for good when its Challenge_Object
 * falls or drops. Each frame it steps toward the current target, either through the rigidbody's
 * MovePosition or by moving the transform directly. A segment ends when the object is within 0.1
 * of the target or has travelled farther from the segment start than the target lies. The next
 * target is then random, the next in order, or looped back to the first. Start must run before
 * Update so the countdown and segment start are set.
 */
using UnityEngine;

public class Challenge_ObjMove : MonoBehaviour {

	[SerializeField]
	[Header("移動開始遅延時間")]
	private float START_DELAY;
	/// <summary>
	/// Countdown copy of START_DELAY, reduced by deltaTime in Update; movement begins only once it
	/// is zero or below.
	/// </summary>
	private float startDelay;

	[Header("目標地点")]
	[SerializeField]
	private Transform[] moveTarget;
	/// <summary>
	/// Index into moveTarget of the current goal; it changes only when a segment ends.
	/// </summary>
	private int moveTargetNo;

	[SerializeField]
	[Header("重心")]
	private Transform centerOfMassAnchor;

	private Challenge_Object obj;

	[Header("転がる")]
	[SerializeField]
	private bool IS_ROLLING;

	[SerializeField]
	[Header("ゲーム開始を待つ")]
	private bool START_WAIT = true;

	[SerializeField]
	[Header("目標ランダム")]
	private bool IS_RANDOM_TARGET;

	[SerializeField]
	[Header("移動速度")]
	private float MOVE_SPEED = 0.25f;

	private Vector3 moveDir;

	[Header("移動方向を向く")]
	[SerializeField]
	private bool LOOK_AT_TARGET = true;

	/// <summary>
	/// Cleared when the object falls or drops, or when the last target is passed without IS_LOOP;
	/// nothing in this class sets it back to true.
	/// </summary>
	private bool isMove = true;

	/// <summary>
	/// Where the current segment began; the overshoot test compares distance travelled from here
	/// with the target's distance from here.
	/// </summary>
	private Vector3 moveStartPos;
	private Vector3 defPos;

	[Header("ループ")]
	[SerializeField]
	private bool IS_LOOP;

	// Use this for initialization
	void Start ()
	{
		this.obj = GetComponent<Challenge_Object>();

		if(this.centerOfMassAnchor != null && this.obj != null){
			// Rigidbody.centerOfMass is in the body's local space, so the anchor's localPosition
			// matches it when the anchor is a direct child of this object.
			this.obj.rigidbody.centerOfMass = centerOfMassAnchor.localPosition;
		}

		this.moveStartPos = this.defPos = this.transform.position;

		this.startDelay = this.START_DELAY;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// While START_WAIT is set, nothing runs before game start, not even the delay countdown.
		if(this.START_WAIT){
			if(SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg() == false){
				return;
			}
		}

		if(this.startDelay > 0){
			this.startDelay -= Time.deltaTime;
			return;
		}

		if(this.isMove == false)
			return;

		if(this.obj != null){
			if(this.obj.IsFall() || this.obj.IsDrop()){
				this.isMove = false;
				return;
			}
		}

		// For example, with the segment starting at 0 and the target at 5, a step that lands at
		// 5.2 puts the object 5.2 from the start, more than 5, so the else branch switches targets
		// even though it never came within 0.1.
		if(CalcManager.Length(this.moveTarget[this.moveTargetNo].position, this.transform.position) >= 0.1f
		   && CalcManager.Length(this.transform.position, this.moveStartPos) <= CalcManager.Length(this.moveTarget[this.moveTargetNo].position, this.moveStartPos)
		   )
		{
			this.moveDir = (this.moveTarget[this.moveTargetNo].position - this.transform.position).normalized;

			if(this.LOOK_AT_TARGET){
				// Slerp by 0.1 per frame turns gradually toward the horizontal direction, and the
				// zeroed y keeps it from pitching. Without a rigidbody it translates along its own
				// forward axis, so its path follows its facing, which lags behind moveDir.
				this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.LookRotation(new Vector3(this.moveDir.x, 0, this.moveDir.z)), 0.1f);

				if(this.obj != null){
					this.obj.rigidbody.MovePosition(this.transform.position + this.moveDir * this.MOVE_SPEED * Time.deltaTime);
				}else{
					this.transform.Translate(Vector3.forward * this.MOVE_SPEED * Time.deltaTime);
				}
			}else{

				if(this.obj != null){
					this.obj.rigidbody.MovePosition(this.transform.position + this.moveDir * this.MOVE_SPEED * Time.deltaTime);
				}else{
					this.transform.position = this.transform.position + this.moveDir * this.MOVE_SPEED * Time.deltaTime;
				}

				// Distance is turned into degrees as if it were radians on a unit radius: moving
				// 0.25 units rotates about 14.3 degrees.
				if(this.IS_ROLLING){
					this.transform.Rotate(-this.moveDir.z * this.MOVE_SPEED * Time.deltaTime * 360 / (2.0f * Mathf.PI), -this.moveDir.x * this.MOVE_SPEED * Time.deltaTime * 360 / (2.0f * Mathf.PI), -this.moveDir.y * this.MOVE_SPEED * Time.deltaTime * 360 / (2.0f * Mathf.PI));
				}
			}
		}else{
			// The new segment starts here, so the overshoot check measures from the current
			// position.
			this.moveStartPos = this.transform.position;

			if(this.IS_RANDOM_TARGET){
				// The same index can come up again; if already near that target, the next frame
				// fails the distance test and picks again.
				this.moveTargetNo = Random.Range(0, this.moveTarget.Length);
			}else{
				this.moveTargetNo++;

				// Without IS_LOOP, moveTargetNo is left equal to Length, but Update returns on
				// isMove before indexing moveTarget again.
				if(this.moveTargetNo >= this.moveTarget.Length){
					if(this.IS_LOOP){
						this.moveTargetNo = 0;
					}else{
						this.isMove = false;
					}
				}
			}
		}
	}
}
