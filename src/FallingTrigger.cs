/*
 * Ends the game when the character cube enters this trigger, and each time shows a splash and
 * plays a water sound.
 */
using UnityEngine;

public class FallingTrigger : MonoBehaviour {
	private UIManager uiManager;
	public  GameObject ShuihuaEffect;
	
	void Start () {
		uiManager = GameObject.Find("UI Root").GetComponentInChildren<UIManager>();
	}

	void OnTriggerEnter(Collider col) {
		if(col.tag.Equals("CharacterCube")) {
			// The state check stops a second game over once the game has ended, but the splash
			// still plays.
			if(GlobalManager.GlobalCurrentGameState != GameState.GameOver)
			{
				GlobalManager.GlobalCurrentGameState = GameState.GameOver;
				Invoke("GameOver",0.6f);
				Destroy(col.gameObject,0.6f);
			}
			GameObject go = Instantiate(ShuihuaEffect,new Vector3(col.transform.position.x,col.transform.position.y - 0.2f,col.transform.position.z),Quaternion.identity) as GameObject;
			Destroy(go,0.5f);
			AudioManager.PlayWaterSplash("WaterSplash");

		}
	}

	void GameOver () {
		uiManager.OnGameOver();
	}
}
