/*
 * Reads slide text, slide notes and core properties from a PowerPoint package held in the
 * inherited myPackage, and can write note text into a slide or embed a WAV sound in it. Each
 * reader walks the slide parts in package order and numbers each one by its position in the
 * sldIdLst of presentation.xml, using GetSlideIdList. It then puts the results back into display
 * order through a 1-based array. The SDK-based text and note readers fall back to plain
 * System.IO.Packaging walkers when anything throws. The two writers find a slide by display
 * number, edit its XML with XmlDocument and overwrite the part through a FileMode.Create stream,
 * taking XML and image templates from Resource.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

using DocumentFormat.OpenXml.Packaging;
namespace OXMLControl.PPT
{
    /// <summary>
    /// Relies on the myPackage and fileType fields that the base class sets while it opens the
    /// file.
    /// </summary>
    public class PPTControl : OXMLControl
    {
        /// <summary>
        /// Construction throws whenever the base class did not classify the opened file as
        /// PowerPoint, so every method below can assume a presentation package.
        /// </summary>
        public PPTControl(string _fileName):base(_fileName)
        {
            if (fileType != OXMLDefines.FileType.PPT)
            {
                throw new System.Exception("Invalid PowerPoint File");
            }

        }
        // presentation.xmlのsldIdLstから、表示順に並んだスライドのリレーションIDを返す
        private static ArrayList GetSlideIdList(Stream presentationStream)
        {
            ArrayList ids = new ArrayList();
            XmlDocument xDoc = new XmlDocument();
            // Clearing the resolver stops the XML reader from fetching any external DTD or entity
            // that the part references.
            xDoc.XmlResolver = null;
            xDoc.Load(presentationStream);
            // The stream is closed here, so callers pass a fresh GetStream() result and must not
            // use it afterwards.
            presentationStream.Close();
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(xDoc.NameTable);
            nsmgr.AddNamespace("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            nsmgr.AddNamespace("p", "http://schemas.openxmlformats.org/presentationml/2006/main");
            // Each r:id value is the relationship ID that links presentation.xml to a slide part,
            // returned in sldIdLst order; for example, entries rId3 then rId2 give [rId3, rId2],
            // which makes part rId2 the second slide shown.
            foreach (XmlNode node in xDoc.SelectNodes("/p:presentation/p:sldIdLst/p:sldId/@r:id", nsmgr))
                ids.Add(node.Value);
            return ids;
        }

        // スライドの総数を返す関数
        public int GetSlideCount()
        {
            // Receives one entry per slide part in display order, so its count is the number
            // returned.
            ArrayList rt = new ArrayList();

            // -1 signals both a missing package and any failure inside the try block below.
            if (myPackage == null)
                return -1;

            // Collects one slide's a:t texts, one per line, followed by a blank line.
            string slideStr = "";
            try
            {
                // Opens the SDK view over the package the base class already holds instead of
                // reopening the file.
                PresentationDocument pptFile = PresentationDocument.Open(myPackage);
                XmlDocument xDoc = new XmlDocument();
                xDoc.XmlResolver = null;
                ArrayList tmpList = new ArrayList();
                int no;

                PresentationPart presentationPart = pptFile.PresentationPart;
                ArrayList slideIds = GetSlideIdList(presentationPart.GetStream());

                // Get a reference to the slide part.
                foreach (SlidePart slidePart in presentationPart.SlideParts)
                {
                    slideStr = "";
                    xDoc.Load(slidePart.GetStream());
                    // GetElementsByTagName matches the qualified name, so only text elements
                    // written with the literal prefix a are collected.
                    XmlNodeList nodeList = xDoc.GetElementsByTagName("a:t");
                    foreach (XmlNode node in nodeList)
                    {
                        slideStr = slideStr + node.InnerText + "\r\n";
                    }
                    slideStr = slideStr + "\r\n";
                    // 表示順の番号(1から)
                    no = slideIds.IndexOf(presentationPart.GetIdOfPart(slidePart)) + 1;
                    // A part whose relationship ID is absent from sldIdLst gets IndexOf -1 and
                    // therefore number 0, so it is stored in slot 0 of the array below, which the
                    // copy loop never reads.
                    DictionaryEntry de = new DictionaryEntry();
                    de.Key = no.ToString();
                    de.Value = slideStr;
                    tmpList.Add(de);
                }
                // Sized one past the part count so display numbers 1..n index directly; three
                // parts numbered 2, 3, 1 land in slides[1..3] in display order, and slot 0 stays
                // unused.
                string[] slides = new string[tmpList.Count + 1];
                foreach (DictionaryEntry d in tmpList)
                {
                    // If two parts map to the same number, the later one in part order overwrites
                    // the earlier.
                    slides[int.Parse(d.Key.ToString())] = d.Value.ToString();
                }
                // Copies slots 1..n only, so rt ends with exactly one entry per slide part.
                for (int i = 1; i <= (slides.Length - 1); i++)
                {
                    rt.Add(slides[i]);
                }
            }
            catch (System.Exception)
            {
                return -1;
            }
            return rt.Count;
        
        }

        // Coreプロパティを取得する関数
        public new string GetCoreFilePropaties(string format)
        {
            // Hides the inherited method of the same name; without a package the result is the
            // empty string.
            if (myPackage == null)
                return "";
            string rt = "";
            try
            {
                PresentationDocument pptFile = PresentationDocument.Open(myPackage);
                XmlDocument xDoc = new XmlDocument();
                xDoc.XmlResolver = null;
                xDoc.Load(pptFile.CoreFilePropertiesPart.GetStream());
                // format is matched as a qualified tag name in the core properties part, prefix
                // included, such as dc:title.
                XmlNodeList tmpList = xDoc.GetElementsByTagName(format);
                // Takes the first matching element; when none matches, indexing yields null, the
                // resulting exception is swallowed below and rt stays empty.
                rt = tmpList[0].InnerText;
            }
            catch (System.Exception)
            {
 
            }
            return rt;
       }
        // スライドごとのテキストを配列で返す関数 
        public ArrayList GetSlideTextList()
        {
            // Holds one string per slide in display order, and stays empty when there is no
            // package.
            ArrayList rt = new  ArrayList();

            if (myPackage == null)
                return rt;
            try
            {
                PresentationDocument pptFile = PresentationDocument.Open(myPackage);
                XmlDocument xDoc = new XmlDocument();
                xDoc.XmlResolver = null;
                ArrayList tmpList = new ArrayList();
                PresentationPart presentationPart = pptFile.PresentationPart;
                // Display order is read once per call and shared by every slide in the loop.
                ArrayList slideIds = GetSlideIdList(presentationPart.GetStream());

                // Get a reference to the slide part.
                foreach (SlidePart slidePart in presentationPart.SlideParts)
                {
                    // xDoc is reused for each slide, and Load discards the previous slide's
                    // content.
                    xDoc.Load(slidePart.GetStream());
                    XmlNamespaceManager nsmgr = new XmlNamespaceManager(xDoc.NameTable);
                    nsmgr.AddNamespace("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
                    nsmgr.AddNamespace("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
                    nsmgr.AddNamespace("p", "http://schemas.openxmlformats.org/presentationml/2006/main");

                    //y座標をキーとしてスライド内テキストを格納する連想配列
                    SortedDictionary<int, string> dict = new SortedDictionary<int, string>();

                    //シェイプごとにループ
                    XmlNodeList nodeList_sp = xDoc.SelectNodes(".//p:sp", nsmgr);
                    // Every p:sp anywhere in the slide, including shapes nested in groups, adds
                    // one block of text keyed by its top offset, so the joined text reads from top
                    // to bottom.
                    foreach (XmlNode node_sp in nodeList_sp)
                    {
                        string slideStr_sp = "";
                        // A shape without a:off, or with coordinates that do not parse, keeps y =
                        // 0 and sorts first.
                        int x = 0, y = 0;
                        XmlNode node_off = node_sp.SelectSingleNode("p:spPr/a:xfrm/a:off", nsmgr);
                        if (node_off != null)
                        {
                            XmlAttribute attr_x = node_off.Attributes["x"];
                            XmlAttribute attr_y = node_off.Attributes["y"];

                            if (attr_x != null)
                                int.TryParse(attr_x.Value, out x);
                            if (attr_y != null)
                                int.TryParse(attr_y.Value, out y);
                        }

                        // Only paragraphs directly under the shape's own text body are read; a
                        // shape without a text body still adds an empty string under its key.
                        XmlNodeList nodeList_p = node_sp.SelectNodes("p:txBody/a:p", nsmgr);
                        foreach (XmlNode node_p in nodeList_p)
                        {
                            //ページ番号はスキップする。フィールド要素があるかどうかで判定。
                            XmlNode tmp_node = node_p.SelectSingleNode("a:fld[@type='slidenum']", nsmgr);
                            // A paragraph holding a slidenum field is dropped entirely, including
                            // any other runs it has, so page numbers never appear in the text.
                            if (tmp_node == null)
                                slideStr_sp += node_p.InnerText + "\r\n";
                        }

                        // キーがかぶらないように判定
                        while (dict.ContainsKey(y))
                            y++;
                        // Probing upward keeps every shape: three shapes at y = 100 are stored
                        // under 100, 101 and 102, so they keep their document order after sorting.
                        dict.Add(y,  slideStr_sp);

                    }//for(SP)

                    // SortedDictionary enumerates keys in ascending order, so the shape texts are
                    // joined from the top of the slide downward.
                    string slideStr = "";
                    foreach(KeyValuePair<int, string> val in dict)
                    {
                        slideStr += val.Value;
                    }

                    // 表示順の番号(1から)
                    int no = slideIds.IndexOf(presentationPart.GetIdOfPart(slidePart)) + 1;
                    DictionaryEntry de = new DictionaryEntry();
                    de.Key = no.ToString();
                    de.Value = slideStr;
                    tmpList.Add(de);
                }
                
                string[] slides = new string[tmpList.Count + 1];
                foreach (DictionaryEntry d in tmpList)
                {
                    slides[int.Parse(d.Key.ToString())] = d.Value.ToString();
                }
                for (int i = 1; i <= (slides.Length - 1); i++)
                {
                    rt.Add(slides[i]);
                }
            }
            catch (System.Exception)
            {
                // Any exception in the SDK path, including a failure to open the package as a
                // presentation, switches to the raw package reader, whose own exceptions reach the
                // caller.
                rt = this.GetSlideTextListNotUseSDK();
            }
            return rt;
        }



        /// <summary>
        /// Does the same extraction as GetSlideTextList but follows package relationships with
        /// System.IO.Packaging alone; it has no try block, so errors propagate.
        /// </summary>
        public ArrayList GetSlideTextListNotUseSDK()
        {
            ArrayList rt = new  ArrayList();

            if (myPackage == null)
                return rt;

            // One NameTable is shared by the namespace manager and by every slide XmlDocument
            // built below, so the single manager ns serves all of them.
            NameTable nt = new NameTable();
            XmlNamespaceManager ns = new XmlNamespaceManager(nt);
            ns.AddNamespace("p", "http://schemas.openxmlformats.org/presentationml/2006/main");
            ns.AddNamespace("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
            ns.AddNamespace("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            
            /* get the officeDocument part from the package */
            PackagePart officeDocument = null;
            // Follows the package-level officeDocument relationship to presentation.xml; each such
            // relationship gets its own pass, and its slides are appended to rt.
            foreach (PackageRelationship relationship in myPackage.GetRelationshipsByType("http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument"))
            {
                // Package-level targets are resolved against the root URI.
                Uri documentUri = PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative), relationship.TargetUri);
                officeDocument = myPackage.GetPart(documentUri);
                // The ordering comes from this presentation part, and GetSlideIdList closes the
                // stream passed to it.
                ArrayList slideIds = GetSlideIdList(officeDocument.GetStream());

                PackagePart slidePart = null;
                Uri slideUri = null;
                ArrayList tmpList = new ArrayList();
                /* get the slide relationships */
                foreach (PackageRelationship slideRelationship in officeDocument.GetRelationshipsByType("http://schemas.openxmlformats.org/officeDocument/2006/relationships/slide"))
                {
                    
                    // Slide targets are relative to the presentation part, so they are resolved
                    // against its URI.
                    slideUri = PackUriHelper.ResolvePartUri(officeDocument.Uri, slideRelationship.TargetUri);
                    slidePart = myPackage.GetPart(slideUri);

                    /* Load the document XML in the part into an XmlDocument instance */
                    XmlDocument slideXml = new XmlDocument(nt);
                    slideXml.XmlResolver = null;
                    // A new document is created for each slide, all on the shared NameTable.
                    slideXml.Load(slidePart.GetStream());

                    //y座標をキーとしてスライド内テキストを格納する連想配列
                    SortedDictionary<int, string> dict = new SortedDictionary<int, string>();

                    //シェイプごとにループ
                    XmlNodeList nodeList_sp = slideXml.SelectNodes(".//p:sp", ns);
                    foreach (XmlNode node_sp in nodeList_sp)
                    {
                        string slideStr_sp = "";
                        int x=0, y=0;
                        XmlNode node_off = node_sp.SelectSingleNode("p:spPr/a:xfrm/a:off", ns);
                        if (node_off != null)
                        {
                            XmlAttribute attr_x = node_off.Attributes["x"];
                            XmlAttribute attr_y = node_off.Attributes["y"];
                            
                            if(attr_x != null)
                                int.TryParse(attr_x.Value, out x);
                            if(attr_y != null)
                                int.TryParse(attr_y.Value, out y);
                        }

                        XmlNodeList nodeList_p = node_sp.SelectNodes("p:txBody/a:p", ns);
                        foreach (XmlNode node_p in nodeList_p)
                        {
                            //ページ番号はスキップする。フィールド要素があるかどうかで判定。
                            XmlNode tmp_node = node_p.SelectSingleNode("a:fld[@type='slidenum']", ns);
                            if ( tmp_node == null )
                                slideStr_sp += node_p.InnerText + "\r\n";
                        }
                        

                        // キーがかぶらないように判定
                        while(dict.ContainsKey(y))
                            y++;
                        dict.Add(y,  slideStr_sp);
                    }//for(SP)

                    string slideStr = "";
                    foreach (KeyValuePair<int, string> val in dict)
                    {
                        slideStr += val.Value;
                    }

                    // 表示順の番号(1から)
                    int no = slideIds.IndexOf(slideRelationship.Id) + 1;
                    // The slide relationship's own Id is the value sldIdLst refers to, so the
                    // slide is numbered without any SDK lookup.
                    DictionaryEntry de = new DictionaryEntry();
                    de.Key = no.ToString();
                    de.Value = slideStr;
                    tmpList.Add(de);
                }
                // Uses the same 1-based placement as the SDK path, applied once per presentation
                // part.
                string[] slides = new string[tmpList.Count + 1];
                foreach (DictionaryEntry d in tmpList)
                {
                    slides[int.Parse(d.Key.ToString())] = d.Value.ToString();
                }
                for (int i = 1; i <= (slides.Length - 1); i++)
                {
                    rt.Add(slides[i]);
                }

            }

            return rt;
        }
        //NotesSlideに書き込んでいるノートを取得する関数
        public ArrayList GetSlideNoteList()
        {
            // One notes string per slide in display order, empty when there is no package.
            ArrayList rt = new ArrayList();

            if (myPackage == null)
                return rt;
            try
            {
                PresentationDocument pptFile = PresentationDocument.Open(myPackage);

                XmlDocument xDoc = new XmlDocument();
                xDoc.XmlResolver = null;
                ArrayList tmpList = new ArrayList();
                PresentationPart presentationPart = pptFile.PresentationPart;
                ArrayList slideIds = GetSlideIdList(presentationPart.GetStream());

                // Get a reference to the slide part.
                foreach (SlidePart slidePart in presentationPart.SlideParts)
                {
                    // Starts empty so a slide without notes still fills its display slot in the
                    // result.
                    string slideStr = "";
                    // NotesSlideが無い場合は空文字としておく
                    NotesSlidePart notesSlidePart = slidePart.NotesSlidePart;
                    if (notesSlidePart != null)
                    {
                        // xDoc is reused across slides, and each Load replaces the previous notes
                        // page.
                        xDoc.Load(notesSlidePart.GetStream());
                        XmlNamespaceManager nsmgr = new XmlNamespaceManager(xDoc.NameTable);
                        nsmgr.AddNamespace("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
                        nsmgr.AddNamespace("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
                        nsmgr.AddNamespace("p", "http://schemas.openxmlformats.org/presentationml/2006/main");

                        // Every paragraph of every text body in the notes page is taken in
                        // document order, without the position sorting used for slide text.
                        XmlNodeList nodeList = xDoc.SelectNodes(".//p:txBody/a:p", nsmgr);

                        foreach (XmlNode node in nodeList)
                        {
                            //フィールド要素があるなら何も書いてないスライド番号なのでスキップする。
                            XmlNode tmpNode = node.SelectSingleNode("a:fld[@type='slidenum']", nsmgr);
                            if (tmpNode == null)
                                slideStr = slideStr + node.InnerText + "\r\n";
                        }
                    }

                    // 表示順の番号(1から)
                    int no = slideIds.IndexOf(presentationPart.GetIdOfPart(slidePart)) + 1;
                    DictionaryEntry de = new DictionaryEntry();
                    de.Key = no.ToString();
                    de.Value = slideStr;
                    tmpList.Add(de);
                }
                string[] slides = new string[tmpList.Count + 1];
                foreach (DictionaryEntry d in tmpList)
                {
                    slides[int.Parse(d.Key.ToString())] = d.Value.ToString();
                }
                for (int i = 1; i <= (slides.Length - 1); i++)
                {
                    rt.Add(slides[i]);
                }
            }
            catch (System.Exception)
            {
                // On any SDK failure the raw package reader is used instead; its exceptions are
                // not caught.
                rt = this.GetSlideNoteListNotUseSDK();
            }
            return rt;
        }

        /// <summary>
        /// Raw-package counterpart of GetSlideNoteList; it follows slide-to-notesSlide
        /// relationships directly and catches no exceptions.
        /// </summary>
        public ArrayList GetSlideNoteListNotUseSDK()
        {
            ArrayList rt = new  ArrayList();

            if (myPackage == null)
                return rt;
        
            /* get the officeDocument part from the package */
            PackagePart officeDocument = null;
            foreach (PackageRelationship relationship in myPackage.GetRelationshipsByType("http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument"))
            {
                Uri documentUri = PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative), relationship.TargetUri);
                officeDocument = myPackage.GetPart(documentUri);
                ArrayList slideIds = GetSlideIdList(officeDocument.GetStream());

                PackagePart slidePart = null;

                Uri slideUri = null;
                ArrayList tmpList = new ArrayList();
                /* get the slide relationships */
                foreach (PackageRelationship slideRelationship in officeDocument.GetRelationshipsByType("http://schemas.openxmlformats.org/officeDocument/2006/relationships/slide"))
                {
                    
                    slideUri = PackUriHelper.ResolvePartUri(officeDocument.Uri, slideRelationship.TargetUri);
                    slidePart = myPackage.GetPart(slideUri);

                    PackagePart notesPart = null;
                    Uri notesUri = null;
                    string slideStr = "";

                    // With no notes relationship, slideStr stays empty; with several, their texts
                    // are appended in enumeration order.
                    foreach (PackageRelationship noteRelationship in slidePart.GetRelationshipsByType("http://schemas.openxmlformats.org/officeDocument/2006/relationships/notesSlide"))
                    {
                        // Notes targets are relative to the slide part, so they are resolved
                        // against slideUri.
                        notesUri = PackUriHelper.ResolvePartUri(slideUri, noteRelationship.TargetUri);
                        notesPart = myPackage.GetPart(notesUri);
                        /* Load the document XML in the part into an XmlDocument instance */
                        XmlDocument noteXml = new XmlDocument();
                        noteXml.XmlResolver = null;
                        noteXml.Load(notesPart.GetStream());

                        XmlNamespaceManager nsmgr = new XmlNamespaceManager(noteXml.NameTable);
                        nsmgr.AddNamespace("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
                        nsmgr.AddNamespace("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
                        nsmgr.AddNamespace("p", "http://schemas.openxmlformats.org/presentationml/2006/main");
                        XmlNodeList nodeList = noteXml.SelectNodes(".//p:txBody/a:p", nsmgr);

                        foreach (XmlNode node in nodeList)
                        {
                            //フィールド要素があるなら何も書いてないスライド番号なのでスキップする。
                            XmlNode tmpNode = node.SelectSingleNode("a:fld[@type='slidenum']", nsmgr);
                            if (tmpNode == null)
                                slideStr = slideStr + node.InnerText + "\r\n";
                        }
                    }
                    // 表示順の番号(1から)
                    int no = slideIds.IndexOf(slideRelationship.Id) + 1;
                    // Numbered by the slide relationship's Id, exactly as in the text reader.
                    DictionaryEntry de = new DictionaryEntry();
                    de.Key = no.ToString();
                    de.Value = slideStr;
                    tmpList.Add(de);
                }
                string[] slides = new string[tmpList.Count + 1];
                foreach (DictionaryEntry d in tmpList)
                {
                    slides[int.Parse(d.Key.ToString())] = d.Value.ToString();
                }
                for (int i = 1; i <= (slides.Length - 1); i++)
                {
                    rt.Add(slides[i]);
                }
            }
            return rt;
        }

        /// <summary>
        /// スライドのノート欄に書く関数
        /// </summary>
        /// <param name="slideNum">何番目のスライドか 1からスタート</param>
        /// <param name="text">書き込む文字列</param>
        /// <returns></returns>
        public Boolean WriteNoteText(int slideNum, string text)
        {
            // Returns false without a package, when no slide has display number slideNum, or when
            // anything throws, and true once the notes part has been rewritten.
            if (myPackage == null)
                return false;

            try
            {
                PresentationDocument pptFile = PresentationDocument.Open(myPackage);

                PresentationPart presentationPart = pptFile.PresentationPart;
                ArrayList slideIds = GetSlideIdList(presentationPart.GetStream());

                // Get a reference to the slide part.
                foreach (SlidePart slidePart in presentationPart.SlideParts)
                {
                    // 表示順の番号(1から)
                    int no = slideIds.IndexOf(presentationPart.GetIdOfPart(slidePart)) + 1;
                    // slideNum is 1-based in display order, matching the numbering the readers
                    // use; a value above the slide count matches nothing.
                    if (slideNum == no)
                    {

                        // A null result means the slide has no notes page yet.
                        NotesSlidePart notesSlidePart = slidePart.NotesSlidePart;
                        XmlDocument xDoc = new XmlDocument();
                        xDoc.XmlResolver = null;
                        XmlNamespaceManager nsmgr = new XmlNamespaceManager(xDoc.NameTable);
                        nsmgr.AddNamespace("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
                        nsmgr.AddNamespace("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
                        nsmgr.AddNamespace("p", "http://schemas.openxmlformats.org/presentationml/2006/main");

                        // ノートが存在しない場合はNotesSlide一式がないので、とりあえずで足しておく
                        if (notesSlidePart == null)
                        {
                            // The new notes part is added as a child of the slide and starts
                            // empty; its XML comes from the blankNotesSlide template below.
                            notesSlidePart = slidePart.AddNewPart<NotesSlidePart>();
                            // The slide XML is read and written back unchanged through a
                            // truncating stream before the template is loaded.
                            XmlDocument slideDoc = new XmlDocument();
                            slideDoc.XmlResolver = null;
                            slideDoc.Load(slidePart.GetStream());
                            Stream slideStream = slidePart.GetStream(FileMode.Create);
                            slideDoc.Save(slideStream);
                            slideStream.Close();
                            xDoc.LoadXml(Resource.blankNotesSlide);

                            //最新のＳＤＫでは数値は自動で入らないので、手動入力する
                            XmlNode tmpNode = xDoc.SelectSingleNode(@"/p:notes/p:cSld/p:spTree/p:sp/p:txBody/a:p/a:fld[@type='slidenum']/a:t", nsmgr);
                            // The template's slide-number field gets slideNum as its text, for
                            // example 3 for the third slide.
                            if (tmpNode != null)
                                tmpNode.InnerText = slideNum.ToString();
                        }
                        else
                            xDoc.Load(notesSlidePart.GetStream());

                        // Text bodies are tried in document order until one of them takes the
                        // text.
                        XmlNodeList nodeList = xDoc.SelectNodes(".//p:txBody", nsmgr);


                        foreach (XmlNode node in nodeList)
                        {
                            // Reset for each text body: the first non-field paragraph of a body
                            // receives the text, and later ones in that body are emptied.
                            bool writeOk = false;
                            XmlNodeList cNodeList = node.SelectNodes(".//a:p", nsmgr);
                            foreach (XmlNode cNode in cNodeList)
                            {
                                //フィールド要素があるなら何も書いてないスライド番号なのでスキップする。
                                XmlNode tmpNode = cNode.SelectSingleNode("a:fld[@type='slidenum']", nsmgr);
                                if (tmpNode == null)
                                {
                                    // 1つ目のa:pというノードに文字列を入れて、それ以外のa:pは空にする
                                    if (writeOk)
                                        cNode.InnerXml = "";
                                    else
                                    {
                                        // RemoveAll strips the paragraph's attributes and
                                        // children, paragraph properties included, before a single
                                        // run is rebuilt.
                                        cNode.RemoveAll();
                                        XmlElement xe = xDoc.CreateElement("a:r", "http://schemas.openxmlformats.org/drawingml/2006/main");
                                        cNode.AppendChild(xe);

                                        XmlElement xaRPr = xDoc.CreateElement("a:rPr", "http://schemas.openxmlformats.org/drawingml/2006/main");
                                        // The run gets fixed properties: kumimoji 1, lang ja-JP,
                                        // altLang en-US, and dirty and smtClean 0; the attributes
                                        // are unprefixed.
                                        XmlAttribute xa = xDoc.CreateAttribute("kumimoji");
                                        xa.Value = "1";
                                        xaRPr.Attributes.Append(xa);
                                        xa = xDoc.CreateAttribute("lang");
                                        xa.Value = "ja-JP";
                                        xaRPr.Attributes.Append(xa);
                                        xa = xDoc.CreateAttribute("altLang");
                                        xa.Value = "en-US";
                                        xaRPr.Attributes.Append(xa);
                                        xa = xDoc.CreateAttribute("dirty");
                                        xa.Value = "0";
                                        xaRPr.Attributes.Append(xa);
                                        xa = xDoc.CreateAttribute("smtClean");
                                        xa.Value = "0";
                                        xaRPr.Attributes.Append(xa);
                                        xe.AppendChild(xaRPr);

                                        XmlElement xat = xDoc.CreateElement("a:t", "http://schemas.openxmlformats.org/drawingml/2006/main");
                                        // The whole trimmed text goes into one a:t, so any line
                                        // breaks stay inside a single run; a null text throws, and
                                        // the method returns false.
                                        xat.InnerText = text.Trim();

                                        xe.AppendChild(xat);
                                        writeOk = true;
                                    }

                                }
                            }

                            // 書き込み終わったらおしまい
                            if (writeOk)
                                break;
                        }

                        // FileMode.Create truncates the part so the saved XML fully replaces the
                        // old notes; this happens even when no paragraph took the text.
                        Stream stream = notesSlidePart.GetStream(FileMode.Create);
                        xDoc.Save(stream);
                        stream.Close();
                        return true; //目的のスライドに書けたら終わり
                    }

                }
            }
            catch (System.Exception)
            { 
            }
            return false;
        }


        /// <summary>
        /// スライドに音声ファイルを埋め込む処理（Wavのみ対応）
        /// </summary>
        /// <param name="slideNum">  スライド番号 </param>
        /// <param name="filename">埋め込む音声ファイルのパス</param>
        /// <returns>false 音声ファイルの埋め込みに失敗</returns>
        public Boolean EmbedSoundFileToSlide(int slideNum, string filename)
        {           
            //  ファイルを開く
            if ( myPackage == null)
                return false;

            // No try block surrounds this work, so SDK, file and XML errors propagate to the
            // caller.
            PresentationDocument pptFile = PresentationDocument.Open(myPackage);
            PresentationPart presentationPart = pptFile.PresentationPart;
            ArrayList slideIds = GetSlideIdList(presentationPart.GetStream());

            // Get a reference to the slide part.
            foreach (SlidePart slidePart in presentationPart.SlideParts)
            {
                // 表示順の番号(1から)
                int no = slideIds.IndexOf(presentationPart.GetIdOfPart(slidePart)) + 1;
                // 指定したページ番号のスライド回
                if (slideNum == no)
                {
                    //XmlDocument読み込み
                    XmlDocument xDoc = new XmlDocument();
                    xDoc.XmlResolver = null;
                    xDoc.Load(slidePart.GetStream());

                    // 名前空間設定
                    XmlNamespaceManager nsmgr = new XmlNamespaceManager(xDoc.NameTable);
                    nsmgr.AddNamespace("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
                    nsmgr.AddNamespace("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
                    nsmgr.AddNamespace("p", "http://schemas.openxmlformats.org/presentationml/2006/main");

                    // Both structure checks run before any part is added, so a false return here
                    // leaves the package as it was.
                    XmlNode xsld = xDoc.SelectSingleNode("/p:sld", nsmgr);
                    if(xsld == null)
                        return false;
                
                    XmlNode xSpTree = xDoc.SelectSingleNode("/p:sld/p:cSld/p:spTree", nsmgr);
                    if(xSpTree == null)
                        return false;

                    //指定した音声ファイルをスライドに埋め込む
                    EmbeddedObjectPart sndPart = slidePart.AddEmbeddedObjectPart("audio/wav");
                    string sndRid = slidePart.GetIdOfPart(sndPart);

                    Stream stream = sndPart.GetStream();
                    using (Stream soundStream = System.IO.File.Open(filename, FileMode.Open, FileAccess.Read))
                    {
                        byte[] buf = new byte[4096];
                        int n;
                        // Copies the file in 4096-byte chunks; Read returns 0 only at end of file,
                        // which ends the loop.
                        while ((n = soundStream.Read(buf, 0, 4096)) > 0)
                            stream.Write(buf, 0, n);
                    }
                    stream.Close();

                    // 音声のアイコン画像をスライドに埋め込む
                    ImagePart iPart = slidePart.AddImagePart(ImagePartType.Png);
                    string iRid = slidePart.GetIdOfPart(iPart);
                    stream = iPart.GetStream();
                    Resource.soundImage.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    stream.Close();

                    // PowerpointのシェイプIDを取得する
                    XmlNodeList nodeList = xDoc.SelectNodes(".//p:cNvPr", nsmgr);
                    ArrayList ids = new ArrayList();
                    foreach (XmlNode node in nodeList)
                    {
                        int tmpId;
                        if (node.Attributes["id"] != null)
                            if (int.TryParse(node.Attributes["id"].Value, out tmpId))
                                ids.Add(tmpId);
                    }

                    // シェイプIDの更新とオーディオ情報リレーションを設定

                    // シェイプIDの決定
                    int spId = 1;           // 衝突しない最初の要素番号を取得する
                    if (ids.Count > 0)
                    {
                        ids.Sort();
                        // Ids 1, 2 and 5 give spId 6; a slide with no numeric ids starts at 1, and
                        // non-numeric ids are ignored.
                        spId = (int)ids[ids.Count - 1] + 1;
                    }
 
                    // 追加するXmlノードを作成する
                    XmlDocument picDoc = new XmlDocument();
                    picDoc.LoadXml(Resource.picNode);
                    XmlNode pic = picDoc.SelectSingleNode("/p:pic", nsmgr);

                    // IDの設定
                    XmlNode xId = pic.SelectSingleNode("/p:pic/p:nvPicPr/p:cNvPr", nsmgr);
                    xId.Attributes["id"].Value = spId.ToString();
                    // Both the shape name and the audio name are the file name without its
                    // directory.
                    xId.Attributes["name"].Value = System.IO.Path.GetFileName(filename);

                    // オーディオファイルのリレーション情報を設定
                    XmlNode xAudio = pic.SelectSingleNode("/p:pic/p:nvPicPr/p:nvPr/a:wavAudioFile", nsmgr);
                    // Attributes are looked up by qualified name, so the template must spell them
                    // with the r prefix.
                    xAudio.Attributes["r:embed"].Value = sndRid;
                    xAudio.Attributes["name"].Value = System.IO.Path.GetFileName(filename);

                    // シェイプのアイコンファイルのリレーション情報を設定
                    XmlNode xPicture = pic.SelectSingleNode("/p:pic/p:blipFill/a:blip", nsmgr);
                    xPicture.Attributes["r:embed"].Value = iRid;

                    // XmlDocumentで生成するとNamespaceが崩れるっぽいので、XmlElementで作ったほうがいい
                    XmlElement xe = xDoc.CreateElement("p:pic", "http://schemas.openxmlformats.org/presentationml/2006/main");
                    xe.InnerXml = pic.InnerXml;
                    xSpTree.AppendChild(xe);

                    // timing要素の作成：再生するのに必要な操作
                    XmlDocument timingDoc = new XmlDocument();
                    timingDoc.LoadXml(Resource.timingNode);
                    XmlNode timing = timingDoc.SelectSingleNode("/p:timing", nsmgr);

                    // １か所だけシェイプIDを更新すればいいので、raw情報を操作する
                    XmlNodeList idNodes = timing.SelectNodes(".//p:spTgt", nsmgr);
                    // Every p:spTgt in the template is pointed at the new shape, so its timing
                    // targets this sound.
                    foreach (XmlNode idNode in idNodes)
                    {
                        if (idNode.Attributes["spid"] != null)
                            idNode.Attributes["spid"].Value = spId.ToString();
                    }

                    // 既にtimingがあれば、そのルートにaudioを足す（cTnのidは使われていない番号にする）
                    XmlNode rootList = xsld.SelectSingleNode("p:timing/p:tnLst/p:par/p:cTn/p:childTnLst", nsmgr);
                    // If the slide already has a root timing list, only the template's p:audio
                    // node is merged into it; otherwise the template's whole timing is added.
                    if (rootList != null)
                    {
                        // The new cTn id is the highest existing cTn id plus 1; for example,
                        // existing ids 1, 2 and 4 give 5, set on the first cTn under p:audio.
                        int ctnId = 0;
                        foreach (XmlNode ctnIdAttr in xsld.SelectNodes("p:timing//p:cTn/@id", nsmgr))
                            ctnId = Math.Max(ctnId, int.Parse(ctnIdAttr.Value));
                        timing.SelectSingleNode(".//p:audio//p:cTn", nsmgr).Attributes["id"].Value = (ctnId + 1).ToString();
                        // ImportNode copies the node into the slide document, because a node owned
                        // by another XmlDocument cannot be appended directly.
                        rootList.AppendChild(xDoc.ImportNode(timing.SelectSingleNode(".//p:audio", nsmgr), true));
                    }
                    else
                    {
                        // XmlDocumentで生成するとNamespaceが崩れるっぽいので、XmlElementで作ったほうがいい
                        XmlElement xe2 = xDoc.CreateElement("p:timing", "http://schemas.openxmlformats.org/presentationml/2006/main");
                        // InsertBefore with a null reference node appends, so on a slide without
                        // p:extLst the timing becomes its last child.
                        xe2.InnerXml = timing.InnerXml;
                        // timingはextLstより前に置く
                        xsld.InsertBefore(xe2, xsld.SelectSingleNode("p:extLst", nsmgr));
                    }

                    // XMLファイルにする
                    Stream slideStream = slidePart.GetStream(FileMode.Create);
                    // Saving through a Create-mode stream replaces the slide XML with the edited
                    // document that now holds the picture and the timing.
                    xDoc.Save(slideStream);
                    slideStream.Close();
                    return true;
                }
            }//foreach
            // Reached when no slide has display number slideNum, in which case no part has been
            // added.
            return false;
        }
    }
}
