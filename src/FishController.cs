/*
 * Spawns leaping fish: from 3 s on, every 0.5 s, it picks one of the first six points and one of
 * two prefabs at random. The fish arcs 0.3 to 0.6 along the point's direction over 0.5 s. When the
 * arc ends, jumpDone removes the fish and leaves the effect at its position for 1 s.
 */
using UnityEngine;
using System.Collections;

public class FishController : MonoBehaviour {

	public  GameObject[]  arrFishGenPointsObj;
	public  GameObject[]  arrFishObj;
	public  GameObject    effect;
	private Vector3		  startPoint;
	private Vector3       endPoint;
	private float		  jumpHeight;
	private GameObject    goFish;
	private	GameObject	  goPoint;
	void Start () {
		InvokeRepeating("randomGenerateFish",3f,0.5f);
	}

	void randomGenerateFish() {
		int ri = Random.Range (0, 6);
		goPoint = arrFishGenPointsObj[ri];
		goFish = Instantiate (arrFishObj [Random.Range (0, 2)], goPoint.transform.position, Quaternion.Euler (-90f, 0f, 0f)) as GameObject;
		Vector3 v = goPoint.GetComponent<FishStartPointProperty> ().FishMoveDir;
		if (v.x > 0) {
			// The start lies up to 4 units from the point on the side given by FishMoveDir.x, and
			// fish heading -x are turned 180 degrees.
			startPoint = new Vector3 (Random.Range (goPoint.transform.position.x, goPoint.transform.position.x + 4f), goPoint.transform.position.y, goPoint.transform.position.z);
			endPoint = startPoint + new Vector3 (Random.Range (0.3f, 0.6f), 0f, 0f);
		} else {
			startPoint = new Vector3 (Random.Range (goPoint.transform.position.x, goPoint.transform.position.x - 4f), goPoint.transform.position.y, goPoint.transform.position.z);
			endPoint = startPoint - new Vector3 (Random.Range (0.3f, 0.6f), 0f, 0f);
			goFish.transform.rotation = Quaternion.Euler(-90f,180f,0);
		}
		goFish.transform.position = startPoint;
		jumpHeight = Random.Range (0.2f, 0.4f);
		Vector3[] path = new Vector3[3];
		path [0] = startPoint;
		path [2] = endPoint;
		// The apex is an absolute world y between 0.2 and 0.4.
		path [1] = new Vector3((path[0].x + path[2].x) / 2f,jumpHeight , goPoint.transform.position.z);
		Hashtable hash = new Hashtable ();
		hash.Add ("path", path);
		hash.Add ("time", 0.5f);
		hash.Add ("easetype",iTween.EaseType.linear);
		hash.Add ("oncomplete","jumpDone");
		hash.Add ("oncompleteparams", goFish);
		hash.Add ("oncompletetarget", gameObject);
		iTween.MoveTo (goFish,hash);
	}

	void jumpDone(GameObject go) {
		// Destroy takes effect at the end of the frame, so the fish's position can still be read
		// below.
		Destroy (go);
		GameObject eff = Instantiate (effect,go.transform.position,Quaternion.identity) as GameObject;
		Destroy (eff, 1f);
		Destroy (go);
	}
}
