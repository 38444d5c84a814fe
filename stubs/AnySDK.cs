// Stand-in for the AnySDK billing SDK (a billing service, not rebuilt here): it answers every
// payment unpaid ("Pay Fail", code 1) by a message to the listener. Only a test's
// own call to AnswerNext makes it answer another code.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace anysdk
{
	public class AnySDK
	{
		static readonly AnySDK instance = new AnySDK();

		public static AnySDK getInstance()
		{
			return instance;
		}

		public void init(string appKey, string appSecret, string privateKey, string oauthLoginServer)
		{
		}

		// The custom parameter of the package: here, the channel of this stand-in.
		public string getCustomParam()
		{
			return "stand-in";
		}

		public string getChannelId()
		{
			return "000000";
		}
	}

	public class AnySDKIAP
	{
		static readonly AnySDKIAP instance = new AnySDKIAP();
		readonly Queue<int> answers = new Queue<int>();
		MonoBehaviour listener;
		string method;
		string orderId = string.Empty;
		int orders;

		public static AnySDKIAP getInstance()
		{
			return instance;
		}

		public void setListener(MonoBehaviour listener, string method)
		{
			this.listener = listener;
			this.method = method;
		}

		/// <summary>Test only: the code the next payment is answered with.</summary>
		public void AnswerNext(int code)
		{
			answers.Enqueue(code);
		}

		public void payForProduct(Dictionary<string, string> info, string pluginId)
		{
			orderId = "ORDER" + (++orders).ToString("D6");
			int code = answers.Count > 0 ? answers.Dequeue() : 1;
			string text = code == 0 ? "Pay Success" : code == 7 ? "Now Paying" : "Pay Fail";
			listener.gameObject.SendMessage(method, "code=" + code + "&msg=" + text);
		}

		public string getOrderId(string pluginId)
		{
			return orderId;
		}

		public void resetPayState()
		{
		}
	}

	public static class AnySDKUtil
	{
		// "key=value&key=value", as this stand-in sends it.
		public static Dictionary<string, string> stringToDictionary(string message)
		{
			return message.Split('&').Select(p => p.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : string.Empty);
		}
	}
}
