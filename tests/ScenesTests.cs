/*
 * Drives the showroom through its scene swatches, its interior and exterior view buttons and its
 * level loads, then checks the screen overlay, reflection probes, orbit camera and click lock at
 * set times. xUnit builds a new instance for each test, so the constructor's Fresh then Scene
 * calls set up every test separately. Host.Run and Host.Step move time forward, so each assertion
 * depends on how long has run since the last action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Shared;
using Object = UnityEngine.Object;
using static ShowroomTests;

// J7, J8, J25: scene swatches, the interior/exterior camera and what outlives a level load, in the example's showroom.
public class ScenesTests
{
	public ScenesTests()
	{
		Fresh();
		Scene();
	}

	/// <summary>
	/// A missing object makes Find return null, so this throws NullReferenceException instead of
	/// returning null; call Find directly to test absence.
	/// </summary>
	static T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }

	[Fact]
	public void A_scene_swatch_covers_the_screen_loads_its_level_resets_the_view_buttons_and_renders_the_probes()
	{
		Click("InteriorButton", 9f);
		Click("ScenesTab");
		Click("Scene_Outdoor");
		// Right after the swatch click the overlay is fully opaque while the old level's floor
		// still exists.
		Assert.Equal(1f, Mat("ScreenOverlay").color.a, 2);
		Assert.NotNull(Find("Studio_Floor"));
		Host.Run(0.6f);
		Assert.Equal("Outdoor", Application.loadedLevelName);
		Assert.Null(Find("Studio_Floor"));
		Assert.NotNull(Find("Outdoor_Floor"));
		Assert.Equal(1, Get<ReflectionProbe>("Outdoor_Probe").renderCount);
		// The manager renders once for the first level, as the view-button test sees after one
		// second, and once more for the new level, which gives 2.
		Assert.Equal(2, Get<ReflectionProbe>("ReflectionProbeManager").renderCount);
		Assert.False(Get<InteriorExteriorButton>("InteriorButton").isActive);
		Assert.True(Get<InteriorExteriorButton>("ExteriorButton").isActive);
		// The green channel tells the buttons apart: 0 for the inactive one and about 0.9176 for
		// the active one.
		Assert.Equal(0f, Mat("InteriorButton").color.g, 3);
		Assert.Equal(0.9176f, Mat("ExteriorButton").color.g, 3);
		Host.Run(0.6f);
		Assert.Equal(0f, Mat("ScreenOverlay").color.a, 2);
		// Once the overlay has faded, the chosen swatch sits at scale 0.14 and the other at 0.2.
		Assert.Equal(0.14f, Find("Scene_Outdoor").transform.localScale.x, 3);
		Assert.Equal(0.2f, Find("Scene_Studio").transform.localScale.x, 3);
		// The level brings its own car camera: the view is outside again, as the buttons say.
		Assert.Equal(8f, Vector3.Distance(Find("ExteriorTarget").transform.position, InputHandler4.GetCamera(1).transform.position), 2);

		// The kept menu and car go on working in the new level.
		Click("PaintTab");
		Click("Paint_Red", 0.5f);
		Assert.Equal("Red", Mat("Body").name);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void The_view_buttons_take_the_orbit_camera_to_the_driver_seat_and_back_out()
	{
		TBDragOrbit orbit = Get<TBDragOrbit>("CarCamera");
		Assert.Same(Find("ExteriorTarget").transform, orbit.target);
		Assert.Same(orbit.GetComponent<Camera>(), CameraManager.Instance.mainCamera);
		Host.Run(1f);
		Assert.Equal(1, Get<ReflectionProbe>("ReflectionProbeManager").renderCount);

		Click("InteriorButton", 9f);
		// Euler(5, 90, 0) turns the 0.3 step back into roughly (-0.299, 0.026, 0), so the camera
		// sits 0.3 from the driver target, pitched 5 degrees and yawed 90.
		AssertNear(Find("DriverTarget").transform.position + Quaternion.Euler(5f, 90f, 0f) * new Vector3(0f, 0f, -0.3f), orbit.transform.position, 0.01f);
		Assert.True(Get<InteriorExteriorButton>("InteriorButton").isActive);
		Assert.False(Get<InteriorExteriorButton>("ExteriorButton").isActive);

		Click("ExteriorButton", 7f);
		Assert.Same(Find("ExteriorTarget").transform, orbit.target);
		// Back outside, the orbit is 4 away at pitch 15 and yaw -30, which puts the camera about
		// 1.04 above the target.
		AssertNear(Find("ExteriorTarget").transform.position + Quaternion.Euler(15f, -30f, 0f) * new Vector3(0f, 0f, -4f), orbit.transform.position, 0.01f);
		Assert.False(Get<Animation>("LeftDoor").isPlaying);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void Clicks_are_locked_while_the_door_and_camera_clips_play_and_given_back_after()
	{
		TBDragOrbit orbit = Get<TBDragOrbit>("CarCamera");
		List<string> released = new List<string>();
		InputHandler4.singleReleaseEvent += (obj, hit) => released.Add(obj.name);
		Click("InteriorButton", 1.5f);
		Assert.True(Get<Animation>("LeftDoor").IsPlaying("Left Door Open"));
		// Both clicks land while input is locked, and the later checks show that neither changed
		// the menu state or raised a release.
		Click("ExteriorButton", 0f);
		Click("PaintTab");
		Assert.False(orbit.enabled);
		Assert.True(Get<Animation>("CarCamera").IsPlaying("Camera Enter Car"));
		Host.Run(3f);
		Assert.True(Get<Animation>("LeftDoor").IsPlaying("Left Door Close"));
		// The menu is still empty after three seconds because the locked PaintTab click was
		// dropped, not queued.
		Assert.Equal("Empty_MenuState", State());
		Assert.False(InputHandler4.canClick);
		Host.Run(3f);
		Assert.True(InputHandler4.canClick);
		Assert.True(orbit.enabled);
		Assert.Same(Find("DriverTarget").transform, orbit.target);
		Click("PaintTab");
		Assert.Equal("Paint_MenuState", State());
		// The button's release and the clicks made during the lock raise nothing later.
		Assert.Equal(new[] { "PaintTab" }, released);

		// The exit lock is still on after this click's run and off 0.3 seconds later, which
		// brackets when it ends.
		Click("ExteriorButton", 5f);
		Assert.False(InputHandler4.canClick);
		Host.Run(0.3f);
		Assert.True(InputHandler4.canClick);
	}

	[Fact]
	public void ResetInterior_locks_the_zoom_at_the_driver_and_ResetExterior_keeps_the_orbit_within_3_to_8_and_above_10_degrees()
	{
		TBDragOrbit orbit = Get<TBDragOrbit>("CarCamera");
		CameraManager.Instance.ResetInterior();
		orbit.idealDistance = 5f;
		orbit.idealYaw = 45f;
		orbit.idealPitch = -30f;
		Host.Run(2f);
		// Inside, the distance stays at 0.3 whatever idealDistance says, yaw follows freely to 45,
		// and pitch -30 is clamped up to -10.
		Assert.Equal(0.3f, orbit.distance, 3);
		Assert.Equal(45f, orbit.yaw, 2);
		Assert.Equal(-10f, orbit.pitch, 2);

		CameraManager.Instance.ResetExterior();
		Assert.Same(Find("ExteriorTarget").transform, orbit.target);
		// ResetExterior sets distance 5 at once; after that, idealDistance 20 clamps to 8, 1
		// clamps to 3, and pitch 0 is raised to 10.
		Assert.Equal(5f, orbit.distance);
		orbit.idealDistance = 20f;
		orbit.idealPitch = 0f;
		Host.Run(2f);
		Assert.Equal(8f, orbit.distance, 2);
		Assert.Equal(10f, orbit.pitch, 2);
		orbit.idealDistance = 1f;
		Host.Run(2f);
		Assert.Equal(3f, orbit.distance, 2);
	}

	[Fact]
	public void PersistentObject_and_DontDestroyOnLoad_keep_their_objects_across_a_level_load()
	{
		GameObject persistent = new GameObject("Persistent");
		persistent.AddComponent<PersistentObject>();
		GameObject kept = new GameObject("Kept");
		kept.AddComponent<DontDestroyOnLoad>();
		Application.LoadLevel("Outdoor");
		Host.Step();
		Assert.True(persistent && kept && Find("Car") && Find("PaintPanel") && Find("ScreenOverlay"));
		// Only the object that carries PersistentObject is listed; the one kept by
		// DontDestroyOnLoad is not.
		Assert.Equal(new[] { persistent }, persistent.GetComponent<PersistentObject>().FindPersistentObjects());
	}

	[Fact]
	public void A_level_load_at_the_next_frame_destroys_all_that_is_not_kept_and_keeps_no_copies()
	{
		GameObject floor = Find("Studio_Floor");
		new GameObject("Lamp").transform.SetParent(floor.transform);
		GameObject loose = new GameObject("Loose");
		Application.LoadLevel("Outdoor");
		// LoadLevel only marks the load, and the old floor lives until the next Host.Step.
		Assert.True(Application.isLoadingLevel);
		Assert.True(floor);
		Host.Step();
		Assert.False(Application.isLoadingLevel);
		Assert.False(floor || loose);
		Assert.Null(Find("Lamp"));
		Assert.Null(Find("Studio_Probe"));
		Application.LoadLevel("Studio");
		Host.Step();
		Assert.Null(Find("Outdoor_Floor"));
		Assert.NotNull(Find("Studio_Floor"));
		// Loading Studio again must not add a second CarManager or CameraManager beside the kept
		// ones.
		Assert.Single(Object.FindObjectsOfType<CarManager>());
		Assert.Single(Object.FindObjectsOfType<CameraManager>());
		Assert.Empty(Host.exceptions);
	}
}
