/*
 * Checks PPTControl against built decks. It refuses other file types and reads texts and notes in
 * presentation order through both the SDK and plain-XML readers. It writes notes into slides with
 * and without a notes part, and embeds sounds whose picture, media parts and timing are inspected
 * in the saved package. Every read or write needs OpenPackage first.
 */
using System;
using System.IO;
using System.Xml;
using OXMLControl.PPT;
using Xunit;

namespace OXMLControl.Tests
{
    public class PPTControlTests
    {
        /// <summary>
        /// Builds a titled two-slide deck: the first slide has two text lines and a note, the
        /// second one line and no note. The numbers pick the stored slide file numbers, so 2, 1
        /// stores the first slide as slide2.xml.
        /// </summary>
        static string Deck(params int[] numbers)
        {
            return Files.Pptx("Deck", new string[][] { new string[] { "Top", "Bottom" }, new string[] { "Only" } },
                new string[] { "note one", null }, numbers);
        }

        [Fact]
        public void RefusesAFileThatIsNotPowerPoint()
        {
            // Assert.Throws needs the exact type, so the constructor must throw a plain Exception
            // for a .docx path.
            Assert.Throws<Exception>(() => new PPTControl("a.docx"));
        }

        [Fact]
        public void SlidesTextsAndNotes()
        {
            // in the order of the presentation, also when the slides were moved or one was deleted
            foreach (string path in new string[] { Deck(), Deck(2, 1), Deck(1, 3) })
            using (PPTControl ppt = new PPTControl(path))
            {
                Assert.True(ppt.OpenPackage());
                Assert.Equal(2, ppt.GetSlideCount());
                Assert.Equal("Deck", ppt.GetCoreFilePropaties(OXMLDefines.Properties.Title));
                // shapes by their y, the slide-number field left out
                string[] texts = { "Top\r\nBottom\r\n", "Only\r\n" };
                Assert.Equal(texts, ppt.GetSlideTextList().ToArray());
                // The SDK and non-SDK readers must return the same strings, with each shape line
                // ending in \r\n.
                Assert.Equal(texts, ppt.GetSlideTextListNotUseSDK().ToArray());
                string[] notes = { "note one\r\n", "" };
                Assert.Equal(notes, ppt.GetSlideNoteList().ToArray());
                Assert.Equal(notes, ppt.GetSlideNoteListNotUseSDK().ToArray());
            }
        }

        [Fact]
        public void WritesANoteToSlidesWithAndWithoutNotes()
        {
            // the first slide of the presentation is stored as slide2.xml
            string path = Deck(2, 1);
            using (PPTControl ppt = new PPTControl(path))
            {
                ppt.OpenPackage();
                // The note's trailing space is not kept, as the reads below show. The second slide
                // has no notes part, so one is added; there is no slide 3, so that write gives
                // false.
                Assert.True(ppt.WriteNoteText(1, "new one "));
                Assert.True(ppt.WriteNoteText(2, "new two"));
                Assert.False(ppt.WriteNoteText(3, "none"));
            }
            // A fresh control reads the notes back, so the writes must be saved by the time the
            // first control is disposed.
            using (PPTControl ppt = new PPTControl(path))
            {
                ppt.OpenPackage();
                Assert.Equal(new string[] { "new one\r\n", "new two\r\n" }, ppt.GetSlideNoteList().ToArray());
            }
            Assert.Equal("new one", Files.Values(Files.Part(path, Files.Target(path, "/ppt/slides/slide2.xml", "notesSlide")), "(//a:p)[1]"));
            // The second slide is stored as slide1.xml, and its new notes part carries a
            // slide-number field reading 2.
            XmlDocument added = Files.Part(path, Files.Target(path, "/ppt/slides/slide1.xml", "notesSlide"));
            Assert.Equal("2", Files.Values(added, "//a:fld[@type='slidenum']/a:t"));
        }

        [Fact]
        public void EmbedsASoundWithItsIconAndTiming()
        {
            string path = Deck();
            string wav = Files.TempPath(".wav");
            // The sound is a short file of fixed bytes; the asserts check its name, part extension
            // and content type, not its content.
            File.WriteAllBytes(wav, new byte[] { 82, 73, 70, 70, 4, 0, 0, 0, 87, 65, 86, 69 });
            using (PPTControl ppt = new PPTControl(path))
            {
                ppt.OpenPackage();
                Assert.True(ppt.EmbedSoundFileToSlide(1, wav));
                // a second sound joins the slide's timing, with a cTn id of its own
                Assert.True(ppt.EmbedSoundFileToSlide(1, wav));
            }
            XmlDocument slide = Files.Part(path, "/ppt/slides/slide1.xml");
            XmlNode pic = slide.SelectSingleNode("/p:sld/p:cSld/p:spTree/p:pic", Files.Ns);
            // The first embedded picture gets shape id 100 and the sound file's name.
            Assert.Equal("100," + Path.GetFileName(wav), Files.Values(pic, "p:nvPicPr/p:cNvPr/@id|p:nvPicPr/p:cNvPr/@name"));
            string sound = Files.Values(pic, "p:nvPicPr/p:nvPr/a:wavAudioFile/@r:embed");
            string soundPart = Files.Target(path, "/ppt/slides/slide1.xml", sound);
            Assert.EndsWith(".wav", soundPart);
            Assert.Equal("audio/wav", Files.ContentType(path, soundPart));
            string icon = Files.Values(pic, "p:blipFill/a:blip/@r:embed");
            string iconPart = Files.Target(path, "/ppt/slides/slide1.xml", icon);
            Assert.EndsWith(".png", iconPart);
            Assert.Equal("image/png", Files.ContentType(path, iconPart));
            // The second sound takes the next shape id, 101, and both targets are listed in the
            // timing.
            Assert.Equal("100,101", Files.Values(slide, "/p:sld/p:timing//p:spTgt/@spid"));
            Assert.Equal("2,3", Files.Values(slide, "/p:sld/p:timing//p:audio//p:cTn/@id"));
            // The timing element is placed right before the slide's extLst.
            Assert.Equal("extLst", slide.SelectSingleNode("/p:sld/p:timing", Files.Ns).NextSibling.LocalName);
        }

        [Fact]
        public void WithoutAnOpenPackageNothingIsReadOrWritten()
        {
            PPTControl ppt = new PPTControl(Deck());
            // OpenPackage was never called, so the count is -1, the lists are empty and both
            // writes return false.
            Assert.Equal(-1, ppt.GetSlideCount());
            Assert.Empty(ppt.GetSlideTextList());
            Assert.Empty(ppt.GetSlideNoteList());
            Assert.False(ppt.WriteNoteText(1, "x"));
            Assert.False(ppt.EmbedSoundFileToSlide(1, "x.wav"));
        }
    }
}
