using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord
{
    /// <summary>
    /// Moves Word documents between the OPC package (.docx) and the flat XML form the XSL
    /// templates and the "wordml" store work on, keeps malformed external relationship targets
    /// from stopping the Open XML SDK, and reads numbering start values written as text.
    /// </summary>
    public class OpcTransformTool : IOpcTransformTool
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(OpcTransformTool));

        private static readonly XNamespace Pkg = "http://schemas.microsoft.com/office/2006/xmlPackage";
        private static readonly XNamespace Rel = "http://schemas.openxmlformats.org/package/2006/relationships";
        private static readonly XNamespace Ct = "http://schemas.openxmlformats.org/package/2006/content-types";
        private const string RelationshipsContentType = "application/vnd.openxmlformats-package.relationships+xml";
        private const string ContentTypesEntry = "[Content_Types].xml";

        /// <summary>
        /// A target the SDK rejects is kept behind this prefix, escaped, until DecodeUris.
        /// </summary>
        private const string EncodedUriPrefix = "urn:tara-encoded-uri:";

        /// <summary>
        /// Letters of the upperLetter and lowerLetter numbering formats, by their value.
        /// </summary>
        public enum AlphabetDigit
        {
            A = 1, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
            a = 1, b, c, d, e, f, g, h, i, j, k, l, m, n, o, p, q, r, s, t, u, v, w, x, y, z
        }

        private static readonly Dictionary<char, int> RomanValues = new Dictionary<char, int>
        {
            { 'i', 1 }, { 'v', 5 }, { 'x', 10 }, { 'l', 50 }, { 'c', 100 }, { 'd', 500 }, { 'm', 1000 }
        };

        private static readonly string[] CardinalUnits =
        {
            "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine", "ten",
            "eleven", "twelve", "thirteen", "fourteen", "fifteen", "sixteen", "seventeen", "eighteen", "nineteen"
        };

        private static readonly string[] CardinalTens =
        {
            "", "", "twenty", "thirty", "forty", "fifty", "sixty", "seventy", "eighty", "ninety"
        };

        public void EncodeUris(string fileName)
        {
            RewriteRelationshipTargets(fileName, target =>
                Uri.IsWellFormedUriString(target, UriKind.RelativeOrAbsolute) ? target : EncodedUriPrefix + Uri.EscapeDataString(target));
        }

        /// <summary>
        /// Restores the targets EncodeUris escaped and, where a mapping is given, replaces each
        /// target found among its keys with the mapped value.
        /// </summary>
        public void DecodeUris(string filename, Dictionary<string, string> updatedUriMapping = null)
        {
            RewriteRelationshipTargets(filename, target =>
            {
                string mapped;
                if (updatedUriMapping != null && updatedUriMapping.TryGetValue(target, out mapped))
                {
                    return mapped;
                }
                return DecodeUri(target);
            });
        }

        /// <summary>
        /// A target EncodeUris escaped, restored; any other target as it is.
        /// </summary>
        public string DecodeUri(string target)
        {
            return target.StartsWith(EncodedUriPrefix, StringComparison.Ordinal)
                ? Uri.UnescapeDataString(target.Substring(EncodedUriPrefix.Length))
                : target;
        }

        /// <summary>
        /// Writes the flat XML package (pkg:package) as an OPC file at path, replacing any file
        /// there. The content types come from the parts; relationship parts are parts of their own.
        /// </summary>
        public void XmlToOpc(XDocument doc, string path)
        {
            var parts = doc.Root.Elements(Pkg + "part").ToList();
            var contentTypes = new XElement(Ct + "Types",
                new XElement(Ct + "Default", new XAttribute("Extension", "rels"), new XAttribute("ContentType", RelationshipsContentType)),
                new XElement(Ct + "Default", new XAttribute("Extension", "xml"), new XAttribute("ContentType", "application/xml")));
            foreach (var part in parts.Where(p => (string)p.Attribute(Pkg + "contentType") != RelationshipsContentType))
            {
                contentTypes.Add(new XElement(Ct + "Override",
                    new XAttribute("PartName", (string)part.Attribute(Pkg + "name")),
                    new XAttribute("ContentType", (string)part.Attribute(Pkg + "contentType"))));
            }

            File.Delete(path);
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                WriteEntry(zip, ContentTypesEntry, new XDocument(contentTypes));
                foreach (var part in parts)
                {
                    string entryName = ((string)part.Attribute(Pkg + "name")).TrimStart('/');
                    XElement xmlData = part.Element(Pkg + "xmlData");
                    if (xmlData != null)
                    {
                        WriteEntry(zip, entryName, new XDocument(xmlData.Elements().First()));
                        continue;
                    }
                    byte[] data = Convert.FromBase64String((string)part.Element(Pkg + "binaryData") ?? string.Empty);
                    using (Stream entry = zip.CreateEntry(entryName).Open())
                    {
                        entry.Write(data, 0, data.Length);
                    }
                }
            }
        }

        /// <summary>
        /// Reads an OPC file into the flat XML package form: XML parts as pkg:xmlData, all
        /// others base64 encoded as pkg:binaryData. Parts whose names end in one of
        /// excludedParts (the Tara.Review.ExcludeWordPackage setting) are left out.
        /// </summary>
        public XDocument OpcToXml(string path, string[] excludedParts = null)
        {
            var excluded = (excludedParts ?? new string[0]).Select(x => x.Trim()).Where(x => x.Length > 0).ToArray();
            var package = new XElement(Pkg + "package", new XAttribute(XNamespace.Xmlns + "pkg", Pkg));
            using (ZipArchive zip = ZipFile.OpenRead(path))
            {
                XDocument types;
                using (Stream stream = zip.GetEntry(ContentTypesEntry).Open())
                {
                    types = XDocument.Load(stream);
                }
                foreach (ZipArchiveEntry entry in zip.Entries.Where(e => e.FullName != ContentTypesEntry && !e.FullName.EndsWith("/")))
                {
                    string partName = "/" + entry.FullName;
                    if (excluded.Any(x => partName.EndsWith(x, StringComparison.OrdinalIgnoreCase)))
                    {
                        continue;
                    }
                    string contentType = ContentTypeOf(types, partName);
                    var part = new XElement(Pkg + "part", new XAttribute(Pkg + "name", partName), new XAttribute(Pkg + "contentType", contentType));
                    using (Stream stream = entry.Open())
                    {
                        if (contentType.EndsWith("xml", StringComparison.OrdinalIgnoreCase))
                        {
                            part.Add(new XElement(Pkg + "xmlData", XDocument.Load(stream, LoadOptions.PreserveWhitespace).Root));
                        }
                        else
                        {
                            var buffer = new MemoryStream();
                            stream.CopyTo(buffer);
                            part.Add(new XAttribute(Pkg + "compression", "store"),
                                new XElement(Pkg + "binaryData", Convert.ToBase64String(buffer.ToArray(), Base64FormattingOptions.InsertLineBreaks)));
                        }
                    }
                    package.Add(part);
                }
            }
            return new XDocument(new XDeclaration("1.0", "utf-8", "yes"),
                new XProcessingInstruction("mso-application", "progid=\"Word.Document\""), package);
        }

        /// <summary>
        /// Reads a Roman numeral in either case; an empty or invalid numeral gives 1, the
        /// default numbering start.
        /// </summary>
        public int RomanToNumber(string roman)
        {
            int total = 0;
            int previous = 0;
            foreach (char c in roman.ToLowerInvariant().Reverse())
            {
                int value;
                if (!RomanValues.TryGetValue(c, out value))
                {
                    return 1;
                }
                total += value < previous ? -value : value;
                previous = Math.Max(previous, value);
            }
            return total > 0 ? total : 1;
        }

        /// <summary>
        /// Reads a number written in English words as Word's cardinalText format writes it
        /// ("twenty-one", "one hundred five"); text that is no number gives 1.
        /// </summary>
        public int CardinalTextToNumber(string text)
        {
            int total = 0;
            int current = 0;
            bool any = false;
            foreach (string word in text.Split(new[] { ' ', '-' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int unit = Array.IndexOf(CardinalUnits, word);
                int tens = Array.IndexOf(CardinalTens, word);
                if (unit >= 0) { current += unit; }
                else if (tens >= 2) { current += tens * 10; }
                else if (word == "hundred") { current = Math.Max(current, 1) * 100; }
                else if (word == "thousand") { total += Math.Max(current, 1) * 1000; current = 0; }
                else if (word == "and") { continue; }
                else { return 1; }
                any = true;
            }
            return any && total + current > 0 ? total + current : 1;
        }

        private static string ContentTypeOf(XDocument types, string partName)
        {
            var overrideType = types.Root.Elements(Ct + "Override")
                .FirstOrDefault(o => string.Equals((string)o.Attribute("PartName"), partName, StringComparison.OrdinalIgnoreCase));
            if (overrideType != null)
            {
                return (string)overrideType.Attribute("ContentType");
            }
            string extension = Path.GetExtension(partName).TrimStart('.');
            var defaultType = types.Root.Elements(Ct + "Default")
                .FirstOrDefault(d => string.Equals((string)d.Attribute("Extension"), extension, StringComparison.OrdinalIgnoreCase));
            return (string)defaultType?.Attribute("ContentType") ?? "application/octet-stream";
        }

        private static void WriteEntry(ZipArchive zip, string entryName, XDocument content)
        {
            using (Stream entry = zip.CreateEntry(entryName).Open())
            {
                content.Save(entry, SaveOptions.DisableFormatting);
            }
        }

        /// <summary>
        /// Passes each external relationship target of every relationship part through rewrite
        /// and saves the parts that changed.
        /// </summary>
        private static void RewriteRelationshipTargets(string fileName, Func<string, string> rewrite)
        {
            using (ZipArchive zip = ZipFile.Open(fileName, ZipArchiveMode.Update))
            {
                foreach (ZipArchiveEntry entry in zip.Entries.Where(e => e.FullName.EndsWith(".rels", StringComparison.OrdinalIgnoreCase)).ToList())
                {
                    XDocument rels;
                    using (Stream stream = entry.Open())
                    {
                        rels = XDocument.Load(stream);
                    }
                    bool changed = false;
                    foreach (XElement relationship in rels.Descendants(Rel + "Relationship")
                        .Where(r => (string)r.Attribute("TargetMode") == "External"))
                    {
                        string target = (string)relationship.Attribute("Target");
                        string rewritten = rewrite(target);
                        if (rewritten != target)
                        {
                            relationship.SetAttributeValue("Target", rewritten);
                            changed = true;
                        }
                    }
                    if (!changed) { continue; }

                    log.Debug("Rewrote external relationship targets in " + entry.FullName + " of " + fileName);
                    string name = entry.FullName;
                    entry.Delete();
                    WriteEntry(zip, name, rels);
                }
            }
        }
    }
}
