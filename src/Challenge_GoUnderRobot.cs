/*
 * An empty MonoBehaviour: Start and Update have no body, so attaching it adds no behavior.
 */
using UnityEngine;

public class Challenge_GoUnderRobot : MonoBehaviour 
{

		void Start () 
		{
		
		}
		

		void Update () 
		{
		
		}
}
