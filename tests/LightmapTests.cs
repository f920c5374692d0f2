using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Lightmap ambiances (LightmapsManager, DynamicLightmapShaman, TryMe) and the level design config.
/// Files go to a temp Assets folder; LightmapsManager keeps its save path for the whole run, so the folder
/// is the same for every test.
/// </summary>
public class LightmapTests : IDisposable
{
	static readonly string Root = Path.Combine(Path.GetTempPath(), "LightmapTests-" + Environment.ProcessId);
	static readonly string Res = Root + "/Assets/Resources/";
	readonly string m_OldDataPath = EngineHost.DataPath;

	public LightmapTests()
	{
		if (Directory.Exists(Root))
		{
			Directory.Delete(Root, true);
		}
		Directory.CreateDirectory(Res + "Design");
		EngineHost.Reset();
		EngineHost.DataPath = Root + "/Assets";
	}

	public void Dispose()
	{
		EngineHost.DataPath = m_OldDataPath;
		Directory.Delete(Root, true);
	}

	static void SetSlots(int i_Count)
	{
		LightmapData[] slots = new LightmapData[i_Count];
		for (int i = 0; i < i_Count; i++)
		{
			slots[i] = new LightmapData();
			slots[i].lightmapFar = new Texture2D(1, 1);
			slots[i].lightmapFar.name = "Far" + i;
			slots[i].lightmapNear = new Texture2D(1, 1);
			slots[i].lightmapNear.name = "Near" + i;
		}
		LightmapSettings.lightmaps = slots;
	}

	/// <summary>
	/// Saves in a run of its own: Resources keeps the file it read for the rest of a run, so a run's later
	/// saves would start again from that first read.
	/// </summary>
	static void SaveInNewRun(string i_Scene, ApplicationConfig.LIGHTMAP_AMBIANCE i_Ambiance, int i_Slots)
	{
		SetSlots(i_Slots);
		LightmapsManager.SaveCurrentConfig(i_Scene, i_Ambiance);
		EngineHost.Reset();
	}

	static void WriteLightmapFiles(string i_Ambiance)
	{
		string folder = Res + "Lightmaps/Forest/" + i_Ambiance + "/";
		Directory.CreateDirectory(folder);
		File.WriteAllBytes(folder + "LightmapFar-0.png", new byte[0]);
		File.WriteAllBytes(folder + "LightmapNear-0.png", new byte[0]);
	}

	[Fact]
	public void SavedAmbiancesAreKeptPerSceneAndReadBackByTheManager()
	{
		SaveInNewRun("Forest", ApplicationConfig.LIGHTMAP_AMBIANCE.Day, 2);
		Assert.True(File.Exists(Res + "LightmapSave.bytes"));
		SaveInNewRun("Forest", ApplicationConfig.LIGHTMAP_AMBIANCE.Night, 2);
		SaveInNewRun("Cave", ApplicationConfig.LIGHTMAP_AMBIANCE.Day, 1);
		SaveInNewRun("Cave", ApplicationConfig.LIGHTMAP_AMBIANCE.Day, 1);
		// A slot with no near lightmap, as with single lightmaps, saves too.
		SetSlots(1);
		LightmapSettings.lightmaps[0].lightmapNear = null;
		LightmapsManager.SaveCurrentConfig("Cave", ApplicationConfig.LIGHTMAP_AMBIANCE.Night);
		EngineHost.Reset();

		LightmapsManager manager = new GameObject("Lightmaps").AddComponent<LightmapsManager>();
		Assert.Equal(new[] { 0, 1 }, manager.GetSceneAmbiances("Forest"));
		Assert.Equal(new[] { 0, 1 }, manager.GetSceneAmbiances("Cave"));
		Assert.Null(manager.GetSceneAmbiances("Nowhere"));
	}

