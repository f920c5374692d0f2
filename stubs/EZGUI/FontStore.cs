// Stand-in for the EZ GUI font store, written from the game's callers: it keeps each sprite font
// definition it is given, by name, so the font is loaded once.
using System.Collections.Generic;
using UnityEngine;

public static class FontStore
{
	private static readonly Dictionary<string, TextAsset> s_Fonts = new Dictionary<string, TextAsset>();

	public static TextAsset GetFont(TextAsset i_FontDefinition)
	{
		TextAsset font;
		if (!s_Fonts.TryGetValue(i_FontDefinition.name, out font))
		{
			font = i_FontDefinition;
			s_Fonts.Add(font.name, font);
		}
		return font;
	}
}
