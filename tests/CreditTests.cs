using System.Collections.Generic;
using UnityEngine;
using Xunit;
using SCREEN = ApplicationConfig.SCREEN;

/// <summary>The credits screen, CreditManager laying out and scrolling its credit objects.</summary>
public class CreditTests : WorldTests
{
	const string Url = "https://example.com/credits";

	static GameObject Prefab(string i_Name)
	{
		GameObject go = new GameObject(i_Name);
		go.SetActive(false);
		go.AddComponent<StyleSheet>();
		return go;
	}

	static GameObject Child(GameObject i_Parent, string i_Name)
	{
		GameObject go = new GameObject(i_Name);
		go.transform.parent = i_Parent.transform;
		return go;
	}

	static T Get<T>(GameObject i_Object) where T : class
	{
		return i_Object.GetComponent<T>();
	}

	/// <summary>
	/// The credits screen as the editor leaves it: its orthographic camera (view 10 high) is the text
	/// camera, the "Credits" container sits on that camera's sheet, and the list was written with the
	/// manager's Add methods: a group with three names, a logo 20 high, a text and a url. The game names
	/// no credits screen, so it stands here as the main menu, next to the first screen.
	/// </summary>
	static CreditManager ShowCredits()
	{
		LauncherScene.Start();
		GameObject block = Prefab("CreditGroup");
		EngineHost.RegisterAsset("Credits/CreditGroup", block);
		GameObject logo = Prefab("CreditLogo");
		Get<StyleSheet>(logo).Height = 20f;
		logo.AddComponent<CreditLogo>();
		EngineHost.RegisterAsset("Credits/CreditLogo", logo);
		GameObject url = Prefab("CreditUrl");
		url.AddComponent<CreditUrl>();
		UIButton button = url.AddComponent<UIButton>();
		button.actionInfo.Add(new UIActionInfo());
		button.actionInfo.Add(new UIActionInfo());
		EngineHost.RegisterAsset("Credits/CreditUrl", url);

		GameObject screen = new GameObject("CreditsScreen");
		screen.SetActive(false);
		Camera camera = Child(Child(screen, "Camera"), "Camera").AddComponent<Camera>();
		camera.orthographic = true;
		screen.AddComponent<UIScreen>().mCamera = camera;
		GameObject credits = Child(screen, "Credits");
		credits.AddComponent<StyleSheet>().CameraSheetActive = camera;
		CreditManager manager = Child(screen, "CreditManager").AddComponent<CreditManager>();
		manager.Credits = credits;
		manager.m_TextCamera = camera;
		manager.m_CreditGroupPrefab = block;
		manager.m_CreditLogoPrefab = logo;
		manager.m_CreditUrlPrefab = url;

		GameObject group = manager.AddGroup();
		Get<CreditGroup>(group).m_TextID = "CREDITS_TITLE";
		foreach (string key in new[] { "CREDITS_CODE", "CREDITS_ART", "CREDITS_SOUND" })
			Get<CreditItem>(manager.AddItem(group.transform)).m_TextID = key;
		manager.AddLogo();
		Get<CreditText>(manager.AddText()).m_TextID = "CREDITS_THANKS";
		manager.AddUrl(Url);
		EngineHost.RegisterAsset("Screens/MainMenuScreen", screen);

		Frames(30);
		ApplicationManager.Instance.LoadScreen(SCREEN.MainMenuScreen);
		Frames(30);
		Assert.Equal(SCREEN.MainMenuScreen, ApplicationManager.Instance.CurrentScreen);
		return CreditManager.Instance;
	}

	static float Y(GameObject i_Object)
	{
		return i_Object.transform.localPosition.y;
	}

	static float[] Ys(List<GameObject> i_Objects)
	{
		return i_Objects.ConvertAll(Y).ToArray();
	}

	static void Near(float[] i_Expected, float[] i_Actual)
	{
		Assert.Equal(i_Expected.Length, i_Actual.Length);
		for (int i = 0; i < i_Expected.Length; i++)
			Assert.Equal(i_Expected[i], i_Actual[i], 3);
	}

	[Fact]
	public void CreditsAreLaidOutTopToBottomAndTheListMovesRemovesAndErases()
	{
		CreditManager manager = ShowCredits();
		List<GameObject> list = manager.m_CreditObjects;
		GameObject group = list[0], logo = list[1], text = list[2], url = list[3];
		Assert.Equal(new[] { "CreditGroup(Clone)", "CreditLogo(Clone)", "CreditText(Clone)", "CreditUrl(Clone)" }, list.ConvertAll(o => o.name));

		// Percent of the view (10 high): the group at 0, its names 20, 30 and 40 under its title, then
		// 50 between blocks, the logo centred in its 20, the text, the url.
		Near(new[] { 0f, -10f, -16f, -21f }, Ys(list));
		Near(new[] { -2f, -3f, -4f }, Ys(Get<CreditGroup>(group).m_GroupItems));
		Assert.All(list, o => Assert.Same(manager.Credits.transform, o.transform.parent));

		UIManager.instance.Press(Get<UIButton>(url));
		Assert.Equal(Url, EngineHost.LastOpenedUrl);

		manager.MoveBaseObject(text, -1);
		manager.MoveBaseObject(group, -1);
		manager.MoveBaseObject(url, 1);
		Assert.Equal(new[] { group, text, logo, url }, list);
		manager.GenerateCredits();
		Near(new[] { 0f, -9f, -15f, -21f }, Ys(list));
		manager.MoveBaseObject(group, 1);
		Assert.Equal(new[] { text, group, logo, url }, list);

		manager.RemoveBaseObject(logo);
		Assert.Equal(new[] { text, group, url }, list);
		Assert.True(logo == null);

		manager.EraseAll();
		Assert.Empty(list);
		Assert.True(text == null && group == null && url == null);
	}