	[Fact]
	public void TryMeCyclesTheAmbiancesAndShamansApplyTheirStoredLightmap()
	{
		SaveInNewRun("Forest", ApplicationConfig.LIGHTMAP_AMBIANCE.Night, 1);
		WriteLightmapFiles("Day");
		WriteLightmapFiles("Night");
		SetSlots(1);

		Renderer renderer = null;
		EngineHost.RegisterScene("Forest", () =>
		{
			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			new GameObject("Lightmaps").AddComponent<LightmapsManager>();
			GameObject pebble = new GameObject("Pebble");
			pebble.AddComponent<MeshRenderer>();
			pebble.AddComponent<DynamicLightmapShaman>().m_SerializedData = "Forest?0:1:(1.0, 1.0, 0.0, 0.0);";
			GameObject rock = new GameObject("Rock");
			renderer = rock.AddComponent<MeshRenderer>();
			rock.AddComponent<DynamicLightmapShaman>().m_SerializedData = "Forest?0:2:(1.0, 1.0, 0.0, 0.0)_1:3:(0.5, 0.5, 0.0, 0.5);";
			rock.AddComponent<TryMe>().m_LoopTimer = 1f;
		});
		Application.LoadLevel("Forest");
		List<int> indices = new List<int>();
		for (int frame = 0; frame < 12; frame++)
		{
			EngineHost.Step(0.5f);
			if (renderer != null && renderer.lightmapIndex >= 0 && (indices.Count == 0 || indices[indices.Count - 1] != renderer.lightmapIndex))
			{
				indices.Add(renderer.lightmapIndex);
			}
		}
		// Day from Start, then TryMe applies the scene's only saved ambiance, Night, every second,
		// even though the pebble before the rock has no Night data.
		Assert.Equal(new[] { 2, 3 }, indices);
		Assert.Equal(Vector3.zero, Camera.main.transform.position);

		LightmapsManager.Instance.LoadLightMap(ApplicationConfig.LIGHTMAP_AMBIANCE.Night);
		Texture2D night = Resources.Load("Lightmaps/Forest/Night/LightmapFar-0") as Texture2D;
		Assert.Same(night, LightmapSettings.lightmaps[0].lightmapFar);
		Assert.Equal("LightmapNear-0", LightmapSettings.lightmaps[0].lightmapNear.name);
		Assert.Equal(new Vector4(0.5f, 0.5f, 0f, 0.5f), renderer.lightmapTilingOffset);

		// Without a folder for the ambiance, lightmaps and renderers stay as they are.
		Directory.Delete(Res + "Lightmaps/Forest/Day", true);
		LightmapsManager.Instance.LoadLightMap(ApplicationConfig.LIGHTMAP_AMBIANCE.Day);
		Assert.Same(night, LightmapSettings.lightmaps[0].lightmapFar);
		Assert.Equal(3, renderer.lightmapIndex);
	}

	[Fact]
	public void DesignConfigGivesBackTheSortedRankStagesAndVersionZeroGivesNone()
	{
		LevelDesignManager.DesignData data = new LevelDesignManager.DesignData();
		data.m_RankStages.Add(30, "gold");
		data.m_RankStages.Add(10, "bronze");
		data.m_RankStages.Add(20, "silver");
		LevelDesignManager.DesignData.SaveDesignConfig(Res + "Design/config.bytes", data);

		LevelDesignManager manager = new GameObject("Design").AddComponent<LevelDesignManager>();
		Assert.Equal(new[] { 10, 20, 30 }, manager.m_DesignData.m_RankStages.Keys);
		Assert.Equal(new[] { "bronze", "silver", "gold" }, manager.m_DesignData.m_RankStages.Values);

		FieldInfo version = typeof(LevelDesignManager).GetField("Version", BindingFlags.NonPublic | BindingFlags.Static);
		version.SetValue(null, 0);
		try
		{
			LevelDesignManager.DesignData.SaveDesignConfig(Res + "Design/config.bytes", data);
		}
		finally
		{
			version.SetValue(null, 1);
		}
		EngineHost.Reset();
		Assert.Empty(LevelDesignManager.DesignData.LoadDesignConfig().m_RankStages);
	}
}
