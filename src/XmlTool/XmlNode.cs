using System;
using System.Collections.Generic;
using System.Text;

namespace XmlTool
{
	/// <summary>
	/// One XML element with its attributes, its text and its child elements.
	/// </summary>
	public class XmlNode
	{
		string mName;
		string mText;
		Dictionary<string, string> mAttributes = new Dictionary<string, string>();
		List<XmlNode> mChildren = new List<XmlNode>();

		/// <summary>
		/// Parses the first element of iXml (after any declaration, comment or text before it) and
		/// gives back in oRest what follows its end. Malformed XML throws FormatException.
		/// </summary>
		public XmlNode(string iXml, out string oRest)
		{
			int position = 0;
			Parse(iXml, ref position);
			oRest = iXml.Substring(position);
		}

		XmlNode(string iXml, ref int ioPosition)
		{
			Parse(iXml, ref ioPosition);
		}

		public string GetName()
		{
			return mName;
		}

		/// <summary>
		/// The decoded text of this element, child elements left out.
		/// </summary>
		public string GetElement()
		{
			return mText;
		}

		/// <summary>
		/// The attribute's value, or null when the element has none of that name.
		/// </summary>
		public string GetAttribute(string iName)
		{
			string value;
			return mAttributes.TryGetValue(iName, out value) ? value : null;
		}

		public List<XmlNode> GetChildList()
		{
			return mChildren;
		}

		/// <summary>
		/// The first child named by the path below this node ("a/b"), or null when there is none.
		/// </summary>
		public XmlNode GetNode(string iPath)
		{
			if (iPath == string.Empty)
			{
				return this;
			}

			int slash = iPath.IndexOf('/');
			string nodeName = (slash == -1) ? iPath : iPath.Substring(0, slash);
			string path = (slash == -1) ? string.Empty : iPath.Substring(slash + 1);

			foreach (XmlNode child in mChildren)
			{
				if (child.mName == nodeName)
				{
					XmlNode found = child.GetNode(path);
					if (found != null)
					{
						return found;
					}
				}
			}
			return null;
		}

		#region Parsing

		void Parse(string iXml, ref int ioPos)
		{
			// Skip what comes before the element: text, the declaration, comments.
			while (true)
			{
				ioPos = iXml.IndexOf('<', ioPos);
				if (ioPos == -1)
				{
					throw new FormatException("XmlNode: no element found.");
				}
				if (At(iXml, ioPos, "<?"))
				{
					ioPos = After(iXml, ioPos, "?>");
				}
				else if (At(iXml, ioPos, "<!--"))
				{
					ioPos = After(iXml, ioPos, "-->");
				}
				else
				{
					break;
				}
			}

			ioPos++;
			mName = ReadName(iXml, ref ioPos);

			// Attributes, up to ">" or "/>".
			while (true)
			{
				SkipSpace(iXml, ref ioPos);
				if (At(iXml, ioPos, "/>"))
				{
					ioPos += 2;
					mText = string.Empty;
					return;
				}
				if (At(iXml, ioPos, ">"))
				{
					ioPos++;
					break;
				}
				string attributeName = ReadName(iXml, ref ioPos);
				SkipSpace(iXml, ref ioPos);
				if (!At(iXml, ioPos, "="))
				{
					throw new FormatException("XmlNode: '=' expected after attribute " + attributeName + ".");
				}
				ioPos++;
				SkipSpace(iXml, ref ioPos);
				if (ioPos >= iXml.Length || (iXml[ioPos] != '"' && iXml[ioPos] != '\''))
				{
					throw new FormatException("XmlNode: quoted value expected for attribute " + attributeName + ".");
				}
				char quote = iXml[ioPos];
				int end = iXml.IndexOf(quote, ioPos + 1);
				if (end == -1)
				{
					throw new FormatException("XmlNode: unterminated value of attribute " + attributeName + ".");
				}
				mAttributes[attributeName] = Decode(iXml.Substring(ioPos + 1, end - ioPos - 1));
				ioPos = end + 1;
			}

			// Content: text, comments and child elements, up to the closing tag.
			StringBuilder text = new StringBuilder();
			while (true)
			{
				int tag = iXml.IndexOf('<', ioPos);
				if (tag == -1)
				{
					throw new FormatException("XmlNode: missing </" + mName + ">.");
				}
				text.Append(Decode(iXml.Substring(ioPos, tag - ioPos)));
				ioPos = tag;

				if (At(iXml, ioPos, "</"))
				{
					ioPos += 2;
					string closing = ReadName(iXml, ref ioPos);
					if (closing != mName)
					{
						throw new FormatException("XmlNode: </" + mName + "> expected, </" + closing + "> found.");
					}
					ioPos = After(iXml, ioPos, ">");
					break;
				}
				else if (At(iXml, ioPos, "<!--"))
				{
					ioPos = After(iXml, ioPos, "-->");
				}
				else
				{
					mChildren.Add(new XmlNode(iXml, ref ioPos));
				}
			}
			mText = text.ToString();
		}

		static bool At(string iXml, int iPos, string iToken)
		{
			return string.CompareOrdinal(iXml, iPos, iToken, 0, iToken.Length) == 0;
		}

		// The position just after the next iToken.
		static int After(string iXml, int iPos, string iToken)
		{
			int found = iXml.IndexOf(iToken, iPos, StringComparison.Ordinal);
			if (found == -1)
			{
				throw new FormatException("XmlNode: missing '" + iToken + "'.");
			}
			return found + iToken.Length;
		}

		static void SkipSpace(string iXml, ref int ioPos)
		{
			while (ioPos < iXml.Length && char.IsWhiteSpace(iXml[ioPos]))
			{
				ioPos++;
			}
		}

		static string ReadName(string iXml, ref int ioPos)
		{
			int start = ioPos;
			while (ioPos < iXml.Length && !char.IsWhiteSpace(iXml[ioPos]) && "<>/=\"'".IndexOf(iXml[ioPos]) == -1)
			{
				ioPos++;
			}
			if (ioPos == start)
			{
				throw new FormatException("XmlNode: name expected at " + start + ".");
			}
			return iXml.Substring(start, ioPos - start);
		}

		// Replaces the five named entities.
		static string Decode(string iText)
		{
			if (iText.IndexOf('&') == -1)
			{
				return iText;
			}
			StringBuilder result = new StringBuilder();
			int pos = 0;
			while (pos < iText.Length)
			{
				int amp = iText.IndexOf('&', pos);
				int semi = (amp == -1) ? -1 : iText.IndexOf(';', amp);
				if (amp == -1 || semi == -1)
				{
					result.Append(iText, pos, iText.Length - pos);
					break;
				}
				result.Append(iText, pos, amp - pos);
				string entity = iText.Substring(amp + 1, semi - amp - 1);
				switch (entity)
				{
					case "amp": result.Append('&'); break;
					case "lt": result.Append('<'); break;
					case "gt": result.Append('>'); break;
					case "quot": result.Append('"'); break;
					case "apos": result.Append('\''); break;
					default:
						// Not an entity this parser knows: kept as written.
						result.Append(iText, amp, semi - amp + 1);
						break;
				}
				pos = semi + 1;
			}
			return result.ToString();
		}

		#endregion
	}
}
