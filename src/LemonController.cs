/*
 * Destroys every object still left in objs when this object itself is destroyed.
 */
using UnityEngine;

// Rankの人が進化した時にレモンを消すスクリプト
public class LemonController : MonoBehaviour
{
	public GameObject[] objs;
	void Start()
	{

	}
	void OnDestroy()
	{
		for(int i = 0; i < objs.Length;i++)
		{
			if(objs[i]!= null)
			{
				Destroy(objs[i]);
			}
		}
	}
}
