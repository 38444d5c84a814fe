/*
 * Drives the player character: a tap during play launches it along a three-point iTween arc to one
 * JumpDistance beyond its current cube. ResumeJump then chooses between landing, falling off and
 * game over. Landing scores the cube, shows a floating label, and either reopens play or asks the
 * road group to scroll. A repeating screen check ends the game when the character is carried off
 * screen. GlobalManager.GlobalCurrentGameState is the shared switch: taps count only in
 * GamePlaying, and each ending here sets GameOver before scheduling GameOver() 0.6 s later.
 */
using UnityEngine;
using System.Collections;

public class CubeJumpController : MonoBehaviour {

	public  float JumpDistance = 0.3f;
	public  float JumpHeight = 0.15f;
	private float WorldCoord_Y;
	private int Counter;
	public  GameObject CubeObject;
	public  bool isCubeCollision;
	public	float CubeObjWidth;
	public  bool IsOnBoard;
	private float ColliderWidth;
	public  GameObject CubeRoadGroupObj;
	public  GameObject UIObj;
	public  GameObject startCubeObj;
	private	UIManager uiManager;
	private	GameObject audioManager;
	private GameObject plus1Prefab;
	private GameObject plus2Prefab;
	private GameObject plus3Prefab;
	private GameObject plus4Prefab;
	private GameObject plus6Prefab;
	public	Transform scoreTrans;
	private Achievement ACH = new Achievement ();
	

	/// <summary>
	/// The screen check starts after 1 s and repeats every 0.3 s; ColliderWidth is read only once
	/// here, for OnFalling.
	/// </summary>
	void Start () {
		scoreTrans = transform.FindChild ("score");
		ColliderWidth = GetComponent<Collider>().bounds.size.x;
		uiManager = GameObject.Find("UI Root").GetComponentInChildren<UIManager>();
		audioManager = GameObject.Find("AudioManager");
		plus1Prefab = Resources.Load("Prefabs/+1") as GameObject;
		plus2Prefab = Resources.Load("Prefabs/+2") as GameObject;
		plus3Prefab = Resources.Load("Prefabs/+3") as GameObject;
		plus4Prefab = Resources.Load("Prefabs/+4") as GameObject;
		plus6Prefab = Resources.Load("Prefabs/+6") as GameObject;
		CubeRoadGroupObj = GameObject.Find("CubeRoadGroup");
		InvokeRepeating("CheckCharacterCubeIsInScreen",1f,0.3f);
	}

	void Update () {
		// Achievements are re-checked every frame from the stored crystal count and best score,
		// whatever the game state.
		ACH.UnlockCrystalBasedAchievements (Singleton<UserData>.Instance.CrystalCount);
		ACH.UnlockRankBasedAchievements (Singleton<UserData>.Instance.BestScore);
			if(Input.GetMouseButtonDown(0) && GlobalManager.GlobalCurrentGameState == GameState.GamePlaying) {
				// A Fade cube whose collider is disabled no longer counts as footing: this click
				// only clears CubeObject and starts no jump, so the next click jumps from the
				// character's own z.
				if(CubeObject != null && CubeObject.GetComponent<CubeController>().CubeSkillProp == CubeSkill.Fade 
					&& CubeObject.GetComponent<Collider>().enabled == false)
					{CubeObject = null; return;}
				// Leaving GamePlaying blocks further taps until something sets GamePlaying again.
				GlobalManager.GlobalCurrentGameState = GameState.CubeJumping;
				IsOnBoard = false;isCubeCollision = false;
				Vector3[] path = new Vector3[3];
				path[0] = this.gameObject.transform.position;
				if(CubeObject == null) {
					path[2] = this.gameObject.transform.position + new Vector3(0f,0f,JumpDistance);
				}
				else {
					// Example: cube at z 1.0, character at z 1.05 and JumpDistance 0.3 give z_diff
					// 0.25 and a landing at z 1.3, so each jump lines up with the cube's z instead
					// of adding to any drift.
					float z_diff = CubeObject.transform.position.z + JumpDistance - this.gameObject.transform.position.z;
					path[2] = this.gameObject.transform.position + new Vector3(0f,0f,z_diff);
				}
				// The apex uses JumpHeight as an absolute world y, not as a height above the
				// start, and sits halfway along z.
				path[1] = new Vector3(this.gameObject.transform.position.x,JumpHeight,(path[0].z + path[2].z)/2f);
				Hashtable hash = new Hashtable();
				hash.Add ("path", path);
				hash.Add ("speed", 3.4f);
				hash.Add ("easetype",iTween.EaseType.linear);
				// Detaching keeps a moving parent from carrying the character while the
				// world-space path plays; rotation stays unfrozen until OnBoard freezes it again.
				this.gameObject.transform.parent = null;
				WorldCoord_Y = this.gameObject.transform.position.y;
				this.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
				iTween.MoveTo(gameObject,hash);
			}
	}

