/*
 * Checks the power-ups and the object pool in the scene Stage builds: each test builds a fresh
 * Stage (the pool test only clears the engine loop), places cars, coins or pickups on the straight
 * track ahead, sets the bike's speed, then steps the engine loop by fixed spans and asserts on
 * positions, active flags, colliders and notices between steps. Car and Pickup put tagged
 * colliders where the bike or a power-up will reach them, and the asserts are timed on either side
 * of each effect's start and end.
 */
using UnityEngine;
using Xunit;

public class PowerupTests
{
	// A traffic vehicle as the track holds it: the tagged collider sits two levels below the root.
	static GameObject Car(float z)
	{
		GameObject root = Stage.Go("Car", null, 0, 0, z);
		root.AddComponent<CVehicle>();
		GameObject hull = Stage.Go("Hull", Stage.Go("Body", root.transform).transform);
		hull.tag = Tags.c_aiCar;
		Stage.Box(hull, 2, false, false);
		return root;
	}

	[Fact]
	public void ShieldRidesAheadAndLetsAnObstacleThroughForHalfASecond()
	{
		Stage s = new Stage();
		GameObject shield = s.ucp.m_shield;
		shield.SetActive(true);
		GameObject car = Stage.Go("Obstacle", null, 0, 0, 30);
		car.tag = Tags.c_aiCar;
		// A solid hull with no Rigidbody; the trigger contact comes from the shield's own
		// kinematic body, since Unity needs one body for trigger events.
		Collider hull = Stage.Box(car, 2, false, false);
		s.Drive(72f);
		EngineLoop.Run(0.5f);
		Stage.Near(2.8f, shield.transform.position.z - s.bike.transform.position.z);
		EngineLoop.Run(0.6f);
		// After 1.1 s the shield has reached the car and switched its collider off; half a second
		// later it is back on.
		Assert.False(hull.enabled);
		EngineLoop.Run(0.5f);
		Assert.True(hull.enabled);
	}

	[Fact]
	public void SonicKnocksTrafficAsideThenItsSweepClearsTheLaneAhead()
	{
		Stage s = new Stage();
		// Built switched off so the flame wave, indicator and sweep references are set before
		// Sonic wakes.
		GameObject sonicGo = Stage.Off("Sonic");
		Stage.Box(sonicGo, 2, true, true);
		Sonic sonic = sonicGo.AddComponent<Sonic>();
		sonic.m_flameWave = Stage.Go("Flame", sonicGo.transform).transform;
		sonic.m_clearEffectIndicator = Stage.Go("Indicator", sonicGo.transform).transform;
		SonicVFX spin = sonic.m_flameWave.gameObject.AddComponent<SonicVFX>();
		spin.m_rotateSpeed = 90;
		GameObject clear = Stage.Off("SonicClear", sonicGo.transform);
		Stage.Box(clear, 2, true, true);
		clear.AddComponent<SonicClear>().m_clearWaypointCount = 20;
		sonic.m_clearObject = clear;
		sonicGo.SetActive(true);
		// The wave rides 4 ahead of the bike; the first car stands in it, and is knocked away from
		// the wall on the left toward the open right.
		Stage.Box(Stage.Go("Wall", null, -10, 3, 5), 1, false, false).size = new Vector3(1, 4, 200);
		GameObject first = Car(9);
		EngineLoop.Run(0.1f);
		// The wave puts the Rigidbody on the car's root, not on the tagged hull, and throws it
		// right, up and forward.
		Vector3 v = first.rigidbody.velocity;
		Assert.True(v.x > 0 && v.y > 5 && v.z > 40);
		EngineLoop.Run(1f);
		Assert.False(first.activeSelf);
		Assert.Null(first.GetComponent<Rigidbody>());
		// The flame spins at 90 a second for the 1.1 s run so far: 90 × 1.1 = 99 degrees.
		Stage.Near(99f, Quaternion.Angle(Quaternion.identity, spin.transform.localRotation), 1f);
		Assert.InRange(spin.transform.localScale.x, 1.95f, 2.05f);
		EngineLoop.Run(1.1f);
		Assert.True(sonic.m_clearEffectIndicator.gameObject.activeSelf);
		Assert.False(sonic.m_flameWave.gameObject.activeSelf);
		// With the indicator shown the next hit launches the sweep down the middle lane.
		GameObject launcher = Car(9);
		GameObject ahead = Car(50);
		EngineLoop.Run(0.1f);
		Assert.True(clear.activeSelf);
		Assert.False(sonicGo.activeSelf);
		Assert.Null(clear.transform.parent);
		EngineLoop.Run(2.5f);
		Assert.False(ahead.activeSelf);
		Assert.False(clear.activeSelf);
		Assert.Same(sonicGo.transform, clear.transform.parent);
		// Reused, the car that launched the sweep loses the body the wave gave it.
		launcher.GetComponent<CVehicle>().Reset();
		EngineLoop.Run(0.02f);
		Assert.Null(launcher.GetComponent<Rigidbody>());
	}

