using System;
using System.Collections.Generic;
using System.IO;
using AssetServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Shared;
using Debug = UnityEngine.Debug;
using Events = UnityEngine.Analytics.Analytics;

// J18 analytics and links, J20 asset download, J21 asset browser, J26 procedural meshes.
public class AssetTests : IDisposable
{
	readonly string dir = TempDir();
	/// <summary>
	/// Every text raised through Application.logMessageReceived, kept even though Debug.quiet stops
	/// the console printing. Tests assert on these lines.
	/// </summary>
	readonly List<string> logs = new List<string>();

	public AssetTests()
	{
		// Reset leaves both data paths alone, so they are pointed at this test's folder
		// afterwards.
		Host.Reset();
		Debug.quiet = true;
		Application.persistentDataPath = Path.Combine(dir, "device");
		Application.dataPath = dir;
		// Reset has just made this thread the main thread, and logMessageReceived is raised only
		// there, so logs from other threads do not reach Log.
		Application.logMessageReceived += Log;
	}

	void Log(string text, string stack, LogType type) { logs.Add(text); }

	public void Dispose()
	{
		Application.logMessageReceived -= Log;
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
	}

	// An asset on the server: bundle (a cube), manifest, xml sizing the box, preview png.
	string Put(string folder, string name)
	{
		string at = Path.Combine(dir, "server", folder);
		Directory.CreateDirectory(at);
		File.WriteAllText(Path.Combine(at, name + ".unity3d"), name + "; primitive cube; size 1 0.5 2");
		// The CRC value 7 is what later phases change, or leave alone, to decide between a fresh
		// download and the device copy.
		File.WriteAllText(Path.Combine(at, name + ".unity3d.manifest"), "ManifestFileVersion: 0\nCRC: 7\nHashes:\n");
		XmlProperty xml = new XmlProperty();
		xml["width"] = "1";
		xml["height"] = "0.5";
		xml["depth"] = "2";
		// The xml describes a 1 by 0.5 by 2 box raised by 0.25; the first test expects these back
		// as the asset's scale and the box mesh's center.
		xml["offset_y"] = "0.25";
		XML.SaveObject(xml, Path.Combine(at, name + ".xml"));
		File.WriteAllBytes(Path.Combine(at, name + ".png"), new Texture2D(1, 1).EncodeToPNG());
		return at;
	}

	Server Serve(string user = null)
	{
		Server server = new Server { quiet = true };
		server.Start(Path.Combine(dir, "server"), 0, user, "pw");
		// A null user is passed on unchanged. Handler's user and password have to match "user" and
		// "pw", as the wrong-password phase shows by getting 401.
		GameController.properties["server"] = server.Url;
		return server;
	}

	// GameController reads its settings file (here the server's address and user agents) and raises onLoaded.
	static void Settings()
	{
		Directory.CreateDirectory(Application.dataPath);
		XML.SaveObject(GameController.properties, Path.Combine(Application.dataPath, "settings.xml"));
		// Emptied after saving, so any value a test later sees can only have come from
		// GameController reading settings.xml back.
		GameController.properties = new XmlProperty();
		new GameObject("game").AddComponent<GameController>();
		// One frame, so the new GameController and everything built before it get their Start.
		Host.Step();
	}

	static ResourceHandler5 Handler(string password, int retries = 0, float check_cache = 300f)
	{
		ResourceHandler5 res = new GameObject("Resources").AddComponent<ResourceHandler5>();
		res.m_authUser = "user";
		res.m_authPassword = password;
		res.m_retryCount = retries;
		res.m_retryDelay = 0.2f;
		res.m_checkCacheDuration = check_cache;
		res.m_loadingBoxMaterial = new Material(Shader.Find("SOLRIVEL/BoxBorder"));
		// Called last so all the handler's fields are already set when that frame runs its Start.
		Settings();
		return res;
	}

	static AssetHandler Slot()
	{
		AssetHandler slot = new GameObject("slot").AddComponent<AssetHandler>();
		slot.m_assetName = "car";
		slot.m_waitDelay = 0;
		slot.m_showLoadingBox = true;
		StepUntil(() => slot.asset_obj != null);
		return slot;
	}

