/*
 * Exercises small scene behaviours in isolation, without the WorldTests levels. Each test resets
 * the engine host and builds the objects by hand. It then advances time with EngineHost.Step and
 * checks transforms, renderers, materials, messages or singletons. Components whose fields must be
 * set before they start are added to an inactive object, which is activated afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The small behaviours (LOD, quality, shake, hurt flash, camera targets, billboards, sub-animations, preview, debugger, singletons), each on objects built as a scene would hold them.</summary>
public class EngineBehaviourTests
{
	/// <summary>
	/// Target of the shake's completion message, counting how often it arrives.
	/// </summary>
	class Receiver : MonoBehaviour
	{
		public int m_Calls;
		/// <summary>
		/// Private, so it can only be reached by name through a message.
		/// </summary>
		void ShakeDone() { m_Calls++; }
	}

	/// <summary>
	/// Tagged MainCamera so that Camera.main finds it.
	/// </summary>
	static Camera MainCamera(Vector3 position)
	{
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		go.transform.position = position;
		return go.AddComponent<Camera>();
	}

	static GameObject WithRenderer(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<MeshRenderer>();
		go.transform.parent = parent;
		return go;
	}

	[Fact]
	public void LODShowsTheLevelOfTheCameraDistanceThenOfTheOrthographicSize()
	{
		EngineHost.Reset();
		Camera camera = MainCamera(new Vector3(0f, 0f, -5f));
		LOD lod = new GameObject("LOD").AddComponent<LOD>();
		lod.objects = new List<GameObject>();
		for (int i = 0; i < 3; i++)
		{
			GameObject level = WithRenderer("level" + i, lod.transform);
			WithRenderer("part", level.transform);
			lod.objects.Add(level);
		}
		lod.distances = new List<float> { 10f, 50f };
		// A level counts as visible only when both it and its child renderer are enabled, so
		// hiding has to reach the children.
		System.Func<int, bool> visible = i => lod.objects[i].renderer.enabled && lod.objects[i].transform.GetChild(0).renderer.enabled;

		EngineHost.Step(0.1f);
		// With thresholds 10 and 50: the camera at 5 units gives level 0, at 30 gives level 1, and
		// at 100 gives level 2.
		Assert.True(visible(0) && !visible(1) && !visible(2));
		camera.transform.position = new Vector3(0f, 0f, -30f);
		EngineHost.Step(0.1f);
		Assert.True(!visible(0) && visible(1) && !visible(2));
		camera.transform.position = new Vector3(0f, 0f, -100f);
		EngineHost.Step(0.1f);
		Assert.True(!visible(0) && !visible(1) && visible(2));

		// An orthographic size of 3 is below the first threshold, so level 0 shows again whatever
		// the camera's distance.
		lod.lodType = LOD.LODType.OrthographicSize;
		camera.orthographicSize = 3f;
		EngineHost.Step(0.1f);
		Assert.True(visible(0) && !visible(1) && !visible(2));
	}

	[Fact]
	public void QualityLevelFollowsTheLowerTierAndShadersAreCapped()
	{
		EngineHost.Reset();
		QualityManager quality = new GameObject("Quality").AddComponent<QualityManager>();
		quality.CurrentCPUQuality = QualityManager.CPUQualitySet.highQuality;
		quality.CurrentGPUQuality = QualityManager.GPUQualitySet.mediumQuality;
		// CPU high with GPU medium gives level 2, CPU low with GPU medium still gives 2, and CPU
		// low with GPU high gives 1.
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		quality.CurrentCPUQuality = QualityManager.CPUQualitySet.lowQuality;
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		quality.CurrentGPUQuality = QualityManager.GPUQualitySet.highQuality;
		Assert.Equal(1, QualitySettings.GetQualityLevel());

		Shader shader = Shader.Find("Game/Diffuse");
		quality.m_ShaderList.Add(shader);
		quality.SetShaderLevel();
		// Without an argument the cap comes from the current tier and is 300 here; an explicit 150
		// overrides it.
		Assert.Equal(300, shader.maximumLOD);
		quality.SetShaderLevel(150);
		Assert.Equal(150, shader.maximumLOD);

		// LODQuality reads the GPU tier at Start and caps as QualityManager does: high quality is 300.
		GameObject prop = WithRenderer("Prop", null);
		prop.renderer.sharedMaterial = new Material(Shader.Find("Game/Prop"));
		LODQuality lodQuality = prop.AddComponent<LODQuality>();
		EngineHost.Step(0.1f);
		Assert.Equal(300, Shader.Find("Game/Prop").maximumLOD);
		Assert.Equal(300, lodQuality.m_CurrentLOD);
	}

	[Fact]
	public void ShakeStaysAroundItsStartEvenWhenPausedThenMessagesTheTarget()
	{
		EngineHost.Reset();
		// Time is paused, yet the shake still moves, so its progress does not follow the scaled
		// time.
		Time.timeScale = 0f;
		Vector3 start = new Vector3(1f, 2f, 3f);
		ShakeScript shake = new GameObject("Shaken").AddComponent<ShakeScript>();
		shake.transform.position = start;
		Receiver receiver = new GameObject("Target").AddComponent<Receiver>();
		// Amount (2, 1, 0) over one second: x may swing twice as far as y, and z never moves.
		shake.DoShake(new Vector3(2f, 1f, 0f), 1f, "ShakeDone", receiver.gameObject);

		bool moved = false;
		for (int frame = 0; frame < 10; frame++)
		{
			EngineHost.Step(0.1f);
			Vector3 offset = shake.transform.position - start;
			// The offset shrinks with the time left: 1 - frame / 10 of the amount at most.
			float bound = 1f - frame * 0.1f + 1e-4f;
			Assert.True(Mathf.Abs(offset.x) <= 2f * bound && Mathf.Abs(offset.y) <= bound && offset.z == 0f);
			moved |= offset.sqrMagnitude > 0f;
		}
		Assert.True(moved);
		Assert.Equal(0, receiver.m_Calls);
		Vector3 last = shake.transform.position;
		// Ten steps of 0.1 cover the duration without a message; two more send it once and leave
		// the object at its start.
		EngineHost.Step(0.1f);
		EngineHost.Step(0.1f);
		Assert.Equal(1, receiver.m_Calls);
		Assert.Equal(start, shake.transform.position);
		Assert.True(Vector3.Distance(last, start) <= 0.23f);
	}

	[Fact]
	public void HurtFlashFadesTheSharedMaterialThenHides()
	{
		EngineHost.Reset();
		GameObject overlay = new GameObject("HurtFX");
		Material shared = new Material(Shader.Find("Game/Overlay"));
		overlay.AddComponent<MeshRenderer>().sharedMaterial = shared;
		FullScreenHurtFX fx = overlay.AddComponent<FullScreenHurtFX>();
		// Adding the component hides the overlay at once.
		Assert.False(overlay.activeSelf);
		fx.mStartColor = Color.clear;
		fx.mEndColor = Color.red;
		fx.mDuration = 0.5f;

		EngineHost.Step(0.1f);
		// Showing it restarts the fade from the start color.
		overlay.SetActive(true);
		Assert.Equal(Color.clear, shared.GetColor("_MainColor"));
		EngineHost.Step(0.25f);
		// At 0.25 of the 0.5 second duration, the color is halfway from clear to red: (0.5, 0, 0,
		// 0.5).
		Assert.Equal(new Color(0.5f, 0f, 0f, 0.5f), shared.GetColor("_MainColor"));
		EngineHost.Step(0.25f);
		Assert.True(overlay.activeSelf);
		EngineHost.Step(0.25f);
		Assert.Equal(Color.red, shared.GetColor("_MainColor"));
		// Past the duration, the end color is kept and the overlay hides itself.
		Assert.False(overlay.activeSelf);
	}

	[Fact]
	public void CameraTargetFollowsTheMainCameraAndPicksEachChild()
	{
		EngineHost.Reset();
		Camera camera = MainCamera(new Vector3(0f, 5f, -10f));
		camera.transform.rotation = Quaternion.Euler(20f, 0f, 0f);
		GameObject targets = new GameObject("Targets");
		for (int i = 0; i < 3; i++)
			new GameObject("Target" + i).transform.parent = targets.transform;
		CameraTargetPlayer player = targets.AddComponent<CameraTargetPlayer>();

		// The component reparents its object under the main camera and copies the camera's
		// rotation.
		Assert.Same(camera.transform, targets.transform.parent);
		Assert.Equal(camera.transform.rotation, targets.transform.rotation);
		HashSet<string> picked = new HashSet<string>();
		for (int i = 0; i < 200; i++)
			picked.Add(player.GetRandomTarget().name);
		Assert.Equal(3, picked.Count);
	}

	[Fact]
	public void BillboardsFaceTheViewAndHiddenRootHidesItsChildren()
	{
		EngineHost.Reset();
		MainCamera(new Vector3(0f, 0f, -10f));
		Billboard inverted = new GameObject("Inverted").AddComponent<Billboard>();
		inverted.invert = true;
		Billboard aside = new GameObject("Aside").AddComponent<Billboard>();
		aside.transform.position = new Vector3(6f, -2f, 5f);
		FaceCamera face = new GameObject("Face").AddComponent<FaceCamera>();
		face.transform.position = new Vector3(10f, 0f, -10f);

		GameObject root = new GameObject("Hidden");
		root.SetActive(false);
		GameObject child = new GameObject("Child");
		child.transform.parent = root.transform;
		root.AddComponent<HiddenRoot>();
		root.SetActive(true);

		EngineHost.Step(0.1f);
		Assert.True(inverted.transform.forward == Vector3.back);
		// Billboards point away from the camera: (6, -2, 5) minus (0, 0, -10) is (6, -2, 15). The
		// inverted one at the origin faces back.
		Assert.True(aside.transform.forward == new Vector3(6f, -2f, 15f).normalized);
		// FaceCamera points toward the camera: from (10, 0, -10) the camera lies straight left.
		Assert.True(face.transform.forward == Vector3.left);
		// Activating a HiddenRoot deactivates it, and with it the child.
		Assert.False(root.activeSelf);
		Assert.False(child.activeInHierarchy);
	}

	[Fact]
	public void SubAnimationsPlayByIdAndActiveParticlesPlay()
	{
		EngineHost.Reset();
		GameObject go = new GameObject("Boss");
		SubAnimManager manager = go.AddComponent<SubAnimManager>();
		for (int i = 0; i < 2; i++)
		{
			Animation animation = new GameObject("Sub" + i).AddComponent<Animation>();
			animation.clip = new AnimationClip { name = "Sub" + i, length = 1f };
			manager.SubAnimation.Add(animation);
		}
		ParticleSystem own = go.AddComponent<ParticleSystem>();
		GameObject hidden = new GameObject("HiddenFX");
		hidden.transform.parent = go.transform;
		ParticleSystem hiddenParticles = hidden.AddComponent<ParticleSystem>();
		hidden.SetActive(false);

		go.SendMessage("PlayBySubID", 1);
		go.SendMessage("PlayBySubID", 2);
		// After ids 1 and then 2, only index 1 plays, and index 0 is left stopped.
		Assert.True(manager.SubAnimation[1].isPlaying);
		Assert.False(manager.SubAnimation[0].isPlaying);
		go.SendMessage("PlayAllParticleSystem");
		Assert.True(own.isPlaying);
		// Only particles on active objects are played.
		Assert.False(hiddenParticles.isPlaying);
	}

	[Fact]
	public void PreviewRendersEachObjectOnceThenDisablesItsCamera()
	{
		EngineHost.Reset();
		GameObject go = new GameObject("Preview");
		go.SetActive(false);
		Preview preview = go.AddComponent<Preview>();
		preview.outputRenderTexture = new[] { new RenderTexture(64, 64, 16), new RenderTexture(64, 64, 16) };
		preview.objectToRender = new Object[] { new GameObject("Sword"), new GameObject("Shield") };
		preview.positionOffset = new[] { new Vector3(0f, 0f, 5f), new Vector3(0f, 0f, 5f) };
		preview.rotationOffset = new[] { Vector3.zero, Vector3.zero };
		preview.localScaleOffset = new[] { Vector3.one, Vector3.one };
		preview.orthographicSize = 2f;
		// All arrays are set before activation, which is when the component sets up its camera and
		// renders.
		go.SetActive(true);

		Camera camera = go.camera;
		Assert.False(camera.enabled);
		Assert.True(camera.orthographic);
		Assert.Same(preview.outputRenderTexture[1], camera.targetTexture);
		// The renders leave no cloned objects behind, and the camera points at the last texture.
		Assert.DoesNotContain((GameObject[])Object.FindObjectsOfType(typeof(GameObject)), o => o.name.EndsWith("(Clone)"));
	}

	[Fact]
	public void DebuggerGoesBackToTheLauncherOnTheFirstTouchOnly()
	{
		EngineHost.Reset();
		int loads = 0;
		EngineHost.RegisterScene("ApplicationLauncher", () => loads++);
		SingleManagerValidator.m_IgnoreLevelWasLoaded = false;
		GameObject go = new GameObject("Debugger");
		go.AddComponent<DebuggerScreen>();
		Object.DontDestroyOnLoad(go);

		EngineHost.Step(0.1f);
		Assert.Equal(0, loads);
		EngineHost.SetTouches(new Touch(new Vector2(10f, 10f), TouchPhase.Began));
		EngineHost.Step(0.1f);
		EngineHost.SetTouches(new Touch(new Vector2(10f, 10f), TouchPhase.Ended));
		EngineHost.Step(0.1f);
		// A second Began touch does not load the launcher again.
		EngineHost.SetTouches(new Touch(new Vector2(10f, 10f), TouchPhase.Began));
		EngineHost.Step(0.1f);
		Assert.Equal(1, loads);
		Assert.Equal("ApplicationLauncher", Application.loadedLevelName);
		Assert.False(SingleManagerValidator.m_IgnoreLevelWasLoaded);
		Object.Destroy(go);
		EngineHost.Step(0.1f);
		// Destroying the debugger sets the validator flag back.
		Assert.True(SingleManagerValidator.m_IgnoreLevelWasLoaded);
	}

	[Fact]
	public void DesignAndResolutionSingletonsDestroyTheirDuplicates()
	{
		EngineHost.Reset();
		ComplementLevelDesign design = new GameObject("Design").AddComponent<ComplementLevelDesign>();
		ComplementLevelDesign extraDesign = new GameObject("Design2").AddComponent<ComplementLevelDesign>();
		MultiResolutionManager resolution = new GameObject("Resolution").AddComponent<MultiResolutionManager>();
		MultiResolutionManager extraResolution = new GameObject("Resolution2").AddComponent<MultiResolutionManager>();
		EngineHost.Step(0.1f);
		// One step later the second of each pair is destroyed, and the first stays as Instance.
		Assert.True(design != null && extraDesign == null && extraResolution == null);
		Assert.Same(design, ComplementLevelDesign.Instance);
		Assert.Same(resolution, MultiResolutionManager.Instance);
	}
}