	[Fact]
	public void MagnetPullsCoinsToTheBikeUntilTheyAreReused()
	{
		Stage s = new Stage();
		// The magnet's kinematic body gives the coin's plain trigger its contact; the coin sits 3
		// to the side of the bike's line.
		s.bc.m_magnet.SetActive(true);
		GameObject coin = Stage.Go("Coin", null, 3, 0, 30);
		coin.tag = Tags.c_childCoin;
		Stage.Box(coin, 1, true, false);
		Movebytransfrom pull = coin.AddComponent<Movebytransfrom>();
		s.Drive(36f);
		EngineLoop.Run(1f);
		// After one second the coin is still out of the magnet's reach and has not moved at all.
		Assert.Equal(new Vector3(3, 0, 30), coin.transform.position);
		EngineLoop.Run(2f);
		Assert.Equal(15f, pull.m_speed, 3);
		Assert.True(Vector3.Distance(coin.transform.position, s.bike.transform.position) < 0.5f);
		// Switching it off and on, as reuse does, puts the coin back at its start, where it stays.
		coin.SetActive(false);
		coin.SetActive(true);
		EngineLoop.Run(0.5f);
		Assert.Equal(new Vector3(3, 0, 30), coin.transform.position);
	}

	// A pickup of the given type on the track ahead.
	static GameObject Pickup(CPowerUp.ePowerUpType type, float z)
	{
		GameObject pickup = Stage.Go("PowerUp", null, 0, 0, z);
		// A trigger with no body of its own: the bike's Rigidbody supplies the contact.
		Stage.Box(pickup, 1, true, false);
		pickup.AddComponent<CPowerUp>().m_powerUpType = type;
		return pickup;
	}

