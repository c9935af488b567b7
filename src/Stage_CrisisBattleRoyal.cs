/*
 * Collapses two floor pieces each time all players stop. For each piece it picks a random edge of
 * the floor grid and looks for the nearest line that still has pieces named "FloorAnchor". It
 * takes one at random, renames it so it cannot be chosen again, lowers it, and releases its child
 * rigidbodies under gravity with a random torque. isCollapseFloor blocks further collapses until
 * players return to standby. Then released pieces that have gone to sleep are made kinematic and
 * dropped from tracking.
 */
using UnityEngine;
using System.Collections.Generic;

public class Stage_CrisisBattleRoyal : MonoBehaviour {

	[Header("床リスト")]
	[SerializeField]
	public FloorList[] floorList;

	private int collapseFloorNo;

	private bool isCollapseFloor;

	private GameObject floorTemp;

	private Rigidbody[] floorTempList;

	private List<GameObject> collapseFloorList = new List<GameObject>();
	private List<Rigidbody> trianglefloorList = new List<Rigidbody>();

	[System.SerializableAttribute]//インスペクター上に表示するために必要
	public struct FloorList
	{
		public GameObject[] floor;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(this.isCollapseFloor == false
		   && SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerMoveStop(-1, false))
		{
			for(int i = 0; i < 2; i++){
				// Values 0 to 3: cases 0 and 1 scan the floor index forward or backward across
				// every list, and cases 2 and 3 scan the lists forward or backward.
				this.collapseFloorNo = Random.Range(0, 4);

				this.collapseFloorList.Clear();

				switch(this.collapseFloorNo){
					case 0:
						for(int j = 0; j < floorList[0].floor.Length; j++){
							for(int k = 0; k < floorList.Length; k++){
								if(floorList[k].floor[j].name == "FloorAnchor"){
									this.collapseFloorList.Add(floorList[k].floor[j]);
								}
							}
							
							// Stops at the first line holding any candidate, so collapses work
							// inward from the chosen edge.
							if(this.collapseFloorList.Count >= 1){
								break;
							}
						}
						break;
					case 1:
						for(int j = floorList[0].floor.Length - 1; j >= 0; j--){
							for(int k = 0; k < floorList.Length; k++){
								if(floorList[k].floor[j].name == "FloorAnchor"){
									this.collapseFloorList.Add(floorList[k].floor[j]);
								}
							}
							
							if(this.collapseFloorList.Count >= 1){
								break;
							}
						}
						break;
					case 2:
						for(int j = 0; j < floorList.Length; j++){
							for(int k = 0; k < floorList[j].floor.Length; k++){
								if(floorList[j].floor[k].name == "FloorAnchor"){
									this.collapseFloorList.Add(floorList[j].floor[k]);
								}
							}
							
							if(this.collapseFloorList.Count >= 1){
								break;
							}
						}
						break;
					case 3:
						for(int j = floorList.Length - 1; j >= 0; j--){
							for(int k = 0; k < floorList[j].floor.Length; k++){
								if(floorList[j].floor[k].name == "FloorAnchor"){
									this.collapseFloorList.Add(floorList[j].floor[k]);
								}
							}
							
							if(this.collapseFloorList.Count >= 1){
								break;
							}
						}
						break;
				}

				// If no FloorAnchor is left, the list is empty and nothing more can collapse.
				if(this.collapseFloorList.Count == 0){
					break;
				}
				floorTemp = this.collapseFloorList[Random.Range(0, this.collapseFloorList.Count)];

				floorTemp.transform.Translate(0.0f, -0.1f, 0.0f);

				// The new name keeps this piece out of every later FloorAnchor scan.
				floorTemp.name = "CollapseAnchor";

				floorTempList = floorTemp.GetComponentsInChildren<Rigidbody>();

				for(int j = 0; j < floorTempList.Length; j++){
					floorTempList[j].useGravity = true;
					// Makes the pieces dynamic so gravity and the torque take effect.
					floorTempList[j].isKinematic = false;

					floorTempList[j].AddTorque(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f));
				}

				this.trianglefloorList.AddRange(floorTempList);
			}

			for(int i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); i++){
				// Wakes each player's rigidbody so it reacts to the missing floor even if it was
				// sleeping.
				SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).rigidbody.WakeUp();
			}

			this.isCollapseFloor = true;
		}else if(SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerStandby()){
			this.isCollapseFloor = false;

			// Iterates backward so RemoveAt does not skip entries; pieces still moving stay
			// tracked and are checked again on each standby frame.
			for(int i = this.trianglefloorList.Count - 1; i >= 0; i--){
				if(this.trianglefloorList[i].IsSleeping()){
					this.trianglefloorList[i].isKinematic = true;

					this.trianglefloorList.RemoveAt(i);
				}
			}
		}
	}
}
