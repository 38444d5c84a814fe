/*
 * Talks to two HTTP endpoints through Unity WWW coroutines. One verifies a payment order and hands
 * the raw reply to a callback; the other posts the player's score and returns a ranking list. Each
 * public method stores its input and starts a coroutine by name, and the coroutine yields until
 * the request finishes, then invokes the caller's delegate. The object survives scene loads, and
 * on Start it takes the AnySDKCallBack component from the GameObject named "Main".
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;
using System;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// One ranking row. The entry built from the top-level "rank" key fills only Ranking.
/// </summary>
public class UserInfo
{
	public int Ranking;
	public string NickName;
	public int BestScore;

	public UserInfo ()
	{
	}
}

public class NetworkManager : MonoBehaviour
{	
	public string rankUrl = "http://203.0.113.10/game/gate/vikings/gate.php";
	public string checkOrderURL = "http://203.0.113.10/game/anysdk/api/payment/check_order";

	private string order_id;
	private ArrayList rankingList = new ArrayList();
	private AnySDKCallBack anySdkCb;

	private GUIStyle style;
	private string msg1;
	private string msg2;
	private string msg3;

	void Awake ()
	{
		DontDestroyOnLoad (this.gameObject);
	}

	void Start ()
	{	
		style = new GUIStyle();
		style.fontSize = 40;
		style.normal.textColor = Color.red;
		
		anySdkCb = GameObject.Find ("Main").GetComponent<AnySDKCallBack> ();
	}
	
	/// <summary>
	/// Returns the lowercase hex digest of the UTF-8 bytes. Each byte is padded to two digits, so
	/// 15 becomes "0f" and the result is always 32 characters.
	/// </summary>
	public static string MD5 (String myString)
	{		
		MD5CryptoServiceProvider servicePro = new MD5CryptoServiceProvider ();		
		byte[] result = Encoding.UTF8.GetBytes (myString);
		byte[] pResult = servicePro.ComputeHash (result);
		servicePro.Clear ();
		string md5Str = string.Empty;
		for (int i = 0; i < pResult.Length; i++) {
			md5Str += pResult [i].ToString ("x").PadLeft (2, '0');
		}
		return md5Str;
	}

	public void checkOrderId(string orderId, AnySDKCallBack.eventOnCheckOrderId handleCheck)
	{
		// The id is kept in a field because the coroutine reads it after it starts. StartCoroutine
		// by name passes handleCheck as the coroutine's single argument.
		order_id = orderId;
		msg1 = order_id;
		StartCoroutine ("loadCheckOrderId", handleCheck);
	}

	IEnumerator loadCheckOrderId(AnySDKCallBack.eventOnCheckOrderId handleCheck)
	{
		msg2 = order_id;
		string time = DateTime.Now.ToString ("yyyy-MM-dd hh:mm:ss");
		WWWForm form = new WWWForm ();
		form.AddField ("order_id", order_id);
		form.AddField ("time", time);
		form.AddField ("ver", 1);
		form.AddField ("app_key", "YOUR_APP_KEY");
		// The sign is the digest of the app key, the order id and the time, concatenated in that
		// order. It uses the same time string that is posted, so the hashed time matches the sent
		// one exactly.
		string md5Str = MD5 ("YOUR_APP_KEY" + order_id + time);
		form.AddField ("sign", md5Str);

		WWW w = new WWW (checkOrderURL, form);

		yield return w;
		// On a network error the callback is never invoked; only successful replies reach
		// handleCheck, unparsed.
		if (!string.IsNullOrEmpty (w.error)) {
			msg3 = w.error;
		} else {
			msg3 = w.text;
			handleCheck.Invoke (w.text);
		}
	}

	public void getRankingList(UIManager.eventGetRanking handleRanking)
	{
		// Cleared before each request because Parse only appends.
		rankingList.Clear ();
		StartCoroutine("loadRankingData", handleRanking);
	}
	
	IEnumerator loadRankingData(UIManager.eventGetRanking e)
	{
		WWWForm form = new WWWForm ();
		form.AddField ("uid", Singleton<UserData>.Instance.UserId);
		form.AddField ("nickname", Singleton<UserData>.Instance.NickName);
		form.AddField ("channel", "test");
		form.AddField ("score", Singleton<UserData>.Instance.BestScore);
		// Asks for eight rows and sends the stored best score along with the player's id and
		// nickname.
		form.AddField ("rows", 8);

		WWW w = new WWW (rankUrl, form);

		yield return w;
		if (!string.IsNullOrEmpty (w.error)) {
			// Null signals failure to the delegate. On success the delegate gets the shared list
			// itself, which the next getRankingList call clears.
			e.Invoke(null);
		} 
		else
		{
			Parse(w.text);
			e.Invoke(rankingList);
		}
	}
	
	void Parse(string data)
	{
		if(string.IsNullOrEmpty(data))
		{
			return;
		}
		
		JsonData root = JsonMapper.ToObject(data);

		// When present, the player's own rank is added first, as an entry with only Ranking set,
		// ahead of the ranklist rows.
		if (root.Keys.Contains("rank") ) {
			UserInfo myrank = new UserInfo();
			Debug.Log (root["rank"].ToString());
			myrank.Ranking = Int32.Parse(root["rank"].ToString());
			rankingList.Add(myrank);
		}

		if (root.Keys.Contains("ranklist") ) {
			JsonData jsonRanklist = root["ranklist"];
			for(int i=0;i< jsonRanklist.Count ;i++)
			{
				UserInfo ranking = new UserInfo();
				JsonData jo = jsonRanklist[i];
				// rank and score go through ToString and Int32.Parse, so they parse whether the
				// JSON holds numbers or numeric strings.
				ranking.Ranking = Int32.Parse(jo["rank"].ToString());
				ranking.NickName = (string)jo["nickname"];
				ranking.BestScore = Int32.Parse (jo["score"].ToString());
				rankingList.Add(ranking);
			}
		}
	}
}
