/*
 * Keeps one persistent instance that drives screen and scene changes. A request from LoadScreen or
 * LoadLevel locks input and starts a transition, then OnChangeScreenTransitionInDone picks the
 * scene or screen prefab to load. OnLevelWasLoaded and OnScreenLoaded finish the change by
 * instantiating the screen and transitioning out to UnlockScreen. When a loading screen is
 * requested, it is shown first and its end callback restarts the same sequence for the real
 * target. Alongside this the class keeps a back-navigation path of screens, reference-counted
 * static screens that are dropped on each scene load, and a reference count for light probes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApplicationManager : MonoBehaviour 
{

	/* 
	 * Constants And Internal Structures
	 * 
	 */

	#region STRUCTURES

	public class StaticScreen
	{

		/// <summary>
		/// Stays null until the prefab requested in LoadStaticScreen has been instantiated by
		/// InstantiateStaticScreen.
		/// </summary>
		public BaseScreen m_Screen;
		public Callback<BaseScreen> m_Callbackreturn;
		/// <summary>
		/// Number of LoadStaticScreen calls not yet matched by HideStaticScreen; it starts at 1 for
		/// the request that created the entry, and the screen is destroyed when it drops to zero.
		/// </summary>
		public int m_RequestQty;
		
		public StaticScreen(BaseScreen i_ScreenScript, Callback<BaseScreen> i_CallbackReturn)
		{
			
			m_Screen = i_ScreenScript;
			
			m_Callbackreturn		= i_CallbackReturn;
			
			m_RequestQty			= 1;
			
		}
	}

	#endregion

	/*
	 * Member Variables
	 *  
	 */

	#region MEMBER_VARIABLES

	// Screens and Scenes Dictionaries
	private Dictionary<ApplicationConfig.SCREEN,ApplicationConfig.SCENE>	m_ListScreens;		// Lista de screens -> escenas
	public ApplicationConfig.SCENE											m_DefaultSceneScreen;
	
	private Dictionary<ApplicationConfig.SCREEN,StaticScreen>				m_ListStaticScreens;// Lista de Screens static
	
	public ApplicationConfig.SCREEN											m_LoadingScreen;
	public ApplicationConfig.SCREEN											m_FirstScreen;

	/// <summary>
	/// True while the current request still has to pass through the loading screen;
	/// OnLoadingScreenEnd clears it so the next pass loads the real target.
	/// </summary>
	private bool															m_ShowLoading;
	private ApplicationConfig.SCREEN										m_CurrentScreen;
	/// <summary>
	/// Screen waiting to be shown; None while a screen is pending means the request is a level load
	/// by name held in m_LevelToLoad.
	/// </summary>
	private ApplicationConfig.SCREEN										m_NextScreenToShow = ApplicationConfig.SCREEN.None;
	private GameObject														m_CurrentScreenObject;
	/// <summary>
	/// Non-empty only for a LoadLevel request; LoadScreen empties it so GoingToLevel and
	/// OnLevelWasLoaded can tell the two kinds of request apart.
	/// </summary>
	private string															m_LevelToLoad = string.Empty;

	private AsyncOperation													m_Async;

	// Screens Path Stack
	[HideInInspector]
	public List<ApplicationConfig.SCREEN>									m_ScreenPath = new List<ApplicationConfig.SCREEN>();

	// Dimentions for backbuffer resize
	[HideInInspector]
	public float															m_ScreenWidth;
	[HideInInspector]
	public float															m_ScreenHeight;

	// Resources To Preload
	public TextAsset[]														m_PreloadedFont;

	/// <summary>
	/// Starts true and is set true again whenever a new screen begins its transition out;
	/// UnlockScreen clears it, and InstantiateStaticScreen reads it to decide whether a late static
	/// screen unlocks itself at once.
	/// </summary>
	private bool															m_IsLock = true;

	public UIManager														m_LockUIManager;

	/// <summary>
	/// LightProbesShow loads the probes only when the count goes from 0 to 1, and LightProbesHide
	/// clears them when it returns to 0.
	/// </summary>
	private int																LightProbesNeeded = 0; // a refcounted way to turn on/off light probes

	#endregion

	/*
	 * 
	 * Member Functions
	 *
	 */

	#region MEMBER_FUNCTIONS

	public bool IsLockScreen
	{

		get
		{
			
			return m_IsLock;
			
		}
		
	}

	/************************************/
	/******* INTERNAL DATA CONTROL ******/
	/************************************/

	// Singleton: Internal variables
	private static ApplicationManager s_Instance;
	public static ApplicationManager Instance
	{
		get {	return s_Instance; }
	}						// singleton



	// App public data (read only)
	private static ApplicationConfig.ApplicationData m_ApplicationData;
	public static ApplicationConfig.ApplicationData ApplicationData
	{
		get { return m_ApplicationData; }
	}


	/************************************/
	/************* LOAD SCREEN **********/
	/************************************/

	public bool GoingToLevel
	{
		get 
		{ 
			// True only for a LoadLevel request, since LoadScreen empties m_LevelToLoad and
			// LoadLevel sets the next screen to None.
			return  m_LevelToLoad != string.Empty && 
					m_NextScreenToShow == ApplicationConfig.SCREEN.None;
		}
	}

	public AsyncOperation Async
	{
		get { return m_Async; }
	}


	/************************************/
	/********** RESOLUTION RESIZE *******/
	/************************************/

	void Awake() 
	{
		m_ScreenWidth		= Screen.width;
		m_ScreenHeight		= Screen.height;
		Application.targetFrameRate = 60;
		DontDestroyOnLoad(this.gameObject);

		// Singleton implementation
		if(s_Instance == null)
			s_Instance = this;
		else
		{
			// A second manager removes its whole GameObject and returns before the startup below,
			// so the first screen is loaded only once.
			Destroy(this.gameObject);
			return;
		}

		// Reading ApplicationData 
		m_ApplicationData = ApplicationConfig.ApplicationData.LoadBuildbotConfig();

		// Get Static Screens Holder List
		m_ListStaticScreens = new Dictionary<ApplicationConfig.SCREEN, StaticScreen>();

		// Set the screens
		SetScreens();

		if( m_PreloadedFont != null )
			foreach( TextAsset font in m_PreloadedFont )
			{
				FontStore.GetFont(font);
			}
		
		// -1 is Unity's SleepTimeout.NeverSleep, which keeps the device screen on.
		Screen.sleepTimeout = -1;

		// Shows the first screen through the normal load sequence, without a loading screen.
		LoadScreen(m_FirstScreen);

	}

	private void OnDestroy()
	{
		if (s_Instance == this)
			s_Instance = null;
	}

	#region FIX_ANDROID_MESH_HIDDEN

	void OnApplicationPause(bool ab_Paused) 
	{
		if (!ab_Paused)
		{
			// On resume, each skinned mesh's vertex, color and UV arrays are read and assigned
			// back to themselves, which makes Unity upload the mesh data again.
			var meshes = (SkinnedMeshRenderer[])FindObjectsOfType(typeof(SkinnedMeshRenderer));

			foreach (SkinnedMeshRenderer mesh in meshes)
			{
				mesh.sharedMesh.vertices = mesh.sharedMesh.vertices;
				mesh.sharedMesh.colors = mesh.sharedMesh.colors;
				mesh.sharedMesh.colors32 = mesh.sharedMesh.colors32;
				mesh.sharedMesh.uv = mesh.sharedMesh.uv;
			}
		}
	}

	#endregion

	/************************************/
	/************ GLOBAL DATA ***********/
	/************************************/

	public void SetScreens()
	{
		// The map starts empty here, so until entries are added, GetNeededScene resolves every
		// screen to m_DefaultSceneScreen.
		m_ListScreens			= new Dictionary<ApplicationConfig.SCREEN, ApplicationConfig.SCENE>();
		m_DefaultSceneScreen	= ApplicationConfig.SCENE.UIMainScreen;
	}
		

	/************************************/
	/*** FUNCTION METHODS IMPLEMENTAION */
	/************************************/

	#region FUNCTION_METHODS_IMPLEMENTAION

	/************************************/
	/***** LOAD & SHOW CUSTOM SCREEN ****/
	/************************************/

	public void LoadScreen(ApplicationConfig.SCREEN i_Screen)
	{
		LoadScreen(i_Screen, false);
	}

	public void LoadScreen(ApplicationConfig.SCREEN i_Screen, bool i_ShowLoading)
	{
		m_ShowLoading			= i_ShowLoading;
		m_NextScreenToShow		= i_Screen;
		m_LevelToLoad			= string.Empty;

		LockScreen();
		// Nothing is loaded yet; OnChangeScreenTransitionInDone runs once the transition in has
		// finished.
		TransitionManager.Instance.StartTransitionIn(new Callback(OnChangeScreenTransitionInDone));
	}

	public void LoadLevel(string i_Level)
	{
		LoadLevel(i_Level, true);
	}

	public void LoadLevel(string i_Level, bool i_ShowLoading)
	{
		m_ShowLoading			= i_ShowLoading;
		m_NextScreenToShow		= ApplicationConfig.SCREEN.None;
		m_LevelToLoad			= i_Level;

		LockScreen();
	
		// Without a loading screen the scene load starts at once, with no transition in; the
		// transition out still runs from OnLevelWasLoaded.
		if(i_ShowLoading)
			TransitionManager.Instance.StartTransitionIn(new Callback(OnChangeScreenTransitionInDone));
		else
			OnChangeScreenTransitionInDone();
		
	}

	void OnLevelWasLoaded(int level)
	{

		// Loading a scene destroys the previous screen object, so the reference is dropped here.
		m_CurrentScreenObject	= null;
		
		// Si se esta para por aqui cargando una escena
		if(m_NextScreenToShow == ApplicationConfig.SCREEN.None && m_LevelToLoad != string.Empty && !m_ShowLoading)
		{
			// A plain level load with no loading screen ends here: input stays locked until the
			// transition out calls UnlockScreen.
			m_IsLock	= true;
			TransitionManager.Instance.StartTransitionOut(new Callback(UnlockScreen));
		}
		else
		{
			// Screen and loading-screen requests continue here; because the needed scene is now
			// the loaded one, this pass loads the screen prefab instead of another scene.
			OnChangeScreenTransitionInDone();
		}

		PoolManager.Instance.ClearPool();

		if (m_ListStaticScreens != null)
		{
			// Static screens belonged to the old scene, so their entries and reference counts are
			// dropped.
			m_ListStaticScreens.Clear();
		}

		System.GC.Collect();
		Resources.UnloadUnusedAssets();


	}

	private void OnChangeScreenTransitionInDone()
	{
		// While a loading screen is pending it is shown first, whatever the final target is; for a
		// LoadLevel call the level itself is loaded on the pass after OnLoadingScreenEnd clears
		// m_ShowLoading.
		if(m_ShowLoading)
		{
			ApplicationConfig.SCENE i_Scene = GetNeededScene(m_LoadingScreen);

			// Si la escena actual es la misma que la que estoy pidiendo
			if(i_Scene.ToString() == Application.loadedLevelName)
			{
				Data.Load("Screens", m_LoadingScreen.ToString(), typeof(GameObject), new Callback<string, Object>(OnScreenLoaded), string.Empty ,false);
			}
			else
			{
				// The screen prefab is loaded later, when OnLevelWasLoaded calls back into this
				// method.
				StartCoroutine(LoadSceneAsync(i_Scene.ToString()));
			}
		}
		else 
		{

			if(m_NextScreenToShow != ApplicationConfig.SCREEN.None)
			{
				ApplicationConfig.SCENE i_Scene = GetNeededScene(m_NextScreenToShow);
				
				// Si la escena actual es la misma que la que estoy pidiendo
				if(i_Scene.ToString() == Application.loadedLevelName)
				{
					Data.Load("Screens", m_NextScreenToShow.ToString(), typeof(GameObject), new Callback<string, Object>(OnScreenLoaded), string.Empty ,false);
				}
				else
				{
					StartCoroutine(LoadSceneAsync(i_Scene.ToString()));
				}
			}
			else 
			{
				// LoadLevel target: loaded directly by scene name, after which OnLevelWasLoaded
				// transitions out.
				StartCoroutine(LoadSceneAsync(m_LevelToLoad));
			}
		}
	}
		


	private void OnScreenLoaded(string i_Token, Object i_Screen)
	{
		// The back path is skipped before any screen has been shown and when the current screen is
		// LoadingScreen.
		if ((m_CurrentScreen != ApplicationConfig.SCREEN.None) && (m_CurrentScreen != ApplicationConfig.SCREEN.LoadingScreen))
		{
			UpdateScreenPath(m_CurrentScreen, m_NextScreenToShow);
		}
		if (m_CurrentScreenObject != null)
		{
			Destroy(m_CurrentScreenObject);
		}
		m_CurrentScreenObject	= Instantiate(i_Screen) as GameObject;
		
		// Locked again before the transition out, so a static screen instantiated during it waits
		// for UnlockScreen.
		m_IsLock				= true;

		TransitionManager.Instance.StartTransitionOut(new Callback(UnlockScreen));

		// Si el screen que estoy cargando soporta el unlock screen, se lo pido
		BaseScreen i_BaseScreen = m_CurrentScreenObject.GetComponent<BaseScreen>();
		if(i_BaseScreen != null)
		{
			i_BaseScreen.UnlockScreen();
		}
		
		if (m_ShowLoading)
		{
			// For a loading screen, the current screen and pending target stay unchanged so
			// OnLoadingScreenEnd can resume toward the target.
			m_CurrentScreenObject.GetComponent<LoadingScreen>().SetEndindCallback(new Callback(OnLoadingScreenEnd));
		}
		else
		{
			m_CurrentScreen							= m_NextScreenToShow;
			m_NextScreenToShow						= ApplicationConfig.SCREEN.None;
		}
	}

	private void OnLoadingScreenEnd()
	{
		// Clearing the flag before the new transition makes the next
		// OnChangeScreenTransitionInDone load the real target instead of the loading screen again.
		m_ShowLoading			= false;
		LockScreen();
		TransitionManager.Instance.StartTransitionIn(new Callback(OnChangeScreenTransitionInDone));
	}

	#endregion	

	#endregion

	private ApplicationConfig.SCENE GetNeededScene(ApplicationConfig.SCREEN i_ScreenID)
	{
		ApplicationConfig.SCENE	i_Scene;
		if(!m_ListScreens.TryGetValue(i_ScreenID, out i_Scene))
		{
			i_Scene	= m_DefaultSceneScreen;
		}
		return i_Scene;
		
	}

	/// <summary>
	/// Destroys the current screen object first, then exposes the running operation through Async
	/// until the load finishes, after which Async is null again.
	/// </summary>
	private IEnumerator LoadSceneAsync(string i_SceneToLoad)
	{

		if(m_CurrentScreenObject != null)
		{
			Destroy(m_CurrentScreenObject);
			m_CurrentScreenObject = null;
		}

		m_Async = Application.LoadLevelAsync(i_SceneToLoad);

		yield return m_Async;

		m_Async = null;
		
	}

	#region Screen_Path_Stack

	public void UpdateScreenPath(ApplicationConfig.SCREEN i_LeavingScreen, ApplicationConfig.SCREEN i_EnteringScreen)
	{
		// Going back pops the path: with [A, B] and B entering, B is at index 1, entries from the
		// end down to index 1 are removed and [A] is left. Going forward pushes: with [A], leaving
		// B for C gives [A, B]. Reloading the same screen changes nothing.
		if (m_ScreenPath.Contains(i_EnteringScreen))
		{
			int i_ScreenIndex = m_ScreenPath.IndexOf(i_EnteringScreen);
			for (int i = m_ScreenPath.Count - 1; i >= i_ScreenIndex; i--)
			{
				m_ScreenPath.RemoveAt(i);
			}
		}
		else if (i_LeavingScreen != i_EnteringScreen)
		{
			m_ScreenPath.Add(i_LeavingScreen);
		}
	}

	/// <summary>
	/// Gets Current ApplicationConfig.Screen
	/// </summary>
	/// <value>Current ApplicationConfig.Screen</value>
	public ApplicationConfig.SCREEN CurrentScreen
	{
		get { return m_CurrentScreen; }
	}

	/// <summary>
	/// Loads the Previous Screen
	/// </summary>
	public void LoadPreviousScreen()
	{
		LoadPreviousScreen(false);
	}

	/// <summary>
	/// Loads the Previous Screen whit option of showing loading or no.
	/// </summary>
	/// <param name="i_LoadingScreen">Set true or false to show a loadingScreen</param>
	public void LoadPreviousScreen(bool i_LoadingScreen)
	{
		if (m_ScreenPath.Count == 0)
		{
			return;
		}

		// The last path entry is the screen to go back to; OnScreenLoaded later removes it and
		// anything after it through UpdateScreenPath.
		LoadScreen(m_ScreenPath[m_ScreenPath.Count - 1], i_LoadingScreen);
	}

	#endregion 


	#region LOCK_&_FORCE_UNLOCK_SCREEN
	
	/***********************************/
	/***** LOCK & FORCE UNLOCK SCREEN **/
	/***********************************/
	
	/// <summary>
	/// Locks the screen.
	/// </summary>
	public void LockScreen()
	{
		// Unity's implicit null check lets this run without a UIManager assigned.
		if( ( m_LockUIManager ) && ( !m_LockUIManager.IsInputLocked() ) )
			m_LockUIManager.LockInput();
	}
	
	/// <summary>
	/// Unlocks the screen.
	/// </summary>
	public void UnlockScreen()
	{
		if( ( m_LockUIManager ) && ( m_LockUIManager.IsInputLocked() ) )
			m_LockUIManager.UnlockInput();

		// Also unlocks every static screen currently held; a static screen that finishes loading
		// afterwards unlocks itself in InstantiateStaticScreen, because m_IsLock is then false.
		foreach ( StaticScreen i_StaticScreen in m_ListStaticScreens.Values )
		{
			i_StaticScreen.m_Screen.UnlockScreen();
		}

		m_IsLock				= false;
	}

	public void ForceUnlockScreen()
	{
		if ( m_LockUIManager )
		{
			// Keeps calling UnlockInput until the UI manager reports input unlocked; it does not
			// change m_IsLock or touch static screens.
			while( m_LockUIManager.IsInputLocked() )
				m_LockUIManager.UnlockInput();
		}
	}

	#endregion	


	#region STATIC_SCREENS

	public void LoadStaticScreen(ApplicationConfig.SCREEN i_Screen, Callback<BaseScreen> i_Callback)
	{
	
		// Create the screen if not exist
		if (!m_ListStaticScreens.ContainsKey(i_Screen))
		{
			StaticScreen			i_StaticScreen			= new StaticScreen(null,i_Callback);
			m_ListStaticScreens.Add(i_Screen,i_StaticScreen);
			Data.Load("Screens", i_Screen.ToString(), typeof(GameObject), new Callback<string, Object>(InstantiateStaticScreen), ((int)i_Screen).ToString(),false);
		}
		else 
		{
			m_ListStaticScreens[i_Screen].m_RequestQty++;
			
			// Devuelve la refencia del screen... es un callback inmediato.
			if (i_Callback != null)
				i_Callback(m_ListStaticScreens[i_Screen].m_Screen);
				
		}
	}

	public void HideStaticScreen(ApplicationConfig.SCREEN i_Screen)
	{
		
		if (m_ListStaticScreens.ContainsKey(i_Screen))
		{
			// Each hide undoes one request; for example, two LoadStaticScreen calls need two hides
			// before the object is destroyed and the entry removed. Hiding a screen with no entry
			// does nothing.
			if( --m_ListStaticScreens[i_Screen].m_RequestQty <= 0)
			{
				Destroy(m_ListStaticScreens[i_Screen].m_Screen.gameObject);
				m_ListStaticScreens.Remove(i_Screen);
			}
		}
	}

	public BaseScreen GetStaticScreen(ApplicationConfig.SCREEN i_Screen)
	{
		if (m_ListStaticScreens.ContainsKey(i_Screen))
		{
			return m_ListStaticScreens[i_Screen].m_Screen;	
		}
		return null;
	}

	private void InstantiateStaticScreen(string i_Id, Object i_Object)
	{
		// Turns the numeric token from LoadStaticScreen back into the screen key.
		ApplicationConfig.SCREEN i_Screen	= (ApplicationConfig.SCREEN)int.Parse(i_Id); 
		
		GameObject	i_Screen_GO				= Instantiate(i_Object) as GameObject;
		
		BaseScreen	i_ScreenScript			= i_Screen_GO.GetComponent<BaseScreen>();
		m_ListStaticScreens[i_Screen].m_Screen = i_ScreenScript;
		
		// The stored callback is the one from the request that created the entry; later requests
		// were answered immediately in LoadStaticScreen.
		if (m_ListStaticScreens[i_Screen].m_Callbackreturn != null)
			m_ListStaticScreens[i_Screen].m_Callbackreturn(i_ScreenScript);

		// Unlock
		if(!m_IsLock)
			i_ScreenScript.UnlockScreen();
		
	}

	#endregion

	#region 3D_STUFF

	/************************************/
	/************* LIGHT PROBES *********/
	/************************************/
	
	public void LightProbesShow()
	{
		if( LightProbesNeeded == 0 )
		{
			Data.Load("LightProbes", "LightProbe", typeof(LightProbes), new Callback<string, Object>(LightProbesLoaded), string.Empty, false);
		}
		LightProbesNeeded += 1;
	}
	
	public void LightProbesHide()
	{
		LightProbesNeeded -= 1;
		
		if( LightProbesNeeded == 0 )
		{
			LightmapSettings.lightProbes = null;
		}
	}
	
	private void LightProbesLoaded(string i_ID, Object i_Light)
	{
		// The loaded asset is instantiated and made the scene's active light probes.
		LightmapSettings.lightProbes = Instantiate(i_Light) as LightProbes;
	}

	#endregion

	#region MEMORY_WARNING

	public void ApplicationDidReceiveMemoryWarning()
	{
		// Same cleanup as after a scene load: a collection, then unloading assets no longer
		// referenced.
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
	}

	#endregion
}
