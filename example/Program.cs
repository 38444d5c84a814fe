// The host: starts the game's server stand-in and the game, then plays the commands read from
// standard input, `tap` and `wait <seconds>`, printing a line whenever the score, the crystals or
// the game state change.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	static string shown;

	static void Show()
	{
		UserData user = UserData.Instance;
		string now = "score " + GameObject.Find("UI Root/ScoreLable")?.GetComponent<UILabel>().text + ", crystals " + user.CrystalCount + ", state " + GlobalManager.GlobalCurrentGameState;
		if (now != shown)
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0:F2}s] {1}", Time.time, now));
		shown = now;
	}

	public static void Main()
	{
		using (GameServer server = new GameServer())
		{
			GameScene.Register(server.Url);
			GameScene.Start();
			Show();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				float seconds;
				if (words.Length == 1 && words[0] == "tap")
				{
					Input.Press();
					Engine.RunFrame(GameScene.Frame);
					Show();
				}
				else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
				{
					for (float t = 0f; t < seconds; t += GameScene.Frame)
					{
						Engine.RunFrame(GameScene.Frame);
						Show();
					}
				}
				else if (words.Length > 0)
					Console.WriteLine("usage: tap | wait <seconds>");
			}
			Console.WriteLine("best score " + UserData.Instance.BestScore + ", crystals " + UserData.Instance.CrystalCount);
		}
	}
}
