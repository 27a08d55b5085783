/*
 * Plays the game through scripted steps and checks its animations and timers: the title's sine
 * bob, the description image's bounded drift, the player sprite's tilt, the head mesh's cone
 * angle, and delayed actions that fire once, shortest delay first, even across a level restart.
 */
using Assets.Scripts.Utilities;
using UnityEngine;
using Xunit;

public class MotionTests
{
	[Fact]
	public void The_title_bobs_the_description_drifts_the_player_sprite_tilts_and_the_cone_is_30_degrees()
	{
		Game.Start();
		Game.Keys("2", "2 Space", "60");
		Transform title = Game.Find("Title").transform;
		// Expected height is 300 plus ten times the sine of real time, compared to three decimals.
		Assert.Equal(300 + Mathf.Sin(Time.realtimeSinceStartup) * 10, title.position.y, 3);
		float y = title.position.y;
		Game.Keys("20");
		Assert.Equal(300 + Mathf.Sin(Time.realtimeSinceStartup) * 10, title.position.y, 3);
		Assert.NotEqual(y, title.position.y);

		Game.Keys("2 Space", "40");
		Transform image = Game.Find("DescriptionImage").transform;
		Vector3 at = image.localPosition;
		Game.Keys("10");
		Assert.NotEqual(at, image.localPosition);
		Assert.InRange(image.localPosition.x, -100, 100);
		Assert.InRange(image.localPosition.y, 0, 100);

		Game.Keys("20", "2 Space", "60", "5 RightArrow");
		Assert.Equal(new Vector3(60, 0, 0), Game.Find("PlayerSprite").transform.eulerAngles);

		Vector3[] cone = Game.Find("Head").GetComponent<MeshFilter>().mesh.vertices;
		// Vertices 1 and 5 each lie 15 degrees off straight up and 30 degrees apart, so the cone
		// spans 30 degrees.
		Assert.Equal(15, Vector3.Angle(new Vector3(0, 1, 0), cone[1]), 3);
		Assert.Equal(15, Vector3.Angle(new Vector3(0, 1, 0), cone[5]), 3);
		Assert.Equal(30, Vector3.Angle(cone[1], cone[5]), 3);
	}

	[Fact]
	public void Queued_actions_run_once_in_time_order_and_outlive_a_level_reload()
	{
		Game.Start();
		string ran = "";
		DelayedInvokeMarshal marshal = DelayedInvokeMarshal.Instance;
		marshal.Enqueue(() => ran += "b", 0.1f);
		marshal.Enqueue(() => ran += "a", 0.05f);
		Game.Keys("2");
		Assert.Equal("", ran);
		// The 0.05 action fires by the third step and the 0.1 action only after the restart;
		// further steps never run either again.
		Game.Keys("1");
		Assert.Equal("a", ran);

		GameManager.Instance.RestartLevel();
		Game.Keys("3");
		Assert.Equal("ab", ran);
		Game.Keys("50");
		Assert.Equal("ab", ran);
		Assert.Same(marshal, DelayedInvokeMarshal.Instance);
	}
}