	[Fact]
	public void J20_asset_loads_into_its_box_then_comes_from_the_cache_and_offline()
	{
		string on_server = Put("assets", "car");
		string cache = Path.Combine(Application.persistentDataPath, "assets");
		Directory.CreateDirectory(cache);
		File.WriteAllText(Path.Combine(cache, "old.xml"), "");
		Server server = Serve("user");
		try {
			new GameObject("cam").AddComponent<Camera>().tag = "MainCamera";
			GameObject timer = new GameObject("timer");
			timer.AddComponent<FaceCamera>();
			Resources.Register("timer", timer);
			Handler("pw", 0, 1f).m_timerObject = timer;
			AssetHandler slot = Slot();
			// The box is the xml size plus 0.02 on each axis: 1, 0.5, 2 gives 1.02, 0.52, 2.02.
			// The mesh bounds must match it, centered at offset_y 0.25.
			AssertNear(new Vector3(1.02f, 0.52f, 2.02f), slot.m_box.size);
			Bounds box = slot.GetComponent<MeshFilter>().sharedMesh.bounds;
			AssertNear(new Vector3(0f, 0.25f, 0f), box.center);
			AssertNear(slot.m_box.size, box.size);
			Assert.False(slot.m_meshr.enabled);
			Assert.Equal(slot.transform, slot.asset_obj.transform.parent);
			Assert.Equal(new Vector3(1f, 0.5f, 2f), slot.asset_obj.transform.localScale);
			Assert.Equal(0.39f, slot.m_timer.transform.localScale.x, 4);
			Assert.False(slot.m_timer.activeSelf);
			Assert.Equal(slot.gameObject, slot.m_timer.GetComponent<FaceCamera>().m_targetObject);
			// 1.1 seconds passes the 1-second check_cache duration given to Handler. After it, the
			// stale old.xml is gone and the new bundle and xml are in the cache.
			Host.Run(1.1f);
			Assert.False(File.Exists(Path.Combine(cache, "old.xml")));
			Assert.True(File.Exists(Path.Combine(cache, "car.unity3d")) && File.Exists(Path.Combine(cache, "car.xml")));

			// Same CRC: the xml and bundle come from the device (the server no longer has the bundle).
			Host.Reset();
			// The manifest still reads CRC 7 and the server's bundle is gone, so a loaded clone
			// proves the cached bundle was used.
			File.Delete(Path.Combine(on_server, "car.unity3d"));
			Handler("pw");
			Assert.Equal("car(Clone)", Slot().asset_obj.name);

			// A new CRC: downloaded again, and the new copies kept for offline use.
			Host.Reset();
			File.WriteAllText(Path.Combine(on_server, "car.unity3d"), "car; primitive cube; size 2 2 2");
			// CRC 8 differs from the cached 7, so the 2 by 2 by 2 bundle must be fetched. Its
			// scale of 2 tells which copy was loaded.
			File.WriteAllText(Path.Combine(on_server, "car.unity3d.manifest"), "CRC: 8");
			Handler("pw");
			Assert.Equal(Vector3.one * 2, Slot().asset_obj.transform.localScale);

			Host.Reset();
			server.Stop();
			// With the server stopped and the network unreachable, a scale of 2 shows the copy
			// saved in the previous phase is used.
			Application.internetReachability = NetworkReachability.NotReachable;
			Handler("pw");
			Assert.Equal(Vector3.one * 2, Slot().asset_obj.transform.localScale);

			// A bundle saved to another path is written there.
			string bundle = Path.Combine(on_server, "car.unity3d"), copy = Path.Combine(dir, "copy", "car.unity3d");
			using (WWW www = new WWW("file://" + bundle))
				new ResourceItem("car", server.Url).SaveAssetBundle(copy, www);
			Assert.Equal(File.ReadAllBytes(bundle), File.ReadAllBytes(copy));
			Assert.Empty(Host.exceptions);
		}
		finally {
			server.Stop();
		}
	}

