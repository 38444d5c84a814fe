// The host's part of Unity: the prefabs, clips and scenes that the game's scripts load or find,
// built in code (the game ships no scene or art here), and the start of the game.
using System.Collections.Generic;
using System.Reflection;
using Facebook.Unity.Example;
using LitJson;
using UnityEngine;

public static class GameScene
{
	public const float Frame = 1f / 60f;
	static string serverUrl;

	static GameObject Make(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static Collider Box(GameObject go, float width, float height, float depth, bool trigger = false)
	{
		Collider c = go.AddComponent<Collider>();
		c.size = new Vector3(width, height, depth);
		c.isTrigger = trigger;
		return c;
	}

	static GameObject Asset(string path, GameObject go)
	{
		Resources.Register(path, go);
		return go;
	}

	static IEnumerable<int> RoleIds()
	{
		foreach (JsonData role in JsonMapper.ToObject(((TextAsset)Resources.Load("Data/RoleData")).text))
			yield return (int)role["Id"];
	}

	// A block: a root, its "baseItem" (collider, CubeController, Animator) and the colour flash.
	// Nearly a lane pitch (0.3) deep, so a hop aimed mid-scroll still lands on it.
	static void Block(string path, float width, CubeSkill skill, int score, SpeedupCubeProp dir = SpeedupCubeProp.LeftSpeedup)
	{
		GameObject root = Make(path.Substring(path.LastIndexOf('/') + 1));
		GameObject item = Make("baseItem", root);
		Box(item, width, 0.1f, 0.25f);
		CubeController cc = item.AddComponent<CubeController>();
		cc.CubeSkillProp = skill;
		cc.CubeScore = score;
		cc.SpeedupDir = dir;
		item.AddComponent<Animator>();
		Make("colorChange", item).SetActive(false);
		Asset(path, root);
	}

	/// <summary>Registers the prefabs and the two scenes; the server stand-in answers at serverUrl.</summary>
	public static void Register(string url)
	{
		serverUrl = url;
		Block("Prefabs/BaseCube/BigCube_Base", 0.4f, CubeSkill.None, 1);
		Block("Prefabs/BaseCube/MiddleCube_Base", 0.3f, CubeSkill.None, 2);
		Block("Prefabs/BaseCube/SmallCube_Base", 0.2f, CubeSkill.None, 3);
		// The rest station reaches across the field from either start point (x = ±2).
		Block("Prefabs/RestStation/RestStationCube", 5f, CubeSkill.RestStation, 0);
		Block("Prefabs/SkillCube/FadeCube", 0.3f, CubeSkill.Fade, 4);
		Block("Prefabs/SkillCube/SpeedupLeftCube", 0.3f, CubeSkill.Speedup, 6, SpeedupCubeProp.LeftSpeedup);
		Block("Prefabs/SkillCube/SpeedupRightCube", 0.3f, CubeSkill.Speedup, 6, SpeedupCubeProp.RightSpeedup);
		Block("Prefabs/SkillCube/SlowdownCube", 0.3f, CubeSkill.Slowdown, 4);
		GameObject crystal = Make("ScoreCube");
		Box(crystal, 0.05f, 0.05f, 0.05f, true);
		crystal.AddComponent<ScoreCube>().GoEffect = Asset("Prefabs/Effects/getCrystalEffect", Make("getCrystalEffect"));
		Asset("Prefabs/ScoreCube", crystal);
		foreach (string label in new[] { "+1", "+2", "+3", "+4", "+6" })
			Asset("Prefabs/" + label, Make(label));
		Asset("Prefabs/Effects/getRoleEffect", Make("getRoleEffect"));
		Asset("Prefabs/Effects/Shuihua", Make("Shuihua"));
		Asset("Prefabs/Fish/Fish0", Make("Fish0"));
		Asset("Prefabs/Fish/Fish1", Make("Fish1"));
		foreach (int id in RoleIds())
			Asset("Prefabs/Roles/" + id, Make(id.ToString()));
		Application.RegisterScene("Loading", () => Make("Loading").AddComponent<Loading>());
		Application.RegisterScene("Main", BuildMain);
	}

	static void BuildMain()
	{
		GameObject main = Make("Main");
		main.AddComponent<Main>();
		NetworkManager net = main.AddComponent<NetworkManager>();
		net.rankUrl = serverUrl + "game/gate";
		net.checkOrderURL = serverUrl + "game/check_order";
		main.AddComponent<AnySDKCallBack>();
		main.AddComponent<FaceBookSDK>();

		GameObject audio = Make("AudioManager");
		foreach (string source in new[] { "AudioByBgMusic", "AudioByDzMusic", "AudioSkillEffect", "AudioWaterSplash", "AudioCrystalEffect" })
			Make(source, audio).AddComponent<AudioSource>();
		string[] clips = { "BgMusic", "Landing", "IceMelt", "SpeedUp", "SlowDown", "WaterSplash", "PointGet", "Appear", "NiuDanRoleGet", "CharacterSelect" };
		audio.AddComponent<AudioManager>().ArrayAudioClip = System.Array.ConvertAll(clips, name => new AudioClip(name));

		// Each widget the scripts use is a child named as its field.
		GameObject ui = Make("UI Root");
		UIManager uiManager = ui.AddComponent<UIManager>();
		foreach (FieldInfo f in typeof(UIManager).GetFields())
		{
			if (f.FieldType == typeof(UILabel))
				f.SetValue(uiManager, Make(f.Name, ui).AddComponent<UILabel>());
			else if (f.FieldType == typeof(GameObject))
				f.SetValue(uiManager, Make(f.Name, ui));
		}
		Make("Label", uiManager.Bu_RoleShowGouMai).AddComponent<UILabel>();

		BuildField();

		GameObject water = Make("Water", null, 0f, -0.5f, 0f);
		Box(water, 20f, 0.2f, 40f, true);
		water.AddComponent<FallingTrigger>().ShuihuaEffect = (GameObject)Resources.Load("Prefabs/Effects/Shuihua");
		foreach (float side in new[] { -2.6f, 2.6f })
		{
			GameObject edge = Make(side < 0f ? "OutScreenLeft" : "OutScreenRight", null, side, 0f, 0f);
			Box(edge, 0.2f, 2f, 40f, true);
			edge.AddComponent<Rigidbody>().useGravity = false;
			edge.AddComponent<OutScreenTrigger>();
		}
		GameObject camera = Make("Main Camera", null, 0f, 0f, -1f);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();

		FishController fish = Make("Fish").AddComponent<FishController>();
		fish.arrFishGenPointsObj = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			fish.arrFishGenPointsObj[i] = Make("FishPoint" + i, fish.gameObject, i % 2 == 0 ? -3f : 3f, -0.4f, i);
			fish.arrFishGenPointsObj[i].AddComponent<FishStartPointProperty>().FishMoveDir = new Vector3(i % 2 == 0 ? 1f : -1f, 0f, 0f);
		}
		fish.arrFishObj = new[] { (GameObject)Resources.Load("Prefabs/Fish/Fish0"), (GameObject)Resources.Load("Prefabs/Fish/Fish1") };
		fish.effect = (GameObject)Resources.Load("Prefabs/Effects/Shuihua");
		Make("Sea", null, 0f, -0.45f, 2f).AddComponent<SeaFloating>();
		GameObject sky = Make("Sky", null, 0f, 5f, 10f);
		sky.AddComponent<ColorChanging>().go = sky;

		// The role showcase, away from the play field: the list of roles slides under the frame.
		GameObject frame = Make("RoleShow", null, 0f, 10f, 0f);
		Box(frame, 0.5f, 0.5f, 0.5f, true);
		frame.AddComponent<Rigidbody>().useGravity = false;
		frame.AddComponent<RoleShowEffect>();
		GameObject list = Make("RoleList", null, 0f, 10f, 0f);
		list.AddComponent<UICenterOnChild>();
		foreach (int id in RoleIds())
		{
			GameObject item = Make("role_" + id, list, 2f * id);
			item.tag = "roleItem";
			Box(item, 0.4f, 0.4f, 0.4f);
			Make(id.ToString(), item);
		}
		list.AddComponent<CurRoleCenter>();
		list.AddComponent<RoleShowingController>();
		GameObject viewport = Make("RoleCamera");
		viewport.AddComponent<Camera>();
		UIViewport uiViewport = viewport.AddComponent<UIViewport>();
		uiViewport.topLeft = Make("TopLeft", null, -0.3f, 0.5f).transform;
		uiViewport.bottomRight = Make("BottomRight", null, 0.3f, -0.5f).transform;

		Make("NiuDan").AddComponent<AnimatiorEvent>();
		Make("effectLeftBottomPos", null, -0.5f, 9.5f, 0f);
		Make("effectRightTopPos", null, 0.5f, 10.5f, 0f);
	}

