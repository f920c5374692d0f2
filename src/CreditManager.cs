/*
 * Lays out a vertical list of credit entries (groups with item rows, logos, text and link buttons)
 * under one container, and scrolls that container by auto-scroll, by mouse or touch drag, or by a
 * coasting fling after release. The Add, Remove and Move methods edit m_CreditObjects, whose order
 * is the layout order. Every Add method except AddItem then reruns GenerateCredits, which walks
 * the list and assigns StyleSheet margins from a running offset. Awake registers the first
 * instance and runs Init, which measures the scroll limit from the container's children. Update
 * then reads input each frame and routes drag motion through OnDragMove; when the container is
 * neither dragged nor coasting, Update pulls it back inside m_MinPos..m_MaxPos. Settling at the
 * upper limit starts a timed return to the previous screen, and any new drag cancels it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Fabric;

public class CreditManager : MonoBehaviour{
	
	[SerializeField]
	private GameObject 					m_Credits						= null;
	public bool 						m_IsLocalized					= false;
	/// <summary>
	/// Auto-scroll velocity the credits drift toward while in bounds, applied per frame rather than
	/// per second; an axis set to zero here also discards drag motion on that axis, so the default
	/// (0, 0.05, 0) scrolls and drags only vertically.
	/// </summary>
	public Vector3 						m_ScrollingMaxVelocity 			= new Vector3(0.0f, 0.05f, 0.0f);
	public GameObject					m_CreditGroupPrefab				= null;
	public GameObject					m_CreditLogoPrefab				= null;
	public GameObject					m_CreditUrlPrefab				= null;
	public float 						m_BounceSmoothing				= 1.0f;
	/// <summary>
	/// The order of this list is the top-to-bottom layout order used by GenerateCredits;
	/// MoveBaseObject reorders it.
	/// </summary>
	public List<GameObject>				m_CreditObjects					= new List<GameObject>();
	[SerializeField]
	private Vector3 					m_MinPos						= Vector3.zero;
	[SerializeField]
	private Vector3 					m_MaxPos						= Vector3.zero;
	public bool							m_IsDraggable					= true;
	/// <summary>
	/// Height given to group titles, and through m_TitleSize to item rows as well.
	/// </summary>
	public float						m_GroupSize						= 6.0f;
	public float						m_TextSize						= 5.0f;
	public float						m_OffsetGroupGroup				= 50.0f;
	/// <summary>
	/// Item j of a group sits at m_OffsetTitleName + j * m_OffsetNameName below its group, so with
	/// the defaults rows fall at 20, 30, 40 and so on.
	/// </summary>
	public float						m_OffsetTitleName				= 20.0f;
	public float						m_OffsetNameName				= 10.0f;
	/// <summary>
	/// Counts back from the lowest child when AssignMaxPos picks the child that sets the upper
	/// limit; 0 picks the lowest, and the value must stay below the child count.
	/// </summary>
	public int 							m_IndexLastItem					= 0;
	public int							m_SecondAutoQuit				= 10;
	/// <summary>
	/// Converts pointer positions from screen to world space, and supplies orthographicSize for
	/// converting row heights during layout.
	/// </summary>
	public Camera						m_TextCamera					= null;
	
#region private
	private static CreditManager 		m_Instance						= null;
	/// <summary>
	/// Running top offset during GenerateCredits; each entry's margin is taken from it, and it then
	/// grows by that entry's space.
	/// </summary>
	private float						m_CurrentPos					= 0.0f;
	private Vector3 					m_CurrentVelocity 				= Vector3.zero;
	private Vector3 					m_Temp 							= Vector3.zero;
	/// <summary>
	/// Keeps the auto-quit coroutine from being started twice; cleared when a drag stops it.
	/// </summary>
	private bool 						m_TimerStart					= false;
	/// <summary>
	/// True while a press that began on an earlier frame is held, so Update can tell the first
	/// frame of a press from the rest.
	/// </summary>
	private bool						m_Pressed						= false;
	private Vector3						m_2DCurrentPos;
	private Vector3						m_2DLastPos;
	/// <summary>
	/// Set on press and kept until coasting ends; while it is true, Update skips auto-scroll and
	/// the pull back into bounds.
	/// </summary>
	private bool						m_easeOut						= false;
	/// <summary>
	/// Length of the coasting decay; after it the container idles until m_time reaches 1 second.
	/// </summary>
	private float						m_maxEaseTime					= 0.6f; // In seconds
	private float						m_time							= 0.0f;
	private Vector3						m_startingVelocity				= new Vector3();
	/// <summary>
	/// Velocities of the last three drag frames, oldest first; reset to zeros on each press and
	/// read on release to pick the fling velocity.
	/// </summary>
	private Vector3[]					m_previousSpeed					= null;
	private float						m_TitleSize						= 0.0f;
	private float						m_NameSize						= 0.0f;
#endregion

#region make singleton
	/// <summary>
	/// Only the first instance registers itself and runs Init; a later one stays unregistered and
	/// keeps its serialized m_MaxPos.
	/// </summary>
	void Awake(){
		if(m_Instance == null){
			m_Instance = this;
			Init();
		}
	}
#endregion
	
	void Start(){
		UpdateLocalization();
	}

	public void Init(){
		if (m_IsDraggable){
			// The limit comes from the children's local positions, then the container is reset to
			// its origin so scrolling starts from the top.
			AssignMaxPos();
			m_Credits.transform.localPosition = Vector3.zero;
		}
	}

#region Update method	

	public void Update(){
		if (Input.GetMouseButton(0) && m_Pressed == true){
			// On later frames of a held press, the previous sample becomes m_2DLastPos and a new
			// one is read, so OnDragMove receives only this frame's movement.
			m_2DLastPos = m_2DCurrentPos;
			// With two or more touches the first touch is followed; otherwise the mouse position
			// is used.
			if (Input.touchCount < 2)
			{
				m_2DCurrentPos = Input.mousePosition;
			}
			else
			{
				Touch UnitedTouch = Input.GetTouch(0);
				m_2DCurrentPos.x = UnitedTouch.position.x;
				m_2DCurrentPos.y = UnitedTouch.position.y;
				m_2DCurrentPos.z = 0;
			}
			OnDragMove(false);
		}
		else if (Input.GetMouseButton(0) || (Input.GetMouseButton(0) && m_Pressed == false)){
			// First frame of a press: the history is cleared and the last position is set equal to
			// the current one, so the first drag step is zero instead of a jump from an old
			// sample.
			m_easeOut = true;
			m_Pressed = true;
			m_previousSpeed = new Vector3[] {Vector3.zero, Vector3.zero, Vector3.zero};
			if (Input.touchCount < 2)
			{
				m_2DCurrentPos = Input.mousePosition;
			}
			else
			{
				Touch UnitedTouch = Input.GetTouch(0);
				m_2DCurrentPos.x = UnitedTouch.position.x;
				m_2DCurrentPos.y = UnitedTouch.position.y;
				m_2DCurrentPos.z = 0;
			}
			m_2DLastPos = m_2DCurrentPos;
		}
		else if(Input.GetMouseButtonUp(0)){
			// The fling velocity is the newest non-zero history entry, so a still final frame does
			// not cancel it; for example (0,0.2,0), (0,0.3,0), zero gives (0,0.3,0). If all three
			// entries are zero, nothing coasts.
			m_CurrentVelocity = Vector3.zero;
			int	Max = m_previousSpeed.Length;
			for (int i = 0; i < Max; i++){
				if (m_previousSpeed[i] != Vector3.zero){
					m_CurrentVelocity = m_previousSpeed[i];
				}
			}
			m_startingVelocity	= m_CurrentVelocity;
			m_time = 0;
			m_Pressed = false;
		}
		else if (m_easeOut == true){
			// OnDragMove(true) decays the fling for m_maxEaseTime seconds, the container then
			// holds still until m_time reaches 1 second, and only then do auto-scroll and bounds
			// resume.
			m_time += Time.deltaTime;
			if(m_time <= m_maxEaseTime){
				OnDragMove(true);
			}
			else if(m_time >= 1.0f){
				m_CurrentVelocity = Vector3.zero;
				m_easeOut = false;
			}
		}
	
		// Check to make sure the credits are within the previously set min/max bounding points.
		if (m_IsDraggable == true && m_easeOut == false){
			if ( m_Credits.transform.localPosition.y >= m_MinPos.y && m_Credits.transform.localPosition.y <= m_MaxPos.y){
				// Velocity moves a Time.deltaTime fraction toward m_ScrollingMaxVelocity each
				// frame, so auto-scroll speeds back up gradually after a drag or fling.
				m_CurrentVelocity = Vector3.Lerp( m_CurrentVelocity, m_ScrollingMaxVelocity, Time.deltaTime);
			}
			else{
				// Outside the limits, auto-scroll stops and y is eased toward the crossed limit
				// through ValnorexTween.easeOutElastic.
				m_Temp = m_Credits.transform.localPosition;
				m_CurrentVelocity = Vector3.zero;
				if (m_Credits.transform.localPosition.y < m_MinPos.y){
					m_Temp.y = ValnorexTween.easeOutElastic(m_Temp.y, m_MinPos.y, Time.deltaTime);
					m_Credits.transform.localPosition = m_Temp;
					// Within 0.01 of the limit the whole local position, x and z included, is
					// replaced by the limit vector.
					if (m_Credits.transform.localPosition.y < m_MinPos.y + 0.01f){
						if (m_Credits.transform.localPosition.y > m_MinPos.y - 0.01f){
							m_Credits.transform.localPosition = m_MinPos;
						}
					}
				}
				else if (m_Credits.transform.localPosition.y > m_MaxPos.y){
					m_Temp.y = ValnorexTween.easeOutElastic(m_Temp.y, m_MaxPos.y, Time.deltaTime);
					m_Credits.transform.localPosition = m_Temp;
					if (m_Credits.transform.localPosition.y < m_MaxPos.y + 0.01f){
						if (m_Credits.transform.localPosition.y > m_MaxPos.y - 0.01f){
							
							// The flag keeps repeated settles at the upper limit from starting
							// more coroutines.
							if(m_TimerStart == false)
							{
								m_TimerStart = true;
								StartCoroutine("QuitCreditAuto");
							}
							
							m_Credits.transform.localPosition = m_MaxPos;	
						}
					}
				}
			}
		// Runs only while draggable and not coasting; Translate works in the container's own
		// space, and the step is per frame, not scaled by deltaTime.
		m_Credits.transform.Translate(m_CurrentVelocity);
		} 
    } // End Update
#endregion Update method	
	
	/// <summary>
	/// Started by name so that OnDragMove can stop it by name; if no drag interrupts, it returns to
	/// the previous screen after m_SecondAutoQuit seconds.
	/// </summary>
	IEnumerator QuitCreditAuto(){
        yield return new WaitForSeconds(m_SecondAutoQuit);
		
		ApplicationManager.Instance.LoadPreviousScreen();
	}
	
	/// <summary>
	/// Moves the container by one frame of drag or coasting, and drops any step that would push it
	/// further past a limit it already touches.
	/// </summary>
	public void OnDragMove(bool easeOut){
		if (!easeOut)
		{
			// Clearing the flag lets the next settle at the upper limit start a fresh timer.
			if (m_TimerStart == true)
			{
				m_TimerStart = false;
				StopCoroutine("QuitCreditAuto");
			}
			
			// The drag step is the world-space distance between this frame's and last frame's
			// pointer positions, taken through m_TextCamera.
			m_CurrentVelocity = m_TextCamera.ScreenToWorldPoint(m_2DCurrentPos) - m_TextCamera.ScreenToWorldPoint(m_2DLastPos);
			if (m_ScrollingMaxVelocity.x == 0.0f){
				m_CurrentVelocity.x = 0.0f;		
			}
			if (m_ScrollingMaxVelocity.y == 0.0f){
				m_CurrentVelocity.y = 0.0f;		
			}
			// At or below m_MinPos a downward step is dropped, and at or above m_MaxPos an upward
			// one; movement back toward the range still passes.
			if (((m_Credits.transform.localPosition.y <= m_MinPos.y) && m_CurrentVelocity.y < 0.0f) 
					||  ((m_Credits.transform.localPosition.y >= m_MaxPos.y) && m_CurrentVelocity.y > 0.0f)){
				m_CurrentVelocity.y = 0.0f;		
			}
			if (((m_Credits.transform.localPosition.x <= m_MinPos.x) && m_CurrentVelocity.x < 0.0f) 
					||  ((m_Credits.transform.localPosition.x >= m_MaxPos.x) && m_CurrentVelocity.x > 0.0f)){
				m_CurrentVelocity.x = 0.0f;		
			}
			// Shifts the history one slot, dropping the oldest entry; the release code in Update
			// reads it.
			m_previousSpeed[0] = m_previousSpeed[1];
			m_previousSpeed[1] = m_previousSpeed[2];
			m_previousSpeed[2] = m_CurrentVelocity;
			m_Credits.transform.Translate(m_CurrentVelocity);
		}
		else
		{
			// Linear decay: at m_time 0.3 with m_maxEaseTime 0.6 the step is half of
			// m_startingVelocity, and it reaches zero at 0.6.
			m_CurrentVelocity.x = m_startingVelocity.x * (1 - (m_time / m_maxEaseTime));
			m_CurrentVelocity.y = m_startingVelocity.y * (1 - (m_time / m_maxEaseTime));
			m_CurrentVelocity.z = 0;
			
			if (((m_Credits.transform.localPosition.y <= m_MinPos.y) && m_CurrentVelocity.y < 0.0f) 
					||  ((m_Credits.transform.localPosition.y >= m_MaxPos.y) && m_CurrentVelocity.y > 0.0f)){
				m_CurrentVelocity.y = 0.0f;	
			}
			
			if (((m_Credits.transform.localPosition.x <= m_MinPos.x) && m_CurrentVelocity.x < 0.0f) 
					||  ((m_Credits.transform.localPosition.x >= m_MaxPos.x) && m_CurrentVelocity.x > 0.0f)){
				m_CurrentVelocity.x = 0.0f;	
			}
			m_Credits.transform.Translate(m_CurrentVelocity);
		}
	}
	
#region Add methods
	
	/// <summary>
	/// Adds a new GameObject containing a CreditGroup script to the List m_CreditObjects.
	/// </summary>
	/// <returns>
	/// GameObject.
	/// </returns>
	public GameObject AddGroup(){
		// CreditGroup is added here along with a back reference to this manager, and the layout is
		// rebuilt so the group lands at the end.
		GameObject CreditObject = (GameObject) GameObject.Instantiate(m_CreditGroupPrefab);
		CreditObject.AddComponent<CreditGroup>();
		CreditObject.GetComponent<CreditGroup>().m_CreditManagerRef = this;
		
		m_CreditObjects.Add(CreditObject);
		GenerateCredits();
		return CreditObject;
	}
	
	/// <summary>
	/// Adds a GameObject containing CreditItem.cs to a CreditGroup.
	/// </summary>
	/// <returns>
	/// GameObject.
	/// </returns>
	public GameObject AddItem(Transform i_Parent){
		// Rows are built from the group prefab too; the row is appended only to the parent's
		// m_GroupItems, not to m_CreditObjects, and no layout runs, so it is placed at the next
		// GenerateCredits. The parent needs a CreditGroup.
		GameObject CreditItemObject = (GameObject) GameObject.Instantiate(m_CreditGroupPrefab);
		CreditItemObject.name = "CreditItem(Clone)";
		CreditItemObject.AddComponent<CreditItem>();
		i_Parent.GetComponent<CreditGroup>().m_GroupItems.Add(CreditItemObject);
		return CreditItemObject;
	}
	
	/// <summary>
	/// Adds a new GameObject containing CreditLogo.cs to the List m_CreditObjects.
	/// </summary>
	/// <returns>
	/// The logo.
	/// </returns>
	public GameObject AddLogo(){
		GameObject LogoObject = (GameObject)GameObject.Instantiate(m_CreditLogoPrefab);
		// The logo prefab must already carry CreditLogo, because the component is fetched rather
		// than added.
		LogoObject.GetComponent<CreditLogo>().m_CreditManagerRef = this;
		
		m_CreditObjects.Add(LogoObject);
		GenerateCredits();
		return LogoObject;
	}
	
	/// <summary>
	/// Adds a new GameObject containing CreditText.cs to the List m_CreditObjects .
	/// </summary>
	/// <returns>
	/// GameObject.
	/// </returns>
	public GameObject AddText(){
		GameObject CreditObject = (GameObject) GameObject.Instantiate(m_CreditGroupPrefab);
		CreditObject.name = "CreditText(Clone)";
		// A text entry is the group prefab with CreditText added instead of CreditGroup.
		CreditObject.AddComponent<CreditText>();
		m_CreditObjects.Add(CreditObject);
		GenerateCredits();
		return CreditObject;
	}
	
	/// <summary>
	/// Adds a new GameObject containing CreditUrl.cs to the List m_CreditObjects .
	/// </summary>
	/// <returns>
	/// GameObject.
	/// </returns>
	public GameObject AddUrl(string url){
		GameObject CreditObject = (GameObject) GameObject.Instantiate(m_CreditUrlPrefab);
		CreditObject.name = "CreditUrl(Clone)";
		CreditUrl BlendingCreditUrl = CreditObject.GetComponent<CreditUrl>();
		UIButton uiButton = CreditObject.GetComponent<UIButton>();
		// The first two button actions are both pointed at OnUrlClick with the url as argument, so
		// the prefab's UIButton needs at least two actionInfo entries.
		uiButton.actionInfo[0].scriptWithMethodToInvoke = BlendingCreditUrl;
		uiButton.actionInfo[0].methodToInvoke = "OnUrlClick";
		uiButton.actionInfo[0].sArgument = url;
		uiButton.actionInfo[1].scriptWithMethodToInvoke = BlendingCreditUrl;
		uiButton.actionInfo[1].methodToInvoke = "OnUrlClick";
		uiButton.actionInfo[1].sArgument = url;
		BlendingCreditUrl.m_url = url;
		StyleSheet styleSheet = CreditObject.GetComponent<StyleSheet>();
		styleSheet.Width = 50f;
		m_CreditObjects.Add(CreditObject);
		GenerateCredits();
		return CreditObject;
	}
	
	/// <summary>
	/// Updates the localization by updating the localized baseCreditObjects.
	/// </summary>
	public void UpdateLocalization()
	{
		CreditGroup cGroup = null;
		// Every entry needs a BaseCreditObject component and every group row a CreditItem, or
		// GetComponent returns null and the call throws; rows are refreshed before their group.
		foreach (GameObject CreditObject in m_CreditObjects)
		{
			if(CreditObject.GetComponent<CreditGroup>() != null)
			{
				cGroup = CreditObject.GetComponent<CreditGroup>();
				foreach(GameObject Item in cGroup.m_GroupItems)
				{
					Item.GetComponent<CreditItem>().UpdateLocalization();
				}
			}
			CreditObject.GetComponent<BaseCreditObject>().UpdateLocalization();
		}
	}
	
	public void UpdateLogo()
	{
		// Each logo gets its m_Material on its MeshRenderer and is renamed to m_NameID; other
		// entries are left alone.
		int	BaseObjectCount = m_CreditObjects.Count;
		for (int i = 0; i < BaseObjectCount; i++)
		{
			if (m_CreditObjects[i].GetComponent<CreditLogo>() != null)
			{
				CreditLogo Logo	= m_CreditObjects[i].GetComponent<CreditLogo>();
				m_CreditObjects[i].GetComponent<MeshRenderer>().material	= Logo.m_Material;
				m_CreditObjects[i].name 									= Logo.m_NameID;
			}
		}		 		
	}
	
#endregion
	
	
#region RemoveMethods
	
	/// <summary>
	/// Removes a GameObject from the credit list based on the passed in GameObject.
	/// </summary>
	/// <param name='i_SelectedCredit'>
	/// GameObject.
	/// </param>
	public void RemoveBaseObject(GameObject i_SelectedCredit){
		// The index is read before DestroyImmediate; if the object is not listed, IndexOf gives -1
		// and RemoveAt throws after the object is already destroyed.
		int	IndexOfCurrentObject = m_CreditObjects.IndexOf(i_SelectedCredit);
		GameObject.DestroyImmediate(i_SelectedCredit);
		m_CreditObjects.RemoveAt(IndexOfCurrentObject);
	}
	
	/// <summary>
	/// Destroys the passed in item GameObject.
	/// </summary>
	/// <param name='i_Item'>
	/// GameObject.
	/// </param>
	public void RemoveItem(GameObject i_Item){
		// Only destroys the object; any m_GroupItems list that held it still keeps the reference.
		GameObject.DestroyImmediate(i_Item);
	}	
	
#endregion
	
#region MoveMethods

	/// <summary>
	/// Moves object up or down in the list m_CreditObjects .
	/// </summary>
	/// <param name="i_SelectedCreditObject">
	/// A <see cref="GameObject"/>
	/// </param>
	/// <param name="i_Direction">
	/// A <see cref="System.Int32"/>
	/// If this value is 1, the object moves down the list
	/// if it's not one, it moves up the list.
	/// </param>
	public void MoveBaseObject(GameObject i_SelectedCreditObject, int i_Direction){
		
		// The target is the current index plus i_Direction, clamped to the list, so moving the
		// last entry down or the first up leaves the order unchanged.
		int IndexHighest = m_CreditObjects.IndexOf(i_SelectedCreditObject) + (i_Direction);
		
		if(IndexHighest >= m_CreditObjects.Count){
			IndexHighest = m_CreditObjects.Count - 1;
		}else if(IndexHighest < 0){
			IndexHighest = 0;
		}
		
		if(i_Direction == 1){
			// Remove, then insert: moving A with 1 in [A, B, C] targets 1, leaves [B, C], then
			// gives [B, A, C].
			m_CreditObjects.RemoveAt(m_CreditObjects.IndexOf(i_SelectedCreditObject));
			m_CreditObjects.Insert(IndexHighest, i_SelectedCreditObject);
		}else{			
			int	CurrentObjectIndex = m_CreditObjects.IndexOf(i_SelectedCreditObject);
			// Insert first, so the old copy shifts one place right: moving C with -1 in [A, B, C]
			// gives [A, C, B, C], then removing index 3 leaves [A, C, B].
			m_CreditObjects.Insert(IndexHighest, i_SelectedCreditObject);
			m_CreditObjects.RemoveAt(CurrentObjectIndex+1);			
		}
	}
	
#endregion
	
	/// <summary>
	/// Generates the credits layout based on the current values of the objects
	/// in the list m_CreditObjects.
	/// </summary>
	public void GenerateCredits()
	{
		m_TitleSize			=	m_GroupSize;
		// Names are as tall as the group title, so with the defaults (6) they fit in the 10
		// between two names.
		m_NameSize			= 	m_TitleSize;
		m_CurrentPos		=	0; 
		
		// Entry types are matched in the order group, logo, text, link; an object with none of
		// these components gets no position and adds no space.
		int	CreditObjectCount = m_CreditObjects.Count;
		
		for(int i = 0; i < CreditObjectCount; i++)
		{
			if(m_CreditObjects[i].GetComponent<CreditGroup>() != null)
			{
				CreditGroup		Group			= m_CreditObjects[i].GetComponent<CreditGroup>();
				GameObject		GroupObject		= m_CreditObjects[i];
				
				GroupObject.transform.parent		= m_Credits.transform;
				StyleSheet		GroupStylesheet		= GroupObject.GetComponent<StyleSheet>();
				// Every child takes the CameraSheet of the container's StyleSheet, so the
				// container needs one.
				GroupStylesheet.CameraSheetActive	= m_Credits.GetComponent<StyleSheet>().CameraSheet;
				GroupStylesheet.Height				= m_TitleSize;
				GroupStylesheet.Width				= 100;
				// A group's own top margin shifts only that group; it is not carried into the
				// offset for later entries.
				GroupStylesheet.Margin_top			= m_CurrentPos + Group.m_MarginTop;
				GroupStylesheet.Margin_bottom		= Group.m_MarginBot;
				GroupStylesheet.Margin_right		= Group.m_MarginRight;
				GroupStylesheet.Margin_left			= Group.m_MarginLeft;
				GroupStylesheet.display				= Group.m_CurrentDisplay;
				
			
				List<GameObject>	Items			= Group.m_GroupItems;
				
				for(int j = 0, count = Items.Count; j < count; j++)
				{
					// Row positions are relative to the group, so they restart at
					// m_OffsetTitleName in every group.
					float			CurrentPositionOnY	= m_OffsetTitleName + (j * m_OffsetNameName);				
					
					GameObject		Item				= Items[j];
					
					Item.transform.parent				= GroupObject.transform;
					StyleSheet		ItemStyleSheet		= Item.GetComponent<StyleSheet>();
					ItemStyleSheet.CameraSheetActive	= m_Credits.GetComponent<StyleSheet>().CameraSheet;
					
					ItemStyleSheet.position				= StyleSheet.Position.RELATIVE;
					ItemStyleSheet.Height				= m_NameSize;
					ItemStyleSheet.Width				= 100;
					ItemStyleSheet.Margin_top			= CurrentPositionOnY;
					ItemStyleSheet.Margin_bottom		= Group.m_MarginBot;
					ItemStyleSheet.Margin_right			= Group.m_MarginRight;
					ItemStyleSheet.Margin_left			= Group.m_MarginLeft;				
					ItemStyleSheet.display				= Group.m_CurrentDisplay;
					
					if(j == count-1){
						// The last row's local y is converted to a share of the full view height
						// (twice orthographicSize) times 100: with orthographicSize 5 and y -3
						// this adds 30. A group with no rows adds only m_OffsetGroupGroup.
						m_CurrentPos					+= Mathf.Abs(Items[j].transform.localPosition.y) / (m_TextCamera.orthographicSize*2) * 100;
					}				
				}
				m_CurrentPos				+= m_OffsetGroupGroup;
			}
			// If the Element is a CreditLogo:
			else if(m_CreditObjects[i].GetComponent<CreditLogo>() != null)
			{
				GameObject		Logo				= m_CreditObjects[i];
				
				Logo.transform.parent				= m_Credits.transform;
				
				StyleSheet		LogoStyleSheet		= Logo.GetComponent<StyleSheet>();
				LogoStyleSheet.CameraSheetActive	= m_Credits.GetComponent<StyleSheet>().CameraSheet;
				
				// Half the logo's height is added before and after it, so a logo of height 20 at
				// offset 100 gets margin 110, and the next entry starts at 170.
				float			LogoExtraSize		= LogoStyleSheet.Height / 2;			
				
				m_CurrentPos						+= LogoExtraSize;
				LogoStyleSheet.Margin_top			= m_CurrentPos;
				
				m_CurrentPos						+= m_OffsetGroupGroup + LogoExtraSize;	
			}
			else if(m_CreditObjects[i].GetComponent<CreditText>() != null)
			{
				GameObject		Text				= m_CreditObjects[i];
				
				Text.transform.parent				= m_Credits.transform;
				StyleSheet		TextStyleSheet		= Text.GetComponent<StyleSheet>();
				TextStyleSheet.CameraSheetActive	= m_Credits.GetComponent<StyleSheet>().CameraSheet;
				
				// Text and link entries take the offset as their margin and add only
				// m_OffsetGroupGroup, whatever their real height.
				TextStyleSheet.Margin_top			= m_CurrentPos;
				TextStyleSheet.Height				= m_TextSize;
				TextStyleSheet.widthCaret			= 100f;
				m_CurrentPos						+= m_OffsetGroupGroup;
			}
			else if(m_CreditObjects[i].GetComponent<CreditUrl>() != null)
			{
				GameObject		Url				= m_CreditObjects[i];
				
				Url.transform.parent				= m_Credits.transform;
				StyleSheet		TextStyleSheet		= Url.GetComponent<StyleSheet>();
				TextStyleSheet.CameraSheetActive	= m_Credits.GetComponent<StyleSheet>().CameraSheet;
				
				TextStyleSheet.margin_top			= m_CurrentPos;
				TextStyleSheet.height				= m_TextSize;
				TextStyleSheet.width				= 100f;
				m_CurrentPos						+= m_OffsetGroupGroup;
			}
		}
	}
	
	/// <summary>
	/// Erases all items from the credits.
	/// </summary>
	public void EraseAll(){
		while(m_CreditObjects.Count > 0){
			// Entries are destroyed from the front; a slot whose object is already destroyed
			// compares equal to null and is only removed from the list.
			if (m_CreditObjects[0] != null){
				GameObject.DestroyImmediate(m_CreditObjects[0]);
			}
			m_CreditObjects[0]	= null;
			m_CreditObjects.RemoveAt(0);
		}
		m_CurrentPos = 0;
	}	
	 
#region Assign Pos methods
	private void AssignMaxPos(){
		List<GameObject>	ChildList	= new List<GameObject>();
		// Only direct children of the container are counted.
		for (int i=0; i<m_Credits.transform.childCount; i++){
			ChildList.Add(m_Credits.transform.GetChild(i+0).gameObject);
		}
		
		// SortOnY puts the highest world y first, so the lowest child ends up last.
		ChildList.Sort(SortOnY);
		
		if (ChildList.Count > 0){
			// The limit is the chosen child's local y and z negated, the offset that brings that
			// child up to the container's starting point; children at y 0, -40 and -90 with index
			// 0 give 90.
			m_MaxPos = new Vector3(0, (ChildList[ChildList.Count - (1 + m_IndexLastItem)].transform.localPosition.y * -1), (ChildList[ChildList.Count - (1 + m_IndexLastItem)].transform.localPosition.z * -1));
		}
		else{
			m_MaxPos = new Vector3(0, 0, 0);
			
		}
	}
	/// <summary>
	/// Comparison for List.Sort that orders by descending world y; equal heights return 0.
	/// </summary>
	private int SortOnY(GameObject i_GameObjectA, GameObject i_GameObjectB){
		int sortReturnValue = 0;
		
		if (i_GameObjectA.transform.position.y < i_GameObjectB.transform.position.y){
			sortReturnValue = 1;
		}
		else if (i_GameObjectA.transform.position.y > i_GameObjectB.transform.position.y){
			sortReturnValue = -1;
		}
		else{
			sortReturnValue = 0;
		}
		return sortReturnValue;		
	}
#endregion
	
#region Getters
	public static CreditManager Instance
	{
		get
		{
			// Holds the instance registered in Awake; null before that.
			return m_Instance;
		}
	}
	/// <summary>
	/// Gets or sets the Credits GameObject.
	/// </summary>
	/// <value>
	/// The credits Gameobject.
	/// </value>
	public GameObject Credits{
		get{
			return m_Credits;
		}
		set{
			// Replacing the container does not rerun Init, so m_MaxPos still reflects the old
			// container's children.
			m_Credits = value;
		}
	}
	
#endregion 		
}