	[Fact]
	public void Failed_download_is_retried_and_a_wrong_password_refused()
	{
		string on_server = Put("assets", "car");
		// Without a manifest the first attempt fails, and with 3 retries a "Retrying" line is
		// logged. Writing the manifest afterwards lets a later retry succeed.
		File.Delete(Path.Combine(on_server, "car.unity3d.manifest"));
		Server server = Serve("user");
		try {
			Handler("pw", 3);
			// DEBUG is static, so finally turns it off again for later tests even when an
			// assertion fails.
			ResourceHandler5.DEBUG = true;
			AssetHandler slot = new GameObject("slot").AddComponent<AssetHandler>();
			slot.m_assetName = "car";
			slot.m_waitDelay = 0;
			StepUntil(() => logs.Exists(l => l.StartsWith("Retrying 'car'")));
			File.WriteAllText(Path.Combine(on_server, "car.unity3d.manifest"), "CRC: 7\n");
			StepUntil(() => slot.asset_obj != null);
			ResourceHandler5.DEBUG = false;

			// Refused by the server, the copies on the device are used.
			Host.Reset();
			logs.Clear();
			// The server still expects "pw", so "wrong" gets 401 on the manifest and the slot must
			// load from the cache filled above.
			Handler("wrong");
			Assert.NotNull(Slot().asset_obj);
			Assert.Contains(logs, l => l.Contains("car.unity3d.manifest") && l.Contains("401"));
			Assert.Empty(Host.exceptions);
		}
		finally {
			ResourceHandler5.DEBUG = false;
			server.Stop();
		}
	}

	// Offline before anything was cached, then nothing on the server, no bundle, no xml: each tells its handler once.
	[Fact]
	public void Asset_that_cannot_be_had_fails_once_at_each_dead_end()
	{
		// nobundle keeps its manifest, xml and png but no bundle; noxml keeps its bundle but no
		// xml. ghost, used below, has no files at all.
		File.Delete(Path.Combine(Put("assets", "nobundle"), "nobundle.unity3d"));
		File.Delete(Path.Combine(Put("assets", "noxml"), "noxml.xml"));
		Server server = Serve();
		AssetHandler failing(string name)
		{
			AssetHandler slot = new GameObject(name).AddComponent<AssetHandler>();
			slot.m_assetName = name;
			slot.m_waitDelay = 0;
			slot.DEBUG = true;
			return slot;
		}
		try {
			// Offline with nothing cached yet, so the "offline" slot has nowhere to load from.
			Application.internetReachability = NetworkReachability.NotReachable;
			Handler("");
			AssetHandler offline = failing("offline");
			StepUntil(() => offline.m_isDead);
			Host.Reset();
			Handler("");
			AssetHandler[] slots = Array.ConvertAll(new[] { "ghost", "nobundle", "noxml" }, failing);
			StepUntil(() => Array.TrueForAll(slots, s => s.m_isDead));
			// Half a second more gives any repeated failure time to show before the test requires
			// exactly one AssetLoadFailed line per slot.
			Host.Run(0.5f);
			foreach (string name in new[] { "ghost", "nobundle", "noxml", "offline" })
				Assert.Single(logs, l => l.StartsWith("[ " + name + " ] AssetLoadFailed"));
			Assert.Empty(Host.exceptions);
		}
		finally {
			server.Stop();
		}
	}