	/// <summary>The lanes, the player and the start block it stands on.</summary>
	public static GameObject BuildField()
	{
		// Lanes 0 to 6 run alternately right and left, 0.3 apart; 7 and 8 start the new lanes.
		GameObject group = Make("CubeRoadGroup");
		GameObject[] points = new GameObject[9];
		for (int i = 0; i < 9; i++)
		{
			float dir = i == 7 ? 1f : i == 8 ? -1f : i % 2 == 0 ? 1f : -1f;
			points[i] = Make("StartPoint" + i, group, -2f * dir, 0f, i < 7 ? 0.3f * i : 0f);
			points[i].AddComponent<CubeStartPointProperty>().CubeMoveDir = new Vector3(dir, 0f, 0f);
		}
		group.AddComponent<CubeRoadGroupController>().CubeRoadStartPoints = points;

		// The player stands on the start block, one lane pitch before lane 0.
		GameObject player = Make("CharacterCube", null, 0f, 0.08f, -0.3f);
		player.tag = "CharacterCube";
		Box(player, 0.06f, 0.06f, 0.06f);
		player.AddComponent<Rigidbody>().useGravity = false;
		Make("score", player, 0f, 0.1f, 0f);
		player.AddComponent<CubeJumpController>();
		GameObject startCube = Make("StartCube", null, 0f, 0f, -0.3f);
		Box(startCube, 0.3f, 0.1f, 0.1f);
		startCube.AddComponent<StartPointCubeController>();
		return player;
	}

	/// <summary>
	/// Starts with the Loading scene, runs frames until the Main scene runs, then tells the player
	/// to get ready, as its entrance animation would.
	/// </summary>
	public static GameObject Start()
	{
		Application.LoadLevelAsync("Loading");
		GameObject player = null;
		for (int i = 0; i < 10 && player == null; i++)
		{
			Engine.RunFrame(Frame);
			player = GameObject.Find("CharacterCube");
		}
		Engine.RunFrame(Frame);
		player.SendMessage("ReadyToJump");
		return player;
	}
}
