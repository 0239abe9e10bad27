/*
 * Wraps one Office Open XML file path. The constructor classifies the file by its extension, and
 * OpenPackage opens it read-write into myPackage, which every XML query shares until ClosePackage
 * or Dispose releases it. The Word queries load the main document part into an XmlDocument and
 * scan w:p elements. A paragraph counts as a heading when its w:pStyle value is "1" and its text
 * is not empty. Each XML query returns a fallback when no package is open, and it swallows
 * exceptions, returning whatever it had gathered.
 */
using System;
using System.Collections;
using System.IO;
using System.IO.Packaging;
using System.Xml;
using DocumentFormat.OpenXml.Packaging;

namespace OXMLControl
{
	public class OXMLControl : System.IDisposable
	{
		/// <summary>
		/// Null until OpenPackage succeeds and again after ClosePackage; the queries check it
		/// before touching the file.
		/// </summary>
		protected Package myPackage;
		protected string myFileName;
		protected OXMLDefines.FileType fileType;
		public OXMLDefines.FileType FileType { get => fileType; set => fileType = value; }
		/// <summary>
		/// Only the path is examined here, not the file. The extension is lower-cased, so
		/// "Report.DOCX" maps to Word. An unrecognised extension, or any exception while reading
		/// it, leaves fileType as None.
		/// </summary>
		public OXMLControl(String _fileName)
		{

			this.myFileName = _fileName;
			try
			{
				// 拡張子は大文字小文字を区別しない
				string extension = Path.GetExtension(_fileName).ToLowerInvariant();
				if ((extension == ".docx") || (extension == ".docm"))
				{
					fileType = OXMLDefines.FileType.Word;
				}
				else if ((extension == ".xlsx") || (extension == ".xlsm"))
				{
					fileType = OXMLDefines.FileType.Excel;
				}
				else if ((extension == ".pptx") || (extension == ".pptm"))
				{
					fileType = OXMLDefines.FileType.PPT;
				}
				else
				{
					fileType = OXMLDefines.FileType.None;
				}
			}
			catch (Exception)
			{
				fileType = OXMLDefines.FileType.None;
			}
		}