	void CheckCharacterCubeIsInScreen() {
		if(GlobalManager.GlobalCurrentGameState == GameState.GameOver)
			return;
		float x = Camera.main.WorldToScreenPoint(transform.position).x;
		// The margin is 25 pixels past either screen edge; GameOver is set at once, so later
		// repeats return early and GameOver() is scheduled only once.
		if(x > Screen.width + 25 || x < -25) {
			GlobalManager.GlobalCurrentGameState = GameState.GameOver;
			Invoke("GameOver",0.6f);
		}
	}

	void OnJumped () {
        Debug.Log("OnJumped");
        Counter = 5;
	}

	/// <summary>
	/// Both flags are cleared when a jump starts: with no cube touched the game ends, a touch
	/// flagged as on board lands, and any other touch falls.
	/// </summary>
	void ResumeJump () {
        Debug.Log("ResumeJump");
        if (!isCubeCollision) {
			GlobalManager.GlobalCurrentGameState = GameState.GameOver;
			Invoke("GameOver",0.6f);
		}
		else if(IsOnBoard) {
			OnBoard();
		}
		else {
		 	OnFalling();
		}
	}

	void GameOver () {
		uiManager.OnGameOver();
		Destroy(gameObject);
	}

	void ReadyToJump () {
		GetComponent<Rigidbody>().useGravity = true;
		GlobalManager.GlobalCurrentGameState = GameState.GamePlaying;
	}

	// 掉落
 	void OnFalling () {
		// If the character lies within half the cube width plus a quarter of its own width from
		// centre, it is pushed half its own width further out on its side; e.g. CubeObjWidth 0.2
		// and ColliderWidth 0.1 give a limit of 0.125, so x -0.05 becomes -0.1. An x of exactly 0
		// counts as the negative side.
		float x = transform.localPosition.x;

		int xi;
		if(x > 0)
			xi = 1;
		else xi = -1;

		if(Mathf.Abs(x) < CubeObjWidth/2 + ColliderWidth/4) {
        	transform.localPosition = new Vector3(transform.localPosition.x + xi * ColliderWidth/2,
				                                  transform.localPosition.y, 
									              transform.localPosition.z);
		}
		GlobalManager.GlobalCurrentGameState = GameState.GameOver;
		Invoke("GameOver",0.6f);
	}

	void OnBoard () {
		uiManager.DianJiQiTiao.gameObject.SetActive(false);
		uiManager.ScoreLable.gameObject.SetActive(true);
		// One assignment and two OR steps leave only the rotation axes frozen, so position stays
		// free for physics.
		gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX;
		gameObject.GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezeRotationY;
		gameObject.GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezeRotationZ;
		transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y,0f);
		// CubeObject must be set here; a score with no case, such as 5, still adds points but
		// shows no label.
		int Score = CubeObject.GetComponentInChildren<CubeController>().CubeScore;
		// Scores 1 to 4 and 6 spawn their floating label; every non-zero score is added.
		switch(Score)
		{
			case 6: GameObject go6 = Instantiate(plus6Prefab);
				go6.transform.position = scoreTrans.position;
				go6.transform.rotation = scoreTrans.rotation;
				go6.transform.localScale =new Vector3(0.03f,0.03f,0.03f);
				break;
			case 4: GameObject go4 = Instantiate(plus4Prefab);
				go4.transform.position = scoreTrans.position;
				go4.transform.rotation = scoreTrans.rotation;
				go4.transform.localScale =new Vector3(0.03f,0.03f,0.03f);
				break;
			case 3: GameObject go3 = Instantiate(plus3Prefab);
				go3.transform.position = scoreTrans.position;
				go3.transform.rotation = scoreTrans.rotation;
				go3.transform.localScale =new Vector3(0.03f,0.03f,0.03f);
				break;
			case 2: GameObject go2 = Instantiate(plus2Prefab);
				go2.transform.position = scoreTrans.position;
				go2.transform.rotation = scoreTrans.rotation;
				go2.transform.localScale =new Vector3(0.03f,0.03f,0.03f);
				break;
			case 1:	GameObject go1 = Instantiate(plus1Prefab);
				go1.transform.position = scoreTrans.position;
				go1.transform.rotation = scoreTrans.rotation;
				go1.transform.localScale =new Vector3(0.03f,0.03f,0.03f);
				break;
			default:{break;}
		}
		if(Score != 0) {
			uiManager.addScore(Score);
		}
		// Past the third jumped road the group scroll takes over and reopens play itself; earlier
		// landings reopen it directly.
		if (GlobalManager.RoadjumpedCounter > 2) {
			CubeRoadGroupObj.GetComponent<CubeRoadGroupController> ().OnJumpToMiddleRoad ();
		} else if (GlobalManager.RoadjumpedCounter <= 2) {
			GlobalManager.GlobalCurrentGameState = GameState.GamePlaying;
		}
	}
}
