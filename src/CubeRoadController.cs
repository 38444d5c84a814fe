/*
 * Runs one lane of cubes that slide sideways along CubeMoveDir.x. Start sizes the lane by
 * IsRestStation, either one still cube or six moving ones. PreGenerateCubes lays those out, sets
 * each moving and starts the GenerateCube coroutine. That coroutine keeps one waiting cube at the
 * lane origin and releases it once the last released cube is more than a random spacing away, so
 * the lane refills behind its traffic. MoveOutOfView slides the whole lane back and destroys it.
 */
using UnityEngine;
using System.Collections;

public class CubeRoadController : MonoBehaviour {
	public CubeSkill CurrentObjState;
	public float DefaultMoveSpeed;
	public Vector3 CubeMoveDir;
	public float CubeMoveSpeed;
	private bool CanMoveOutOfView;
	private GameObject CharacterCube;
	private GameObject RootGroup;
	private GameObject PrevCubeObj;
	private GameObject NextCubeObj;
	private float NextCubeHalfWidth;
	private float PreCubObjHalfWidth;
	public bool IsRestStation;
	private float cubeSpace;
	private float minSpace = 0.4f; 
	private float maxSpace = 0.6f;

	/// <summary>
	/// Start runs after the creator has set IsRestStation, CubeMoveDir and DefaultMoveSpeed on the
	/// new component, so those values decide the layout; the lane must have a parent.
	/// </summary>
	void Start () {
		RootGroup = gameObject.transform.parent.gameObject;
		if(IsRestStation)
			{CubeMoveSpeed = 0f; PreGenerateCubes(1);}
		else
			{CubeMoveSpeed = DefaultMoveSpeed; PreGenerateCubes(6);}
	}

	public void MoveOutOfView() {
		// Cube tweens are paused, so the row leaves frozen, moving 3 units along -z in 1.2 s
		// before DestroySelf removes it together with its cubes.
		iTween.Pause (gameObject, true);
		Hashtable hash = new Hashtable ();
		hash.Add ("amount", new Vector3(0f,0f,-3f));
		hash.Add ("time", 1.2f);
		hash.Add ("easetype",iTween.EaseType.linear);
		hash.Add ("oncomplete","DestroySelf");
		hash.Add ("oncompletetarget", gameObject);
		iTween.MoveAdd(gameObject,hash);
	}

	void DestroySelf() {
		Destroy (gameObject);
	}

	IEnumerator GenerateCube() {
		while(true) {
			// After game over, a lane in a Speedup, Slowdown or RestStation state reverts to
			// DefaultMoveSpeed and restarts every released cube; resetting CurrentObjState to None
			// makes this run once.
			if(GlobalManager.GlobalCurrentGameState == GameState.GameOver)
				if(CurrentObjState == CubeSkill.Speedup ||
				    CurrentObjState == CubeSkill.Slowdown ||
				   CurrentObjState == CubeSkill.RestStation)
				{
					CurrentObjState = CubeSkill.None;
					CubeMoveSpeed = DefaultMoveSpeed;
					iTween.Stop(gameObject,true);
					foreach(Transform tran in this.transform) {
						// The waiting cube, marked by its tag, is skipped so it still waits for
						// its spacing.
						if(tran.gameObject.tag.Equals("NextCubeObj"))
							continue;
							Hashtable  hash = new Hashtable ();
							hash.Add ("amount", new Vector3(20f*CubeMoveDir.x,0,0));
							hash.Add ("speed", CubeMoveSpeed);
							hash.Add ("easetype",iTween.EaseType.linear);
							iTween.MoveAdd(tran.gameObject,hash);
					}
			
			}
			if(NextCubeObj == null){
				// cubeSpace is a centre-to-centre distance between 0.4 and 0.6.
				cubeSpace = Random.Range (minSpace, maxSpace);
				NextCubeObj = Singleton<CubeGenerator>.Instance.RandomGetCube (false);
				CubeController cc = NextCubeObj.GetComponentInChildren<CubeController> ();
				if (cc.CubeSkillProp == CubeSkill.Speedup) {
					// A Speedup cube's baseItem is turned to y 180 when its kind matches the lane:
					// RightSpeedup on a lane moving +x, or LeftSpeedup on one moving -x or not
					// moving at all.
					if (CubeMoveDir.x > 0) {
						if (cc.SpeedupDir == SpeedupCubeProp.RightSpeedup) {
							Transform trans = NextCubeObj.transform.GetChild (0);
							Transform baseItemTrans = trans.FindChild ("baseItem");
							baseItemTrans.localRotation = Quaternion.Euler (baseItemTrans.localEulerAngles.x, 180.0f, baseItemTrans.localEulerAngles.z);
						}
					} else if (cc.SpeedupDir == SpeedupCubeProp.LeftSpeedup) {
						Transform trans = NextCubeObj.transform.GetChild (0);
						Transform baseItemTrans = trans.FindChild ("baseItem");
						baseItemTrans.localRotation = Quaternion.Euler (baseItemTrans.localEulerAngles.x, 180.0f, baseItemTrans.localEulerAngles.z);
					}
				}
				NextCubeObj.tag = "NextCubeObj";
				NextCubeObj.transform.parent = this.gameObject.transform;
				NextCubeObj.transform.localPosition = Vector3.zero;
				NextCubeObj.transform.localRotation = Quaternion.identity;
				PreCubObjHalfWidth = PrevCubeObj.GetComponentInChildren<Collider> ().bounds.size.x / 2f;
				NextCubeHalfWidth = NextCubeObj.GetComponentInChildren<Collider>().bounds.size.x/2f;
			}

			// Example: with cubeSpace 0.5, the waiting cube starts once the previous cube's centre
			// is more than 0.5 away; it then becomes the reference, and the next pass picks a new
			// cube.
			if(Mathf.Abs(PrevCubeObj.transform.position.x - NextCubeObj.transform.position.x) > cubeSpace)
				{
					Hashtable hash = new Hashtable ();
					hash.Add ("amount", new Vector3(20f*CubeMoveDir.x,0,0));
					hash.Add ("speed", CubeMoveSpeed);
					hash.Add ("easetype",iTween.EaseType.linear);
					iTween.MoveAdd(NextCubeObj,hash);
					NextCubeObj.tag = "Untagged";
				    PrevCubeObj = NextCubeObj;
					NextCubeObj = null;
				}
			// Each pass yields one frame.
			yield return 0;
		}
	}
	