	[Fact]
	public void J21_listing_fills_the_dropdowns_and_a_chosen_file_spawns_its_handler()
	{
		Put("assets", "car");
		// bike sits in a subfolder, so the directory dropdown gets a "sub" entry to move between.
		Put("assets/sub", "bike");
		Server server = Serve("user");
		ResourceViewer viewer = null;
		try {
			viewer = new GameObject("viewer").AddComponent<ResourceViewer>();
			viewer.m_URL = "assets";
			viewer.m_targetDirectory = "sub";
			viewer.m_authUser = "user";
			viewer.m_authPassword = "pw";
			viewer.m_dropDownDirList = new GameObject("dirs").AddComponent<Dropdown>();
			viewer.m_dropDownFileList = new GameObject("files").AddComponent<Dropdown>();
			Handler("pw");
			// Starting in target directory sub, the file list holds two options with bike second.
			StepUntil(() => viewer.m_dropDownFileList.options.Count == 2);
			Assert.Equal("bike", viewer.m_dropDownFileList.options[1].text);
			// Option 1 from sub is the parent: the target directory becomes "" and the directory
			// list reads "", "sub". Picking 1 again below returns to "/sub" with "", "<parent>".
			viewer.m_dropDownDirList.value = 1;
			StepUntil(() => viewer.m_dropDownFileList.options[1].text == "car");
			Assert.Equal("", viewer.m_targetDirectory);
			Assert.Equal(new[] { "", "sub" }, viewer.m_dropDownDirList.options.ConvertAll(o => o.text));
			Assert.Equal("car", viewer.m_dropDownFileList.options[1].text);

			viewer.m_dropDownDirList.value = 1;
			StepUntil(() => viewer.m_dropDownFileList.options[1].text == "bike");
			Assert.Equal("/sub", viewer.m_targetDirectory);
			Assert.Equal(new[] { "", "<parent>" }, viewer.m_dropDownDirList.options.ConvertAll(o => o.text));
			// Picking a file sets m_targetObject to an object carrying an AssetHandler for that
			// file.
			viewer.m_dropDownFileList.value = 1;
			AssetHandler bike = viewer.m_targetObject.GetComponent<AssetHandler>();
			StepUntil(() => bike.asset_obj != null);
			viewer.m_dropDownDirList.value = 1;
			StepUntil(() => viewer.m_dropDownFileList.options[1].text == "car");

			viewer.m_dropDownFileList.value = 1;
			AssetHandler spawned = viewer.m_targetObject.GetComponent<AssetHandler>();
			Assert.Equal("car", spawned.m_assetName);
			StepUntil(() => spawned.asset_obj != null);
			// Expected to equal the 0.25 offset_y that Put wrote into the asset's xml.
			Assert.Equal(0.25f, spawned.transform.position.y, 4);

			// A name with no extension is listed whole, flat or recursive.
			string listing = Path.Combine(dir, "listing");
			// A listing read by file URL. README, having no extension, must appear whole as the
			// third option.
			File.WriteAllText(listing, "car.unity3d\nREADME\n");
			viewer.StartCoroutine(viewer.LoadFromWWW("file://" + listing, ""));
			StepUntil(() => viewer.m_dropDownFileList.options.Count == 3);
			Assert.Equal("README", viewer.m_dropDownFileList.options[2].text);
			// In recursive mode the folder prefix of sub/notes is dropped, leaving "notes".
			viewer.m_recursiveSearch = true;
			File.WriteAllText(listing, "sub/notes\n");
			viewer.StartCoroutine(viewer.LoadFromWWW("file://" + listing, ""));
			StepUntil(() => viewer.m_dropDownFileList.options.Count == 2);
			Assert.Equal("notes", viewer.m_dropDownFileList.options[1].text);
			Assert.Empty(Host.exceptions);
		}
		finally {
			// GameController.onLoaded is static, so the viewer's handler is removed here and later
			// tests' loads no longer reach it.
			if (viewer != null) GameController.onLoaded -= viewer.OnInitialize;
			server.Stop();
		}
	}

	static Mesh Made(Component c) { return c.GetComponent<MeshFilter>().sharedMesh; }

	static void AssertMesh(Mesh mesh, int vertices, int triangles, Vector3 center, Vector3 size)
	{
		Assert.Equal(vertices, mesh.vertices.Length);
		Assert.Equal(vertices, mesh.uv.Length);
		Assert.Equal(triangles * 3, mesh.triangles.Length);
		AssertNear(center, mesh.bounds.center);
		AssertNear(size, mesh.bounds.size);
	}


