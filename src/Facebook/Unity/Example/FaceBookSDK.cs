/*
 * Keeps one persistent object that initializes the Facebook SDK and offers sharing and Graph API
 * calls. Awake either starts initialization or, if the SDK is already up, runs the same callback,
 * which logs an app activation. Share logs in with the user_friends permission when needed, then
 * shares a link. A successful, uncancelled share is reported as a FacebookShare analytics event.
 * GetMe and GetFriends request data and only log how the request ended, and HandleResult also
 * stores the raw response in the static msg.
 */
using System;
using Facebook.Unity;
using Facebook.Unity.Example;
using LitJson;
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Facebook.Unity.Example
{
	public class FaceBookSDK : MonoBehaviour
	{

		public static string msg1;
		public static string msg2;
		public static string msg3;
		public static string msg4;
		public static string msg5;
		public static string msg;
		public static string msg00;

		public static string ads_msg1;
		public static string ads_msg2;
		public static string ads_msg3;
		public static string ads_msg4;
		public static string ads_msg5;
		public static string ads_msg;
		public static string ads_msg00;

		GUIStyle m_style;		
		private string shareLink = "https://play.google.com/store/apps/details?id=cn.com.dorbefen.tadpole";
		private string shareImage = "https://lh3.googleusercontent.com/5uT11VxbmKXTNVzlCF3o5jip2W1Vtz5isxRIKfiRF7mJkzQazGsQOyta9aXGb--Gtw=h150-rw";


		void Awake ()
		{
			DontDestroyOnLoad (gameObject);
			if (!FB.IsInitialized) {
				FB.Init (InitCallback, OnHideUnity);
			} else {
				// Already initialized, signal an app activation App Event
				InitCallback ();
			}

		}

		private void InitCallback ()
		{

			if (FB.IsInitialized) {
				FB.ActivateApp ();
			} else {
				Debug.Log ("Failed to Initialize the Facebook SDK");
			}
		}
		
		/// <summary>
		/// The SDK calls this when its own UI hides or shows the game; game time is frozen while
		/// the game is hidden.
		/// </summary>
		private void OnHideUnity (bool isGameShown)
		{
			if (!isGameShown) {
				Time.timeScale = 0.0f;
			} else {
				Time.timeScale = 1.0f;
			}
		}


		void Start ()
		{
			m_style = new GUIStyle ();
			m_style.fontSize = 20;
			m_style.normal.textColor = Color.red;
		}

		public void Share() {
			// Exceptions are rethrown unchanged.
			try{
			if (!FB.IsLoggedIn) {
				var perms = new List<string>(){"user_friends"};
				FB.LogInWithReadPermissions(perms, shareToFB);
			}else{
				shareToFB();
			}
		}catch (Exception){
			throw;
		}
		}

		/// <summary>
		/// The optional parameter lets this serve both as the login callback and as a direct call;
		/// if login fails or is cancelled, IsLoggedIn stays false and nothing is shared.
		/// </summary>
		void shareToFB(IResult result = null) {
			if (FB.IsLoggedIn) {
				FB.ShareLink (
					new System.Uri ("https://play.google.com/store/apps/details?id=cn.com.dorbefen.jumpvikings"),
					string.Empty,
					string.Empty,
					new System.Uri (shareImage),
					ShareHandleResult);
			}
		}

		private void ShareHandleResult (IResult result)
		{
			// Errors and cancellations send no event.
			if(string.IsNullOrEmpty (result.Error) && !result.Cancelled){
				Dictionary<string,object>ga=new Dictionary<string,object>();
				ga.Add ("FacebookShare","FacebookShare");
				TalkingDataGA.OnEvent("FacebookShare",ga);
			}
		}
		
		public void GetMe ()
		{
			FB.API ("/me", Facebook.Unity.HttpMethod.GET, HandleResult);
		}

		public void GetMePhoto ()
		{
			FB.API ("/me/picture", Facebook.Unity.HttpMethod.GET, HandleResultPicture);
		}

		protected void HandleResult (IResult result)
		{
			if (result == null) {
				Debug.Log ("Null Response\n");
				return;
			}
			// msg is written before the checks, so any non-null result overwrites it, failed ones
			// included.
			msg=result.RawResult;
			
			if (!string.IsNullOrEmpty (result.Error)) {
				Debug.Log ("Error - Check log for details");
			} else if (result.Cancelled) {
				Debug.Log ("Cancelled - Check log for details");
			} else if (!string.IsNullOrEmpty (result.RawResult)) {
				Debug.Log ("Success - Check log for details");
			} else {
				Debug.Log ("Empty Response\n");
			}
		}

		protected void HandleResultPicture (IResult result)
		{
		}

		public void GetFriends ()
		{
			
			FB.API ("/me/friends", Facebook.Unity.HttpMethod.GET, HandleResults);
		}
		
		protected void HandleResults (IResult result)
		{

			if (result == null) {
				Debug.Log ("Null Response\n");
				return;
			}
			
			if (!string.IsNullOrEmpty (result.Error)) {
				Debug.Log ("Error - Check log for details");
			} else if (result.Cancelled) {
				Debug.Log ("Cancelled - Check log for details");
			} else if (!string.IsNullOrEmpty (result.RawResult)) {
				Debug.Log ("Success - Check log for details");
				// On success the raw response is parsed with LitJson.
				JsonData temp = JsonMapper.ToObject (result.RawResult);
			} else {
				Debug.Log ("Empty Response\n");
			}
		}
	}
}
