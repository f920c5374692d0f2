using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The pool (PoolManager, AutoPoolAnim) and the preload (LoaderManager).</summary>
public class PoolTests
{
	/// <summary>A prefab with an Animation whose default clip lasts i_Length seconds and an AutoPoolAnim.</summary>
	static GameObject RegisterAnimPrefab(string i_Path, float i_Length)
	{
		GameObject prefab = new GameObject(i_Path.Substring(i_Path.LastIndexOf('/') + 1));
		AnimationClip clip = new AnimationClip();
		clip.name = "Burst";
		clip.length = i_Length;
		prefab.AddComponent<Animation>().clip = clip;
		prefab.AddComponent<AutoPoolAnim>();
		EngineHost.RegisterAsset(i_Path, prefab);
		return prefab;
	}

	[Fact]
	public void AutoPoolAnimPlaysOnUnpoolAndReturnsItselfAfterItsClip()
	{
		EngineHost.Reset();
		PoolManager pool = new GameObject("Managers").AddComponent<PoolManager>();
		RegisterAnimPrefab("FX/Explosion", 0.5f);
		List<string> ready = new List<string>();
		pool.AddPrefabToStaticPool("FX", "Explosion", ready.Add, 1);
		Assert.Equal(new[] { "Explosion" }, ready);

		GameObject fx = pool.GetObjectForType("Explosion");
		Assert.True(fx.activeSelf);
		Assert.True(fx.GetComponent<Animation>().isPlaying);
		EngineHost.Step(0.3f);
		Assert.True(fx.activeSelf);
		EngineHost.Step(0.3f);
		// Back in the pool: OnPool stopped the clip, the object is inactive under the pool.
		Assert.False(fx.activeSelf);
		Assert.False(fx.GetComponent<Animation>().isPlaying);
		Assert.Same(pool.transform, fx.transform.parent);

		// The same instance is handed out again; with the pool empty, only-pooled gives nothing.
		Assert.Same(fx, pool.GetObjectForType("Explosion", true));
		Assert.True(fx.activeSelf);
		Assert.Null(pool.GetObjectForType("Explosion", true));
		GameObject second = pool.GetObjectForType("Explosion");
		Assert.NotSame(fx, second);
		Assert.Equal("Explosion", second.name);
	}

	[Fact]
	public void PoolRulesForUnknownRemovedAndDestroyedInstances()
	{
		EngineHost.Reset();
		PoolManager pool = new GameObject("Managers").AddComponent<PoolManager>();
		RegisterAnimPrefab("FX/Spark", 1f);
		bool called = false;
		pool.AddPrefabToStaticPool("FX", "Missing", name => called = true, 1);
		Assert.False(called);
		Assert.Null(pool.GetObjectForType("Missing"));

		pool.AddPrefabToStaticPool("FX", "Spark", null, 2);
		GameObject a = pool.GetObjectForType("Spark");
		GameObject b = pool.GetObjectForType("Spark");
		pool.PoolObject(a);
		pool.PoolObject(a);
		Assert.Same(a, pool.GetObjectForType("Spark", true));
		Assert.Null(pool.GetObjectForType("Spark", true));

		// A level load destroys what was handed out; ClearPool brings the static count back.
		Object.DestroyImmediate(a);
		Object.DestroyImmediate(b);
		pool.ClearPool();
		Assert.NotNull(pool.GetObjectForType("Spark", true));
		GameObject c = pool.GetObjectForType("Spark", true);
		Assert.NotNull(c);

		// Once the prefab is removed, an instance handed back is destroyed, not kept.
		pool.RemovePrefabFromStaticPool("Spark");
		Assert.Null(pool.GetObjectForType("Spark"));
		pool.PoolObject(c);
		EngineHost.Step(0.1f);
		Assert.True(c == null);
	}

	static LoaderManager.LoaderResourcesList Prefabs(params string[] i_Names)
	{
		LoaderManager.LoaderResourcesList list = new LoaderManager.LoaderResourcesList();
		list.mObjectToPool = new List<LoaderManager.LoaderResourcesParam>();
		foreach (string name in i_Names)
		{
			LoaderManager.LoaderResourcesParam param = new LoaderManager.LoaderResourcesParam();
			param.m_Category = "Prefabs";
			param.m_PrefabName = name;
			param.m_Count = 2;
			list.mObjectToPool.Add(param);
			GameObject prefab = new GameObject(name);
			prefab.SetActive(false);
			EngineHost.RegisterAsset("Prefabs/" + name, prefab);
		}
		return list;
	}

	[Fact]
	public void LoaderPreloadsOnePrefabPerFrameForTheState()
	{
		EngineHost.Reset();
		GameObject managers = new GameObject("Managers");
		PoolManager pool = managers.AddComponent<PoolManager>();
		LoaderManager loader = managers.AddComponent<LoaderManager>();
		loader.mObjectToPoolTest = new List<LoaderManager.LoaderResourcesList> { Prefabs("Menu1", "Menu2"), Prefabs("Enemy") };
		Assert.Equal(1f, loader.GetProgression());

		int ends = 0;
		loader.Launch(() => ends++, ApplicationConfig.GAMESTATE.Menu);
		Assert.Equal(0.5f, loader.GetProgression());
		Assert.Equal(0, ends);
		EngineHost.Step(0.1f);
		Assert.Equal(1f, loader.GetProgression());
		Assert.Equal(0, ends);
		EngineHost.Step(0.1f);
		Assert.Equal(1, ends);
		Assert.NotNull(pool.GetObjectForType("Menu1", true));
		Assert.NotNull(pool.GetObjectForType("Menu2", true));

		// The same state again does nothing; another state drops the previous prefabs first.
		loader.Launch(() => ends++, ApplicationConfig.GAMESTATE.Menu);
		EngineHost.Step(0.1f);
		EngineHost.Step(0.1f);
		Assert.Equal(1, ends);
		loader.Launch(ApplicationConfig.GAMESTATE.Game);
		Assert.Null(pool.GetObjectForType("Menu2"));
		Assert.NotNull(pool.GetObjectForType("Enemy", true));
		Assert.NotNull(pool.GetObjectForType("Enemy", true));
		Assert.Null(pool.GetObjectForType("Enemy", true));

		// A state launched while the previous preload runs ends once.
		loader.Launch(() => ends++, ApplicationConfig.GAMESTATE.Menu);
		loader.Launch(() => ends++, ApplicationConfig.GAMESTATE.Game);
		EngineHost.Step(0.1f);
		EngineHost.Step(0.1f);
		Assert.Equal(2, ends);
	}
}
