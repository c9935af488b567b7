/*
 * A trigger sensor that returns its configured POINT_NUM while a collider is in contact, and 0
 * otherwise.
 */
using UnityEngine;

public class Challenge_HomerunEraserPoint : MonoBehaviour 
{
		[HeaderAttribute("ポイント")]
		[SerializeField]
		private int POINT_NUM;

		private bool mHitFlg;

		void OnTriggerEnter(Collider other)
		{
				// Any collider sets the flag. Because it is a single boolean, one exit clears it
				// even if another collider is still inside.
				mHitFlg = true;
		}

		void OnTriggerExit(Collider other)
		{
				mHitFlg = false;
		}

		public int GetPoint()
		{
				//ヒットしていたらPOINT_NUMを返す
				//していなかったら0を返す
				return mHitFlg? POINT_NUM : 0;
		}
}
