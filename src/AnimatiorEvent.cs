/*
 * Runs the reveal of a randomly drawn role. Start builds a pool of inactive particle effects and
 * looks up the UI. When the animator fires AnimationEvent, a random role is picked, marked
 * unlocked, placed in a UI slot and tweened into view, then the pooled effects appear one by one.
 * playEffect and HideRoleShowEffect share the isHideRoleEffect flag, so hiding stops any effects
 * not yet shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class AnimatiorEvent : MonoBehaviour {
	private UIManager uiManager;
	private Transform effectLeftBottomPos;
	private Transform effectRightTopPos;
	private List<GameObject> roleShowEffectList;
	private bool isHideRoleEffect;
	/// <summary>
	/// Size of the effect pool; playEffect shows each pooled object once per run, 0.2 seconds
	/// apart.
	/// </summary>
	private int effectCount = 5;

	
	// Use this for initialization
	void Start () {
		roleShowEffectList = new List<GameObject> ();
		// Loaded once and cloned effectCount times, all inactive, so a reveal only moves and
		// enables existing objects.
		GameObject effect = Resources.Load("Prefabs/Effects/getRoleEffect") as GameObject;

		for (int i = 0; i < effectCount; i++) {
			GameObject newObj = GameObject.Instantiate(effect);
			newObj.SetActive(false);
			roleShowEffectList.Add(newObj);
		}
		 
		// The UI manager and the two corner markers are found by name, so they must be in the
		// scene when Start runs.
		uiManager = GameObject.Find("UI Root").GetComponentInChildren<UIManager>();
		effectLeftBottomPos = GameObject.Find("effectLeftBottomPos").transform;
		effectRightTopPos = GameObject.Find("effectRightTopPos").transform;
	}

	//stop display effect and make all effect inactive
	public void HideRoleShowEffect(){
		isHideRoleEffect = true;
		foreach (GameObject effect in roleShowEffectList) {
			effect.SetActive(false);
		}
	}

	//called at end of animator
	void AnimationEvent(){
		//显示按钮
		uiManager.niuDanJiaoSeChuXianDiban.gameObject.SetActive(true);
		uiManager.Bu_niuDanChuXianJiaoSeFanHui.gameObject.SetActive(true);
		uiManager.Bu_niuDanFenxiang.gameObject.SetActive(true);
		uiManager.Bu_niuDanStartAgain.gameObject.SetActive(true);
		uiManager.Bu_niuDanStartGame.gameObject.SetActive(true);
		//角色名称
		uiManager.niuDanJiaoseChuXianName.gameObject.SetActive(true);


		//选取角色
		int randomID = RoleManager.Instance.getNiuDanRandomRole();


		GameObject roleObj = RoleManager.Instance.getRoleObj(randomID);
		// The unlock is recorded both through UserData and on the role object from RoleManager, so
		// both hold the new state.
		UserData.Instance.AddUnlockedRoleIds(randomID);
		RoleManager.Instance.getRole(randomID).IsUnlocked = true;

		//角色ID，用于分享的时候判断哪个角色
		GlobalManager.OnClickRoleID = randomID;

		// Parenting to the slot and copying its world position puts the role there before the
		// tweens below move it.
		roleObj.transform.parent = uiManager.SuiJiChuDeJiaoSeWeiZhi.transform;
		roleObj.transform.position = uiManager.SuiJiChuDeJiaoSeWeiZhi.transform.position;
		uiManager.niuDanJiaoseChuXianName.text = LanguageManager.Instance.getValue(RoleManager.Instance.getRole(randomID).Name);

		//播放粒子效果和音乐

		Hashtable hash1 = new Hashtable ();
		hash1.Add ("z", 3);
		hash1.Add ("time", 4);
		hash1.Add ("easetype", iTween.EaseType.easeOutCubic);

		// iTween reads z as whole turns, so the role spins three times over four seconds while the
		// one-second move and scale run alongside.
		iTween.RotateBy (roleObj, hash1);

		Hashtable hash2 = new Hashtable ();
		hash2.Add ("position", new Vector3 (-4.078F, -0.1F, -5.5F));
		hash2.Add ("time", 1);
		hash2.Add ("easetype", iTween.EaseType.easeOutCubic);
		
		iTween.MoveTo (roleObj, hash2);
		
		Hashtable hash3 = new Hashtable ();
		hash3.Add ("scale", new Vector3 (4.5f, 4.5f, 4.5f));
		hash3.Add ("time", 1);
		hash3.Add ("easetype", iTween.EaseType.easeOutCubic);
		
		iTween.ScaleTo (roleObj, hash3);


		AudioManager.PlayAudioEffect ("Appear");

		StartCoroutine (playEffect ());
	
	}

	//display effect one by one
	IEnumerator playEffect(){
		//wait 3 seconds for playing animation of niudan
		isHideRoleEffect = false;
		// The flag is cleared before this wait so that a new reveal can run after an earlier hide;
		// with five effects, the first appears at 3 seconds and the last at 3.8.
		yield return new WaitForSeconds (3);
		AudioManager.PlayAudioEffect ("NiuDanRoleGet");
		foreach (GameObject effect in roleShowEffectList) {
			// Once HideRoleShowEffect sets the flag, the remaining effects are skipped without
			// waiting, so none reappear after a hide.
			if(!isHideRoleEffect){
				effect.transform.position = getEffectRandomPos();
				effect.SetActive(true);
				yield return new WaitForSeconds(0.2f);
			}
		}
	}

	//return random position in designed frame
	Vector3 getEffectRandomPos(){
		// x and y are drawn between the two markers' positions, and z comes from the bottom-left
		// marker, so every effect lies on its plane.
		Vector3 pos = new Vector3( Random.Range(effectLeftBottomPos.position.x , effectRightTopPos.position.x),
		                          Random.Range(effectLeftBottomPos.position.y , effectRightTopPos.position.y),
		                          effectLeftBottomPos.position.z);
		return pos;
	}
}
