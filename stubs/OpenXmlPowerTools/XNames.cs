// Stand-in for the OpenXmlPowerTools name holders W, M, R, VML, O, A, C, W14, W15 and W16cid: the
// XNamespace of each Open XML vocabulary (ECMA-376 and the Office extensions) and the names in it
// that the code uses.
using System.Xml.Linq;

namespace OpenXmlPowerTools
{
    /// <summary>WordprocessingML names.</summary>
    public static class W
    {
        public static readonly XNamespace w = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        public static readonly XName abstractNum = w + "abstractNum";
        public static readonly XName abstractNumId = w + "abstractNumId";
        public static readonly XName attr = w + "attr";
        public static readonly XName body = w + "body";
        public static readonly XName bookmarkEnd = w + "bookmarkEnd";
        public static readonly XName bookmarkStart = w + "bookmarkStart";
        public static readonly XName comment = w + "comment";
        public static readonly XName commentRangeEnd = w + "commentRangeEnd";
        public static readonly XName commentRangeStart = w + "commentRangeStart";
        public static readonly XName commentReference = w + "commentReference";
        public static readonly XName customXml = w + "customXml";
        public static readonly XName customXmlDelRangeEnd = w + "customXmlDelRangeEnd";
        public static readonly XName customXmlDelRangeStart = w + "customXmlDelRangeStart";
        public static readonly XName customXmlInsRangeEnd = w + "customXmlInsRangeEnd";
        public static readonly XName customXmlInsRangeStart = w + "customXmlInsRangeStart";
        public static readonly XName customXmlPr = w + "customXmlPr";
        public static readonly XName del = w + "del";
        public static readonly XName delInstrText = w + "delInstrText";
        public static readonly XName delText = w + "delText";
        public static readonly XName dest = w + "dest";
        public static readonly XName element = w + "element";
        public static readonly XName endnote = w + "endnote";
        public static readonly XName endnoteRef = w + "endnoteRef";
        public static readonly XName endnoteReference = w + "endnoteReference";
        public static readonly XName fldChar = w + "fldChar";
        public static readonly XName fldSimple = w + "fldSimple";
        public static readonly XName footerReference = w + "footerReference";
        public static readonly XName footnote = w + "footnote";
        public static readonly XName footnoteRef = w + "footnoteRef";
        public static readonly XName footnoteReference = w + "footnoteReference";
        public static readonly XName headerReference = w + "headerReference";
        public static readonly XName hyperlink = w + "hyperlink";
        public static readonly XName id = w + "id";
        public static readonly XName ilvl = w + "ilvl";
        public static readonly XName ins = w + "ins";
        public static readonly XName instrText = w + "instrText";
        public static readonly XName lvl = w + "lvl";
        public static readonly XName moveFrom = w + "moveFrom";
        public static readonly XName moveFromRangeEnd = w + "moveFromRangeEnd";
        public static readonly XName moveFromRangeStart = w + "moveFromRangeStart";
        public static readonly XName moveTo = w + "moveTo";
        public static readonly XName moveToRangeEnd = w + "moveToRangeEnd";
        public static readonly XName moveToRangeStart = w + "moveToRangeStart";
        public static readonly XName name = w + "name";
        public static readonly XName num = w + "num";
        public static readonly XName numFmt = w + "numFmt";
        public static readonly XName numId = w + "numId";
        public static readonly XName numPr = w + "numPr";
        public static readonly XName numStyleLink = w + "numStyleLink";
        public static readonly XName p = w + "p";
        public static readonly XName pPr = w + "pPr";
        public static readonly XName pageBreakBefore = w + "pageBreakBefore";
        public static readonly XName r = w + "r";
        public static readonly XName sdt = w + "sdt";
        public static readonly XName sdtContent = w + "sdtContent";
        public static readonly XName sectPr = w + "sectPr";
        public static readonly XName smartTag = w + "smartTag";
        public static readonly XName start = w + "start";
        public static readonly XName style = w + "style";
        public static readonly XName styleId = w + "styleId";
        public static readonly XName t = w + "t";
        public static readonly XName tab = w + "tab";
        public static readonly XName tbl = w + "tbl";
        public static readonly XName type = w + "type";
        public static readonly XName val = w + "val";

        // Attributes the document conversion writes on w:ilvl and other elements for its own use.
        // They carry no namespace, so they can be found and removed by their plain name.
        public static readonly XName isBullet = "isBullet";
        public static readonly XName numString = "numString";
        public static readonly XName pr_selectionIndex = "pr_selectionIndex";
    }

    /// <summary>Office Math names.</summary>
    public static class M
    {
        public static readonly XNamespace m = "http://schemas.openxmlformats.org/officeDocument/2006/math";

        public static readonly XName oMath = m + "oMath";
        public static readonly XName oMathPara = m + "oMathPara";
        public static readonly XName t = m + "t";
    }

    /// <summary>Relationship-reference attribute names.</summary>
    public static class R
    {
        public static readonly XNamespace r = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

        public static readonly XName embed = r + "embed";
        public static readonly XName id = r + "id";
    }

    /// <summary>VML names.</summary>
    public static class VML
    {
        public static readonly XNamespace vml = "urn:schemas-microsoft-com:vml";

        public static readonly XName imagedata = vml + "imagedata";
    }

    /// <summary>Office VML extension names.</summary>
    public static class O
    {
        public static readonly XNamespace o = "urn:schemas-microsoft-com:office:office";

        public static readonly XName OLEObject = o + "OLEObject";
    }

    /// <summary>DrawingML main names.</summary>
    public static class A
    {
        public static readonly XNamespace a = "http://schemas.openxmlformats.org/drawingml/2006/main";

        public static readonly XName blip = a + "blip";
    }

    /// <summary>DrawingML chart names.</summary>
    public static class C
    {
        public static readonly XNamespace c = "http://schemas.openxmlformats.org/drawingml/2006/chart";

        public static readonly XName chart = c + "chart";
    }

    /// <summary>Word 2010 extension names.</summary>
    public static class W14
    {
        public static readonly XNamespace w14 = "http://schemas.microsoft.com/office/word/2010/wordml";

        public static readonly XName paraId = w14 + "paraId";
    }

    /// <summary>Word 2012 extension names.</summary>
    public static class W15
    {
        public static readonly XNamespace w15 = "http://schemas.microsoft.com/office/word/2012/wordml";

        public static readonly XName commentEx = w15 + "commentEx";
        public static readonly XName paraId = w15 + "paraId";
    }

    /// <summary>Word 2016 comment-id extension names.</summary>
    public static class W16cid
    {
        public static readonly XNamespace w16cid = "http://schemas.microsoft.com/office/word/2016/wordml/cid";

        public static readonly XName commentId = w16cid + "commentId";
        public static readonly XName paraId = w16cid + "paraId";
    }
}
