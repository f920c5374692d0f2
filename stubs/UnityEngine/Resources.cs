// Part of the stand-in for the Unity engine, written from the game's callers.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Assets by path: one the host registered, else a file under Application.dataPath/Resources: .bytes, .txt or
	/// .xml as a TextAsset, .png or .exr as a blank Texture2D, named after the file. Missing: null.
	/// </summary>
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
		static readonly string[] s_TextExtensions = { ".bytes", ".txt", ".xml" };
		static readonly string[] s_ImageExtensions = { ".png", ".exr" };

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (s_Assets.TryGetValue(path, out asset) && asset && systemTypeInstance.IsInstanceOfType(asset))
				return asset;
			string file = Path.Combine(Application.dataPath, "Resources", path);
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				foreach (string extension in s_TextExtensions)
				{
					if (File.Exists(file + extension))
						return Keep(path, new TextAsset(File.ReadAllBytes(file + extension), Path.GetFileName(path)));
				}
			}
			if (systemTypeInstance.IsAssignableFrom(typeof(Texture2D)))
			{
				foreach (string extension in s_ImageExtensions)
				{
					if (File.Exists(file + extension))
					{
						Texture2D texture = new Texture2D(1, 1);
						texture.name = Path.GetFileName(path);
						return Keep(path, texture);
					}
				}
			}
			return null;
		}

		/// <summary>A loaded file stays the same object for later loads, as in Unity.</summary>
		static Object Keep(string path, Object asset)
		{
			s_Assets[path] = asset;
			return asset;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation operation = new AsyncOperation();
			operation.m_IsDone = true;
			return operation;
		}

		internal static void Reset()
		{
			s_Assets.Clear();
		}
	}
}
