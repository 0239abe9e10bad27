/*
 * Checks the Word side of OXMLControl. It covers the file type taken from the extension, and the
 * headings, paragraph text, whole body text, core properties and file names read from a built
 * document. It also covers the fallback values each reader returns once OpenPackage has failed.
 */
using System.IO;
using Xunit;

namespace OXMLControl.Tests
{
    public class OXMLControlTests
    {
        [Fact]
        public void FileTypeComesFromTheExtension()
        {
            Assert.Equal(OXMLDefines.FileType.Word, new OXMLControl("a.docx").FileType);
            Assert.Equal(OXMLDefines.FileType.Word, new OXMLControl("a.docm").FileType);
            Assert.Equal(OXMLDefines.FileType.Excel, new OXMLControl("a.xlsm").FileType);
            Assert.Equal(OXMLDefines.FileType.PPT, new OXMLControl("a.pptx").FileType);
            // An extension outside the three families, even the older binary Word one, gives None.
            Assert.Equal(OXMLDefines.FileType.None, new OXMLControl("a.doc").FileType);
        }

        [Fact]
        public void WordHeadingsTextAndProperties()
        {
            string path = Files.Docx("Report", "Taro", "#Intro", "first", "-second", "#", "#Results", "done");
            using (OXMLControl word = new OXMLControl(path))
            {
                Assert.True(word.OpenPackage());
                Assert.Equal(2, word.GetParagraphCount());
                Assert.Equal("Intro", word.GetParagraphTitle(0));
                Assert.Equal("Results", word.GetParagraphTitle(1));
                // Paragraph text starts with its title and joins its lines with \r\n, with no
                // break after the last line.
                Assert.Equal("Intro\r\nfirst\r\nsecond", word.GetParagraphText(0));
                Assert.Equal("Results\r\ndone", word.GetParagraphText(1));
                // Unlike the per-paragraph text, GetDocPart ends every line with \r\n, including
                // the empty one between the two sections.
                Assert.Equal("Intro\r\nfirst\r\nsecond\r\n\r\nResults\r\ndone\r\n", word.GetDocPart());
                Assert.Equal("Report", word.GetCoreFilePropaties(OXMLDefines.Properties.Title));
                Assert.Equal("Taro", word.GetCoreFilePropaties(OXMLDefines.Properties.Creator));
                Assert.Equal("", word.GetCoreFilePropaties(OXMLDefines.Properties.Subject));
                Assert.Equal(path, word.GetFileName(0));
                // Index 0 gives the path as passed in, and index 1 gives only the file name.
                Assert.Equal(Path.GetFileName(path), word.GetFileName(1));
            }
        }

        [Fact]
        public void WithoutAnOpenPackageWordReadsNothing()
        {
            OXMLControl word = new OXMLControl(Files.TempPath(".docx"));
            Assert.False(word.OpenPackage());
            // The fallbacks differ: the count is -1, paragraph text and GetDocPart are null, and
            // title and properties are empty strings.
            Assert.Equal(-1, word.GetParagraphCount());
            Assert.Null(word.GetParagraphText(0));
            Assert.Equal("", word.GetParagraphTitle(0));
            Assert.Equal("", word.GetCoreFilePropaties(OXMLDefines.Properties.Title));
            Assert.Null(word.GetDocPart());
        }
    }
}
