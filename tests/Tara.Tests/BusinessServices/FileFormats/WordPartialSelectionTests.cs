/*
 * Calls ToWord.RenderPartialSelection to place selectionStart and selectionEnd markers into
 * paragraph markup. The helpers wrap the result in a root that declares the xdf namespace and walk
 * its nodes in document order. They count the text that comes before each marker, leaving out text
 * inside xdf:del, so the counts can be compared with the selection offsets.
 */
using System.Xml;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord;
using Xunit;

namespace Tara.Tests.BusinessServices.FileFormats
{
    public class WordPartialSelectionTests
    {
        private static XmlElement Render(string paragraphText, int start, int length)
        {
            // 7 and 3 are the comment and subject ids, and true turns highlighting on; the test
            // asserts them back as the commentId, subjectId and renderHighlight attributes.
            string tagged = new ToWord(null, null).RenderPartialSelection(paragraphText, 7, start, length, 3, true);
            var doc = new XmlDocument { PreserveWhitespace = true };
            // The wrapper declares the xdf prefix, so the output parses even where it uses xdf
            // without a declaration of its own. PreserveWhitespace keeps spaces, which count as
            // characters.
            doc.LoadXml("<root xmlns:xdf=\"http://xml_diff.example.com\">" + tagged + "</root>");
            return doc.DocumentElement;
        }

        /// <summary>
        /// The text before a marker, deleted text left out, as the selection offsets count it.
        /// </summary>
        private static string ShownTextBefore(XmlElement root, string markerName)
        {
            string text = "";
            // "//node()" returns every descendant in document order, so text is collected up to
            // the first node named like the marker. If the marker is missing, the result is null.
            foreach (XmlNode node in root.SelectNodes("//node()"))
            {
                if (node.Name == markerName) return text;
                // Only character data with no xdf:del ancestor counts, so deleted text does not
                // move the offsets.
                if (node is XmlCharacterData && node.SelectSingleNode("ancestor::xdf:del", Ns(root)) == null) text += node.Value;
            }
            return null;
        }

        private static XmlNamespaceManager Ns(XmlNode node)
        {
            // Binds the xdf prefix on the document's own name table, so the ancestor::xdf:del
            // query resolves.
            var ns = new XmlNamespaceManager(node.OwnerDocument.NameTable);
            ns.AddNamespace("xdf", "http://xml_diff.example.com");
            return ns;
        }

        [Fact]
        public void Markers_StandAtTheSelection_AcrossElements_AndSkipDeletedText()
        {
            // The shown text is "Hello big world", since "old " is deleted. Start 4 falls after
            // "Hell", and 4 + 9 = 13 falls after "Hello big wor", crossing the b element.
            var root = Render("<p>Hello <b>big</b> <xdf:del xmlns:xdf=\"http://xml_diff.example.com\">old </xdf:del>world</p>", 4, 9);

            Assert.Equal("Hell", ShownTextBefore(root, "selectionStart"));
            Assert.Equal("Hello big wor", ShownTextBefore(root, "selectionEnd"));
            var start = (XmlElement)root.SelectSingleNode("//selectionStart");
            Assert.Equal("7", start.GetAttribute("commentId"));
            Assert.Equal("3", start.GetAttribute("subjectId"));
            // selectionIndex carries the start offset, 4.
            Assert.Equal("4", start.GetAttribute("selectionIndex"));
            Assert.Equal("true", start.GetAttribute("renderHighlight"));
        }

        [Fact]
        public void Selection_PastTheText_IsClosedAtItsEnd_AndEmptySelectionKeepsBothMarkers()
        {
            // A start of 2 with length 10 runs past the 3 characters of "abc". The end marker then
            // has no non-empty text after it.
            var past = Render("<p>abc</p>", 2, 10);
            Assert.Equal("ab", ShownTextBefore(past, "selectionStart"));
            Assert.Null(past.SelectSingleNode("//selectionEnd/following::text()[string-length() > 0]"));

            // A length of 0 still writes both markers, each after "a".
            var empty = Render("<p>abc</p>", 1, 0);
            Assert.Equal("a", ShownTextBefore(empty, "selectionStart"));
            Assert.Equal("a", ShownTextBefore(empty, "selectionEnd"));
        }
    }
}
