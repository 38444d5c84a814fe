/*
 * Trigger volume that removes road cubes passing into it and ends the game when the character cube
 * enters.
 */
using UnityEngine;

public class OutScreenTrigger : MonoBehaviour
{
	private UIManager uiManager;

	void Start ()
	{
		uiManager = GameObject.Find ("UI Root").GetComponentInChildren<UIManager> ();
	}

	void OnTriggerEnter (Collider col)
	{
		if (col.gameObject.GetComponent<CubeController>() != null)
		{

			// RestStation cubes are kept. Other cubes are removed by destroying the grandparent of
			// the collider's object, so the whole cube hierarchy goes.
			if (col.gameObject.GetComponent<CubeController>().CubeSkillProp == CubeSkill.RestStation)
			{
				return;
			}
			
			Destroy(col.transform.parent.parent.gameObject);
		}

		if (col.gameObject.tag.Equals ("CharacterCube")) 
		{
			// The state is set before OnGameOver, so it already reads GameOver when that method
			// runs.
			GlobalManager.GlobalCurrentGameState = GameState.GameOver;

			uiManager.OnGameOver();
			Destroy(col.gameObject);
		}
	}
}
