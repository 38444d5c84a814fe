/*
 * Loads the "Main" scene asynchronously from a loading scene. It samples the load progress every
 * frame and raises the static IsLoadingDone flag when the load completes.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour
{
	public static  bool IsLoadingDone = false;

	private AsyncOperation async;
	private int progress = 0;
	private string msg1;
	private string msg2;

	private GUIStyle style;
	
	// Use this for initialization
	void Start ()
	{
		GlobalManager.ToLoadSceneName = "Main";
		
		style = new GUIStyle ();
		style.fontSize = 40;
		style.normal.textColor = Color.red;
		
		// Reset here because the static flag outlives the scene and would otherwise stay true from
		// an earlier load.
		IsLoadingDone = false;
		
		StartCoroutine (loadScene ());
	}
	
	IEnumerator loadScene ()
	{
		async = Application.LoadLevelAsync (GlobalManager.ToLoadSceneName);
		yield return async;
		IsLoadingDone = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Start runs before the first Update, so async is already set here; a progress of 0.5
		// becomes 50.
		progress = (int)(async.progress * 100);
		msg1 = async.progress.ToString ();
	}
}
