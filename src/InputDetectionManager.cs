/*
 * Turns pointer input into slash and tap hits on registered objects. Each Update follows a held
 * button: it sums drag length, moves the trail to the pointer and tests every collision object
 * against the segment from the last to the current pointer position. Then, on a fresh press, it
 * tests every tap object against the press point. An object is hit when that segment meets a
 * screen-space circle around its projected collision point, and the matching static event fires
 * for it. Removals are only queued during the checks and applied at the end of Update, so a
 * callback that unregisters an object does not alter a list mid-loop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InputDetectionManager : MonoBehaviour
{
	#region public

	public Camera m_HUDCamera;
	public GameObject m_BaseTrail;
	/// <summary>
	/// Objects whose near face lies farther than this along the main camera's forward axis, or
	/// behind the camera, are never tested.
	/// </summary>
	public float m_MaxHurtDistance = 25.0f;
	/// <summary>
	/// Drag length in whole pixels beyond which CallbackNbAction fires, once on every following
	/// held frame.
	/// </summary>
	public int m_NbActionInput = 20;
	public float m_DefaultTrailSize = 0.75f;

	public bool m_IsSlashing = false;

	#endregion

	#region private

	private List<AbstractGameObject>    m_CollisionObjects;
	private List<AbstractGameObject>    m_TapObjects;
	/// <summary>
	/// Removal queues, drained by RemoveListObject at the end of each Update.
	/// </summary>
	private List<AbstractGameObject>	m_ObjectRemoveCollision;
	private List<AbstractGameObject>	m_ObjectRemoveTap;

	private Vector3 m_VectorWorldToScreenPoint = Vector3.zero;
	private Vector3 m_MousePosW                = Vector3.zero;
	private Vector3 m_TrailScreenToWorldPoint  = Vector3.zero;
	private Vector3 m_VectorSizeCollision      = Vector3.zero;

	private Vector2 m_ObjectPosScreenSpace2D   = Vector2.zero;
	private Vector2 m_ObjectPosScreenSpace     = Vector2.zero;
	/// <summary>
	/// (-1, -1) means no sample yet; only the sign of x is checked, so a last sample at screen x 0
	/// also counts as none.
	/// </summary>
	private Vector2 m_LastMousePos             = new Vector2(-1.0f, -1.0f);
	private Vector2 m_InitialMousePos          = new Vector2(-1.0f, -1.0f);
	private Vector2 m_CurrentMousePos          = new Vector2(-1.0f, -1.0f);
	private Vector2 m_CurrentTapMousePos       = new Vector2(-1.0f, -1.0f);

	private GameObject m_CurrentTrail          = null;

	private static InputDetectionManager m_Instance = null;
	private TrailRenderer m_SourceTrail;
	private string m_DefaultTrailName			= "fxTrail_Default";
	private string m_DefaultTrailPath			= "Trails";
	private string m_NameLayerCheck				= "Range";

	/// <summary>
	/// Lets the trail be placed once when the pointer stops; cleared on release.
	/// </summary>
	private bool m_JustReachedMaxLength = false;
	private bool m_StateSlash = false;
	private bool m_DetectionActive = true;
	private const float m_DelayBetweenSlash = 0.25f;
	private int m_TotalLength = 0;
	private int m_frameId = 0;
	private float m_ObjectDist = 0.0f;

	#endregion

	#region Accessor
	/// <summary>
	/// Instance
	/// </summary>
	public static InputDetectionManager Instance
	{
		get { return m_Instance; }
	}

	public bool DetectionActive
	{
		get { return m_DetectionActive; }
		set { m_DetectionActive = value; }
	}

	/// <summary>
	/// Gets or sets the trail.
	/// </summary>
	/// <value>The trail.</value>
	public GameObject Trail
	{
		get { return m_CurrentTrail; }
		set
		{
			m_CurrentTrail      = value;
			// The assigned object must not be null; its first child TrailRenderer is the one
			// SetTrail resizes.
			m_SourceTrail       = m_CurrentTrail.GetComponentInChildren<TrailRenderer>();
		}
	}

	public string NameLayerTap
	{
		get { return m_NameLayerCheck; }
		set { m_NameLayerCheck = value; } 
	}

	public List<AbstractGameObject> HitObjects
	{
		get { return m_CollisionObjects; }
	}

	public List<AbstractGameObject> TapObjects
	{
		get { return m_TapObjects; }
	}
	
	/// <summary>
	/// Compilation of the Tap and Hit list
	/// </summary>
	/// <returns>List with no double.</returns>
	public List<AbstractGameObject> AllObjectCollision
	{
		get
		{
			// Tap objects not also in the collision list, then every collision object, so an
			// object registered for both appears once.
			List<AbstractGameObject> __ObjectList = m_TapObjects.FindAll(Enemy => !m_CollisionObjects.Contains(Enemy));
			
			__ObjectList.AddRange(m_CollisionObjects);
			
			return __ObjectList;
		}
	}

	public bool StateSlash
	{
		get
		{
			return m_StateSlash;
		}

		set
		{
			m_StateSlash = value;
			// Subscribers are told on every assignment, even of the same value.
			if (m_CallbackStateSlash != null)
				m_CallbackStateSlash(m_StateSlash);
		}
	}
	#endregion

	#region Events

	/// <summary>
	/// Static, so subscriptions outlive any one manager; OnDestroy clears only
	/// m_CallbackCollisionHit.
	/// </summary>
	private static event Callback m_CallbackCollisionHit;
	private static event Callback m_CallbackNbAction;
	private static event Callback<AbstractGameObject> m_CallbackObjectHit;
	private static event Callback<AbstractGameObject> m_CallbackObjectTap;
	private static event Callback<bool> m_CallbackStateSlash;

	public static event Callback<AbstractGameObject> CallbackObjectHit
	{
		add { m_CallbackObjectHit += value; }
		remove { m_CallbackObjectHit -= value; }
	}

	public static event Callback<AbstractGameObject> CallbackObjectTap
	{
		add { m_CallbackObjectTap += value; }
		remove { m_CallbackObjectTap -= value; }
	}

	public static event Callback<bool> CallbackStateSlash
	{
		add { m_CallbackStateSlash += value; }
		remove { m_CallbackStateSlash -= value; }
	}

	public static event Callback CallbackCollisionHit
	{
		add { m_CallbackCollisionHit += value; }
		remove { m_CallbackCollisionHit -= value; }
	}

	public static event Callback CallbackNbAction
	{
		add { m_CallbackNbAction += value; }
		remove { m_CallbackNbAction -= value; }
	}

	#endregion

	void OnDestroy()
	{
		// A duplicate that Awake destroyed must not clear the static state of the live instance.
		if (m_Instance != this)
			return;

		m_BaseTrail  	        = null;
		m_HUDCamera	            = null;
		m_CallbackCollisionHit	= null;

		m_Instance              = null;
		
		m_CollisionObjects      = null;
	}

	void Awake()
	{
		if (m_Instance == null)
		{
			m_Instance = this;
		}
		else if (m_Instance != null && m_Instance != this)
		{
			// Destroy is deferred, so the rest of Awake still runs for this duplicate.
			Destroy (this);
		}
		
		m_ObjectRemoveCollision	= new List<AbstractGameObject>();
		m_CollisionObjects      = new List<AbstractGameObject>();

		m_ObjectRemoveTap = new List<AbstractGameObject>();
		m_TapObjects      = new List<AbstractGameObject>();

		DetectionActive = true;
	}

	void Start()
	{

	}

	void Update()
	{
		TrailInputUpdate();
		TapCollisionUpdate();

		// Removals run after both checks, so anything queued by a hit or tap callback this frame
		// is gone before the next frame's checks.
		RemoveListObject(m_CollisionObjects, m_ObjectRemoveCollision);
		RemoveListObject(m_TapObjects, m_ObjectRemoveTap);
	}

	public void LoadCurrentTrail(string i_Path, string i_Name)
	{
		string __TrailName = i_Name;
		string __TrailPath = i_Path;

		// A null or empty name or path falls back to the default trail.
		if(string.IsNullOrEmpty(__TrailName))
		{
			__TrailName = m_DefaultTrailName;
		}

		if(string.IsNullOrEmpty(__TrailPath))
		{
			__TrailPath = m_DefaultTrailPath;
		}

		Data.Load(
			__TrailPath, 
			__TrailName,
			typeof(GameObject),
			new Callback< string, UnityEngine.Object >(this.OnTrailDownload),
			string.Empty
			);

	}

	public void OnTrailDownload(string _id, object _obj)
	{
		// TrailInputUpdate uses Trail every frame, so a trail must have arrived or been assigned
		// before input is processed.
		Trail = Instantiate ((GameObject)_obj) as GameObject;

		if(m_SourceTrail != null && Trail)
		{
			SetTrail(m_DefaultTrailSize, m_DefaultTrailSize);
		}
	}
		
	/// <summary>
	/// Trails the input update.
	/// </summary>
	private void TrailInputUpdate()
	{
		m_frameId ++;
		// Slash tracking needs running time, a held button and detection enabled; anything else
		// resets it below.
		if (Time.timeScale != 0 && Input.GetMouseButton(0) && m_DetectionActive == true)
		{
			m_CurrentMousePos.x = Input.mousePosition.x;
			m_CurrentMousePos.y = Input.mousePosition.y;
			
			if(m_LastMousePos.x != m_CurrentMousePos.x || m_LastMousePos.y != m_CurrentMousePos.y)
			{
				m_IsSlashing = true;
			}
			else
			{
				m_IsSlashing = false;
			}

			// The first held frame only records the position; segments and length start on the
			// second.
			if (m_LastMousePos.x > 0)
			{
				if (m_InitialMousePos.x < 0)
				{
					m_InitialMousePos = m_CurrentMousePos;
					StateSlash = true;
				}
				// Each step is truncated to whole pixels: with m_NbActionInput 20, steps of 8.9
				// add 8 each and cross at 24 on the third step.
				m_TotalLength += (int) Vector3.Distance(m_LastMousePos, m_CurrentMousePos);
				if (m_TotalLength > m_NbActionInput && m_CallbackNbAction != null)
					m_CallbackNbAction();
				
				// Hits are tested only on frames where the pointer moved; a still pointer places
				// the trail once.
				if(m_LastMousePos.x != m_CurrentMousePos.x || m_LastMousePos.y != m_CurrentMousePos.y)
				{
					RenderTrail();

					CheckCollisionList();
				}
				else if(m_JustReachedMaxLength == false)
				{
					RenderTrail();
					m_JustReachedMaxLength = true;
				}
			}

			m_LastMousePos.x = Input.mousePosition.x;
			m_LastMousePos.y = Input.mousePosition.y;
		}
		
		else
		{
			m_IsSlashing = false;
			// Release, pause or disabled detection restores the sentinels and ends the slash.
			m_LastMousePos = new Vector2(-1.0f, -1.0f);
			m_InitialMousePos = new Vector2(-1.0f, -1.0f);
			if (StateSlash == true)
			{
				StateSlash = false;
			}
			m_TotalLength = 0;
			m_JustReachedMaxLength = false;
		}

		// Trail display ignores m_DetectionActive, so the trail still follows a held pointer while
		// detection is off.
		if (Time.timeScale != 0 && Input.GetMouseButton(0))
		{
			m_TrailScreenToWorldPoint.x = Input.mousePosition.x;
			m_TrailScreenToWorldPoint.y = Input.mousePosition.y;
			// ScreenToWorldPoint reads z as distance from the HUD camera, placing the trail 10
			// units in front of it.
			m_TrailScreenToWorldPoint.z = 10.0f; 
			m_MousePosW = m_HUDCamera.ScreenToWorldPoint(m_TrailScreenToWorldPoint);
			
			Trail.transform.position = m_MousePosW;
			Trail.SetActive(true);
		}
		
		else
		{
			Trail.SetActive(false);
		}
	}

	/// <summary>
	/// Checks the collision list.
	/// </summary>
	private void CheckCollisionList()
	{
		foreach(AbstractGameObject __CurrentObject in m_CollisionObjects)
		{
			if (__CurrentObject != null)
			{
				// m_LastMousePos still holds the previous frame's position here, since it is
				// updated after this call.
				GlobalCheck(m_LastMousePos, m_CurrentMousePos, __CurrentObject, m_CallbackObjectHit);
			}
		}
	}

	private void RemoveCollisionObject()
	{
		if(m_ObjectRemoveCollision.Count <= 0)
		{
			return;
		}

		for(int i = m_ObjectRemoveCollision.Count -1 ; i >= 0 ; --i)
		{
			if(m_ObjectRemoveCollision[i] != null && m_CollisionObjects.Contains(m_ObjectRemoveCollision[i]))
			{
				m_CollisionObjects.Remove(m_ObjectRemoveCollision[i]);
				m_ObjectRemoveCollision.Remove(m_ObjectRemoveCollision[i]);
			}
		}
	}

	private void TapCollisionUpdate()
	{
		// GetMouseButtonDown is true only on the press frame, so each press tests taps once.
		if(Time.timeScale != 0 && Input.GetMouseButtonDown(0) && m_DetectionActive == true)
		{
			CheckCTapList();
		}
	}

	private void CheckCTapList()
	{
		m_CurrentTapMousePos.x = Input.mousePosition.x;
		m_CurrentTapMousePos.y = Input.mousePosition.y;

		foreach(AbstractGameObject __CurrentObject in m_TapObjects)
		{
			if(__CurrentObject != null)
			{
				// Passing the same point twice gives a zero-length segment: its normalized
				// direction is zero, t is 0 and F equals the press point, so the test becomes
				// press-to-center distance against the radius.
				GlobalCheck(m_CurrentTapMousePos, m_CurrentTapMousePos, __CurrentObject, m_CallbackObjectTap);
			}
		}
	}
	
	/// <summary>
	/// Sets the trail.
	/// </summary>
	/// <param name="i_StartWidth">The start width.</param>
	/// <param name="i_EndWith">The end with.</param>
	public void SetTrail(float i_StartWidth, float i_EndWith)
	{
		m_SourceTrail.startWidth             = i_StartWidth;
		m_SourceTrail.endWidth               = i_EndWith;

	}

	#region slash Update
	/// <summary>
	/// Renders the trail.
	/// </summary>
	private void RenderTrail()
	{
		if(Input.GetMouseButton(0))
		{
			m_TrailScreenToWorldPoint.x = Input.mousePosition.x;
			m_TrailScreenToWorldPoint.y = Input.mousePosition.y;
			m_TrailScreenToWorldPoint.z = 10.0f;
								
			m_MousePosW = m_HUDCamera.ScreenToWorldPoint(m_TrailScreenToWorldPoint);
			Trail.transform.position = m_MousePosW;
		}
	}	

	/// <summary>
	/// Globals the check.
	/// </summary>
	/// <param name="i_Pos1">I position1.</param>
	/// <param name="i_Pos2">I position2.</param>
	/// <param name="i_CurrentObject">I current object.</param>
	/// <param name="i_CallbackEvent">I callback event.</param>
	private void GlobalCheck(Vector2 i_Pos1, Vector2 i_Pos2, AbstractGameObject i_CurrentObject, Callback< AbstractGameObject > i_CallbackEvent)
	{
		// The object is treated as a cube whose side is m_CollisionSize.
		m_VectorSizeCollision.x = m_VectorSizeCollision.y = m_VectorSizeCollision.z = i_CurrentObject.m_CollisionSize;
		// Depth of the object's near face: a collision point 12 units ahead with size 4 gives 10,
		// within the default 25.
		m_ObjectDist = Vector3.Dot(i_CurrentObject.PositionCollision - Camera.main.transform.position, Camera.main.transform.forward) - m_VectorSizeCollision.x / 2.0f;
		
		if (m_ObjectDist > 0.0f && m_ObjectDist <= m_MaxHurtDistance)
		{
			
			m_VectorWorldToScreenPoint.x = i_CurrentObject.PositionCollision.x;
			m_VectorWorldToScreenPoint.y = i_CurrentObject.PositionCollision.y;
			m_VectorWorldToScreenPoint.z = i_CurrentObject.PositionCollision.z;
			
			m_ObjectPosScreenSpace = Camera.main.WorldToScreenPoint(m_VectorWorldToScreenPoint);
			m_ObjectPosScreenSpace2D.x = m_ObjectPosScreenSpace.x;
			m_ObjectPosScreenSpace2D.y = m_ObjectPosScreenSpace.y;

			// The screen radius is the distance, in screen x and y, to the projection of a corner
			// offset by half the size on every axis. Size 2 offsets by (1, 1, 1).
			float __radiusEnemy = Vector3.Distance(m_ObjectPosScreenSpace, (Vector2)Camera.main.WorldToScreenPoint(i_CurrentObject.PositionCollision + m_VectorSizeCollision / 2.0f)) ;
			// The event fires once per object on every checked frame while the segment meets its
			// circle.
			if(CircleLineIntersection(m_ObjectPosScreenSpace2D, __radiusEnemy, i_Pos1, i_Pos2) == true && i_CallbackEvent != null)
			{
				i_CallbackEvent(i_CurrentObject);
			}
		}		
	}

	/// <summary>
	/// Projects C onto the line through A and B, rejects projections lying more than radius beyond
	/// either end, then compares the squared distance from C to that foot with radius squared.
	/// </summary>
	private static bool CircleLineIntersection(Vector2 C, float radius, Vector2 A, Vector2 B)
	{
		// compute the normalized direction vector from A to B
		 Vector2 LAB = (B - A).normalized;

		// compute the value t of the closest point to the circle center (Cx, Cy)
		float t = Vector2.Dot(C - A, LAB);

		// This is the projection of C on the line from A to B.

		if(t < -(radius) || t > Vector3.Distance(A, B)+ radius )
		{
			return false;
		}

		Vector2 F = A + t * LAB;

		// Example: A (0,0), B (10,0), C (5,3) and radius 4 give t 5, F (5,0) and 9 <= 16, a hit.
		// Near the ends distance is measured to the extended line, so C (12,3.5) also hits though
		// B is about 4.03 away.
		if(Vector2.SqrMagnitude(C - F) <= radius * radius )
			return true;

		return false;
	}
	#endregion

	/// <summary>
	/// Adds the collision object.
	/// </summary>
	/// <param name="i_GameObject">I game object.</param>
	public void AddCollisionObject(AbstractGameObject i_GameObject)
	{
		// No duplicate check: an object added twice is tested and reported twice per frame, and
		// one queued removal takes out one entry.
		m_CollisionObjects.Add(i_GameObject);
	}
	
	/// <summary>
	/// Removes the collision object.
	/// </summary>
	/// <param name="i_GameObject">I game object.</param>
	public void RemoveCollisionObject(AbstractGameObject i_GameObject)
	{
		// The object stays in the list until the removal pass at the end of Update; objects not
		// registered are ignored.
		if(m_CollisionObjects != null && i_GameObject != null)
		{
			if(m_CollisionObjects.Contains(i_GameObject))
			{
				m_ObjectRemoveCollision.Add(i_GameObject);
			}
		}
	}

	/// <summary>
	/// Adds the tap object.
	/// </summary>
	/// <param name="i_GameObject">I game object.</param>
	public void AddTapObject(AbstractGameObject i_GameObject)
	{
		m_TapObjects.Add(i_GameObject);
	}
	
	/// <summary>
	/// Removes the tap object.
	/// </summary>
	/// <param name="i_GameObject">I game object.</param>
	public void RemoveTapObject(AbstractGameObject i_GameObject)
	{
		if(m_TapObjects != null && i_GameObject != null)
		{
			if(m_TapObjects.Contains(i_GameObject))
			{
				m_ObjectRemoveTap.Add(i_GameObject);
			}
		}
	}
	
	/// <summary>
	/// Adds the input object.
	/// </summary>
	/// <param name="i_GameObject">I game object.</param>
	public void AddInputObject(AbstractGameObject i_GameObject)
	{
		AddTapObject(i_GameObject);
		AddCollisionObject(i_GameObject);
	}
	
	/// <summary>
	/// Removes the input object.
	/// </summary>
	/// <param name="i_GameObject">I game object.</param>
	public void RemoveInputObject(AbstractGameObject i_GameObject)
	{
		RemoveTapObject(i_GameObject);
		RemoveCollisionObject(i_GameObject);
	}

	public List<AbstractGameObject> GetRegisteredColliders()
	{
		// A separate list, so later registrations and removals do not change what the caller
		// holds.
		List< AbstractGameObject > __collidersCopy = new List< AbstractGameObject >();

		foreach( AbstractGameObject __entry in m_CollisionObjects)
		{
			__collidersCopy.Add( __entry );
		}

		return __collidersCopy;
	}

	private void RemoveListObject(List<AbstractGameObject> i_ListObject, List<AbstractGameObject> i_ListObjectRemove)
	{
		if(i_ListObjectRemove.Count <= 0)
		{
			return;
		}
		
		// Every queued entry is applied once, then the removal list is emptied.
		for(int i = i_ListObjectRemove.Count -1 ; i >= 0 ; --i)
		{
			if(i_ListObjectRemove[i] != null && i_ListObject.Contains(i_ListObjectRemove[i]))
			{
				i_ListObject.Remove(i_ListObjectRemove[i]);
				i_ListObjectRemove.Remove(i_ListObjectRemove[i]);
			}
		}
		i_ListObjectRemove.Clear();
	}
}
