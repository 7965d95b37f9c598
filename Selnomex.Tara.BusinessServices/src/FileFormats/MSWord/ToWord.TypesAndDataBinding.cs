/*
 * Copies the visible text of Word content controls into the XML parts they are data-bound to.
 * Plain-text bound controls are picked out, and their text is read from a clone with tracked
 * deletions dropped and breaks and non-breaking hyphens turned into characters. That text is
 * written into the element that the binding's XPath selects, in the part named by its store item
 * id. XPath prefixes are resolved from the binding's prefix mappings or, failing that, from the
 * XPath's own prefixes mapped to the root's default namespace.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.StatusCodes;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord.WordControls;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord
{
    public partial class ToWord
    {
        #region Enums 

        /// <summary>
        /// Three stages for a selection; SelectionParameters begins at NotStarted.
        /// </summary>
        public enum SelectionState
        {
            NotStarted,
            Started,
            Ended
        }

        #endregion Enums 

        #region Classes 

        /// <summary>
        /// Settable bag of values where only CurrentState has a default, so the numbers start at
        /// zero and StartNode at null.
        /// </summary>
        public class SelectionParameters
        {
            #region Public Properties 

            public int CommentId { get; set; }
            public SelectionState CurrentState { get; set; } = SelectionState.NotStarted;
            public int StartIndex { get; set; }
            public int Length { get; set; }
            public int SubjectId { get; set; }
            public int CurrentIndex { get; set; }
            public bool RenderHighlight { get; set; }
            public XmlNode StartNode { get; set; }

            #endregion Public Properties 

        }

        public class ExtensionObject
        {
            #region Public Methods 

            /// <summary>
            /// Exposes HttpUtility.HtmlEncode as an instance method, for example turning "a&lt;b"
            /// into "a&amp;lt;b".
            /// </summary>
            public string HtmlEncode(string input)
            {
                return HttpUtility.HtmlEncode(input);
            }

            #endregion Public Methods 

        }

        public class UpdatedTextDataBinding
        {
            #region Public Fields 

            public DataBinding DataBinding;
            public string UpdatedText;

            #endregion Public Fields 

        }

        /// <summary>
        /// Pairs a part with the XDocument parsed from its stream, as built by
        /// GetOpenXmlPartXDocument.
        /// </summary>
        public class OpenXmlPartXDocument
        {
            #region Public Fields 

            public OpenXmlPart OpenXmlPart;
            public XDocument XDocument;

            #endregion Public Fields 

        }

        #endregion Classes 

        #region Private Methods 

        /// <summary>
        /// Strips every break from inline controls that are data-bound, single-line and contain at
        /// least one break, so the bound value stays on one line.
        /// </summary>
        private static void RemoveBreaksFromSingleLinePlainTextDataBindings(WordprocessingDocument wordprocessingDocument)
        {
            var sdtRuns = wordprocessingDocument.MainDocumentPart.Document.Body.Descendants<SdtRun>();
            foreach (var sdtRun in sdtRuns)
            {
                // Can this SdtRun be processed or not

                // Check if this operation can be performed                
                bool hasDataBindings = sdtRun.Descendants<DataBinding>().Any();
                // A text element with no attributes has no multiLine flag set, which marks the
                // control as single-line.
                bool noAttributesInSdtContentText = sdtRun.Descendants<SdtContentText>().Any(c => !c.HasAttributes);
                // Matches typed Break elements and also any element whose local name is br.
                var breakItems = sdtRun.Descendants().Where(d => d is Break || d.LocalName == "br");
                bool anyBreakItems = breakItems.Any();

                if (!hasDataBindings || noAttributesInSdtContentText == false || !anyBreakItems)
                    continue;

                // Now remove any breaks
                foreach (var br in breakItems.ToList())
                {
                    br.Remove();
                }
            }
        }

        /// <summary>
        /// Works on a deep clone so the live document keeps its deleted text and breaks, and
        /// returns the clone's InnerText.
        /// </summary>
        private static string GetDataBindingUpdatedText(SdtContentRun sdtContent)
        {
            string textValue;

            SdtContentRun clonedNode = (SdtContentRun)sdtContent.CloneNode(true);

            // Remove deleted text from cloned node
            IEnumerable<DeletedText> deletedDescendants = clonedNode.Descendants<DeletedText>();
            // Tracked deletions would otherwise be counted in InnerText.
            foreach (var del in deletedDescendants.ToList())
            {
                del.Remove();
            }

            // Get the data binding and updated text Values
            bool multiLineContentControlFound = sdtContent.Parent.Descendants<SdtContentText>().Any(c => c.HasAttributes && (bool)c.MultiLine);
            if (multiLineContentControlFound)
            {
                IEnumerable<OpenXmlElement> brItems = clonedNode.Descendants().Where(d => d is Break || d.LocalName == "br");

                foreach (var br in brItems)
                {
                    // A break carries no text, so an inserted newline keeps lines apart: runs "a",
                    // break, "b" give "a" + Environment.NewLine + "b".
                    Text newText = new Text
                    {
                        Text = Environment.NewLine
                    };
                    br.InsertAfterSelf(newText);
                }
            }

            // NoBreakHyphen has no text of its own and would vanish from InnerText, so a literal
            // "-" is added after each one.
            IEnumerable<NoBreakHyphen> noBreakItems = clonedNode.Descendants<NoBreakHyphen>();
            foreach (var br in noBreakItems)
            {
                Text newText = new Text
                {
                    Text = "-"
                };
                br.InsertAfterSelf(newText);
            }

            textValue = clonedNode.InnerText;

            return textValue;
        }

        /// <summary>
        /// Returns the bindings of plain-text controls that are the only binding to their XPath and
        /// are not showing placeholder text; the query is lazy and runs when enumerated.
        /// </summary>
        private static IEnumerable<DataBinding> GetSinglePlainTextDataBindings(WordprocessingDocument wordprocessingDocument)
        {
            var body = wordprocessingDocument.MainDocumentPart.Document.Body;

            var dataBindingControls = body.Descendants<DataBinding>();

            // Keeps bindings whose parent element also holds a plain-text element.
            var setDataBindingControls =
            dataBindingControls.Where
            (
            b => b.Parent.Elements<SdtContentText>().Any()
            );

            // Grouping is by XPath alone: if two controls bind the same XPath, both are dropped.
            var singlePlainTextChildDataBindingControls =
            setDataBindingControls
            .GroupBy(b => b.XPath.Value)
            .Where(g => g.Count() == 1)
            .Select
            (
            g => g.First()
            );

            var singlePlainTextDataBindingControls =
            singlePlainTextChildDataBindingControls
            .Where(b => !b.Parent.Elements<ShowingPlaceholder>().Any());

            return singlePlainTextDataBindingControls;
        }

        /// <summary>
        /// Finds the part the binding's store item id names and parses it; returns null when no
        /// part matches.
        /// </summary>
        private static OpenXmlPartXDocument GetOpenXmlPartXDocument
        (
        WordprocessingDocument wordprocessingDocument,
        DataBinding plainTextDataBinding
        )
        {
            OpenXmlPartXDocument result = null;

            OpenXmlPart part;

            // StoreItemId must be set, since its Value is read directly.
            if (plainTextDataBinding.StoreItemId.Value == STORE_ITEM_ID_CORE_FILE_PROPERTIES_PART)
            {
                part = wordprocessingDocument.CoreFilePropertiesPart;
            }
            else if (plainTextDataBinding.StoreItemId.Value == STORE_ITEM_ID_EXTENDED_FILE_PROPERTIES_PART)
            {
                part = wordprocessingDocument.ExtendedFilePropertiesPart;
            }
            else
            {
                // Any other id is matched against each custom XML part's data store item id; no
                // match leaves part null.
                part =
                wordprocessingDocument.MainDocumentPart.CustomXmlParts.FirstOrDefault
                (
                p =>
                p.CustomXmlPropertiesPart.DataStoreItem.ItemId.Value ==
                plainTextDataBinding.StoreItemId.Value
                );
            }

            if (part != null)
            {
                XDocument xDoc = XDocument.Load(System.Xml.XmlReader.Create(part.GetStream(FileMode.Open)));

                result =
                new OpenXmlPartXDocument
                {
                    OpenXmlPart = part,
                    XDocument = xDoc,
                };
            }

            return result;
        }

        /// <summary>
        /// Writes value into the element the binding's XPath selects; a null value or an XPath with
        /// no match leaves the document unchanged.
        /// </summary>
        private static void UpdateXDocumentElement
        (
        DataBinding plainTextDataBinding,
        XDocument xDoc,
        string value
        )
        {
            if (value != null)
            {
                XmlNamespaceManager namespaces = new XmlNamespaceManager(new System.Xml.NameTable());
                // Prefix mappings are a space-separated list of xmlns declarations.
                string[] prefixMappings = plainTextDataBinding?.PrefixMappings?.Value?.Split(' ');
                var storeItemId = plainTextDataBinding?.StoreItemId;
                if (prefixMappings != null)
                {
                    UpdateXmlNameSpaceManager(prefixMappings, namespaces);
                }
                else if (storeItemId != null && storeItemId.HasValue)
                {
                    // Deal with the fact that custom xml won't specify namespaces in this context... horrid hack but matching MS implementation
                    UpdateCustomXmlNameSpaceManager(plainTextDataBinding.XPath.Value.Split('/'), xDoc, namespaces);
                }

                if (plainTextDataBinding != null)
                {
                    XElement xEle = xDoc.XPathSelectElement(plainTextDataBinding.XPath.Value, namespaces);

                    if (xEle != null)
                    {
                        // Setting Value replaces the element's child content with this text.
                        xEle.Value = value;
                    }
                }
            }
        }

        /// <summary>
        /// For XPath "/ns0:root[1]/ns0:name[1]" the segments give prefixes ns0 and ns0, and ns0 is
        /// mapped to the root's default namespace.
        /// </summary>
        private static void UpdateCustomXmlNameSpaceManager(string[] customPrefixMappings, XDocument xDoc, XmlNamespaceManager namespaceManager)
        {
            // Get the name space of the custom xml from the xDoc
            XNamespace defaultNamespace = xDoc.Root?.GetDefaultNamespace();

            if (defaultNamespace != null)
            {
                IEnumerable<string> prefixes = ParseCustomPrefixMappings(customPrefixMappings);

                // Need to check first if the namespace manager already contains the prefix
                IEnumerable<string> toAdd = prefixes.Where(prefix => !namespaceManager.HasNamespace(prefix));
                foreach (string ns in toAdd)
                {
                    namespaceManager.AddNamespace(ns, defaultNamespace.NamespaceName);
                }
            }
        }

        private static void UpdateXmlNameSpaceManager(string[] prefixMapplings, XmlNamespaceManager namespaceManager)
        {
            List<Tuple<string, string>> parsedPrefixMappings = ParsePrefixMappings(prefixMapplings);

            foreach (var prefixPair in parsedPrefixMappings)
            {
                namespaceManager.AddNamespace(prefixPair.Item1, prefixPair.Item2);
            }
        }

        /// <summary>
        /// Takes the text before the first colon of each non-empty segment, so "ns0:name[1]" yields
        /// "ns0"; the leading empty segment from "/" is skipped.
        /// </summary>
        private static IEnumerable<string> ParseCustomPrefixMappings(IEnumerable<string> customPrefixMappings)
        {
            return customPrefixMappings
            .Where(ele => ele.Length > 0)
            .Select(ele => ele.Split(':'))
            .Where(customPrefix => customPrefix.Any())
            .Select(customPrefix => customPrefix.First()).ToList();
        }

        /// <summary>
        /// Entries that do not parse, such as empty strings from doubled spaces, are left out of
        /// the result.
        /// </summary>
        public static List<Tuple<string, string>> ParsePrefixMappings(string[] prefixMappings)
        {
            List<Tuple<string, string>> results = new List<Tuple<string, string>>();

            foreach (var mapping in prefixMappings)
            {
                Tuple<string, string> result = ParsePrefixMapping(mapping);
                if (result != null)
                {
                    results.Add(result);
                }
            }

            return results;
        }

        /// <summary>
        /// For "xmlns:ns0='urn:a'" the '=' is at 9, the prefix is characters 6 to 8, "ns0", and the
        /// namespace starts at 11 with length 17 - 9 - 3 = 5, "urn:a".
        /// </summary>
        public static Tuple<string, string> ParsePrefixMapping(string prefixMapping)
        {
            Tuple<string, string> result = null;

            // The prefix test is made before trimming, so an entry with leading whitespace returns
            // null.
            if (prefixMapping.StartsWith("xmlns:", StringComparison.Ordinal) && prefixMapping.Contains("="))
            {
                string mappingDefinition = prefixMapping.Trim();
                int equalsPosition = mappingDefinition.IndexOf("=", StringComparison.InvariantCulture);
                string prefix = mappingDefinition.Substring(6, equalsPosition - 6);
                // Skips one character after '=' and drops the last one, so the namespace is
                // expected to be wrapped in one quote character on each side.
                string ns = mappingDefinition.Substring(equalsPosition + 2, mappingDefinition.Length - equalsPosition - 3);
                result = new Tuple<string, string>(prefix, ns);
            }

            return result;
        }

        #endregion Private Methods 
    }
}
