/*
 * Pins down shared text rules by calling them on small inline inputs and comparing exact strings
 * or booleans: the plain and rich word breakers, the table-of-contents anchor order, change markup
 * from a merged edit, snippet truncation, parsing of permission flags, and content-type deletion
 * and visibility. Any change to token boundaries, kept spaces, flag spelling or enum masks shows
 * up as a failed comparison here.
 */
using System.Linq;
using System.Xml.Linq;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Shared;
using Selnomex.Tara.Shared.FileFormats.MSWord;
using Selnomex.Tara.Shared.WordBreak;
using Selnomex.Tara.Shared.XmlDiff;
using Xunit;

namespace Tara.Tests.Shared
{
    /// <summary>
    /// Word breaking, merging of proposed changes, truncation and permission flags, which the
    /// review, merge and search jobs rest on.
    /// </summary>
    public class SharedTextRulesTests
    {
        [Fact]
        public void WordBreakers_SplitAtPunctuationAndCjk_KeepTagsWhole_AndLoseNoText()
        {
            var plain = XmlWordBreaker.BreakString("Hello, world. 日本");
            // Punctuation keeps its following space as one token, Latin words stay whole, and each
            // CJK character becomes its own token.
            Assert.Equal(new[] { "Hello", ", ", "world", ". ", "日", "本" }, plain);

            const string rich = "<b class=\"x y\">Hello, world</b> x";
            var tokens = WordBreaker.BreakString(rich, 3);
            // Only the opening and closing tags carry the tag type, and the space inside the
            // quoted attribute does not split the opening tag.
            Assert.Equal(new[] { "<b class=\"x y\">", "</b>" }, tokens.Where(t => t.TokenType == WordBreaker.TokenTypeTag).Select(t => t.Token));
            // Joining every token must rebuild the input exactly, so no character is lost or
            // duplicated.
            Assert.Equal(rich, string.Concat(tokens.Select(t => t.Token)));
        }

        [Fact]
        public void RearrangeTOCHyperLink_MovesBookmarkAnchorBehindTheLink()
        {
            // The empty named anchor moves from in front of the link to behind it, while the link
            // and its text are unchanged.
            Assert.Equal("<a href=\"#_Toc1\">1 Intro</a><a name=\"_Toc1\"></a>",
                HtmlUtils.RearrangeTOCHyperLink("<a name=\"_Toc1\"></a><a href=\"#_Toc1\">1 Intro</a>"));
        }

        [Fact]
        public void MergeChanges_MarksReplacedWordsWithTheUpdateId()
        {
            // The two paragraphs differ only in brown versus red, so exactly one change element is
            // expected, carrying the id 7 passed here.
            var merged = MergeModule.MergeChanges("<p>The quick brown fox</p>", "<p>The quick red fox</p>", 7, true);

            XNamespace xdf = MergeModule.NAMESPACE_XMLDIFF;
            var change = XElement.Parse(merged.OuterXml).Descendants(xdf + "change").Single();
            Assert.Equal("7", change.Attribute("id").Value);
            // The deleted and inserted text each include the following space, so the shared words
            // around them stay outside the change.
            Assert.Equal("brown ", change.Element(xdf + "del").Value);
            Assert.Equal("red ", change.Element(xdf + "ins").Value);
        }

        [Fact]
        public void Truncate_KeepsThreeWordsAroundTheMatch_AndLeavesShortOrUnmatchedInput()
        {
            var t = Truncation.Default;
            // Worked case: the match is six, so the three words before it (three, four, five) and
            // the three after it (seven, eight, nine) are kept, and an ellipsis marks each cut
            // end, with a space before the closing one.
            Assert.Equal("...three four five six seven eight nine ...",
                t.Truncate("one two three four five six seven eight nine ten eleven", "six"));
            // With too few words around the match, nothing is cut and the input comes back
            // unchanged.
            Assert.Equal("one two six", t.Truncate("one two six", "six"));
            // Without a match the input is returned as it is, including its leading and trailing
            // spaces.
            Assert.Equal(" no match ", t.Truncate(" no match ", "six"));
        }

        [Fact]
        public void PermissionSet_ReadsSemicolonFlagsExactly_AndSysAdminDelegates()
        {
            // Flags are split on semicolons. The space before REPLY and the empty entry are
            // tolerated, but the lowercase author does not count.
            var set = new PermissionSet(new PermissionSetDTO { PermissionFlags = "COMMENT; REPLY;;SYSADMIN;author" });

            Assert.True(set.HasCommentPermission);
            Assert.True(set.HasReplyPermission);
            // SYSADMIN is reported as the delegator permission.
            Assert.True(set.HasDelegatorPermission);
            Assert.False(set.HasAuthorPermission);
            // When true is passed, the zone permissions allow authoring although
            // HasAuthorPermission is false.
            Assert.True(set.ToParagraphZonePermissionDTO(true).AllowAuthor);
        }

        [Fact]
        public void IsDeletableContentType_AllowsNoteReferencesAndHyperlinks_NotControls()
        {
            // The data-type attribute holds the enum's integer value, so combined flags end up in
            // one number.
            XElement Span(NonEditableContentType type) => new XElement("span", new XAttribute("data-type", ((int)type).ToString()));

            // A value that combines a footnote reference and a hyperlink still counts as
            // deletable.
            Assert.True(HtmlUtils.IsDeletableContentType(Span(NonEditableContentType.FootnoteReference2007AndAbove | NonEditableContentType.Hyperlink)));
            Assert.False(HtmlUtils.IsDeletableContentType(Span(NonEditableContentType.ContentControlCheckBox)));
            // ContentTypesToShow is a flags mask: legacy checkbox controls are in it, simple page
            // field codes are not.
            Assert.True(NonEditableContentType.ContentTypesToShow.HasFlag(NonEditableContentType.LegacyControlCheckBox));
            Assert.False(NonEditableContentType.ContentTypesToShow.HasFlag(NonEditableContentType.FieldCodeSimplePage));
        }
    }
}
