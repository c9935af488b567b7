/*
 * On enable, uses the second floor material when the saved DEFINE_BATTLE value equals 1, otherwise
 * the first.
 */
using UnityEngine;

public class FloorManager : MonoBehaviour 
{
	[SerializeField]
	private Material[]		floorMaterial;
	
	void OnEnable()
	{
		// すでにバトルか判断する
		if (PlayerPrefs.GetInt("DEFINE_BATTLE") != 1)
			renderer.material = floorMaterial[0];
		else
			renderer.material = floorMaterial[1];
	}
}
