/*
 * Plays the example level through Game and checks how guards react to sight, to sound and to the
 * fire alarm. Each test starts a fresh run and reaches play with Game.Play. It then places the
 * player by setting PlayerPosition directly, advances with key lines such as "10", and checks
 * guard states, marker objects, printed sound lines and positions. GODMODE is set only in the two
 * tests that expect shots.
 */
using System.Linq;
using Assets.Scripts.Utilities;
using UnityEngine;
using Xunit;

public class GuardTests
{
	static PlayerController Player { get { return PlayerController.Instance; } }

	[Fact]
	public void A_guard_that_sees_the_player_stops_marks_it_and_shoots_then_searches_and_walks_its_path_again()
	{
		// The first waypoint's height does not count: the guard walks its path on its own height.
		Game.Start(null, () => Game.Find("Guard1Path").GetComponentsInChildren<Transform>()[1].localPosition = new Vector3(0, 1, 0));
		Game.Play();
		Player.GODMODE = true;
		EnemyController guard = Game.Find("Guard1").GetComponent<EnemyController>();
		NavMeshAgent agent = guard.GetComponent<NavMeshAgent>();
		Vector3 from = guard.transform.position;
		Game.Keys("10");
		// 0.7 equals the stub agent's default speed of 3.5 over 0.2 seconds, with the guard
		// walking straight at its waypoint.
		Assert.Equal(0.7f, Vector3.Distance(from, guard.transform.position), 2);
		// The stub agent heads straight at its destination in all three axes, so y staying 0
		// checks that the waypoint raised to height 1 in Start was flattened.
		Assert.Equal(0, guard.transform.position.y);
		// Guard2 stands, so it keeps its facing.
		Assert.Equal(1, Game.Find("Guard2Sprite").transform.localScale.x);

		// Two units ahead along the guard's walking direction, where the guard is expected to see
		// the player.
		Player.PlayerPosition = guard.transform.position + agent.velocity.normalized * 2;
		Game.Keys("1");
		Assert.Equal(EnemyState.SeesPlayer, guard.CurrentState);
		Assert.Equal("Guard1", Game.Find("ExclamationMark").transform.parent.gameObject.name);
		Assert.Contains("Sound: EnemySighted", Game.Text);
		Game.Keys("50");
		Assert.Null(Game.Find("ExclamationMark"));
		Assert.True(Game.Count("Sound: Shot") >= 2);
		// The stub agent reports zero velocity when it is stopped, disabled or has no destination,
		// so this checks that the guard has halted.
		Assert.True(agent.velocity == Vector3.zero);
		Bullet bullet = Game.Find("Bullet(Clone)").GetComponent<Bullet>();
		Assert.True(Vector3.Angle(bullet._velocity, Player.PlayerPosition - guard.transform.position) < 45);

		// Far from the guard: after 140 frames it has lost track, and 12 more end its search.
		Player.PlayerPosition = new Vector3(0, 0, 20);
		Game.Keys("140");
		Assert.Equal(EnemyState.HasJustLostTrackOfPlayer, guard.CurrentState);
		Game.Keys("12");
		Assert.Equal(EnemyState.Patrol, guard.CurrentState);
	}

	[Fact]
	public void A_guard_that_hears_a_screaming_invisible_player_comes_closer_and_shoots_wide()
	{
		Game.Start();
		Game.Play();
		Player.GODMODE = true;
		EnemyController guard = Game.Find("Guard1").GetComponent<EnemyController>();
		// Six units from the guard along negative z, where the guard is expected to hear the
		// player but not see it.
		Player.PlayerPosition = guard.transform.position + new Vector3(0, 0, -6);
		Game.Keys("C");
		Assert.Equal(EnemyState.HearsPlayer, guard.CurrentState);
		Assert.NotNull(Game.Find("QuestionMark"));
		Assert.Contains("Sound: EnemyAlarmed", Game.Text);
		Game.Keys("20 C");
		// Being under 5 units away after 20 more frames shows that the guard has walked toward the
		// sound.
		Assert.True(Vector3.Distance(guard.transform.position, Player.PlayerPosition) < 5);
		Game.Keys("100 C");
		Assert.Null(Game.Find("QuestionMark"));
		Assert.True(Game.Count("Sound: Shot") >= 2);
	}

	[Fact]
	public void The_fire_alarm_rings_for_3_seconds_and_draws_both_guards_who_hold_their_fire()
	{
		Game.Start();
		Game.Play();
		Player.PlayerPosition = new Vector3(-4, 0, 25);
		Game.Keys("2");
		Assert.Equal("FireAlarm", Game.Find("Prompt").transform.parent.gameObject.name);
		Game.Keys("Space");
		Player.PlayerPosition = Vector3.zero;
		// Taken after the player moves to the origin; the count must not grow while the guards
		// gather at the alarm.
		int shots = Game.Count("Sound: Shot");
		SpriteRenderer alarm = Game.Find("AlarmSprite").GetComponent<SpriteRenderer>();
		Game.Keys("1");
		Assert.True(FireAlarm.IsRinging);
		Assert.Equal("Ringing1", alarm.sprite.name);
		Assert.True(Game.Find("SoundParticles").GetComponent<ParticleSystem>().enableEmission);
		Assert.Contains(Game.Find("Audio").GetComponentsInChildren<AudioSource>(), a => a.clip.name == "FireAlarm" && a.loop);
		Game.Keys("13");
		Assert.Equal("Ringing2", alarm.sprite.name);

		Game.Keys("135");
		foreach (string name in new[] { "Guard1", "Guard2" })
			Assert.True(Vector3.Distance(Game.At(name), Game.At("FireAlarm")) < 0.51f);
		Assert.Equal(shots, Game.Count("Sound: Shot"));

		Game.Keys("15");
		Assert.False(FireAlarm.IsRinging);
		Assert.Equal("Idle", alarm.sprite.name);
		Assert.False(Game.Find("SoundParticles").GetComponent<ParticleSystem>().enableEmission);
		Assert.DoesNotContain(Game.Find("Audio").GetComponentsInChildren<AudioSource>(), a => a.clip.name == "FireAlarm");
		// They search where they heard it.
		Game.Keys("40");
		Assert.True(Vector3.Distance(Game.At("Guard1"), Game.At("FireAlarm")) < 1);
	}
}
