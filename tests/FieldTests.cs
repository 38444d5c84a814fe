/*
 * Drives the play field through the Play helper: it builds lanes of moving blocks, taps or hops
 * onto them and runs game time, then checks positions, game state, score labels, sounds and saved
 * data. Each test first calls Play.NewField or Play.Start. Several tests then overwrite static
 * GlobalManager or UserData values directly, which reaches a case without playing up to it. Timing
 * checks pair Play.Run durations with tolerances of a frame or a few hundredths of a unit.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FieldTests
{
	/// <summary>
	/// Prefab path shared by the tests that place this block by hand.
	/// </summary>
	const string Big = "Prefabs/BaseCube/BigCube_Base";

	/// <summary>
	/// Shortcut to the global game state that the assertions read after each step.
	/// </summary>
	static GameState State
	{
		get { return GlobalManager.GlobalCurrentGameState; }
	}

	[Fact]
	public void LanesPlaceMovingBlocksAndReleaseEachNextOneAtItsSpacing()
	{
		Play.NewField();
		CubeRoadController[] lanes = Play.Lanes();
		// Seven lanes exist at once, and the loop below checks that neighbouring lanes run in
		// opposite x directions.
		Assert.Equal(7, lanes.Length);
		for (int i = 0; i < 6; i++)
			Assert.Equal(-lanes[i].CubeMoveDir.x, lanes[i + 1].CubeMoveDir.x);
		// The block count is taken before time runs, so the later check can see newly released
		// blocks.
		int placed = lanes[0].transform.childCount;
		Vector3 first = lanes[0].transform.GetChild(0).position;
		Play.Run(3f);
		// In 3 s the first block must move between 0.6 and 1.2 units, which puts the lane speed
		// between 0.2 and 0.4 units per second, with 0.01 of slack.
		Assert.InRange(lanes[0].transform.GetChild(0).position.x - first.x, 0.2f * 3f - 0.01f, 0.4f * 3f + 0.01f);
		Assert.True(lanes[0].transform.childCount > placed);
		foreach (CubeRoadController lane in lanes)
		{
			// Blocks tagged NextCubeObj are left out, and the remaining x positions are sorted so
			// gaps can be measured between neighbours.
			List<float> xs = lane.transform.Cast<Transform>().Where(t => t.tag != "NextCubeObj").Select(t => t.position.x).OrderBy(x => x).ToList();
			Assert.True(xs.Count >= 6);
			for (int i = 1; i < xs.Count; i++)
				Assert.InRange(xs[i] - xs[i - 1], 0.4f - 0.001f, 0.6f + 0.4f * GameScene.Frame + 0.001f);
		}
	}

	[Fact]
	public void GeneratorGivesSkillBlocksOnlyAfterFiveJumps()
	{
		Play.Start();
		// Setting the counter to 5 and then 6 brackets the threshold. With 200 draws on each side,
		// a skill block that appears too early or never appears afterwards is unlikely to go
		// unnoticed.
		GlobalManager.GloFirstGameJumpedCubeRoadCounter = 5;
		List<GameObject> early = Enumerable.Range(0, 200).Select(i => CubeGenerator.Instance.RandomGetCube()).ToList();
		GlobalManager.GloFirstGameJumpedCubeRoadCounter = 6;
		List<GameObject> late = Enumerable.Range(0, 200).Select(i => CubeGenerator.Instance.RandomGetCube()).ToList();
		// Passing true asks for a rest-station block, which must carry no score crystal.
		GameObject rest = CubeGenerator.Instance.RandomGetCube(true);
		Assert.All(early, c => Assert.Equal(CubeSkill.None, c.GetComponentInChildren<CubeController>().CubeSkillProp));
		Assert.Contains(late, c => c.GetComponentInChildren<CubeController>().CubeSkillProp == CubeSkill.Speedup);
		foreach (int score in new[] { 1, 2, 3 })
			Assert.Contains(early, c => c.GetComponentInChildren<CubeController>().CubeScore == score);
		Assert.Contains(early, c => c.GetComponentInChildren<ScoreCube>() != null);
		Assert.Equal(CubeSkill.RestStation, rest.GetComponentInChildren<CubeController>().CubeSkillProp);
		Assert.Null(rest.GetComponentInChildren<ScoreCube>());
		// Every drawn block is deactivated so it takes no part in the scene's later updates.
		foreach (GameObject c in early.Concat(late).Append(rest))
			c.SetActive(false);
	}

	[Fact]
	public void TapJumpsOneLaneAheadAndLandingScores()
	{
		GameObject player = Play.NewField();
		GameObject block = Play.Place("Prefabs/BaseCube/MiddleCube_Base", 0, 0f);
		// The tap jumps forward one lane pitch. The player ends at z 0 and is reparented under the
		// landed block's grandparent, which then carries it along.
		Play.Tap();
		Assert.Equal(0f, player.transform.position.z, 3);
		Assert.Equal(block.transform.parent.parent, player.transform.parent);
		Assert.Equal(GameState.GamePlaying, State);
		// Only rotation is frozen after landing, so position is still free to move under physics.
		Assert.Equal(RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ, player.GetComponent<Rigidbody>().constraints);
		// A first landing on this block gives a score of 2 and spawns the +2 popup at the player's
		// score anchor.
		Assert.Equal("2", Play.UI.ScoreLable.text);
		Assert.Equal(player.transform.FindChild("score").position, GameObject.Find("+2(Clone)").transform.position);
		Assert.Equal("Landing", AudioManager.AudioSkillEffect.clip.name);
		Assert.True(block.GetComponent<Animator>().GetBool("canShake"));
		Assert.True(block.transform.FindChild("colorChange").gameObject.activeSelf);
		// The colour flash ends; the start block, once left, slides away and is gone after 3 s.
		GameObject start = GameObject.Find("StartCube");
		Play.Run(1f);
		Assert.False(block.transform.FindChild("colorChange").gameObject.activeSelf);
		// One second after the jump, the start block has moved 2 units back from its z of -0.3.
		Assert.Equal(-0.3f - 2f, start.transform.position.z, 3);
		Play.Run(2f);
		Assert.True(start == null);
	}

	[Fact]
	public void ThirdLandingScrollsTheFieldAndAddsALaneRunningTheOtherWay()
	{
		Play.NewField();
		CubeRoadController[] before = Play.Lanes();
		Transform group = GameObject.Find("CubeRoadGroup").transform;
		float startZ = group.position.z;
		for (int lane = 0; lane < 3; lane++)
		{
			// Each hop lands on the next lane and raises RoadjumpedCounter by one. After the third
			// hop the field starts scrolling, in the OnMoving state.
			Play.Hop(lane);
			Assert.Equal(lane + 1, GlobalManager.RoadjumpedCounter);
		}
		Assert.Equal(GameState.OnMoving, State);
		CubeRoadController[] after = Play.Lanes();
		Assert.Equal(7, after.Length);
		// The first lane drops out and the other six shift down one index. A new seventh lane is
		// added 0.3 further in z than the old last one and runs opposite to it.
		Assert.Equal(before.Skip(1), after.Take(6));
		Assert.Equal(-before[6].CubeMoveDir.x, after[6].CubeMoveDir.x);
		Assert.Equal(before[6].transform.localPosition.z + 0.3f, after[6].transform.localPosition.z, 3);
		Assert.False(after[6].IsRestStation);
		// Input comes back mid-scroll; a hop then still lands on the next lane's block.
		Play.RunUntil(() => State == GameState.GamePlaying);
		// A block is placed on lane 2 directly under the player's x, so the mid-scroll hop cannot
		// miss.
		Play.Place("Prefabs/BaseCube/BigCube_Base", 2, GameObject.Find("CharacterCube").transform.position.x);
		Input.Press();
		Play.RunUntil(() => GlobalManager.RoadjumpedCounter == 4);
		Assert.Equal(4, GlobalManager.RoadjumpedCounter);
		// The first scroll has not yet finished one pitch back when the fourth landing happens.
		Assert.NotEqual(startZ - 0.3f, group.position.z, 3);
		Play.Run(0.5f);
		Assert.Equal(GameState.GamePlaying, State);
		// The second scroll, started mid-way through the first, still ends two lane pitches back.
		Assert.Equal(startZ - 0.6f, group.position.z, 3);
		// The old first lane keeps sliding back and is destroyed within another second.
		Assert.True(before[0].transform.position.z < -1f);
		Play.Run(1f);
		Assert.True(before[0] == null);
	}

	[Fact]
	public void EveryHundredTwentiethLaneIsARestStation()
	{
		Play.NewField();
		Play.Hop(0);
		Play.Hop(1);
		// Setting the counter to 119 makes the third hop the 120th, so the lane added then is the
		// rest station.
		GlobalManager.RoadjumpedCounter = 119;
		Play.Hop(2);
		CubeRoadController rest = Play.Lanes()[6];
		Assert.True(rest.IsRestStation);
		Assert.Equal(0f, rest.CubeMoveSpeed);
		Assert.Equal(CubeSkill.RestStation, rest.GetComponentInChildren<CubeController>().CubeSkillProp);
		Bounds station = rest.GetComponentInChildren<Collider>().bounds;
		float x = GameObject.Find("CharacterCube").transform.position.x;
		// The station is placed so its collider bounds span the player's x.
		Assert.True(station.min.x < x && x < station.max.x);
		Play.Run(0.5f);
		// Hopping off the station brings the counter to 121, and the newly added last lane is an
		// ordinary one.
		Play.Hop(2);
		Assert.Equal(121, GlobalManager.RoadjumpedCounter);
		Assert.False(Play.Lanes()[6].IsRestStation);
	}

	[Fact]
	public void SkillBlocksChangeTheirLaneAndResetWhenTheRunEnds()
	{
		Play.NewField();
		CubeRoadController[] lanes = Play.Lanes();
		GameObject speedup = Play.Hop(0, "Prefabs/SkillCube/SpeedupLeftCube");
		// A speed-up block doubles its lane's speed and scores 6. The block then moves at that
		// doubled speed, which is checked to one decimal over 0.5 s.
		Assert.Equal(lanes[0].DefaultMoveSpeed * 2, lanes[0].CubeMoveSpeed);
		Assert.Equal("SpeedUp", AudioManager.AudioSkillEffect.clip.name);
		Assert.Equal("6", Play.UI.ScoreLable.text);
		Assert.NotNull(GameObject.Find("+6(Clone)"));
		float x = speedup.transform.position.x;
		Play.Run(0.5f);
		Assert.Equal(lanes[0].CubeMoveSpeed * 0.5f, speedup.transform.position.x - x, 1);
		// A slowdown block halves lane 1's speed and marks the lane's state.
		Play.Hop(1, "Prefabs/SkillCube/SlowdownCube");
		Assert.Equal(lanes[1].DefaultMoveSpeed / 2, lanes[1].CubeMoveSpeed);
		Assert.Equal(CubeSkill.Slowdown, lanes[1].CurrentObjState);
		Assert.NotNull(GameObject.Find("+4(Clone)"));
		// A faded block loses its collider after 0.5 s, and the player falls.
		GameObject fade = Play.Hop(2, "Prefabs/SkillCube/FadeCube");
		Assert.Equal("IceMelt", AudioManager.AudioSkillEffect.clip.name);
		Play.Run(1f);
		Assert.False(fade.GetComponent<Collider>().enabled);
		Assert.Equal(GameState.GameOver, State);
		// Ending the run restores every lane to DefaultMoveSpeed and clears the slowdown state.
		Assert.Equal(lanes[0].DefaultMoveSpeed, lanes[0].CubeMoveSpeed);
		Assert.Equal(lanes[1].DefaultMoveSpeed, lanes[1].CubeMoveSpeed);
		Assert.Equal(CubeSkill.None, lanes[1].CurrentObjState);
	}

	[Fact]
	public void LandingOnAnEdgeEndsTheRunAndKeepsTheBestScore()
	{
		GameObject player = Play.NewField();
		// The best score is 5 and the current score 9, so game over must raise the best to 9 and
		// save it to PlayerPrefs.
		UserData.Instance.BestScore = 5;
		GlobalManager.GloCurrentScore = 9;
		// At x 0.22 the tap lands the player on the block's edge rather than on its top.
		Play.Place(Big, 0, 0.22f);
		Play.Tap();
		Assert.Equal(GameState.GameOver, State);
		Play.Run(0.7f);
		Assert.True(player == null);
		Assert.Equal(9, UserData.Instance.BestScore);
		Assert.Equal(9, PlayerPrefs.GetInt("BestScore"));
		// A later, lower score of 3 must not lower the saved best.
		GlobalManager.GloCurrentScore = 3;
		Play.UI.OnGameOver();
		Assert.Equal(9, UserData.Instance.BestScore);
	}

	[Fact]
	public void MissedJumpSplashesIntoTheWater()
	{
		GameObject player = Play.NewField();
		// Lane 0 is cleared around x 0, so the tap lands in the water.
		Play.Clear(0, 0f);
		Play.Tap();
		Play.RunUntil(() => State == GameState.GameOver);
		// A y below -0.35 shows that the player sank into the water.
		Assert.True(player.transform.position.y < -0.35f);
		Assert.NotNull(GameObject.Find("Shuihua(Clone)"));
		Assert.Equal("WaterSplash", AudioManager.AudioWaterSplashEffect.clip.name);
		// The player object is destroyed 0.7 s after game over.
		Play.Run(0.7f);
		Assert.True(player == null);
	}

	[Fact]
	public void CarriedOffScreenEndsTheRun()
	{
		GameObject player = Play.NewField();
		GameObject block = Play.Hop(0);
		Play.Run(1f);
		Assert.Equal(GameState.GamePlaying, State);
		// Shifting the landed block's lane 0.7 units in x carries the player past the screen edge.
		block.transform.parent.parent.position += new Vector3(0.7f, 0f, 0f);
		Play.Run(0.35f);
		Assert.Equal(GameState.GameOver, State);
		Play.Run(0.7f);
		Assert.True(player == null);
	}

	[Fact]
	public void OutScreenTriggersRemoveBlocksAndEndTheRun()
	{
		GameObject player = Play.NewField();
		// Both blocks sit beyond the out-screen triggers at x 2.6 and -2.6. The ordinary block is
		// removed, while the rest-station block is kept.
		GameObject gone = Play.Place(Big, 0, 2.6f);
		GameObject rest = Play.Place("Prefabs/RestStation/RestStationCube", 1, -2.6f);
		Play.Run(0.1f);
		Assert.True(gone == null);
		Assert.False(rest == null);
		// Moving the player onto a trigger ends the run and destroys the player within 0.1 s,
		// without the 0.7 s delay.
		player.transform.position = new Vector3(-2.6f, 0.08f, -0.3f);
		Play.Run(0.1f);
		Assert.Equal(GameState.GameOver, State);
		Assert.True(player == null);
	}

	[Fact]
	public void CrystalPickupCountsAndADriftingCrystalRemovesItself()
	{
		Play.NewField();
		GameObject block = Play.Place(Big, 0, 0f);
		// A crystal placed on the landing block's lane is collected by the tap. Collecting it
		// raises the count by one, updates the label and plays PointGet.
		GameObject crystal = Object.Instantiate((GameObject)Resources.Load("Prefabs/ScoreCube"));
		crystal.transform.parent = block.transform.parent.parent;
		crystal.transform.localPosition = new Vector3(0f, 0.05f, 0f);
		int before = UserData.Instance.CrystalCount;
		Play.Tap();
		Assert.Equal(before + 1, UserData.Instance.CrystalCount);
		Assert.Equal((before + 1).ToString(), Play.UI.daoJuNumLable.text);
		Assert.Equal("PointGet", AudioManager.AudioCrystalEffect.clip.name);
		Assert.True(crystal == null);
		GameObject drifting = Object.Instantiate((GameObject)Resources.Load("Prefabs/ScoreCube"), new Vector3(0f, 5f, 0f), Quaternion.identity);
		GameObject still = Object.Instantiate((GameObject)Resources.Load("Prefabs/ScoreCube"), new Vector3(0f, 6f, 0f), Quaternion.identity);
		Play.Run(0.1f);
		// The crystal moved 5.5 units in x removes itself within 5.1 s, while the one left in
		// place stays.
		drifting.transform.position += new Vector3(5.5f, 0f, 0f);
		Play.Run(5.1f);
		Assert.True(drifting == null);
		Assert.False(still == null);
	}
}
