using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
	static PlayerController Player { get { return PlayerController.Instance; } }

	/// <summary>
	/// Index 0 is the first SpriteRenderer found depth first, the gate's own before its children's,
	/// skipping inactive children.
	/// </summary>
	static float Wing(string gate) { return Game.Find(gate).GetComponentsInChildren<SpriteRenderer>()[0].transform.localPosition.x; }

	[Fact]
	public void Without_the_key_the_hint_shows_and_the_gate_stays_shut_with_it_the_gate_opens_and_shuts_again()
	{
		Game.Start();
		Game.Play();
		Game.WalkTo(0, 7);
		Game.Keys("30");
		Assert.NotNull(Game.Find("Words"));
		Assert.Equal(-0.35f, Wing("LockedGate"));

		Game.WalkTo(-3, 4);
		Assert.Null(Game.Find("Words"));
		Game.Keys("2 Space");
		Assert.Null(Game.Find("Key"));
		Assert.Null(Game.Find("Prompt"));
		Assert.True(Player.hasKey);

		Game.WalkTo(0, 7);
		Game.Keys("10");
		Assert.True(Wing("LockedGate") > -0.35f && Wing("LockedGate") < 0.25f);
		Game.Keys("20");
		Assert.Equal(0.25f, Wing("LockedGate"));
		Assert.Null(Game.Find("Words"));
		Game.WalkTo(0, 3);
		Game.Keys("40");
		Assert.Equal(-0.35f, Wing("LockedGate"));
	}

	[Fact]
	public void The_camera_sweeps_and_a_visible_player_in_its_cone_sets_off_the_turret_and_shuts_the_gate()
	{
		Game.Start();
		// Checked before Game.Play, after 125, 250 and 500 frames: the yaw goes 270, then 315,
		// then 225, so the head swings toward 315 and then back past 270.
		Game.Keys("125");
		Assert.Equal(270f, Game.Find("Head").transform.eulerAngles.y, 1);
		Game.Keys("125");
		Assert.Equal(315f, Game.Find("Head").transform.eulerAngles.y, 1);
		Game.Keys("250");
		Assert.Equal(225f, Game.Find("Head").transform.eulerAngles.y, 1);

		Game.Play();
		Player.GODMODE = true;
		Game.WalkTo(0, 12);
		Assert.Equal(Color.green, Game.Find("Cone").GetComponent<SpriteRenderer>().color);
		Game.WalkTo(0, 16);
		Game.Keys("30");
		Assert.Equal(Color.red, Game.Find("Cone").GetComponent<SpriteRenderer>().color);
		Assert.Equal("_cameraSpriteSideAlert", Game.Find("CameraSprite").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Contains("Sound: CameraSpotted", Game.Text);
		Assert.Equal(-0.35f, Wing("CameraGate"));
		int shots = Game.Count("ShotTurret");
		Game.Keys("50");
		Assert.Equal(shots + 2, Game.Count("ShotTurret"));

		// With the C key held for 50 frames, the cone turns green again and the gate opens; 50
		// more such frames add no turret shots.
		Game.Keys("50 C");
		Assert.Equal(Color.green, Game.Find("Cone").GetComponent<SpriteRenderer>().color);
		Assert.Equal("_cameraSpriteSide", Game.Find("CameraSprite").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(0.25f, Wing("CameraGate"));
		shots = Game.Count("ShotTurret");
		Game.Keys("50 C");
		Assert.Equal(shots, Game.Count("ShotTurret"));
	}

	[Fact]
	public void An_invisible_player_arms_the_noise_mine_which_explodes_and_kills_within_2_then_goes()
	{
		Game.Start();
		Game.Play();
		Player.PlayerPosition = new Vector3(-4, 0, 13.5f);
		Game.Keys("30");
		SpriteRenderer mine = Game.Find("NoiseMine").GetComponentsInChildren<SpriteRenderer>()[0];
		Assert.Equal("_mineSprite", mine.sprite.name);

		Game.Keys("C");
		Assert.Equal("_mineSpriteAlerted", mine.sprite.name);
		// No explosion after "22 C" but one after "4 C": the fuse runs out within those four
		// frames.
		Game.Keys("22 C");
		Assert.DoesNotContain("Sound: Explosion", Game.Text);
		Game.Keys("4 C");
		Assert.Contains("Sound: Explosion\nSound: Hit", Game.Text.Replace("\r", ""));
		Assert.True(Game.Find("ScreenWhite").GetComponent<Image>().enabled);
		Assert.False(mine.enabled);
		Game.Keys("5");
		Assert.NotEqual(16f, Game.At("Main Camera").y);

		Game.Keys("90");
		Assert.NotNull(Game.Find("NoiseMine"));
		Game.Keys("10");
		Assert.Null(Game.Find("NoiseMine"));
		Assert.NotNull(Game.Find("DeathMessage"));

		// A player whose box holds the mine turns invisible there: the mine's ray meets nothing.
		Game.Start();
		Game.Play();
		// The stub's RaycastAll skips a box that holds the ray's origin, which is why this spot
		// leaves the mine unable to see the player.
		Player.PlayerPosition = new Vector3(-4, 0, 15.3f);
		Game.Keys("5", "C");
		Assert.Equal("_mineSpriteAlerted", Game.Find("NoiseMine").GetComponentsInChildren<SpriteRenderer>()[0].sprite.name);
	}

	[Fact]
	public void The_laser_passes_an_invisible_player_and_a_visible_one_sets_off_the_wall_mine_that_kills_Guard2()
	{
		Game.Start();
		Game.Play();
		Game.Keys("show");
		Assert.Contains("laser (-9, 0, 22) to (10.2, 0, 22)", Game.Text);
		Player.PlayerPosition = new Vector3(5, 0, 22);
		Game.Keys("5 C", "show");
		// The text before the last MineSprite line must end with the laser line in green: an
		// invisible player at x 5 does not cut the beam, which still reaches x 10.2.
		Assert.EndsWith("laser (-9, 0, 22) to (10.2, 0, 22) RGBA(0, 1, 0, 0.25)", Game.Text.Substring(0, Game.Text.LastIndexOf("\n  MineSprite (-9")).TrimEnd());

		Game.Keys("2", "show");
		// Two frames later, the player is no longer shown as invisible: the beam now stops at x
		// 4.7, short of the player at x 5, and turns red.
		Assert.Contains("laser (-9, 0, 22) to (4.7, 0, 22) RGBA(1, 0, 0, 0.25)", Game.Text);
		Game.Keys("30");
		Assert.Contains("Sound: Explosion", Game.Text);
		Assert.Equal(EnemyState.Dead, Game.Find("Guard2").GetComponent<EnemyController>().CurrentState);
		Assert.Equal(EnemyState.Patrol, Game.Find("Guard1").GetComponent<EnemyController>().CurrentState);
		Game.Keys("100");
		Assert.Null(Game.Find("WallMine"));
		Assert.Null(Game.Find("DeathMessage"));
	}
}
