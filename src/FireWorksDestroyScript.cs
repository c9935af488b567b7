/*
 * Destroys FireWork once nowTime, advanced by frame time, passes DestroyTime seconds.
 */
using UnityEngine;

public class FireWorksDestroyScript : MonoBehaviour {

    public GameObject FireWork;

    public float DestroyTime;

    public float nowTime;




	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (nowTime > DestroyTime)
        {
            Destroy(FireWork);
        }

        nowTime += Time.deltaTime;


	}
}