	[Fact]
	public void CreditsDriftFollowADragKeepTheFlickAndSpringBackFromTheTop()
	{
		CreditManager manager = ShowCredits();
		Transform credits = manager.Credits.transform;
		Frames(150);
		float y = credits.localPosition.y;
		Frames(1);
		Assert.Equal(manager.m_ScrollingMaxVelocity.y, credits.localPosition.y - y, 3);

		// 72 pixels are one unit of the view; the x axis, whose maximum velocity is 0, stays locked.
		EngineHost.SetMouse(new Vector3(640f, 360f, 0f), true);
		Frames(1);
		y = credits.localPosition.y;
		EngineHost.SetMouse(new Vector3(768f, 367.2f, 0f), true);
		Frames(1);
		Assert.Equal(y + 0.1f, credits.localPosition.y, 4);
		Assert.Equal(0f, credits.localPosition.x);

		// Released, the flick goes on and slows to a stop within 0.6 seconds.
		EngineHost.SetMouse(new Vector3(768f, 367.2f, 0f), false);
		Frames(1);
		y = credits.localPosition.y;
		Frames(1);
		Assert.Equal(0.1f * (1f - 1f / 18f), credits.localPosition.y - y, 4);
		Frames(20);
		y = credits.localPosition.y;
		Frames(5);
		Assert.Equal(y, credits.localPosition.y);

		// Dragged past the top, they ease back and snap onto it once close.
		EngineHost.SetMouse(new Vector3(640f, 360f, 0f), true);
		Frames(1);
		EngineHost.SetMouse(new Vector3(640f, 360f - 72f * (credits.localPosition.y + 0.5f), 0f), true);
		Frames(1);
		Assert.Equal(-0.5f, credits.localPosition.y, 4);
		EngineHost.SetMouse(new Vector3(640f, 0f, 0f), false);
		Frames(25);
		Assert.Equal(-0.5f, credits.localPosition.y, 4);
		for (int i = 0; i < 30 && credits.localPosition.y < 0f; i++)
		{
			y = credits.localPosition.y;
			Frames(1);
		}
		Assert.Equal(0f, credits.localPosition.y);
		Assert.InRange(y, -0.05f, 0f);
	}

	[Fact]
	public void RestingAtTheBottomGoesBackToThePreviousScreenAndADragWaitsAgain()
	{
		CreditManager manager = ShowCredits();
		Transform credits = manager.Credits.transform;
		float bottom = -manager.m_CreditObjects[3].transform.localPosition.y;

		// A drag past the bottom springs back to it, and the wait there starts.
		EngineHost.SetMouse(new Vector3(640f, 0f, 0f), true);
		Frames(1);
		EngineHost.SetMouse(new Vector3(640f, 72f * (bottom + 0.5f - credits.localPosition.y), 0f), true);
		Frames(1);
		EngineHost.SetMouse(Vector3.zero, false);
		for (int i = 0; i < 90 && credits.localPosition.y != bottom; i++)
			Frames(1);
		Assert.Equal(bottom, credits.localPosition.y);

		// Five seconds later a drag stops the wait; it starts again once the credits are back.
		Frames(150);
		EngineHost.SetMouse(new Vector3(640f, 360f, 0f), true);
		Frames(1);
		EngineHost.SetMouse(new Vector3(640f, 352.8f, 0f), true);
		Frames(1);
		EngineHost.SetMouse(Vector3.zero, false);
		Frames(180);
		Assert.True(manager != null && !UIManager.instance.IsInputLocked());
		Assert.Equal(bottom, credits.localPosition.y, 1);

		Frames(300);
		Assert.Equal(SCREEN.LevelSelectorScreen, ApplicationManager.Instance.CurrentScreen);
		Assert.True(manager == null);
	}

	[Fact]
	public void UpdateLocalizationRefreshesEveryObjectAndGroupItem()
	{
		CreditManager manager = ShowCredits();
		CreditGroup group = Get<CreditGroup>(manager.m_CreditObjects[0]);
		CreditText text = Get<CreditText>(manager.m_CreditObjects[2]);
		CreditItem art = Get<CreditItem>(group.m_GroupItems[1]);
		Assert.Equal(new[] { "Credits", "Art", "Thank you\nfor playing!" }, new[] { group.m_Text, art.m_Text, text.m_Text });

		Assert.True(LocalizationManager.Instance.SetLanguage(LanguageCode.FR));
		manager.UpdateLocalization();
		Assert.Equal(new[] { "Crédits", "Graphismes", "Merci\nd'avoir joué !" }, new[] { group.m_Text, art.m_Text, text.m_Text });
	}
}