	private void PreGenerateCubes(int number) {
		// A non-positive count returns before GenerateCube starts, so such a lane never refills.
		if(number <=0) return;
		GameObject lastCubeObj = null;
		for(int i = 0; i < number; i++) {
            GameObject newCube;
            if (IsRestStation) {
				newCube = Singleton<CubeGenerator>.Instance.RandomGetCube(true);
			}
            else {
				newCube = Singleton<CubeGenerator>.Instance.RandomGetCube(false);
			}
			CubeController cc = newCube.GetComponentInChildren<CubeController> ();
			if (cc.CubeSkillProp == CubeSkill.Speedup) {
				if (CubeMoveDir.x > 0) {
					if (cc.SpeedupDir == SpeedupCubeProp.RightSpeedup) {
						Transform trans = newCube.transform.GetChild (0);
						Transform baseItemTrans = trans.FindChild ("baseItem");
						baseItemTrans.localRotation = Quaternion.Euler (baseItemTrans.localEulerAngles.x, 180.0f, baseItemTrans.localEulerAngles.z);
					}
				} else if (cc.SpeedupDir == SpeedupCubeProp.LeftSpeedup) {
					Transform trans = newCube.transform.GetChild (0);
					Transform baseItemTrans = trans.FindChild ("baseItem");
					baseItemTrans.localRotation = Quaternion.Euler (baseItemTrans.localEulerAngles.x, 180.0f, baseItemTrans.localEulerAngles.z);
				}

			}
			newCube.transform.parent = this.gameObject.transform;
			newCube.transform.localPosition = Vector3.zero;
			newCube.transform.localRotation = Quaternion.identity;

			Collider cubeCollider = newCube.GetComponentInChildren<Collider>();
			float halfWidth = cubeCollider.bounds.size.x/2.0f;
			float space;
			if(IsRestStation) {
				space = halfWidth*CubeMoveDir.x;
			}
			else {
				space = (halfWidth + Random.Range(0.2f,0.3f))*CubeMoveDir.x;
			}

			// The first cube becomes PrevCubeObj, which GenerateCube needs, and sits 0.45 to 0.5
			// along the direction from the origin.
			if(lastCubeObj == null) {
				lastCubeObj = newCube;
				PrevCubeObj = newCube;
                newCube.transform.position += new Vector3(Random.Range(0.45f, 0.5f) * CubeMoveDir.x, 0, 0);
			}
			else {
				Collider lastCollider = lastCubeObj.GetComponentInChildren<Collider>();
				float lastHalfWidth = lastCollider.bounds.size.x/2.0f;
				// Rest-station cubes sit edge to edge: two half widths of 0.1 put centres 0.2
				// apart. Other lanes use a random 0.4 to 0.6, and both are scaled by
				// CubeMoveDir.x.
				if (IsRestStation) {
					newCube.transform.position = lastCubeObj.transform.position + new Vector3 (space + lastHalfWidth * CubeMoveDir.x, 0, 0);
				} else {
					newCube.transform.position = lastCubeObj.transform.position + new Vector3 (Random.Range(minSpace,maxSpace) * CubeMoveDir.x, 0, 0);
				}
					
			}

			Hashtable  hash = new Hashtable ();
			// Each cube gets a long linear move of 20 units along x at CubeMoveSpeed.
			hash.Add ("amount", new Vector3(20f*CubeMoveDir.x,0,0));
			hash.Add ("speed", CubeMoveSpeed);
			hash.Add ("easetype",iTween.EaseType.linear);
			iTween.MoveAdd(newCube,hash);

			lastCubeObj = newCube;
		}

		StartCoroutine("GenerateCube");
	}
}
