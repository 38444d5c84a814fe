using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the host's game once for the test run, as `dotnet run --project example` does, and
/// steers it: fresh fields, blocks placed where a test needs them, taps and frames.
/// </summary>
static class Play
{
	public static GameServer Server;

	public static UIManager UI
	{
		get { return GameObject.Find("UI Root").GetComponent<UIManager>(); }
	}

	public static void Start()
	{
		if (Server != null)
			return;
		Server = new GameServer();
		GameScene.Register(Server.Url);
		GameScene.Start();
	}

	public static void Run(float seconds)
	{
		for (float t = 0f; t < seconds; t += GameScene.Frame)
			Engine.RunFrame(GameScene.Frame);
	}

	// Frames until the condition holds, for answers that come over the network.
	public static void RunUntil(Func<bool> done)
	{
		for (Stopwatch clock = Stopwatch.StartNew(); !done() && clock.ElapsedMilliseconds < 5000; Thread.Sleep(1))
			Engine.RunFrame(GameScene.Frame);
	}

	static StringWriter output = new StringWriter();

	// What the action shows on the console.
	public static string Output(Action action)
	{
		TextWriter console = Console.Out;
		output = new StringWriter();
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	public static bool Shown(string text)
	{
		return output.ToString().Contains(text);
	}

	/// <summary>A new run on new lanes, the player on the start block, ready to jump.</summary>
	public static GameObject NewField()
	{
		Start();
		foreach (string name in new[] { "CubeRoadGroup", "CharacterCube", "StartCube", "+1(Clone)", "+2(Clone)", "+3(Clone)", "+4(Clone)", "+6(Clone)" })
		{
			for (GameObject old; (old = GameObject.Find(name)) != null; old.SetActive(false))
				UnityEngine.Object.Destroy(old);
		}
		Engine.RunFrame(GameScene.Frame);
		GlobalManager.RoadjumpedCounter = GlobalManager.GloFirstGameJumpedCubeRoadCounter = GlobalManager.GloCurrentScore = 0;
		GameObject player = GameScene.BuildField();
		Run(2 * GameScene.Frame);
		player.SendMessage("ReadyToJump");
		return player;
	}

	public static CubeRoadController[] Lanes()
	{
		return GameObject.Find("CubeRoadGroup").transform.Cast<Transform>().Select(t => t.GetComponent<CubeRoadController>()).Where(c => c != null).ToArray();
	}

	// Moves the lane's blocks near x out of the way, down under the field.
	public static void Clear(int lane, float x)
	{
		foreach (Transform block in Lanes()[lane].transform)
			if (Mathf.Abs(block.position.x - x) < 1f)
				block.position += new Vector3(0f, -50f, 0f);
	}

	/// <summary>A still block of the prefab in the lane at x, as CubeGenerator wraps one; returns its baseItem.</summary>
	public static GameObject Place(string prefab, int lane, float x)
	{
		Clear(lane, x);
		Transform road = Lanes()[lane].transform;
		GameObject wrapper = new GameObject();
		GameObject block = UnityEngine.Object.Instantiate((GameObject)Resources.Load(prefab));
		block.transform.parent = wrapper.transform;
		wrapper.transform.parent = road;
		wrapper.transform.position = new Vector3(x, road.position.y, road.position.z);
		return block.transform.GetChild(0).gameObject;
	}

	// A tap, and the frames of the hop up to its landing.
	public static void Tap()
	{
		Input.Press();
		Run(0.15f);
	}

	/// <summary>A hop onto a block placed in the lane right ahead of the player.</summary>
	public static GameObject Hop(int lane, string prefab = "Prefabs/BaseCube/BigCube_Base")
	{
		GameObject block = Place(prefab, lane, GameObject.Find("CharacterCube").transform.position.x);
		Tap();
		return block;
	}
}
