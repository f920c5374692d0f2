/*
 * On Awake, adds a camera to this object and uses it once to render a snapshot of each prefab into
 * its own render texture. It then disables the camera. All the arrays are parallel and are indexed
 * by position in outputRenderTexture.
 */
using UnityEngine;

public class Preview : MonoBehaviour {
    public enum CameraType : int {
        Orthographic = 0
        , Perspective = 1
    };

    public RenderTexture[] outputRenderTexture;
	public Object[] objectToRender;
    public CameraType cameraType = CameraType.Orthographic;
    public float orthographicSize;

    public Vector3[] positionOffset;
    public Vector3[] rotationOffset;
    public Vector3[] localScaleOffset;

	void Awake () {
        this.gameObject.AddComponent<Camera>();
		Camera cam = this.gameObject.camera;
        cam.transform.position = new Vector3(0f, 1000f, 0f);
        cam.backgroundColor = new Color(1f, 1f, 1f, 1f);
        cam.clearFlags = CameraClearFlags.Color;
        cam.orthographic = (cameraType == CameraType.Orthographic);
        cam.orthographicSize = orthographicSize;
		
		// objectToRender and the three offset arrays must each be at least as long as
		// outputRenderTexture.
		for(int i=0;i<outputRenderTexture.Length;i++) {
			cam.targetTexture = outputRenderTexture[i];
			GameObject newObj = GameObject.Instantiate(objectToRender[i]) as GameObject;
			// A 180 degree yaw is always added on top of rotationOffset.
			newObj.transform.Rotate(rotationOffset[i] + new Vector3(0f, 180f, 0f));
			// Each copy is placed relative to the same point at height 1000 where the camera sits,
			// so positionOffset alone sets where it is framed.
			newObj.transform.position = new Vector3(0f, 1000f, 0f) + positionOffset[i];
			newObj.transform.localScale = localScaleOffset[i];
			cam.Render();
			// The copy is removed right after its render, so each texture shows only its own
			// object.
			DestroyImmediate(newObj);
		}
	    // Without this, the camera would go on rendering every frame into the last target texture.
	    cam.enabled = false;
	}
}
