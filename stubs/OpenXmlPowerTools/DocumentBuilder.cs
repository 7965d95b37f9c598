// Stand-in for OpenXmlPowerTools.DocumentBuilder.BuildDocument(List<Source>, string): merges the bodies
// of several Word documents into one file, over DocumentFormat.OpenXml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace OpenXmlPowerTools
{
    public static class DocumentBuilder
    {
        private const string RelationshipsNamespace = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

        /// <summary>
        /// Writes to <paramref name="fileName"/> one document made of the sources in list order. The
        /// first source gives the package (styles, numbering, settings, final section); each later
        /// source brings the styles it uses that are missing, its lists under new ids, and the images,
        /// headers, footers and links its content refers to. A source that keeps its sections ends
        /// with its own section break; otherwise its section properties are dropped.
        /// </summary>
        public static void BuildDocument(List<Source> sources, string fileName)
        {
            if (sources == null || sources.Count == 0)
            {
                throw new ArgumentException("No source documents to build from.", nameof(sources));
            }

            File.WriteAllBytes(fileName, sources[0].WmlDocument.DocumentByteArray);
            using (var target = WordprocessingDocument.Open(fileName, true))
            {
                var targetPart = target.MainDocumentPart;
                var body = targetPart.Document.Body;
                var finalSection = body.Elements<SectionProperties>().LastOrDefault()?.CloneNode(true);
                body.RemoveAllChildren();

                for (var i = 0; i < sources.Count; i++)
                {
                    var source = sources[i];
                    using (var stream = new MemoryStream(source.WmlDocument.DocumentByteArray, false))
                    using (var document = WordprocessingDocument.Open(stream, false))
                    {
                        // The target is a copy of the first source, so its content keeps its ids.
                        var copy = new ContentCopy(document.MainDocumentPart, targetPart, i > 0);
                        var sourceBody = document.MainDocumentPart.Document.Body;
                        var blocks = sourceBody.ChildElements.Where(e => !(e is SectionProperties)).Skip(source.Start).Take(source.Count);
                        foreach (var block in blocks)
                        {
                            var clone = copy.Clone(block);
                            if (!source.KeepSections)
                            {
                                foreach (var sectPr in clone.Descendants<SectionProperties>().ToList())
                                {
                                    sectPr.Remove();
                                }
                            }
                            body.AppendChild(clone);
                        }

                        var section = sourceBody.Elements<SectionProperties>().LastOrDefault();
                        if (source.KeepSections && section != null)
                        {
                            if (i == sources.Count - 1)
                            {
                                finalSection = copy.Clone(section);
                            }
                            else
                            {
                                body.AppendChild(new Paragraph(new ParagraphProperties(copy.Clone(section))));
                            }
                        }
                    }
                }

                if (finalSection != null)
                {
                    body.AppendChild(finalSection);
                }
                targetPart.Document.Save();
            }
        }

        /// <summary>Copies content of one main document part into another, carrying what it refers to.</summary>
        private class ContentCopy
        {
            private readonly MainDocumentPart _source;
            private readonly MainDocumentPart _target;
            private readonly bool _carry;
            private readonly Dictionary<string, string> _relationshipIds = new Dictionary<string, string>();
            private readonly Dictionary<int, int> _numberingIds = new Dictionary<int, int>();

            public ContentCopy(MainDocumentPart source, MainDocumentPart target, bool carry)
            {
                _source = source;
                _target = target;
                _carry = carry;
                if (carry)
                {
                    CopyNumbering();
                    CopyStyles();
                }
            }

            /// <summary>A deep copy of <paramref name="element"/> whose relationship and list ids point into the target.</summary>
            public T Clone<T>(T element) where T : OpenXmlElement
            {
                // Drawing (wp:docPr) ids of later sources are copied unchanged in this stub, while
                // OpenXmlPowerTools renumbers them so that they stay unique in the built document.
                var clone = (T)element.CloneNode(true);
                if (_carry)
                {
                    // Only attributes in the relationships namespace are remapped in this stub.
                    // Footnotes, endnotes and comments are referenced by w:id, not by
                    // relationship, so those of later sources are not carried over, unlike
                    // OpenXmlPowerTools, which copies them.
                    foreach (var e in new OpenXmlElement[] { clone }.Concat(clone.Descendants()))
                    {
                        foreach (var attribute in e.GetAttributes().Where(a => a.NamespaceUri == RelationshipsNamespace))
                        {
                            e.SetAttribute(new OpenXmlAttribute(attribute.Prefix, attribute.LocalName, attribute.NamespaceUri, TargetRelationshipId(attribute.Value)));
                        }
                    }
                    RenumberLists(clone);
                }
                return clone;
            }

            private string TargetRelationshipId(string id)
            {
                string targetId;
                if (_relationshipIds.TryGetValue(id, out targetId))
                {
                    return targetId;
                }

                var part = _source.Parts.FirstOrDefault(p => p.RelationshipId == id);
                var hyperlink = _source.HyperlinkRelationships.FirstOrDefault(h => h.Id == id);
                var external = _source.ExternalRelationships.FirstOrDefault(x => x.Id == id);
                if (part != null)
                {
                    targetId = _target.GetIdOfPart(_target.AddPart(part.OpenXmlPart));
                }
                else if (hyperlink != null)
                {
                    targetId = _target.AddHyperlinkRelationship(hyperlink.Uri, hyperlink.IsExternal).Id;
                }
                else if (external != null)
                {
                    targetId = _target.AddExternalRelationship(external.RelationshipType, external.Uri).Id;
                }
                else
                {
                    targetId = id;
                }
                _relationshipIds[id] = targetId;
                return targetId;
            }

            /// <summary>Adds the source's lists to the target under fresh abstract and instance ids.</summary>
            private void CopyNumbering()
            {
                var numbering = _source.NumberingDefinitionsPart?.Numbering;
                if (numbering == null)
                {
                    return;
                }
                var targetPart = _target.NumberingDefinitionsPart ?? _target.AddNewPart<NumberingDefinitionsPart>();
                var target = targetPart.Numbering ?? (targetPart.Numbering = new Numbering());

                var abstractIds = new Dictionary<int, int>();
                var nextAbstractId = target.Elements<AbstractNum>().Select(a => a.AbstractNumberId.Value + 1).DefaultIfEmpty(0).Max();
                foreach (var abstractNum in numbering.Elements<AbstractNum>())
                {
                    var clone = (AbstractNum)abstractNum.CloneNode(true);
                    abstractIds[abstractNum.AbstractNumberId.Value] = nextAbstractId;
                    clone.AbstractNumberId = nextAbstractId++;
                    var before = (OpenXmlElement)target.Elements<AbstractNum>().LastOrDefault() ?? target.Elements<NumberingPictureBullet>().LastOrDefault();
                    if (before == null)
                    {
                        target.PrependChild(clone);
                    }
                    else
                    {
                        target.InsertAfter(clone, before);
                    }
                }

                var nextNumberId = target.Elements<NumberingInstance>().Select(n => n.NumberID.Value + 1).DefaultIfEmpty(1).Max();
                foreach (var instance in numbering.Elements<NumberingInstance>())
                {
                    var clone = (NumberingInstance)instance.CloneNode(true);
                    _numberingIds[instance.NumberID.Value] = nextNumberId;
                    clone.NumberID = nextNumberId++;
                    int abstractId;
                    if (clone.AbstractNumId != null && abstractIds.TryGetValue(clone.AbstractNumId.Val.Value, out abstractId))
                    {
                        clone.AbstractNumId.Val = abstractId;
                    }
                    var before = (OpenXmlElement)target.Elements<NumberingInstance>().LastOrDefault() ?? target.Elements<AbstractNum>().LastOrDefault();
                    if (before == null)
                    {
                        target.AppendChild(clone);
                    }
                    else
                    {
                        target.InsertAfter(clone, before);
                    }
                }
            }

            /// <summary>Adds the source's styles whose ids the target does not have yet.</summary>
            private void CopyStyles()
            {
                var styles = _source.StyleDefinitionsPart?.Styles;
                if (styles == null)
                {
                    return;
                }
                var targetPart = _target.StyleDefinitionsPart ?? _target.AddNewPart<StyleDefinitionsPart>();
                var target = targetPart.Styles ?? (targetPart.Styles = new Styles());
                var known = new HashSet<string>(target.Elements<Style>().Select(s => s.StyleId?.Value));
                foreach (var style in styles.Elements<Style>().Where(s => !known.Contains(s.StyleId?.Value)))
                {
                    var clone = (Style)style.CloneNode(true);
                    RenumberLists(clone);
                    target.AppendChild(clone);
                }
            }

            private void RenumberLists(OpenXmlElement element)
            {
                foreach (var numberingId in element.Descendants<NumberingId>())
                {
                    int targetId;
                    if (numberingId.Val != null && _numberingIds.TryGetValue(numberingId.Val.Value, out targetId))
                    {
                        numberingId.Val = targetId;
                    }
                }
            }
        }
    }
}
