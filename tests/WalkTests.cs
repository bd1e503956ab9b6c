/*
 * Moves the player by floor taps and by joystick drags given as pixel commands, and checks
 * movement, animation, and the knob's layout and clamp.
 */
using UnityEngine;
using Xunit;

public class WalkTests : Play {
	[Fact]
	public void aTapOnTheFloorWalksTheMechThereAndIdlesOnArrival() {
		load("Match01");
		Vector3 goal = new Vector3(3, 0, 3);
		tap(goal);
		// The tolerances allow for the whole-pixel truncation in tap.
		Assert.True(Vector3.Distance(goal, GameObject.Find("PlayerTargetPoint").transform.position) < 0.2f);
		Assert.Equal(GameController.MechStatus.walk, player.mechStatus);
		Assert.Equal(GameController.MECH_AT_RUN, player.characterAnimation.playing);
		run("wait 2");
		// By 2 s the mech has arrived and switched to the idle clip.
		Assert.Equal(GameController.MechStatus.idle, player.mechStatus);
		Assert.Equal(GameController.MECH_AT_IDLE, player.characterAnimation.playing);
		Assert.True(Vector3.Distance(goal, player.transform.position) < 0.3f);
	}

	[Fact]
	public void floorTapsAreIgnoredWhileShocked() {
		load("Match01");
		player.onHitMech(GameController.GunType.shocker);
		tap(new Vector3(3, 0, 3));
		// While shocked, the target point stays at the origin.
		Assert.Equal(Vector3.zero, GameObject.Find("PlayerTargetPoint").transform.position);
	}

	[Fact]
	public void theJoystickIsLaidOutForTheScreenAndItsDragMovesTheMech() {
		load("Match01");
		JoystickController joystick = get<JoystickController>("Joystick");
		// The pad spans pixels 20 to 140 and the knob 50 to 110, both centred on pixel 80, where
		// the drag starts.
		Assert.Equal(new Rect(20, 20, 120, 120), joystick.joypadArea.pixelInset);
		Assert.Equal(new Rect(50, 50, 60, 60), joystick.joypadDirectional.pixelInset);
		run("down 80 80", "move 80 110");
		// A 30-pixel drag upward shows as 0.03 in the knob's local y.
		Assert.Equal(new Vector3(0, 0.03f, 0), joystick.joypadDirectional.transform.localPosition);
		run("wait 0.5");
		Assert.True(player.transform.position.x > 0.5f);
		run("up", "wait 0.1");
		// Releasing returns the knob to the centre.
		Assert.Equal(Vector3.zero, joystick.joypadDirectional.transform.localPosition);
	}

	[Fact]
	public void theKnobStopsAtItsClamp() {
		load("Match01");
		run("down 80 80", "move 400 400");
		// A drag of 320 pixels on each axis stops the knob at 0.045 by 0.06.
		Assert.Equal(new Vector3(0.045f, 0.06f, 0), get<JoystickController>("Joystick").joypadDirectional.transform.localPosition);
	}
}
