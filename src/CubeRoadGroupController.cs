/*
 * Owns the stack of lanes and scrolls it as the character advances. Start builds a lane for each
 * prepared start point. Each scroll removes the oldest lane and appends a new one 0.3 further on
 * z, running opposite to the previous last lane, then tweens the group back by the same step.
 * ALCubeRoad lists lanes oldest first, and LastCubeRoad is the newest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class CubeRoadGroupController : MonoBehaviour {
	public GameObject[] CubeRoadStartPoints;
	private GameObject LastCubeRoad;
	public float minCubeRoadSpeed = 0.2f;
	public float maxCubeRoadSpeed = 0.4f;
	public ArrayList ArrCubeRoadStartPoints = new ArrayList();
	private ArrayList ALCubeRoad;
	private Vector3 targetPosition;

	
	float getRandomSpeed(){
		return Random.Range (minCubeRoadSpeed, maxCubeRoadSpeed);
	}

	void Start () {
		ALCubeRoad = new ArrayList ();
		targetPosition = this.transform.position;
		// The last two entries are left out: AddNewCubeRoad uses indices 7 and 8 as templates.
		// LastCubeRoad is set only from index 6, so that entry must carry a
		// CubeStartPointProperty.
		for (int i = 0; i < CubeRoadStartPoints.Length - 2; i++) {
			CubeStartPointProperty csp = CubeRoadStartPoints[i].GetComponent<CubeStartPointProperty>();
			if(csp == null)
				continue;
			GameObject goParent = new GameObject();
			goParent.transform.parent = this.transform;
			goParent.transform.localPosition = CubeRoadStartPoints[i].transform.position;
			goParent.transform.localRotation = CubeRoadStartPoints[i].transform.rotation;
			CubeRoadController cr = goParent.AddComponent<CubeRoadController>();
			cr.CubeMoveDir = csp.CubeMoveDir;
			cr.DefaultMoveSpeed = getRandomSpeed ();
			if(i == 6) {
				LastCubeRoad = goParent;
			}
			ALCubeRoad.Add(goParent);
		}
	}

	public void OnJumpToMiddleRoad() {
		// OnMoving keeps taps out until wait() restores GamePlaying.
		GlobalManager.GlobalCurrentGameState = GameState.OnMoving;
		if (ALCubeRoad.Count != 0) {
			GameObject go = ALCubeRoad [0] as GameObject;
			ALCubeRoad.RemoveAt (0);
			// The removed lane is detached first, so the group's scroll doesn't move it while it
			// slides out.
			go.transform.parent = null;
			go.GetComponent<CubeRoadController> ().MoveOutOfView ();
		}
		AllRoadsMoveBack ();
	
	}

	public void AllRoadsMoveBack() {
		AddNewCubeRoad ();
		Hashtable hash = new Hashtable ();
		// Moving the group 0.3 along -z matches the 0.3 lane pitch used when a new lane is
		// appended; it goes on from where the last scroll ends, even when that scroll still runs.
		targetPosition += new Vector3 (0, 0, -0.3f);
		hash.Add ("position", targetPosition);
		hash.Add ("time", 0.4f);
		hash.Add ("easetype", iTween.EaseType.easeOutCubic);
		iTween.MoveTo (gameObject, hash);
		StartCoroutine (wait ());
	}

	IEnumerator wait() {
		// Play reopens after 0.08 s, well before the 0.4 s scroll ends.
		yield return new WaitForSeconds (0.08f);
		GlobalManager.GlobalCurrentGameState = GameState.GamePlaying;
	}

	void ResumeMove () {
		GlobalManager.GlobalCurrentGameState = GameState.GamePlaying;
	}


	private void AddNewCubeRoad() {
		CubeRoadController lastCubeRoadController = LastCubeRoad.GetComponent<CubeRoadController> ();
		GameObject startPointObj = new GameObject ();
		// A last lane with x exactly 0 matches neither branch, and the start point keeps its
		// default placement.
		if (lastCubeRoadController.CubeMoveDir.x < 0.0f) {
			startPointObj.transform.position = CubeRoadStartPoints [7].transform.position;
			startPointObj.transform.rotation = CubeRoadStartPoints [7].transform.rotation;
		} else if (lastCubeRoadController.CubeMoveDir.x > 0.0f) {
			startPointObj.transform.position = CubeRoadStartPoints [8].transform.position;
			startPointObj.transform.rotation = CubeRoadStartPoints [8].transform.rotation;
		}
		startPointObj.transform.parent = this.transform;
		startPointObj.transform.localPosition = new Vector3(startPointObj.transform.localPosition.x,startPointObj.transform.localPosition.y,LastCubeRoad.transform.localPosition.z + 0.3f);
		CubeRoadController cubeRoadController = startPointObj.AddComponent<CubeRoadController> ();
		cubeRoadController.DefaultMoveSpeed = getRandomSpeed();
		cubeRoadController.CubeMoveDir = lastCubeRoadController.CubeMoveDir*-1.0f;
		// Every 120th jumped road, e.g. 120 or 240, the new lane is a rest station; 0 is excluded.
		if (GlobalManager.RoadjumpedCounter > 0 && GlobalManager.RoadjumpedCounter % 120 == 0) {
			cubeRoadController.IsRestStation = true;
		} 
		LastCubeRoad = startPointObj;
		ALCubeRoad.Add (startPointObj);
	}

}
