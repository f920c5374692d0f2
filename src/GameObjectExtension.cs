using UnityEngine;

/// <summary>
/// GameObject helpers shared by the managers and the screens.
/// </summary>
public static class GameObjectExtension
{
    /// <summary>
    /// Puts the object and all its children, at every depth, on the layer.
    /// </summary>
    public static void SetLayerRecursively(this GameObject i_Object, int i_Layer)
    {
        i_Object.layer = i_Layer;
        foreach (Transform lChild in i_Object.transform)
        {
            lChild.gameObject.SetLayerRecursively(i_Layer);
        }
    }
}
