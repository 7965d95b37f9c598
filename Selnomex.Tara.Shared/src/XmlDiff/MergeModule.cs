/*
 * Merges several edited versions of a piece of text into one XML tree and checks whether they
 * conflict. Each string is wrapped in an xmldiff element and parsed by StringToXmlNode, and rich
 * text is first given a div or p root. MergeModule keeps the base version as an XmlNodeExt tree.
 * Apply and IsConflictingWith run XmlComparer against that tree under an update id, and Result
 * builds output XML from it. AppendSubjectIdToChangeNode then edits the id or subjectId attributes
 * of the xdf:change elements in a result.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Web;
using System.Xml;

namespace Selnomex.Tara.Shared.XmlDiff
{
    public class MergeModule
    {
        public const string NAMESPACE_XMLDIFF_Prefix = "xdf";
        public const string NAMESPACE_XMLDIFF = "http://xml_diff.example.com";
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Base tree that every Apply call compares against, held for the object's whole life;
        /// Result reads it each time it is called.
        /// </summary>
        XmlNodeExt originalNodeRoot;

        /// <summary>
        /// A whole XmlDocument is unwrapped to its DocumentElement. The owner document is cloned
        /// shallow, so the new root and imported copy live in an empty document and the caller's
        /// nodes stay unmodified.
        /// </summary>
        public MergeModule(XmlNode node)
        {
            XmlNode originalNode = node;
            XmlDocument ownerDoc = node as XmlDocument;
            if (ownerDoc != null)
            {
                originalNode = ownerDoc.DocumentElement;
                ownerDoc = (XmlDocument)ownerDoc.CloneNode(false);
            }
            else
            {
                ownerDoc = (XmlDocument)node.OwnerDocument.CloneNode(false);
            }

            XmlNode root = MergeOutput.CreateDocumentRoot(ownerDoc);
            // ImportNode with deep true copies the whole subtree into the cloned document.
            root.AppendChild(ownerDoc.ImportNode(originalNode, true));

            originalNodeRoot = new XmlNodeExt(root);
            originalNodeRoot.ChangeType = NodeChangeType.SubtreeChanged;
        }

        /// <summary>
        /// Builds a new node from the current tree on every get, so it reflects all Apply calls
        /// made so far.
        /// </summary>
        public XmlNode Result
        {
            get
            {
                return MergeOutput.Create(originalNodeRoot);
            }
        }

        /// <summary>
        /// Passes false as the last argument, where IsConflictingWith passes true; both return
        /// XmlComparer's int unchanged.
        /// </summary>
        public int Apply(XmlNode node, int updateId)
        {
            XmlNode otherNode = node;
            XmlDocument ownerDoc = node as XmlDocument;
            if (ownerDoc != null)
                otherNode = ownerDoc.DocumentElement;

            return XmlComparer.Compare(originalNodeRoot, otherNode, updateId, false);
        }

        public int IsConflictingWith(XmlNode node, int updateId)
        {
            XmlNode otherNode = node;
            XmlDocument ownerDoc = node as XmlDocument;
            if (ownerDoc != null)
                otherNode = ownerDoc.DocumentElement;

            return XmlComparer.Compare(originalNodeRoot, otherNode, updateId, true);
        }

        public static XmlNode MergeChanges(string oStr, string nStr, int Id, bool supportRichText)
        {
            XmlNode origMod = StringToXmlNode(oStr, supportRichText);
            XmlNode newMod = StringToXmlNode(nStr, supportRichText);
            MergeModule merge = new MergeModule(origMod);

            // Any non-zero result counts as a conflict, and then no merged node is returned.
            bool isConflicting = (0 != merge.Apply(newMod, Id));
            if (isConflicting)
            {
                return null;
            }
            return merge.Result;
        }

        /// <summary>
        /// Lets callers apply several strings in turn to one MergeModule and read Result
        /// afterwards.
        /// </summary>
        public static int MergeChanges(MergeModule MergeMod, string str, int Id, bool supportRichText)
        {

            XmlNode newMod = StringToXmlNode(str, supportRichText);

            return MergeMod.Apply(newMod, Id);
        }

        public static int IsConflictingWith(MergeModule mergeMod, string str, int id, bool supportRichText)
        {
            XmlNode newMod = StringToXmlNode(str, supportRichText);
            return mergeMod.IsConflictingWith(newMod, id);
        }

        public static XmlNode StringToXmlNode(string str, bool supportRichText)
        {
            return StringToXmlNode(str, supportRichText, false);
        }

        public static XmlNode StringToXmlNode(string str, bool supportRichText, bool isReconReport)
        {
            // Null becomes empty, so it parses as an empty xmldiff element.
            str = string.IsNullOrEmpty(str) ? string.Empty : str;
            try
            {
                return LoadStringAsXml(str, supportRichText, isReconReport);
            }
            catch (XmlException e)
            {
                log.Error("Encoding error: supportRichText(" + supportRichText + ")", e);
                // The retry HTML-encodes the whole string; if that parse fails too, the
                // XmlException reaches the caller.
                var encodedString = HttpUtility.HtmlEncode(str);
                return LoadStringAsXml(encodedString, supportRichText, isReconReport);
            }
        }

        protected static XmlNode LoadStringAsXml(string str, bool supportRichText, bool isReconReport)
        {
            string newStr = str;
            // Rich text for a recon report is parsed as given, with no root check or paragraph
            // fix.
            if (supportRichText)
            {
                if (!isReconReport)
                {
                    newStr = ValidateRoot(str);
                    newStr = HtmlUtils.FixNestedParagraph(newStr, string.Empty);
                }
            }
            else
            {
                // Plain text is encoded so markup characters become text, e.g. "a<b" parses as the
                // text a&lt;b.
                newStr = HttpUtility.HtmlEncode(str);
            }

            XmlDocument newXmlDocument = new XmlDocument();
            newXmlDocument.PreserveWhitespace = true;
            // The xmldiff wrapper gives one root even when the content has several top-level nodes
            // or is bare text. The wrapper element itself is returned.
            newXmlDocument.LoadXml("<xmldiff>" + newStr + "</xmldiff>");
            return newXmlDocument.DocumentElement;
        }

        /// <summary>
        /// A null doc is returned as null. ary holds string pairs, and an empty ary leaves doc
        /// unchanged.
        /// </summary>
        public static XmlNode AppendSubjectIdToChangeNode(XmlDocument doc, ArrayList ary, bool openChanges)
        {
            XmlNamespaceManager manager = new XmlNamespaceManager(new NameTable());
            manager.AddNamespace(NAMESPACE_XMLDIFF_Prefix, NAMESPACE_XMLDIFF);
            if (doc != null)
            {
                if (ary.Count != 0)
                {
                    if (!openChanges)
                    {
                        // Only the first pair is read: changes whose id equals pair[1] get pair[0]
                        // as their new id.
                        XmlNodeList xnlList = doc.SelectNodes("//xdf:change[@id='" + ((String[])ary[0])[1] + "']", manager);
                        foreach (XmlNode node in xnlList)
                        {
                            node.Attributes.GetNamedItem("id").Value = ((String[])ary[0])[0];
                        }
                    }
                    else
                    {
                        foreach (String[] ids in ary)
                        {
                            // For each pair, changes with id pair[0] get a subjectId attribute set
                            // to pair[1].
                            XmlNodeList xnList = doc.SelectNodes("//xdf:change[@id='" + ids[0] + "']", manager);
                            foreach (XmlNode xmlNode in xnList)
                            {
                                XmlAttribute attr = doc.CreateAttribute("subjectId");
                                attr.Value = ids[1];
                                xmlNode.Attributes.Append(attr);
                            }
                        }
                    }
                }
            }

            return doc;
        }

        /// <summary>
        /// Returns the input string, not its TinyMCE-converted form, wrapped in a left-aligned div
        /// only when its root is not div or p.
        /// </summary>
        public static string ValidateRoot(string str)
        {
            var tempXml = new XmlDocument();
            try
            {
                if (!string.IsNullOrEmpty(str))
                {
                    tempXml.LoadXml(HtmlUtils.ConvertToTinyMCEFormat(str));
                    if (tempXml.DocumentElement.Name.ToLower(CultureInfo.InvariantCulture) != "div" && tempXml.DocumentElement.Name.ToLower(CultureInfo.InvariantCulture) != "p")
                    {
                        str = "<div align=\"left\">" + str + "</div>";
                    }
                }
            }
            catch (XmlException e)
            {
                // The case is chosen by the text of the exception message.
                if (e.Message.StartsWith("There are multiple root elements."))
                {
                    // Several roots are kept unwrapped when the string begins with a lowercase div
                    // or p tag, e.g. "<p>a</p><p>b</p>".
                    if (str.StartsWith("<div") || str.StartsWith("<p"))
                    {
                        // leave as is, don't wrap
                    }
                    else
                    {
                        str = "<div align=\"left\">" + str + "</div>";
                    }
                }
                else if (e.Message.StartsWith("Root element is missing."))
                {
                    log.Error("Possibly comment only or changes with null or empty string value in merge", e);
                    log.Error(String.Format("str: {0}", str));
                }
                else
                {
                    log.Error(e);
                    log.Error(String.Format("str: {0}", str));
                    log.Error(String.Format("stacktrace: {0}", e.StackTrace));
                }
            }

            return str;
        }
    }
}
