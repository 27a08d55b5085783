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
		Assert.NotNull(Game.Find("PanelCredits"));
		Assert.Null(Game.Find("PanelGame"));

		Game.Keys("2 Space RightArrow", "10 RightArrow");
		Assert.True(Game.Find("Fader").GetComponent<Image>().color.a > 0);
		Assert.NotNull(Game.Find("PanelCredits"));
		Game.Keys("50 RightArrow");
		Assert.Null(Game.Find("Fader"));
		Assert.Null(Game.Find("PanelCredits"));
		Assert.NotNull(Game.Find("PanelTitle"));
		Assert.Equal(new Vector3(0, 16, -9), Game.At("Main Camera"));

		Game.Keys("2 Space", "60 UpArrow", "2 Space", "60 LeftArrow");
		Assert.NotNull(Game.Find("PanelGame"));
		Assert.False(GameManager.Instance.Paused);
		Assert.Equal(Vector3.zero, PlayerController.Instance.PlayerPosition);
	}
}
