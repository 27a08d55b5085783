/*
 * Checks movement, the camera, microphone screams, hiding and death by starting the game, feeding
 * scripted steps and reading PlayerController.Instance. The scream test passes a looping WAV built
 * by Wav to Game.Start, so loudness follows a fixed schedule. DeathTests walks the player into
 * turret fire and checks the death message, the checkpoint respawn and GODMODE.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PlayerTests
{
	static PlayerController Player { get { return PlayerController.Instance; } }

	[Fact]
	public void Arrows_move_at_five_units_a_second_and_the_camera_first_shows_the_points_then_follows()
	{
		Game.Start();
		Game.ToGame();
		Game.Keys("80 RightArrow");
		Assert.Equal(Vector3.zero, Player.PlayerPosition);
		// For the first 80 steps the arrow key is ignored while the camera shows the points, then
		// it sweeps toward (0,16,29).
		Assert.True(Vector3.Distance(Game.At("Main Camera"), new Vector3(-4, 16, -5)) < 0.2f);
		Game.Keys("100 RightArrow");
		Assert.True(Vector3.Distance(Game.At("Main Camera"), new Vector3(0, 16, 29)) < 1);

		Game.Keys("30", "50 RightArrow");
		Assert.Equal(new Vector3(5, 0, 0), Player.PlayerPosition);
		// Standing still keeps the sprite facing the way it last moved.
		Game.Keys("1");
		Assert.Equal(1, Player.PlayerAnimator.transform.localScale.x);
		Game.Keys("50 UpArrow A");
		// Up with A for 50 steps covers 5 units diagonally: 5 × cos 45° ≈ 3.54 per axis, so x goes
		// from 5 to 1.46.
		Assert.True(Vector3.Distance(new Vector3(5 - 3.54f, 0, 3.54f), Player.PlayerPosition) < 0.01f);
		Game.Keys("150");
		Assert.True(Vector3.Distance(Game.At("Main Camera"), Player.PlayerPosition + new Vector3(0, 16, -9)) < 1.1f);

		// After a restart the points are not shown again.
		Player.KillPlayer();
		Game.Keys("60", "2 Space", "50 D");
		// Reaching (5,0,0) after 50 steps of D shows movement starts without any camera intro.
		Assert.Equal(new Vector3(5, 0, 0), Player.PlayerPosition);
	}

	/// <summary>A looping mono 16-bit WAV: one second at each of the amplitudes.</summary>
	static string Wav(params float[] amplitudes)
	{
		// The name comes from the amplitudes, so the same list reuses and overwrites one file.
		string path = Path.Combine(Path.GetTempPath(), "mic" + string.Join("_", amplitudes) + ".wav");
		using (BinaryWriter w = new BinaryWriter(File.Create(path)))
		{
			// Each amplitude gets 44100 two-byte samples; the RIFF size adds 36 for the rest of
			// the header after it.
			int bytes = amplitudes.Length * 44100 * 2;
			w.Write("RIFF".ToCharArray()); w.Write(36 + bytes); w.Write("WAVEfmt ".ToCharArray());
			w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(44100); w.Write(88200); w.Write((short)2); w.Write((short)16);
			w.Write("data".ToCharArray()); w.Write(bytes);
			foreach (float a in amplitudes)
				for (int i = 0; i < 44100; i++)
					w.Write((short)(a * 32767 * (i % 100 < 50 ? 1 : -1)));
		}
		return path;
	}

	[Fact]
	public void A_scream_above_0_3_makes_the_player_invisible_and_audible_until_it_falls_below_0_2()
	{
		// Loud, then between the thresholds, then silent: the frames' time decides which plays.
		Game.Start(Wav(0.5f, 0.25f, 0f));
		Game.Play();
		// Lands 25 steps into the next 150-step cycle, the loud part of the loop; from frame 40 it
		// waits 135 steps to frame 175.
		Game.Keys((150 - Time.frameCount % 150 + 25).ToString());
		Assert.False(Player.IsVisible);
		Assert.True(Player.IsAudible);
		Assert.Equal(0.3f, Player.PlayerSprite.color.a);
		Assert.True(Game.Find("ScreamParticles").GetComponent<ParticleSystem>().enableEmission);
		Assert.StartsWith("Last3Average: 0.49", Game.Find("MicVolumeLabelAverage3").GetComponent<TextMesh>().text);
		Assert.StartsWith("mic volume: ", Game.Find("MicVolumeLabel").GetComponent<TextMesh>().text);

		// Fifty steps later the loop is at 0.25, above 0.2 so still hidden; fifty more reach
		// silence and the player shows.
		Game.Keys("50");
		Assert.False(Player.IsVisible);
		Game.Keys("50");
		Assert.True(Player.IsVisible);
		Assert.False(Game.Find("ScreamParticles").GetComponent<ParticleSystem>().enableEmission);
		Game.Keys("C");
		Assert.False(Player.IsVisible);
	}

	[Fact]
	public void Space_at_the_plant_hides_the_player_on_it_until_it_walks_out()
	{
		Game.Start();
		Game.Play();
		Game.WalkTo(3, 4);
		Assert.Equal("Plant", Game.Find("Prompt").transform.parent.gameObject.name);
		Game.Keys("2 Space C");
		Assert.True(Player.IsHidden);
		Assert.False(Player.IsVisible);
		Assert.False(Player.IsAudible);
		Game.Keys("50");
		Assert.True(Vector3.Distance(Player.PlayerPosition, new Vector3(4, 0, 4)) < 0.1f);

		Game.Keys("60 LeftArrow");
		Assert.False(Player.IsHidden);
		Assert.True(Player.IsVisible);
	}
}

public class DeathTests
{
	static PlayerController Player { get { return PlayerController.Instance; } }

	[Fact]
	public void A_turret_bullet_kills_and_Space_restarts_at_the_last_checkpoint_touched()
	{
		Game.Start();
		Game.Play();
		Game.WalkTo(0, 16);
		Game.Keys("80");
		Assert.Contains("Sound: Hit", Game.Text);
		Assert.Null(Game.Find("DeathMessage"));
		Game.Keys("50");
		Assert.NotNull(Game.Find("DeathMessage"));

		Game.Keys("2 Space", "2");
		// Respawn is at (0,0,12), the checkpoint passed on the way to (0,16).
		Assert.Equal(new Vector3(0, 0, 12), Player.PlayerPosition);
		Assert.Null(Game.Find("DeathMessage"));
		Assert.False(GameManager.Instance.Paused);
	}

	[Fact]
	public void GODMODE_ignores_hits_and_a_bullet_that_meets_a_wall_is_gone()
	{
		Game.Start();
		Game.Play();
		Player.GODMODE = true;
		Game.WalkTo(0, 16);
		Game.Keys("60");
		Assert.Contains("Sound: ShotTurret", Game.Text);
		Assert.DoesNotContain("Sound: Hit", Game.Text);
		Assert.NotNull(Game.Find("Bullet(Clone)"));

		Game.WalkTo(0, 22, "C");
		Game.Keys("250 C");
		Assert.Null(Game.Find("Bullet(Clone)"));
		Assert.Null(Game.Find("DeathMessage"));
	}
}
