/*
 * Tests for small behaviours of the game scene: a spinning UI item, a scrolling texture, an
 * animation wrapper with an end callback, the camera relaxation effect, exhaust flames, a rocket
 * catcher, a wall sensor and a damped suspension value. Each test clears the engine loop, builds
 * the objects it needs and advances simulated time. Animation events are sent as messages by name
 * to show how each behaviour reacts to them.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class SmallBehavioursTests
{
	/// <summary>
	/// Adds an Animation holding one clip of the given length, stored under the clip's own name.
	/// </summary>
	static Animation WithClip(GameObject go, string clip, float length)
	{
		Animation anim = go.AddComponent<Animation>();
		anim.AddClip(new AnimationClip(clip, length), clip);
		return anim;
	}

	[Fact]
	public void AnimateUIItem_TurnsAboutFlaggedAxisAtItsSpeed()
	{
		EngineLoop.Clear();
		AnimateUIItem item = UIPartsTests.Make<AnimateUIItem>("coin", null, a => { a.m_animateSpeed = 90; a.m_animateInYAxis = true; });
		// At 90 degrees a second for one second about the y axis, forward turns from z to x while
		// up stays up.
		EngineLoop.Run(1);
		UIPartsTests.Near(Vector3.right, item.transform.forward);
		UIPartsTests.Near(Vector3.up, item.transform.up);
	}

	[Fact]
	public void UVAnimation_ScrollsAndWrapsTheTexture()
	{
		EngineLoop.Clear();
		GameObject road = new GameObject("road");
		road.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
		road.AddComponent<UVAnimation>().m_speed = 0.45f;
		EngineLoop.Run(1);
		// After one second at 0.45 a second, the offset is 0.45.
		Assert.Equal(0.45f, road.renderer.material.GetTextureOffset("_MainTex").x, 3);
		EngineLoop.Run(1.5f); // past 1 at frame 134, then 16 frames more
		// The offset wraps back below 1 instead of growing past it.
		Assert.Equal(0.12f, road.renderer.material.GetTextureOffset("_MainTex").x, 3);
	}

	[Fact]
	public void AnimationClassExtended_PlaysThenCallsBackAtTheClipsEndEvent()
	{
		EngineLoop.Clear();
		GameObject door = new GameObject("door");
		Animation anim = WithClip(door, "open", 1);
		AnimationClassExtended ext = door.AddComponent<AnimationClassExtended>();
		ext.enabled = false;
		ext.animationObject = anim;
		int calls = 0;
		// Playing enables the wrapper and starts the clip; the end callback waits for the clip's
		// end message.
		ext.play("open", () => calls++);
		Assert.True(ext.enabled);
		Assert.True(anim.IsPlaying("open"));
		// The end message disables the wrapper again and calls the callback once.
		door.SendMessage("onStoppingAnimationClip");
		Assert.False(ext.enabled);
		Assert.Equal(1, calls);
	}

	[Fact]
	public void RelaxationEffect_PausesTheFollowerForAForwardAndBackwardPass()
	{
		EngineLoop.Clear();
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		BikeFollower follower = cam.AddComponent<BikeFollower>();
		follower.enabled = false;
		GameObject rig = new GameObject("RelaxationRig");
		Animation anim = WithClip(rig, "RelaxationTime", 2);
		RelaxationEffect effect = rig.AddComponent<RelaxationEffect>();
		EngineLoop.Frame(0.02f);
		// The relaxing flag is private, so it is read through reflection.
		System.Func<bool> relaxing = () => ReflectionX.GetFieldValue<bool>(follower, "m_isRelaxing", BindingFlags.NonPublic | BindingFlags.Instance);

		effect.StartRelaxationEffect();
		// Starting the effect puts the main camera under the rig.
		Assert.Same(rig.transform, cam.transform.parent);
		rig.SendMessage("FirstFrameOfAnimation");
		Assert.True(relaxing());
		EngineLoop.Run(1.9f);
		rig.SendMessage("ReachedEndOfClip");
		// Reaching the end of the clip reverses its speed to -1, so the same clip plays back
		// toward its first frame.
		Assert.Equal(-1f, anim["RelaxationTime"].speed);
		effect.StartRelaxationEffect(); // ignored while relaxing
		Assert.Equal(-1f, anim["RelaxationTime"].speed);
		EngineLoop.Run(1.9f);
		// Reaching the first frame on the backward pass unparents the camera, clears the flag and
		// stops the animation.
		rig.SendMessage("FirstFrameOfAnimation");
		Assert.Null(cam.transform.parent);
		Assert.False(relaxing());
		Assert.False(anim.isPlaying);
	}

	[Fact]
	public void EngineFireSystem_PulsesBeginAndEndFlames()
	{
		EngineLoop.Clear();
		EngineFireSystem fire = UIPartsTests.Make<EngineFireSystem>("exhaust", null, f => {
			f.m_beginFlame = new GameObject("begin").AddComponent<ParticleEmitter>();
			f.m_endFlame = new GameObject("end").AddComponent<ParticleEmitter>();
			f.m_engineFlame = new GameObject("engine").AddComponent<ParticleEmitter>(); });
		EngineLoop.Frame(0.02f);
		Assert.False(fire.m_engineFlame.emit || fire.m_beginFlame.emit || fire.m_endFlame.emit);

		fire.StartCoroutine("StartFireSystem");
		// Starting the fire turns the engine flame on at once; the begin flame is off at 0.05 s,
		// on at 0.1 s and off again 0.02 s later.
		Assert.True(fire.m_engineFlame.emit);
		EngineLoop.Frame(0.05f);
		Assert.False(fire.m_beginFlame.emit);
		EngineLoop.Frame(0.05f);
		Assert.True(fire.m_beginFlame.emit);
		EngineLoop.Frame(0.02f);
		Assert.False(fire.m_beginFlame.emit);

		fire.StartCoroutine("CeaseFireSystem");
		// Ceasing turns the engine flame off and the end flame on, then the end flame goes off
		// within 0.1 s.
		Assert.False(fire.m_engineFlame.emit);
		Assert.True(fire.m_endFlame.emit);
		EngineLoop.Frame(0.1f);
		Assert.False(fire.m_endFlame.emit);
	}

	[Fact]
	public void RocketTriggerCatcher_HidesOnCollision()
	{
		EngineLoop.Clear();
		GameObject catcher = new GameObject("catcher");
		catcher.AddComponent<BoxCollider>();
		catcher.AddComponent<RocketTriggerCatcher>();
		GameObject rocket = new GameObject("rocket");
		rocket.transform.position = new Vector3(0, 0, 5);
		rocket.AddComponent<BoxCollider>();
		rocket.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, -10);
		// The two unit boxes first touch once the 5-unit gap has closed to 1, which at 10 a second
		// takes 0.4 s, so the catcher is still shown at 0.2 s.
		EngineLoop.Run(0.2f);
		Assert.True(catcher.activeSelf);
		EngineLoop.Run(0.3f);
		Assert.False(catcher.activeSelf);
	}

	[Fact]
	public void WallSensor_FlagsOnlyWallContact()
	{
		EngineLoop.Clear();
		GameObject bike = new GameObject("bike");
		bike.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
		bike.rigidbody.useGravity = false;
		BikeController bc = bike.AddComponent<BikeController>();
		// Only the flag is watched here; the bike with its scrape sound is BikeTests'.
		bc.enabled = false;
		GameObject sensor = new GameObject("sensor");
		sensor.transform.parent = bike.transform;
		sensor.AddComponent<BoxCollider>().isTrigger = true;
		sensor.AddComponent<WallSensor>().bc = bc;
		new GameObject("barrel").AddComponent<BoxCollider>().transform.position = new Vector3(0, 0, 2);
		GameObject wall = new GameObject("wall");
		wall.tag = "Wall";
		wall.AddComponent<BoxCollider>().transform.position = new Vector3(0, 0, 5);

		// At 10 a second the sensor passes the untagged barrel at z 2 within the first 0.25 s
		// without setting the flag.
		EngineLoop.Run(0.25f);
		Assert.False(bc.m_isBikeCollidingWithWall);
		EngineLoop.Run(0.25f);
		// By 0.5 s the sensor overlaps the wall tagged Wall at z 5, and the flag is set.
		Assert.True(bc.m_isBikeCollidingWithWall);
		EngineLoop.Run(0.3f);
		// By 0.8 s the sensor, near z 8, has left the wall, and the flag clears.
		Assert.False(bc.m_isBikeCollidingWithWall);
	}

	[Fact]
	public void FakeSuspension_FollowsHorizontalSpeedChangeDampedAndClamped()
	{
		EngineLoop.Clear();
		FakeSuspension s = new FakeSuspension(2, new Vector2(-1, 0.15f), 25);
		// Only horizontal speed counts: (6, 50, 8) and (8, 0, 6) both have a horizontal speed of
		// 10, and (30, 0, 40) has 50.
		s.UpdateWithVelocity(new Vector3(6, 50, 8), 1);
		Assert.Equal(0.2f, s.GetCurrentValue(), 4);
		s.UpdateWithVelocity(new Vector3(8, 0, 6), 1);
		Assert.Equal(0.1f, s.GetCurrentValue(), 4);
		s.UpdateWithVelocity(new Vector3(30, 0, 40), 1);
		Assert.Equal(0.3f, s.GetCurrentValue(), 4);
		// Reset sets the value back to zero.
		s.Reset();
		Assert.Equal(0f, s.GetCurrentValue());
	}
}
