/*
 * Provides localized strings and a font chosen from the device language. Init maps the system
 * language to a code and loads a JSON resource. Parse then copies the matching language section's
 * string pairs into a dictionary. getValue looks keys up in that dictionary, and getFont returns
 * the font named by the pack's "font" entry. Init must run before any lookup, otherwise every key
 * returns an empty string.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class LanguageManager : Singleton<LanguageManager>
{
	private string currentLanguage;
	private Font font;

	private string dataPath = "Data/LanguageData";
	private Dictionary<string, string> dicLanguagePack = new Dictionary<string, string> ();
	
	public LanguageManager ()
	{
	}

	public string getValue(string key)
	{
		if (dicLanguagePack.ContainsKey (key)) 
		{
			return dicLanguagePack[key];
		}
		return string.Empty;
	}

	/// <summary>
	/// An unknown key gives an empty string rather than throwing. A known template such as "Score
	/// {0}" with 12 returns "Score 12".
	/// </summary>
	public string getValue(string key, params object[] args)
	{
		if (dicLanguagePack.ContainsKey (key)) 
		{
			return string.Format(dicLanguagePack[key], args);
		}
		return string.Empty;
	}

	public Font getFont()
	{
		return font;
	}

	public void Init()
	{
		// Only the two Chinese variants are told apart; every other system language falls to "en".
		if (Application.systemLanguage == SystemLanguage.ChineseSimplified) 
		{
			currentLanguage = "zh-hans";
		} 
		else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) 
		{
			currentLanguage = "zh-hant";
		} 
		else 
		{
			currentLanguage = "en";
		}
		TextAsset txtAssets = Resources.Load(dataPath) as TextAsset;
		
		string txt = txtAssets.text;
		JsonData root = JsonMapper.ToObject(txt);
		if (null != root)
		{
			Parse(root);
		}
	}
	
	public void Parse(JsonData jd)
	{
		JsonData jsonlanguage = new JsonData ();
		// The section keys, spelled as they stand here (ChinesesSimplified, ChineseTraditional,
		// English), must match the resource exactly. If the chosen section is absent, the pack
		// stays empty.
		if(currentLanguage.Equals("zh-hans"))
		{
			if (jd.Keys.Contains("ChinesesSimplified"))
			{
				jsonlanguage = jd["ChinesesSimplified"];
			}
		}
		else if(currentLanguage.Equals("zh-hant"))
		{
			if (jd.Keys.Contains("ChineseTraditional"))
			{
				jsonlanguage = jd["ChineseTraditional"];
			}
		}
		else if(currentLanguage.Equals("en"))
		{
			if (jd.Keys.Contains("English"))
			{
				jsonlanguage = jd["English"];
			}
		}
		else
		{
			if (jd.Keys.Contains("ChinesesSimplified"))
			{
				jsonlanguage = jd["ChinesesSimplified"];
			}
		}

		foreach(string key in jsonlanguage.Keys)
		{
			// Add throws on a duplicate key, so Parse must run only once per manager. Each value
			// must be a JSON string for the cast to succeed.
			dicLanguagePack.Add(key, (string)jsonlanguage[key]);
		}

		if (dicLanguagePack.ContainsKey ("font")) 
		{
			// The "font" value is used as a Resources path; if nothing loads there, getFont
			// returns null.
			font = Resources.Load (dicLanguagePack["font"]) as Font;
		}
	}
}
