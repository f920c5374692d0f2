/*
 * Delegate type that loads an asset from a path and requested type; Object here means
 * UnityEngine.Object.
 */
using UnityEngine;

public delegate Object AssetLoaderDelegate(string path, System.Type type);