	/// <summary>
	/// Each generator gets an object at (5, 5, 5) with a MeshFilter, a MeshRenderer and its own
	/// material. Tests can then expect local bounds and an unmoved position.
	/// </summary>
	static T Maker<T>(Texture2D texture = null) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name, typeof(MeshFilter), typeof(MeshRenderer));
		go.transform.position = new Vector3(5, 5, 5);
		Material mat = new Material(Shader.Find("Standard"));
		mat.mainTexture = texture;
		go.GetComponent<MeshRenderer>().sharedMaterial = mat;
		return go.AddComponent<T>();
	}

	[Fact]
	public void J26_generators_build_their_meshes_for_sizes_borders_and_anchors()
	{
		CreatePlane plane = Maker<CreatePlane>(new Texture2D(64, 64));
		plane.anchor = TextAnchor.MiddleCenter;
		plane.width = 4;
		plane.height = 3;
		plane.border_left = plane.border_top = plane.border_bottom = 0.5f;
		plane.border_right = 0;
		plane.border_uv = new RectOffset(16, 0, 0, 0);
		plane.CreateMesh();
		AssertMesh(Made(plane), 12, 12, Vector3.zero, new Vector3(4, 3, 0));
		// The 64-pixel-wide texture with a 16-pixel left uv border gives u = 16 / 64 = 0.25 for
		// vertex 1.
		Assert.Equal(new Vector2(0.25f, 0f), Made(plane).uv[1]);
		plane.anchor = TextAnchor.LowerLeft;
		plane.CreateMesh();
		// A LowerLeft anchor puts the 4 by 3 plane's center at half its size, (2, 1.5).
		AssertNear(new Vector3(2, 1.5f, 0), Made(plane).bounds.center);

		CreateCircle circle = Maker<CreateCircle>();
		circle.radius = 2;
		circle.sides = 4;
		circle.CreateMesh();
		// Four sides give 5 vertices and 4 triangles, and radius 2 spans 4 along both x and z.
		AssertMesh(Made(circle), 5, 4, Vector3.zero, new Vector3(4, 0, 4));

		CreateBox box = Maker<CreateBox>();
		Material plain = box.GetComponent<MeshRenderer>().sharedMaterial;
		box.width = 2;
		box.height = 1;
		box.depth = 3;
		box.top_material = new Material(Shader.Find("Top"));
		box.CreateMesh();
		// The separate top material makes a second submesh of 54 indices, that is 18 triangles.
		// The y center of 0.5 (half the height) shows the box rests on the origin.
		AssertMesh(Made(box), 96, 108, new Vector3(0, 0.5f, 0), new Vector3(2, 1, 3));
		Assert.Equal(2, Made(box).subMeshCount);
		Assert.Equal(54, Made(box).GetTriangles(1).Length);
		// Again with the box's own material on top, a render texture and a collider around an offset box.
		box.top_material = plain;
		plain.mainTexture = new Texture();
		box.offset = new Vector3(0, 0, 1);
		box.update_collision = true;
		box.CreateMesh();
		// With its own material on top, the box builds a single submesh, and the renderer keeps
		// that same material. The collider center follows offset z 1.
		Assert.Equal(1, Made(box).subMeshCount);
		Assert.Same(plain, box.GetComponent<MeshRenderer>().sharedMaterial);
		AssertNear(new Vector3(0, 0.5f, 1), box.GetComponent<BoxCollider>().center);

		CreatePlane5 plane5 = Maker<CreatePlane5>();
		plane5.size = new Vector2(4, 2);
		plane5.segments = new Vector2(4, 2);
		plane5.anchor = TextAnchor.LowerLeft;
		plane5.AddIgnoreFace(1, 1, ref plane5.ignore_face_list);
		plane5.GetMeshComponents();
		plane5.Create();
		// 4 by 2 segments give 5 × 3 = 15 vertices and 8 quads (16 triangles). Ignoring face (1,
		// 1) removes one quad, leaving 14 triangles.
		AssertMesh(Made(plane5), 15, 14, new Vector3(2, 1, 0), new Vector3(4, 2, 0));
		plane5.GetComponent<MeshRenderer>().sharedMaterial.mainTexture = new Texture();
		plane5.Create();
		// With 5 vertices per row, vertex 6 is column 1 of 4 and row 1 of 2, so its uv is expected
		// at (0.25, 0.5) once the material has a texture.
		Assert.Equal(new Vector2(0.25f, 0.5f), Made(plane5).uv[6]);

		CreateBox5 box5 = Maker<CreateBox5>();
		box5.size = new Vector3(1, 2, 3);
		box5.border = new RectOffsetFloat(0.1f, 0.1f, 0.1f, 0.1f);
		box5.Create();
		AssertMesh(Made(box5), 96, 108, new Vector3(0, 1, 0), new Vector3(1, 2, 3));
		// Building the mesh must leave the object at (5, 5, 5).
		Assert.Equal(new Vector3(5, 5, 5), box5.transform.position);
		Assert.Equal(1, Made(box5).subMeshCount);
		// In the editor the sides go at once.
		Host.Step();
		Application.isPlaying = false;
		// finally restores isPlaying so later tests run in play mode even if Create throws.
		try { box5.Create(); } finally { Application.isPlaying = true; }
		Assert.Equal(0, box5.transform.childCount);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void CreatePlane5_keeps_the_camera_frustum_mesh_and_adds_the_texture_offset_once()
	{
		Camera cam = new GameObject("cam").AddComponent<Camera>();
		CreatePlane5 plane = Maker<CreatePlane5>();
		plane.transform.position = Vector3.zero;
		plane.m_targetCamera = cam;
		plane.offset = new Vector3(0, 0, 10);
		Host.Step();
		plane.UseCameraFrustrum();
		// The frustum height at distance 10, as the test computes it: 2 × 10 × tan 30°, about
		// 11.55.
		float height = 20f * (float)Math.Tan(Math.PI / 6);
		AssertMesh(Made(plane), 4, 2, new Vector3(0, 0, 10), new Vector3(height * cam.aspect, height, 0));

		plane.size = Vector2.one;
		plane.texture_offset = new Vector2(0.5f, 0.25f);
		plane.use_world_u = true;
		plane.Create();
		// The expected uvs run from (0, 0.25) to (1, 1.25). v is shifted by the 0.25 offset only
		// once, as the test's name requires.
		Assert.Equal(new Vector2(0f, 0.25f), Made(plane).uv[0]);
		Assert.Equal(new Vector2(1f, 1.25f), Made(plane).uv[3]);
	}

	[Fact]
	public void J18_launch_event_from_the_agents_and_links_open_with_their_event()
	{
		Events.events.Clear();
		GameController.properties["agent0"] = "curl/8.0";
		GameController.properties["agent1"] = "Chrome/99.0 Safari";
		SOLRIVEL.Analytics analytics = new GameObject("analytics").AddComponent<SOLRIVEL.Analytics>();
		analytics.m_enableAnalytics = true;
		Settings();
		Assert.Equal("appLaunch", Events.events[0].Key);
		// Expected from agent1: browser "Chrome" and version "99.0 Safari", the text after
		// "Chrome/". agent0 is not the one reported.
		Assert.Equal("Chrome", Events.events[0].Value["browser"]);
		Assert.Equal("99.0 Safari", Events.events[0].Value["version"]);

		SOLRIVEL.ButtonOpenURL button = new GameObject("link").AddComponent<SOLRIVEL.ButtonOpenURL>();
		button.m_URLList = new[] { "http://a.example/", "http://b.example/" };
		button.m_enableAnalytics = true;
		button.OpenURL(1);
		new GameObject("site").AddComponent<OpenWebsite>().Open();
		Assert.Equal(new[] { "http://b.example/", "http://www.studio.example/" }, Application.openedURLs);
		Assert.Equal("openurl", Events.events[1].Key);
		Assert.Equal("http://b.example/", Events.events[1].Value["url"]);

		Application.Quit();
		Assert.Equal("appShutdown", Events.events[2].Key);
		Assert.Empty(Host.exceptions);
	}
}
