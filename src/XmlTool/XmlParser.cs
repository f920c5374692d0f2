using System;
using System.IO;

namespace XmlTool
{
	/// <summary>
	/// XML parser for loading in XML data.
	/// </summary>
	public class XmlParser
	{
		/// <summary>
		/// The root node.
		/// </summary>
		XmlNode mRootNode;

		/// <summary>
		/// Initializes a new instance of the <see cref="XmlTool.XmlParser"/> class.
		/// This requires a valid path that the parser can stream from for the parsed data.
		/// </summary>
		/// <param name="iFilePath">Valid file-system path of the XML data.</param>
		public XmlParser(string iFilePath)
		{
			// The whole file is read into one string before parsing. A missing file throws here.
			string rest;
			using (StreamReader streamReader = new StreamReader(iFilePath))
				rest = streamReader.ReadToEnd();
			mRootNode = new XmlNode(rest, out rest);
		}

		/// <summary>
		/// This constructor is used when XML data is meant to be streamed in manually.
		/// </summary>
		public XmlParser()
		{
			mRootNode = null;
		}

		/// <summary>
		/// Parse the specified XML data when passed as a string. Great for working with strings.
		/// </summary>
		/// <param name="iXmlData">An XML string containing all information for nodes, data, and closers.</param>
		public XmlNode Parse(string iXmlData)
		{
			mRootNode = new XmlNode(iXmlData, out iXmlData);

			return mRootNode;
		}
		
		/// <summary>
		/// Retrieves top level node from the parser.
		/// </summary>
		/// <returns>The root node.</returns>
		public XmlNode GetRoot()
		{
			return mRootNode;
		}
		
		/// <summary>
		/// Retrieve the root node or a node below it based on the path specified.
		/// </summary>
		/// <returns>The node.</returns>
		public XmlNode GetNode(string iPath)
		{
			string path;
			string nodeName;

			// Splits at the first slash: "a/b/c" gives node "a" and path "b/c", which is passed to
			// the root's GetNode.
			int endTickLocation = iPath.IndexOf('/');
			
			if(endTickLocation == -1)
			{
				path = string.Empty;
				nodeName = iPath;
			}
			else
			{
				path = iPath.Substring(endTickLocation + 1);
				nodeName = iPath.Substring(0, endTickLocation);
			}

			// Needs the file constructor or Parse to have run first, since mRootNode is null
			// otherwise. A first segment not matching the root returns null.
			if(mRootNode.GetName() == nodeName)
			{
				if(path != string.Empty)
				{
					return mRootNode.GetNode(path);
				}
				else
				{
					return mRootNode;
				}
			}

			return null;
		}
	}
}
