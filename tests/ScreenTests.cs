/*
 * Checks the screen flow and shared systems: Space stepping through credits, title, description
 * and game behind a fader while the camera stays put, winning at the princess or by holding T,
 * music volume and one-shot cleanup, window resizing with M and N, and quitting with Escape
 * through Program.Run.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests
{
	[Fact]
	public void Space_steps_credits_title_description_game_behind_fades_while_the_world_waits()
	{
		Game.Start();
		Game.Keys("5");
		Vector3 camera = Game.At("Main Camera");
		Assert.NotNull(Game.Find("PanelCredits"));
		Assert.Null(Game.Find("PanelGame"));

		Game.Keys("2 Space RightArrow", "10 RightArrow");
		// Mid-fade the fader is partly opaque and credits still show; after the fade both the
		// fader and the credits panel are gone.
		Assert.True(Game.Find("Fader").GetComponent<Image>().color.a > 0);
		Assert.NotNull(Game.Find("PanelCredits"));
		Game.Keys("50 RightArrow");
		Assert.Null(Game.Find("Fader"));
		Assert.Null(Game.Find("PanelCredits"));
		Assert.NotNull(Game.Find("PanelTitle"));
		Assert.Equal(camera, Game.At("Main Camera"));

		Game.Keys("2 Space", "60 UpArrow", "2 Space", "60 LeftArrow");
		Assert.NotNull(Game.Find("PanelGame"));
		Assert.False(GameManager.Instance.Paused);
		Assert.Equal(Vector3.zero, PlayerController.Instance.PlayerPosition);
	}

	[Fact]
	public void Space_beside_the_princess_wins_and_Space_on_the_win_screen_plays_again()
	{
		Game.Start();
		Game.Play();
		PlayerController.Instance.GODMODE = true;
		PlayerController.Instance.PlayerPosition = new Vector3(0, 0, 35);
		Game.Keys("1");
		Assert.Null(Game.Find("Princess").GetComponentsInChildren<TextMesh>().FirstOrDefault());
		Game.WalkTo(0, 37);
		Assert.NotNull(Game.Find("Prompt"));

		Game.Keys("2 Space", "50");
		// The win heart grows past ten times its size within 50 steps; 200 steps later the win
		// panel has replaced the game panel.
		Assert.True(Game.Find("WinHeart").transform.localScale.x > 10);
		Game.Keys("200");
		Assert.NotNull(Game.Find("PanelWin"));
		Assert.Null(Game.Find("PanelGame"));

		Game.Keys("2 Space", "5");
		Assert.NotNull(Game.Find("PanelCredits"));
		Assert.Equal(GameManager.GameState.GS_CREDITS, GameManager.Instance._currentGameState);
	}

	[Fact]
	public void Holding_T_in_play_wins()
	{
		Game.Start();
		Game.ToGame();
		Game.Keys("T", "250");
		Assert.NotNull(Game.Find("PanelWin"));
	}

	[Fact]
	public void Music_loops_full_on_screens_and_half_in_play_and_one_shots_remove_themselves()
	{
		Game.Start();
		Game.Keys("1");
		AudioSource music = Game.Find("Audio").GetComponent<AudioSource>();
		Assert.Equal("Music", music.clip.name);
		Assert.True(music.loop);
		Assert.Equal(1f, music.volume);
		Assert.Contains("Sound: Door", Game.Text);
		// The music plus two one-shot sources; 50 steps later only the music source remains.
		Assert.Equal(3, Game.Find("Audio").GetComponentsInChildren<AudioSource>().Length);

		Game.Keys("50");
		Assert.Single(Game.Find("Audio").GetComponentsInChildren<AudioSource>());
		Game.ToGame();
		Assert.Equal(0.5f, music.volume);
	}

	[Fact]
	public void The_window_starts_square_and_M_N_resize_it_within_bounds_and_Escape_quits()
	{
		Game.Start();
		TextMesh label = Game.Find("ResolutionLabel").GetComponent<TextMesh>();
		Assert.Contains("Window: 1000x1000", Game.Text);
		Assert.Contains("Log: [2] 1920 x 1080 @ 60Hz", Game.Text);
		Game.Keys("5", "M", "", "N", "");
		// Each M or N changes both sides by 100: M takes 1000 to 1100 and N brings it back to
		// 1000.
		Assert.Contains("Window: 1100x1100\nWindow: 1000x1000", Game.Text.Replace("\r", ""));
		for (int i = 0; i < 6; i++)
			Game.Keys("N", "");
		// Six N presses from 1000 give 900, 800, 700, 600, 600, 600, so the window never shrinks
		// below 600.
		Assert.EndsWith("Window: 600x600\nWindow: 600x600\n", Game.Text.Replace("\r", ""));
		for (int i = 0; i < 16; i++)
			Game.Keys("M", "");
		// Sixteen M presses from 600 reach 2000 on the fourteenth and stay there for the last two.
		Assert.EndsWith("Window: 2000x2000\nWindow: 2000x2000\n", Game.Text.Replace("\r", ""));
		Assert.Contains("Current:1920 x 1080 @ 60Hz\nAll:\n1280 x 720 @ 60Hz", label.text);

		Program.Run(new StringReader("Escape\n10\nshow\n"));
		// Escape ends the run before the later script lines step any frame.
		Assert.DoesNotContain("== frame", Game.Text);
		Assert.Contains("Quit", Game.Text);
	}
}
