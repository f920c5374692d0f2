// Part of the stand-in for the Unity engine, written from the game's callers.
namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2
	}

	/// <summary>
	/// A camera looking along its forward axis. Projects between world points and screen pixels (origin bottom
	/// left, Screen.width x Screen.height, z = depth along the forward axis); draws nothing.
	/// </summary>
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public int cullingMask = -1;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public RenderTexture targetTexture;

		/// <summary>The first enabled camera of an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in World.Objects())
				{
					if (go.tag != "MainCamera" || !go.activeInHierarchy)
						continue;
					Camera camera = go.GetComponent<Camera>();
					if (camera != null && camera.enabled)
						return camera;
				}
				return null;
			}
		}

		public float aspect
		{
			get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; }
		}

		/// <summary>Half the view height at one unit of depth (perspective) or in world units (orthographic).</summary>
		float HalfHeight(float depth)
		{
			return orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight = HalfHeight(local.z);
			float halfWidth = halfHeight * aspect;
			float x = (local.x / halfWidth + 1f) * 0.5f * Screen.width;
			float y = (local.y / halfHeight + 1f) * 0.5f * Screen.height;
			return new Vector3(x, y, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float halfHeight = HalfHeight(position.z);
			float halfWidth = halfHeight * aspect;
			Vector3 local = new Vector3((position.x / Screen.width * 2f - 1f) * halfWidth, (position.y / Screen.height * 2f - 1f) * halfHeight, position.z);
			return transform.position + transform.rotation * local;
		}

		/// <summary>Nothing is drawn here.</summary>
		public void Render()
		{
		}
	}
}
