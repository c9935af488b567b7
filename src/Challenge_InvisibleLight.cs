/*
 * On Start, tells the stage manager to set its light visibility to off.
 */
using UnityEngine;

public class Challenge_InvisibleLight : MonoBehaviour 
{
		void Start()
		{
				SingletonCustom<Challenge_StageManager>.Instance.SetVisibleLight(false);
		}
}
