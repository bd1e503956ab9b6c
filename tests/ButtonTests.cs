/*
 * Presses HUD buttons by pixel and checks which platforms they answer on, and that the HUD
 * controller ignores a pixel it has not registered.
 */
using UnityEngine;
using Xunit;

public class ButtonTests : Play {
	[Fact]
	public void buttonsTakeTouchesOnPhonesAndTheWindowsEditorAndTheMouseElsewhere() {
		load("Match01");
		press("Shocker");
		Assert.Equal(GameController.GunType.shocker, player.currentGunType);
		// On WindowsEditor the click leaves the gun at shocker; on Android it switches to seeker.
		run("platform WindowsEditor");
		press("Missile");
		Assert.Equal(GameController.GunType.shocker, player.currentGunType);
		run("platform Android");
		press("Seeker");
		Assert.Equal(GameController.GunType.seeker, player.currentGunType);
	}

	[Fact]
	public void aColliderOnTheLayerThatIsNoRegisteredButtonCallsNothing() {
		load("Match01");
		press("Pause");
		Vector2 resume = Scenes.buttonPixels[get<Button>("Resume")];
		Assert.False(get<ButtonsController>("HUD").processTouch(resume));
		Assert.True(game.menuPause.activeSelf);
	}
}