		/// <summary>
		/// The null check is needed because ClosePackage dereferences myPackage unconditionally.
		/// </summary>
		public void Dispose()
		{
			if (myPackage != null)
			{
				ClosePackage();
			}
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Returns false for a missing file or whenever Package.Open throws, leaving myPackage
		/// unchanged.
		/// </summary>
		public bool OpenPackage()
		{
			if (!File.Exists(myFileName))
			{
				return false;
			}

			try
			{
				myPackage = System.IO.Packaging.Package.Open(myFileName, FileMode.Open, FileAccess.ReadWrite);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Requires an open package. Resetting the field to null makes later queries return their
		/// fallbacks.
		/// </summary>
		public void ClosePackage()
		{
			myPackage.Close();
			myPackage = null;

		}

		/// <summary>
		/// Mode 0 gives the path as passed. Any other mode gives only the name, so "C:\docs\a.docx"
		/// becomes "a.docx".
		/// </summary>
		public string GetFileName(int mode)
		{
			if (mode == 0)
			{
				return myFileName;
			}
			return Path.GetFileName(myFileName);
		}

		// Wordのみ
		// Heading1スタイルのパラグラフ数
		public int GetParagraphCount()
		{
			ArrayList paragraphList = new ArrayList();

			if (myPackage == null)
			{
				return -1;
			}
			try
			{

				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				using (WordprocessingDocument wordDocument = WordprocessingDocument.Open(myPackage))
				using (Stream stream = wordDocument.MainDocumentPart.GetStream())
				{
					doc.Load(stream);
				}
				// Matches the qualified name, so it depends on the document using the "w" prefix.
				XmlNodeList _parentNodes = doc.GetElementsByTagName("w:p");
				foreach (XmlNode _parentNode in _parentNodes)
				{
					XmlElement paragraph = (XmlElement)_parentNode;

					XmlNodeList _nodelist = paragraph.GetElementsByTagName("w:pStyle");

					if (_nodelist.Count > 0)
					{
						foreach (XmlNode _childnode in _nodelist)
						{

							// A paragraph is counted once even when several of its pStyle values
							// equal "1".
							if (_childnode.Attributes.GetNamedItem("w:val").Value == "1")
							{
								if (_parentNode.InnerText.Length > 0)
								{
									paragraphList.Add(_parentNode.InnerText);
								}
								break;
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}
			// After an exception this is the count reached so far, not -1.
			return paragraphList.Count;
		}
		// Wordのみ
		// num番目のHeading1スタイルのパラグラフ文字列
		public string GetParagraphText(int num)
		{
			if (myPackage == null || num < 0)
			{
				return null;
			}

			string paragraphString = "";

			// Starting at -1 makes the first heading index 0, so body paragraphs before any
			// heading match no valid num.
			int paragraphCount = -1;
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				using (WordprocessingDocument wordDocument = WordprocessingDocument.Open(myPackage))
				using (Stream stream = wordDocument.MainDocumentPart.GetStream())
				{
					doc.Load(stream);
				}
				XmlNodeList _parentNodes = doc.GetElementsByTagName("w:p");
				foreach (XmlNode _parentNode in _parentNodes)
				{
					XmlElement paragraph = (XmlElement)_parentNode;

					XmlNodeList _nodelist = paragraph.GetElementsByTagName("w:pStyle");

					// Heading1以外のスタイル(リストなど)の段落は本文として扱う
					if (_nodelist.Count > 0 && _nodelist[0].Attributes.GetNamedItem("w:val").Value == "1")
					{
						foreach (XmlNode _childnode in _nodelist)
						{

							if (_childnode.Attributes.GetNamedItem("w:val").Value == "1")
							{
								if (_parentNode.InnerText.Length > 0)
								{
									paragraphCount++;
									// Trace for num=1 with headings A, B, C, each followed by body
									// text. A becomes 0 and is skipped, and its body is ignored
									// since 1 > 0. B becomes 1 and is captured, and its body is
									// appended. C becomes 2.
									if (num != paragraphCount)
									{
										break;
									}
									paragraphString = _parentNode.InnerText + "\r\n";
								}
								break;
							}
						}
					}
					else
					{
						if (num == paragraphCount)
						{
							paragraphString += _parentNode.InnerText + "\r\n";
						}
						else if (num < paragraphCount)
						{
							// The scan stops at the first body paragraph after a later heading,
							// not at that heading itself.
							break;
						}
					}
				}
			}
			catch (Exception)
			{
			}
			// Trim drops the trailing "\r\n". A num beyond the last heading yields "".
			return paragraphString.Trim();
		}
		// Wordのみ
		// num番目のHeading1スタイルのパラグラフ文字列
		public string GetParagraphTitle(int num)
		{
			// Collects every heading exactly as GetParagraphCount does, then indexes into the
			// list.
			ArrayList paragraphList = new ArrayList();

			if (myPackage == null)
			{
				return "";
			}
			try
			{

				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				using (WordprocessingDocument wordDocument = WordprocessingDocument.Open(myPackage))
				using (Stream stream = wordDocument.MainDocumentPart.GetStream())
				{
					doc.Load(stream);
				}
				XmlNodeList _parentNodes = doc.GetElementsByTagName("w:p");
				foreach (XmlNode _parentNode in _parentNodes)
				{
					XmlElement paragraph = (XmlElement)_parentNode;

					XmlNodeList _nodelist = paragraph.GetElementsByTagName("w:pStyle");

					if (_nodelist.Count > 0)
					{
						foreach (XmlNode _childnode in _nodelist)
						{

							if (_childnode.Attributes.GetNamedItem("w:val").Value == "1")
							{
								if (_parentNode.InnerText.Length > 0)
								{
									paragraphList.Add(_parentNode.InnerText);
								}
								break;
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}
			if (num < 0 || num >= paragraphList.Count)
			{
				return "";
			}
			return paragraphList[num].ToString();
		}

		/// <summary>
		/// DCMI要素を取得（タグで指定）
		///  （例) "dc:title"など 
		/// </summary>
		public string GetCoreFilePropaties(string format)
		{
			// プロパティ
			if (myPackage == null)
			{
				return "";
			}

			string Property = "";
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				// Word、Excel、PowerPointのどれでも、パッケージのcore-propertiesリレーションから読む
				foreach (PackageRelationship relationship in myPackage.GetRelationshipsByType("http://schemas.openxmlformats.org/package/2006/relationships/metadata/core-properties"))
				{
					// The relationship target is resolved against the package root. If several
					// core-properties relationships exist, the last one loaded wins.
					using (Stream stream = myPackage.GetPart(PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative), relationship.TargetUri)).GetStream())
					{
						doc.Load(stream);
					}
				}
				XmlNodeList _parentNodes = doc.GetElementsByTagName(format);
				// Only the first element with that qualified name is read. If none exists, the
				// resulting exception leaves the result "".
				Property = _parentNodes[0].InnerText;
			}
			catch (Exception)
			{

			}
			return Property;
		}
		// Wordのみ
		// 全パラグラフの文字列
		public string GetDocPart()
		{
			if (myPackage == null)
			{
				return null;
			}
			string docPart = "";
			try
			{

				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				using (WordprocessingDocument wordDocument = WordprocessingDocument.Open(myPackage))
				using (Stream stream = wordDocument.MainDocumentPart.GetStream())
				{
					doc.Load(stream);
				}
				XmlNodeList _parentNodes = doc.GetElementsByTagName("w:p");
				foreach (XmlNode _parentNode in _parentNodes)
				{
					XmlElement paragraph = (XmlElement)_parentNode;

					// Only w:t runs are joined, so an empty paragraph still contributes a bare
					// "\r\n" line.
					XmlNodeList _nodelist = paragraph.GetElementsByTagName("w:t");
					foreach (XmlNode _childnode in _nodelist)
					{
						docPart += _childnode.InnerText;
					}
					docPart += "\r\n";
				}
			}
			catch (Exception)
			{
			}
			return docPart;
		}
	}
}
