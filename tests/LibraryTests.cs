/*
 * Checks the floating-point helpers, the colour extensions, the RenvoTec dictionary serializer and
 * the XML parser through their public calls, with each test building its own inputs. The float
 * tests count steps between neighbouring values, so values just either side of zero can be equal
 * while NaN never is. The XML test parses one document, then walks it both by child lists and by
 * slash-separated paths on the same parser.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BriteLix;
using RenvoTec;
using UnityEngine;
using Xunit;
using XmlTool;

public class LibraryTests
{
	[Fact]
	public void UlpComparesAcrossZeroAndAtNanAndInfinity()
	{
		// The smallest negative and positive subnormals are two steps apart across zero, close
		// enough to count as equal.
		Assert.True(FpComp.EQ(-float.Epsilon, float.Epsilon));
		Assert.True(FpComp.EQ(0.0f, -0.0f));
		Assert.False(FpComp.EQ(1.0f, 1.0001f));
		Assert.False(FpComp.EQ(float.NaN, float.NaN));
		Assert.True(FpComp.EQ(float.PositiveInfinity, float.PositiveInfinity));
		Assert.False(FpComp.EQ(float.MaxValue, float.PositiveInfinity));
		Assert.True(FpComp.EQ(-double.Epsilon, 0.0));
		Assert.False(FpComp.EQ(double.NaN, double.NaN));
		// 1.0f + 1e-7f rounds to the float one step above 1, which is 2^-23 or about 1.19e-7
		// higher, and one step is not enough to count as greater.
		Assert.True(FpComp.GT(2.0f, 1.0f) && !FpComp.GT(1.0f + 1e-7f, 1.0f));
		Assert.Throws<ArgumentOutOfRangeException>(() => FpComp.EQ(1.0f, 1.0f, 0));
		// Opposite signs far apart are simply unequal.
		Assert.False(FpComp.EQ(2f, -2f) || FpComp.EQ(2.0, -2.0) || (Binary32)2f == (Binary32)(-2f));
		Assert.True(FpComp.GT(2f, -2f) && (Binary32)2f != (Binary32)(-2f));
	}

	[Fact]
	public void BinaryFieldsAndIndexStepping()
	{
		// 1.0f stores exponent bits 127, which read back as exponent 0; setting Exponent to 1
		// doubles the value to 2.0f.
		Binary32 one = 1.0f;
		Assert.Equal(127u, one.ExponentBits);
		Assert.Equal(0, one.Exponent);
		one.Exponent = 1;
		Assert.Equal(2.0f, one.AsFloat);
		Binary32 negZero = -0.0f;
		Assert.Equal(-1, negZero.Sign);
		// Negative zero has sign -1 but the same index 0 as positive zero, so one increment
		// reaches float.Epsilon and one decrement from zero reaches -float.Epsilon.
		Assert.Equal(0, negZero.Index);
		negZero++;
		Assert.Equal(float.Epsilon, negZero.AsFloat);
		Binary32 zero = 0.0f;
		zero--;
		Assert.Equal(-float.Epsilon, zero.AsFloat);
		Binary32 max = float.MaxValue;
		max++;
		Assert.True(max.IsInfinite);
		Assert.True(new Binary32(0x7FC00000u).IsNan);
		// These two are about 84 steps apart yet compare equal through ==, while 1.0001f, about
		// 839 steps from 1, fails EQ.
		Assert.True((Binary32)1.0f == (Binary32)1.00001f);

		Binary64 d = 1.0;
		Assert.Equal(1023ul, d.ExponentBits);
		d++;
		Assert.Equal(1.0 + Math.Pow(2, -52), d.AsDouble);
		Binary64 dz = -0.0;
		dz++;
		Assert.Equal(double.Epsilon, dz.AsDouble);
		Binary64 twentyFour = 24.0;
		// 24.0 is 1.5 × 2^4; replacing the significand with 1.25 keeps the exponent, giving 1.25 ×
		// 16 = 20.0.
		twentyFour.Significand = 1.25;
		Assert.Equal(20.0, twentyFour.AsDouble);
		// Neighbours on either side of a multiple of 262144 are equal, and a set finds one by the other.
		Binary64 below = 1.0;
		// Setting the low 18 bits puts below one step under a multiple of 2^18; above then lands
		// on that multiple, so the set lookup needs equal hash codes across the boundary.
		below.Index |= 0x3FFFFL;
		Binary64 above = below;
		above++;
		Assert.Contains(above, new HashSet<Binary64> { below });
	}

	[Fact]
	public void HexAndBinStrings()
	{
		Assert.Equal("3F800000", 1.0f.HexBits());
		Assert.Equal("1 10000000 00000000000000000000000", (-2.0f).BinBits());
		Assert.Equal("3FF0000000000000", 1.0.HexBits());
		Assert.Equal(66, 1.0.BinBits().Length);
		Assert.EndsWith("0101", 5u.BinBits());
		Assert.Equal(0.15625f, 0.15625f.ToBinUInt32().ToBinSingle());
	}

	[Fact]
	public void ColourConversionsAndTags()
	{
		Color c = new Color(0.2f, 0.6f, 0.4f, 1.0f);
		HslColor hsl = c.getHsl();
		// For (0.2, 0.6, 0.4): l = (0.6 + 0.2) / 2 = 0.4, s = 0.4 / (1 - |2·0.4 - 1|) = 0.5, and
		// green being largest gives h = 60 × ((0.4 - 0.2) / 0.4 + 2) = 150.
		Assert.Equal(150.0f, hsl.h, 3);
		Assert.Equal(0.5f, hsl.s, 4);
		Assert.Equal(0.4f, hsl.l, 4);
		Color back = Color.clear;
		ColorExtension.setHsl(ref back, hsl);
		Assert.True(back.EQ(new Color(0.2f, 0.6f, 0.4f, 0.0f), 64));

		Color grey = new Color(0.5f, 0.5f, 0.5f, 1.0f);
		Assert.True(float.IsNaN(grey.getH()));
		ColorExtension.setS(ref grey, 1.0f);
		Assert.Equal(0.5f, grey.r);

		Color fromYuv = Color.black;
		ColorExtension.setYDbDr(ref fromYuv, c.getYDbDr());
		Assert.True(fromYuv.EQ(c, 4096));

		Color orange = new Color(1.0f, 0.5f, 0.0f, 1.0f);
		Assert.Equal("[#FF8000]", orange.Tag());
		Assert.Equal("0xFF8000FF", orange.ToHex());
		orange.a = 0.5f;
		Assert.Equal("[#FF800080]", orange.Tag());
		Assert.Equal("10[#FFFFFF]^[#]", "10^".FixCoinGlyphColor());
	}

	[Fact]
	public void RenvoTecRoundTripsDictionariesAndACutStreamThrows()
	{
		MemoryStream stream = new MemoryStream();
		Dictionary<int, bool> tutorials = new Dictionary<int, bool> { { 3, true }, { 7, false } };
		DravatroSerializer<Dictionary<int, bool>, int, bool>.Write(new BinaryWriter(stream), tutorials);

		BinaryReader reader = new BinaryReader(new MemoryStream(stream.ToArray()));
		Dictionary<int, bool> read = new Dictionary<int, bool>();
		DravatroSerializer<Dictionary<int, bool>, int, bool>.Read(reader, ref read);
		Assert.Equal(tutorials, read);
		Assert.Equal(stream.Length, reader.BaseStream.Position);

		byte[] cut = new byte[stream.Length - 1];
		Array.Copy(stream.ToArray(), cut, cut.Length);
		read = new Dictionary<int, bool>();
		Assert.Throws<RenvoTecException>(() => DravatroSerializer<Dictionary<int, bool>, int, bool>.Read(new BinaryReader(new MemoryStream(cut)), ref read));
		// Cutting the last byte breaks the second entry, but the first had already been added
		// before the exception.
		Assert.Single(read);
	}

	[Fact]
	public void XmlParserReadsLanguageSheetAndPaths()
	{
		XmlParser parser = new XmlParser();
		XmlNode root = parser.Parse("<?xml version=\"1.0\"?>\n<!-- sheet -->\n<root>\n <string name=\"play\">Play &amp; win</string>\n <string name='quit'/>\n"
			+ " <menu><title lang=\"en\">Main</title></menu>\n</root>");

		List<string> keys = new List<string>();
		foreach (XmlNode element in root.GetChildList())
			keys.Add(element.GetName() + ":" + element.GetAttribute("name") + ":" + element.GetElement());
		// The declaration and comment are skipped, &amp; is decoded, a self-closing element has
		// empty text, and menu, with only a child and no name attribute, gives empty strings for
		// both.
		Assert.Equal(new[] { "string:play:Play & win", "string:quit:", "menu::" }, keys);

		XmlNode title = parser.GetNode("root/menu/title");
		Assert.Equal("Main", title.GetElement());
		Assert.Equal("en", title.GetAttribute("lang"));
		Assert.Same(root, parser.GetNode("root"));
		Assert.Null(parser.GetNode("root/menu/subtitle"));
		Assert.Null(parser.GetNode("other/menu"));

		string rest;
		new XmlNode("<a><b/></a><c/>", out rest);
		Assert.Equal("<c/>", rest);
		Assert.Throws<FormatException>(() => parser.Parse("<root><a></root>"));
	}
}
