using UnityEngine;

/// <summary>
/// Takes one string and returns one. Object below is UnityEngine.Object through the using
/// directive.
/// </summary>
public delegate string GUIDFromPathDelegate(string guid);

/// Returns the asset path of the given asset. The path has the form "Assets/SomeAsset.*".
/// Note that if the asset is not part of the Unity project, the empty string will be returned.
public delegate string GetAssetPathDelegate(Object asset);
