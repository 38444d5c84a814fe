// Stand-in for the Unity engine (not rebuilt here): resources, scenes, input, preferences, web
// requests and logging, with the few members a host needs (marked "Host").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Font : Object
	{
	}

	public static class Resources
	{
		static readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();

		/// <summary>Host: registers an asset under a path; a GameObject leaves the scene.</summary>
		public static void Register(string path, Object asset)
		{
			if (asset is GameObject go)
				Engine.Untrack(go);
			assets.Add(new KeyValuePair<string, Object>(path, asset));
		}

		// Resources/<path>.json beside the program, else a registered asset.
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (File.Exists(file))
				return new TextAsset { text = File.ReadAllText(file) };
			return assets.Where(a => a.Key == path).Select(a => a.Value).FirstOrDefault();
		}

		public static Object[] LoadAll(string path)
		{
			return assets.Where(a => a.Key.StartsWith(path + "/")).Select(a => a.Value).ToArray();
		}
	}

	public enum SystemLanguage
	{
		ChineseSimplified,
		ChineseTraditional,
		English
	}

	public class AsyncOperation
	{
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		public static SystemLanguage systemLanguage
		{
			get
			{
				// Any culture that is not Chinese gives English here, whereas Unity reports the
				// system's own language.
				string culture = CultureInfo.CurrentUICulture.Name;
				if (culture == "zh-CN" || culture.StartsWith("zh-Hans"))
					return SystemLanguage.ChineseSimplified;
				if (culture == "zh-TW" || culture.StartsWith("zh-Hant"))
					return SystemLanguage.ChineseTraditional;
				return SystemLanguage.English;
			}
		}

		/// <summary>Host: the code that builds a scene's objects.</summary>
		public static void RegisterScene(string name, Action build)
		{
			Engine.scenes[name] = build;
		}

		// The load happens at the end of the frame.
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.sceneLoad = new KeyValuePair<string, AsyncOperation>(name, op);
			return op;
		}
	}

	public enum TouchPhase
	{
		Began,
		Moved
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 deltaPosition;
	}

	public static class Input
	{
		static bool pressed;
		static bool mouseDown;

		/// <summary>Host: the touches of the coming frames.</summary>
		public static Touch[] touches = new Touch[0];

		/// <summary>Host: a press that the next frame sees.</summary>
		public static void Press()
		{
			pressed = true;
		}

		internal static void BeginFrame()
		{
			mouseDown = pressed;
			pressed = false;
		}

		public static bool GetMouseButtonDown(int button)
		{
			// Only button 0 can report a press in this stub; Unity reports other mouse buttons
			// too.
			return button == 0 && mouseDown;
		}

		public static int touchCount
		{
			get { return touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}
	}

	/// <summary>Kept in memory.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			// A key set by SetString makes GetInt throw an InvalidCastException here, where Unity
			// returns the default value.
			return values.TryGetValue(key, out object v) ? (int)v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return values.TryGetValue(key, out object v) ? (string)v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
		}

		/// <summary>
		/// Nothing is written here, so values are gone when the program ends, unlike Unity, which
		/// writes them to storage.
		/// </summary>
		public static void Save()
		{
		}
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));
		}
	}

	/// <summary>A real HTTP POST of the form; a coroutine that yields it resumes when it is done.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<string> request;

		public WWW(string url, WWWForm form)
		{
			request = Post(url, form);
		}

		static async Task<string> Post(string url, WWWForm form)
		{
			HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
			response.EnsureSuccessStatusCode();
			return await response.Content.ReadAsStringAsync();
		}

		public bool isDone
		{
			get { return request.IsCompleted; }
		}

		public string text
		{
			get { return request.IsCompletedSuccessfully ? request.Result : string.Empty; }
		}

		public string error
		{
			get { return request.IsFaulted ? request.Exception.GetBaseException().Message : null; }
		}
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}
}
