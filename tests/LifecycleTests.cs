/*
 * These tests drive the project's Data, UnitySingleton and Main through stepped frames. They check
 * that Data follows Unity's call order and raises DataUpdated once per dirty tick. They also check
 * that a duplicate singleton is removed at the end of the frame, and that Main sets up again in a
 * newly loaded level.
 */
using System.Collections;
using System.Collections.Generic;
using SOLRIVEL.MVC;
using UnityEngine;
using Xunit;

// The lifecycle rules the jobs rest on, through the project's MonoBehaviours (Data, Model<T>).
public class LifecycleTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so each test starts from a freshly reset host.
	/// </summary>
	public LifecycleTests() { Host.Reset(); Debug.quiet = true; }

	public class CountedData : Data
	{
		public static List<string> calls = new List<string>();
		public int updates;
		void Awake() { calls.Add("Awake"); }
		void OnEnable() { calls.Add("OnEnable"); }
		/// <summary>
		/// The wait runs on stepped time, so the dirty flag is set only after enough steps have
		/// passed 0.5 seconds.
		/// </summary>
		IEnumerator Start() { calls.Add("Start"); yield return new WaitForSeconds(0.5f); calls.Add("waited"); dirty = true; }
		void Update() { if (updates++ == 0) calls.Add("Update"); Tick(Time.deltaTime); }
		void OnDisable() { calls.Add("OnDisable"); }
	}

	public class Store : UnitySingleton<Store> {}

	[Fact]
	public void Data_runs_in_unity_order_and_raises_once_per_dirty_tick()
	{
		CountedData.calls.Clear();
		GameObject go = new GameObject("data");
		go.SetActive(false);
		CountedData data = go.AddComponent<CountedData>();
		Assert.Empty(CountedData.calls);
		go.SetActive(true);
		Assert.Equal(new[] { "Awake", "OnEnable" }, CountedData.calls);
		int raised = 0;
		data.DataUpdated += () => raised++;
		Host.Step(0.1f);
		Assert.Equal(new[] { "Awake", "OnEnable", "Start", "Update" }, CountedData.calls);
		// The first step plus these 0.3 seconds give 0.4 seconds, which is still inside the 0.5 s
		// wait, so nothing has been raised yet.
		Host.Run(0.3f, 0.1f);
		Assert.Equal(0, raised);
		Host.Run(0.3f, 0.1f);
		Assert.Contains("waited", CountedData.calls);
		Assert.Equal(1, raised);
		// A step with no new dirty flag raises nothing, because one dirty flag gives exactly one
		// raise.
		Host.Step(0.1f);
		Assert.Equal(1, raised);
		data.enabled = false;
		Assert.Equal("OnDisable", CountedData.calls[CountedData.calls.Count - 1]);
	}

	[Fact]
	public void Singleton_destroys_a_duplicate_at_the_end_of_the_frame()
	{
		Store first = Store.Instance;
		Assert.NotNull(first);
		Assert.Same(first, UnitySingleton<Store>.Instance);
		GameObject duplicate = new GameObject("second");
		duplicate.AddComponent<Store>();
		Assert.True(duplicate != null);
		Host.Step();
		// The test compares with == rather than Assert.Null, because Unity's overloaded equality
		// reports a destroyed object as null while the C# reference remains.
		Assert.True(duplicate == null);
		Assert.True(first != null);
		Assert.Same(first.gameObject, Store.Container);
	}

	[Fact]
	public void Main_starts_again_in_a_second_level_with_its_own_data()
	{
		Data data = null;
		// LoadLevel runs this builder, so the level gets a fresh Data and Main. The assert below
		// proves that the new Main registered that new Data.
		Host.RegisterLevel("second", () => { data = new GameObject("data").AddComponent<Data>(); new GameObject("main").AddComponent<Main>(); });
		new GameObject("main").AddComponent<Main>();
		Host.Step();
		Application.LoadLevel("second");
		Host.Step();
		Assert.Contains(data, ViewerController.Instance.m_data);
		Assert.Empty(Host.exceptions);
	}
}
