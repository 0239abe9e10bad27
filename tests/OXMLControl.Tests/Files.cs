/*
 * Builds small .docx and .pptx packages with System.IO.Packaging, and reads any package part back
 * for the tests. The readers (Part, ContentType, Target) each open the file read-only and close it
 * before returning, so a test can call them between writes made by the code it tests. Values runs
 * XPath with the shared Ns prefixes and flattens the result to one comma-joined string, which the
 * tests compare to literals. The writers set the content types, the package-level relationships
 * and the part-to-part relationships.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Text;
using System.Xml;

namespace OXMLControl.Tests
{
    /// <summary>
    /// Writes small Word and PowerPoint files part by part, as a caller's files would be.
    /// </summary>
    public static class Files
    {
        const string Rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        /// <summary>
        /// Declared on every presentation, slide and notes root, so the a, r and p prefixes resolve
        /// inside them.
        /// </summary>
        const string PptNs = "xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" xmlns:r=\"" + Rel + "\" xmlns:p=\"http://schemas.openxmlformats.org/presentationml/2006/main\"";
        /// <summary>
        /// Prefix that each PowerPoint content type below completes with its part kind.
        /// </summary>
        const string PptType = "application/vnd.openxmlformats-officedocument.presentationml.";

        /// <summary>
        /// Prefixes for reading the parts back: w (spreadsheet), r, xdr, a, c, p.
        /// </summary>
        public static readonly XmlNamespaceManager Ns = NewNamespaces();

        static XmlNamespaceManager NewNamespaces()
        {
            XmlNamespaceManager ns = new XmlNamespaceManager(new NameTable());
            ns.AddNamespace("w", "http://schemas.openxmlformats.org/spreadsheetml/2006/main");
            ns.AddNamespace("r", Rel);
            ns.AddNamespace("xdr", "http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing");
            ns.AddNamespace("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
            ns.AddNamespace("c", "http://schemas.openxmlformats.org/drawingml/2006/chart");
            ns.AddNamespace("p", "http://schemas.openxmlformats.org/presentationml/2006/main");
            return ns;
        }

        /// <summary>
        /// The XML of one part of a saved file.
        /// </summary>
        public static XmlDocument Part(string path, string partUri)
        {
            // The whole document is loaded before the package is disposed, so the returned
            // XmlDocument stays usable after the file is closed.
            using (Package package = Package.Open(path, FileMode.Open, FileAccess.Read))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(package.GetPart(new Uri(partUri, UriKind.Relative)).GetStream());
                return doc;
            }
        }

        public static string ContentType(string path, string partUri)
        {
            using (Package package = Package.Open(path, FileMode.Open, FileAccess.Read))
            {
                return package.GetPart(new Uri(partUri, UriKind.Relative)).ContentType;
            }
        }

        /// <summary>
        /// The name of the part that a part's relationship (by id, or by the last word of its type) points at.
        /// </summary>
        public static string Target(string path, string partUri, string idOrType)
        {
            using (Package package = Package.Open(path, FileMode.Open, FileAccess.Read))
            {
                Uri source = new Uri(partUri, UriKind.Relative);
                foreach (PackageRelationship relationship in package.GetPart(source).GetRelationships())
                {
                    // The first relationship whose id matches, or whose type ends in "/" plus the
                    // word, wins. For example, "rId1" and "drawing" both find a worksheet's
                    // drawing relationship.
                    if (relationship.Id == idOrType || relationship.RelationshipType.EndsWith("/" + idOrType))
                    {
                        // The target is resolved against the source part. A target of
                        // ../drawings/drawing1.xml from /xl/worksheets/sheet1.xml gives
                        // /xl/drawings/drawing1.xml.
                        return PackUriHelper.ResolvePartUri(source, relationship.TargetUri).ToString();
                    }
                }
                // No matching relationship gives null.
                return null;
            }
        }

        /// <summary>
        /// The attribute values or element texts that an XPath selects, joined by commas.
        /// </summary>
        public static string Values(XmlNode node, string xpath)
        {
            StringBuilder values = new StringBuilder();
            foreach (XmlNode found in node.SelectNodes(xpath, Ns))
            {
                // An element adds its full InnerText, including all descendants, and an attribute
                // adds its value. Union results come back in document order, and no match gives
                // "".
                values.Append((values.Length > 0 ? "," : "") + (found is XmlElement ? found.InnerText : found.Value));
            }
            return values.ToString();
        }

        public static string TempPath(string extension)
        {
            // A 32-digit GUID name is unique for each call; with an empty extension it names a
            // directory that does not exist.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
        }

        static PackagePart AddPart(Package package, string uri, string contentType, string xml)
        {
            PackagePart part = package.CreatePart(new Uri(uri, UriKind.Relative), contentType);
            // UTF-8 without a byte order mark, so the XML declaration is the first thing in the
            // part. Disposing the writer flushes the text into the part stream.
            using (StreamWriter writer = new StreamWriter(part.GetStream(), new UTF8Encoding(false)))
            {
                writer.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" + xml);
            }
            return part;
        }

        static void AddCore(Package package, string title, string creator)
        {
            AddPart(package, "/docProps/core.xml", "application/vnd.openxmlformats-package.core-properties+xml",
                "<cp:coreProperties xmlns:cp=\"http://schemas.openxmlformats.org/package/2006/metadata/core-properties\" xmlns:dc=\"http://purl.org/dc/elements/1.1/\">"
                + "<dc:title>" + title + "</dc:title><dc:creator>" + creator + "</dc:creator></cp:coreProperties>");
            package.CreateRelationship(new Uri("/docProps/core.xml", UriKind.Relative), TargetMode.Internal,
                "http://schemas.openxmlformats.org/package/2006/relationships/metadata/core-properties");
        }

        /// <summary>
        /// A .docx whose paragraphs are given in order; one that starts with "#" is a Heading 1 (pStyle "1"),
        /// one that starts with "-" a list paragraph (pStyle "ListParagraph").
        /// </summary>
        public static string Docx(string title, string creator, params string[] paragraphs)
        {
            StringBuilder body = new StringBuilder();
            foreach (string paragraph in paragraphs)
            {
                // Only the first character decides the style, but TrimStart strips every leading
                // '#' and '-': "##-Intro" becomes "Intro" as a Heading 1.
                string style = paragraph.StartsWith("#") ? "1" : paragraph.StartsWith("-") ? "ListParagraph" : null;
                body.Append("<w:p>" + (style != null ? "<w:pPr><w:pStyle w:val=\"" + style + "\"/></w:pPr>" : "")
                    + "<w:r><w:t>" + paragraph.TrimStart('#', '-') + "</w:t></w:r></w:p>");
            }
            string path = TempPath(".docx");
            using (Package package = Package.Open(path, FileMode.Create))
            {
                AddPart(package, "/word/document.xml", "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml",
                    "<w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body>" + body + "</w:body></w:document>");
                package.CreateRelationship(new Uri("/word/document.xml", UriKind.Relative), TargetMode.Internal, Rel + "/officeDocument");
                AddCore(package, title, creator);
            }
            return path;
        }

        static string Shape(int id, int y, string paragraphs)
        {
            // Every shape has the same size and x position; only the id and the vertical offset y
            // differ.
            return "<p:sp><p:nvSpPr><p:cNvPr id=\"" + id + "\" name=\"Shape " + id + "\"/><p:cNvSpPr/><p:nvPr/></p:nvSpPr>"
                + "<p:spPr><a:xfrm><a:off x=\"0\" y=\"" + y + "\"/><a:ext cx=\"8000000\" cy=\"500000\"/></a:xfrm></p:spPr>"
                + "<p:txBody><a:bodyPr/>" + paragraphs + "</p:txBody></p:sp>";
        }

        static string Paragraph(string text)
        {
            return "<a:p><a:r><a:t>" + text + "</a:t></a:r></a:p>";
        }

        static string Tree(string shapes)
        {
            // The group node has id 1 and the slide-number shape has id 99, kept apart from the
            // text shapes, which get ids from 2 up. The number shape always comes after the given
            // shapes.
            return "<p:cSld><p:spTree><p:nvGrpSpPr><p:cNvPr id=\"1\" name=\"\"/><p:cNvGrpSpPr/><p:nvPr/></p:nvGrpSpPr><p:grpSpPr/>"
                + shapes + Shape(99, 0, "<a:p><a:fld id=\"{B6F15528-21DE-4FAA-801E-634DDDAF4B2B}\" type=\"slidenum\"><a:t>#</a:t></a:fld></a:p>")
                + "</p:spTree></p:cSld>";
        }

        /// <summary>
        /// A .pptx with one slide per entry of slides. A slide's shapes are written bottom first
        /// (the first text lies highest), and each slide ends with a slide-number field.
        /// notes[i] is the note of slide i+1, null for a slide without notes.
        /// Slide i+1 is stored as part slide{numbers[i]}.xml (slide{i+1}.xml without numbers), as in a deck
        /// whose slides were moved or deleted.
        /// </summary>
        public static string Pptx(string title, string[][] slides, string[] notes, params int[] numbers)
        {
            string path = TempPath(".pptx");
            using (Package package = Package.Open(path, FileMode.Create))
            {
                StringBuilder ids = new StringBuilder();
                for (int i = 0; i < slides.Length; i++)
                {
                    // Slide ids start at 256 and use rId1, rId2, and so on in slide order. The
                    // relationships created further down reuse the same ids, so the list order
                    // stays the slide order whatever the part numbers are.
                    ids.Append("<p:sldId id=\"" + (256 + i) + "\" r:id=\"rId" + (i + 1) + "\"/>");
                }
                PackagePart presentation = AddPart(package, "/ppt/presentation.xml", PptType + "presentation.main+xml",
                    "<p:presentation " + PptNs + "><p:sldIdLst>" + ids + "</p:sldIdLst></p:presentation>");
                package.CreateRelationship(presentation.Uri, TargetMode.Internal, Rel + "/officeDocument");
                AddCore(package, title, "tests");
                for (int i = 0; i < slides.Length; i++)
                {
                    StringBuilder shapes = new StringBuilder();
                    // The loop runs backwards, but each shape's y grows with j. For three texts
                    // the shapes are written with ids 4, 3, 2 at y 3000000, 2000000, 1000000, so
                    // the first text is written last and lies highest.
                    for (int j = slides[i].Length - 1; j >= 0; j--)
                    {
                        shapes.Append(Shape(j + 2, 1000000 * (j + 1), Paragraph(slides[i][j])));
                    }
                    // With numbers { 3, 1 }, slide 1 is stored as slide3.xml and slide 2 as
                    // slide1.xml.
                    int number = numbers.Length > 0 ? numbers[i] : i + 1;
                    string slideUri = "/ppt/slides/slide" + number + ".xml";
                    PackagePart slide = AddPart(package, slideUri, PptType + "slide+xml",
                        "<p:sld " + PptNs + ">" + Tree(shapes.ToString()) + "<p:clrMapOvr><a:masterClrMapping/></p:clrMapOvr><p:extLst/></p:sld>");
                    presentation.CreateRelationship(slide.Uri, TargetMode.Internal, Rel + "/slide", "rId" + (i + 1));
                    // notes is indexed by slide, so it needs at least as many entries as slides. A
                    // note part takes the same number as its slide part.
                    if (notes[i] != null)
                    {
                        PackagePart note = AddPart(package, "/ppt/notesSlides/notesSlide" + number + ".xml", PptType + "notesSlide+xml",
                            "<p:notes " + PptNs + ">" + Tree(Shape(2, 0, Paragraph(notes[i]))) + "</p:notes>");
                        slide.CreateRelationship(note.Uri, TargetMode.Internal, Rel + "/notesSlide");
                    }
                }
            }
            return path;
        }
    }
}