	[Fact]
	public void PickupsAndTheArmourButtonStartTheirPowerUpsWithANoticeUntilTheirTimeIsUp()
	{
		Stage s = new Stage();
		// Both the controller's and the UI processor's durations are 2 s, so every power-up
		// started here ends within the test.
		s.bc.m_powerUpDuration = s.ucp.m_powerUpDuration = 2f;
		TextMesh notice = ((InGameUIController)s.ucp.m_ingameScreenUIController).m_notification.m_objectiveText;
		GameObject fx = s.collect.gameObject;
		GameObject nitro = Pickup(CPowerUp.ePowerUpType.ePowerUp_Nitro, 15);
		Pickup(CPowerUp.ePowerUpType.ePowerUp_CoinMagnet, 25);
		s.Drive(72f);
		// By 0.6 s only the nitro at z 15 is taken; the magnet at 25 follows in the next half
		// second.
		EngineLoop.Run(0.6f);
		// The nitro pickup hides, the collect effect plays ahead of the bike, and its notice shows.
		Assert.False(nitro.activeSelf);
		Assert.Equal(NotificationDB.c_Notificaton_Nitro, notice.text);
		Assert.True(fx.activeSelf && fx.animation.isPlaying);
		Assert.Null(fx.transform.parent);
		Stage.Near(34f, fx.transform.position.z, 1f);
		Assert.True(s.bc.m_usingNitro);
		Assert.Equal(FollowerState.UsingNitro, s.cam.currentState);
		// The clip's last frame sends its event, as the engine does: the effect goes back.
		fx.SendMessage("OnAnimFinished");
		Assert.False(fx.activeSelf);
		Assert.Same(s.bike.transform, fx.transform.parent);
		EngineLoop.Run(0.5f);
		Assert.Equal(NotificationDB.c_Notificaton_Magnet, notice.text);
		Assert.True(s.bc.m_magnet.activeSelf);

		// Armour: the shield lets a car ahead through.
		s.ucp.actionForButton(s.ucp.m_ingameScreenUIController, new GameObject(ButtonsDB.cInGame_Armour));
		Assert.Equal(NotificationDB.c_Notificaton_Shield, notice.text);
		Assert.True(s.ucp.m_shield.activeSelf);
		Stage.Box(Stage.Go("Car", null, 0, 0, s.bike.transform.position.z + 10f), 1, false, false).tag = Tags.c_aiCar;
		EngineLoop.Run(1f);
		Assert.False(s.bike.GetComponent<TriggerCatcher>().IsPlayerCrashed());

		// Two seconds after each start, each ends.
		EngineLoop.Run(1.2f);
		Assert.False(s.bc.m_usingNitro);
		Assert.Equal(FollowerState.Normal, s.cam.currentState);
		Assert.False(s.bc.m_magnet.activeSelf);
		Assert.False(s.ucp.m_shield.activeSelf);
	}

	[Fact]
	public void PoolIsWarmedThenHandsOutRecycledInstancesFirstInFirstOut()
	{
		EngineLoop.Clear();
		GameObject prefab = GameObject.CreatePrefab("Crate");
		GameObject cfgGo = Stage.Off("PoolConfiguration");
		ObjectPoolConfiguration cfg = cfgGo.AddComponent<ObjectPoolConfiguration>();
		cfg.prefab = prefab;
		cfg.defaultSize = 2;
		// Activating the configuration warms the pool with two instances, found under the
		// manager's child "Crate Pool".
		cfgGo.SetActive(true);
		ObjectPool pool = ObjectPoolManager.Instance.transform.Find("Crate Pool").GetComponent<ObjectPool>();
		Assert.Equal(2, pool.Count);
		GameObject a = ObjectPoolManager.CreatePooled(prefab, new Vector3(1, 2, 3), Quaternion.identity);
		GameObject b = ObjectPoolManager.CreatePooled(prefab);
		Assert.Equal(0, pool.Count);
		Assert.True(a.activeSelf && b.activeSelf && a != b);
		Assert.Equal(new Vector3(1, 2, 3), a.transform.position);
		// With the pool empty, a third request makes a new instance.
		GameObject c = ObjectPoolManager.CreatePooled(prefab);
		Assert.True(c != a && c != b);
		ObjectPoolManager.DestroyPooled(c);
		ObjectPoolManager.DestroyPooled(a);
		Assert.False(c.activeSelf || a.activeSelf);
		// Returned c then a, they come back out in that same order.
		Assert.Same(c, ObjectPoolManager.CreatePooled(prefab));
		Assert.Same(a, ObjectPoolManager.CreatePooled(prefab));
		// A delayed return: b is still active at 0.4 s and back in the pool by 0.6 s, the only one
		// there.
		ObjectPoolManager.DestroyPooled(b, 0.5f);
		EngineLoop.Run(0.4f);
		Assert.True(b.activeSelf);
		EngineLoop.Run(0.2f);
		Assert.False(b.activeSelf);
		Assert.Equal(1, pool.Count);
		// Something the pool never made is destroyed outright.
		GameObject stray = new GameObject("Stray");
		ObjectPoolManager.DestroyPooled(stray);
		// Unity destroys at frame end, and its overloaded == reports a destroyed object as null.
		EngineLoop.Frame(0.02f);
		Assert.True(stray == null);
	}
}
