// Stand-in for Microsoft.Office.Interop.Word.Document / _Document (Word COM interop). The document is
// worked on as a .docx copy in a folder of its own: structure (bookmarks, fields, protection, hidden
// text) through DocumentFormat.OpenXml, and SaveAs/Save through the application's LibreOffice process,
// which converts the copy into the asked format (the other Word XML formats are the copy under
// another content type).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public interface _Document
    {
        WdProtectionType ProtectionType { get; }
        WebOptions WebOptions { get; }
        Window ActiveWindow { get; }
        StoryRanges StoryRanges { get; }
        void Repaginate();
        void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
            ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended,
            ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat, ref object SaveFormsData,
            ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks, ref object AllowSubstitutions,
            ref object LineEnding, ref object AddBiDiMarks);
        void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
        void Protect(WdProtectionType Type, ref object NoReset, ref object Password, ref object UseIRM, ref object EnforceStyleLock);
        void Unprotect(ref object Password);
        Range Range(ref object Start, ref object End);
    }

    public class Document : _Document
    {
        private const int SpinCount = 100000;

        private readonly Documents _owner;
        private readonly string _workDir;
        private readonly string _workingCopy;
        private string _path;

        private Document(Documents owner, string path)
        {
            _owner = owner;
            _path = path;
            _workDir = Path.Combine(Path.GetTempPath(), "word-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_workDir);
            _workingCopy = Path.Combine(_workDir, "document.docx");
            WebOptions = new WebOptions();
            ActiveWindow = new Window();
        }

        internal static Document Open(string path, Documents owner)
        {
            // A missing file throws FileNotFoundException in this stub, while Word's interop
            // reports a failed open as a COMException.
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("Document not found.", path);
            }
            var document = new Document(owner, path);
            try
            {
                if (IsWordprocessingPackage(path))
                {
                    File.Copy(path, document._workingCopy);
                }
                else
                {
                    owner.Office.Convert(path, document._workingCopy, "document", "docx7");
                }
                // Fails here for a file that is no Word document (or is encrypted).
                document.Read(package => package.MainDocumentPart.Document.Body);
            }
            catch
            {
                document.DeleteWorkDir();
                throw;
            }
            return document;
        }

        internal static Document CreateBlank(Documents owner)
        {
            var document = new Document(owner, null);
            // Word bases a new document on its Normal template, with that template's styles and
            // settings; this stub writes a package with one empty paragraph and no styles or
            // settings part.
            using (var package = WordprocessingDocument.Create(document._workingCopy, WordprocessingDocumentType.Document))
            {
                package.AddMainDocumentPart().Document = new DocumentFormat.OpenXml.Wordprocessing.Document(new Body(new Paragraph()));
            }
            return document;
        }

        public WebOptions WebOptions { get; }
        public Window ActiveWindow { get; }

        public WdProtectionType ProtectionType => Read(package =>
        {
            var protection = GetProtection(package);
            if (protection == null || protection.Enforcement == null || !protection.Enforcement.Value || protection.Edit == null)
            {
                return WdProtectionType.wdNoProtection;
            }
            var edit = protection.Edit.Value;
            if (edit == DocumentProtectionValues.TrackedChanges) return WdProtectionType.wdAllowOnlyRevisions;
            if (edit == DocumentProtectionValues.Comments) return WdProtectionType.wdAllowOnlyComments;
            if (edit == DocumentProtectionValues.Forms) return WdProtectionType.wdAllowOnlyFormFields;
            if (edit == DocumentProtectionValues.ReadOnly) return WdProtectionType.wdAllowOnlyReading;
            return WdProtectionType.wdNoProtection;
        });

        /// <summary>Formatting restricted to the allowed styles (w:documentProtection w:formatting).</summary>
        public bool EnforceStyle
        {
            get => Read(package =>
            {
                var protection = GetProtection(package);
                return protection?.Formatting != null && protection.Formatting.Value
                    && protection.Enforcement != null && protection.Enforcement.Value;
            });
            set => Write(package =>
            {
                var protection = GetProtection(package);
                if (protection == null)
                {
                    if (!value) return;
                    protection = AddProtection(package);
                    protection.Enforcement = true;
                }
                protection.Formatting = value;
                // Nothing left to enforce: the element goes.
                if (!value && (protection.Edit == null || protection.Edit.Value == DocumentProtectionValues.None))
                {
                    protection.Remove();
                }
            });
        }

        /// <summary>
        /// TOC fields are left out of Fields in this stub. Word's Document.Fields counts them along
        /// with every other field of the main text.
        /// </summary>
        public Fields Fields => new Fields(this, FieldInstructions().Where(i => !IsToc(i)).Count());
        public TablesOfContents TablesOfContents => new TablesOfContents(this, FieldInstructions().Count(i => IsToc(i) && !i.Contains("\\c")));
        public TablesOfFigures TablesOfFigures => new TablesOfFigures(this, FieldInstructions().Count(i => IsToc(i) && i.Contains("\\c")));
        /// <summary>
        /// Every bookmark start of the main text is listed here, including hidden ones whose names
        /// begin with an underscore. Word's Bookmarks leaves those out unless ShowHidden is set.
        /// </summary>
        public Bookmarks Bookmarks => new Bookmarks(this, Read(package => package.MainDocumentPart.Document.Descendants<BookmarkStart>().Select(b => b.Name?.Value).ToList()));
        public InlineShapes InlineShapes => new InlineShapes();

        /// <summary>One range per story part: main text, headers, footers, footnotes, endnotes, comments.</summary>
        public StoryRanges StoryRanges => new StoryRanges(Read(package => StoryParts(package).Select(p => p.Uri).ToList()).Select(u => new Range(this, u)));

        /// <summary>Layout is done by the conversion that writes the file, so there is nothing to do before it.</summary>
        public void Repaginate()
        {
        }

        /// <summary>
        /// Writes the document to FileName in FileFormat (LibreOffice converts the copy); the
        /// document then stands for that file.
        /// </summary>
        public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
            ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended,
            ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat, ref object SaveFormsData,
            ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks, ref object AllowSubstitutions,
            ref object LineEnding, ref object AddBiDiMarks)
        {
            // Only FileName and FileFormat are used in this stub. Password, WritePassword,
            // Encoding, LineEnding and the other arguments are ignored, whereas Word applies them,
            // for example by encrypting the file when Password is given.
            var target = (string)FileName;
            var format = (WdSaveFormat)FileFormat;
            if (format == WdSaveFormat.wdFormatXMLDocument)
            {
                File.Copy(_workingCopy, target, true);
            }
            else if (XmlDocumentType(format) is WordprocessingDocumentType type)
            {
                File.Copy(_workingCopy, target, true);
                using (var package = WordprocessingDocument.Open(target, true))
                {
                    package.ChangeDocumentType(type);
                }
            }
            else
            {
                _owner.Office.Convert(_workingCopy, target, "document", UnoconvFormat(format));
            }
            _path = target;
        }

        /// <summary>Writes the document back to its file, in the format its name gives.</summary>
        public void Save()
        {
            // Word opens its Save As dialog when an unsaved document is saved; this stub throws
            // instead.
            if (_path == null)
            {
                throw new InvalidOperationException("A new document has no file yet: use SaveAs.");
            }
            if (IsWordprocessingName(_path))
            {
                File.Copy(_workingCopy, _path, true);
            }
            else
            {
                // unoconv names its formats after their extensions (doc, rtf, odt, html ...); a .dot is
                // written in the Word 97 format, as SaveAs writes it.
                var extension = Extension(_path).ToLowerInvariant();
                _owner.Office.Convert(_workingCopy, _path, "document", extension == "dot" ? "doc" : extension);
            }
        }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            // Saving happens only when SaveChanges is a boxed true. Word takes a WdSaveOptions
            // value here, so wdSaveChanges or wdPromptToSaveChanges closes this stub's copy
            // without saving. OriginalFormat and RouteDocument are ignored.
            if (SaveChanges is bool save && save)
            {
                Save();
            }
            DeleteWorkDir();
            _owner.Closed(this);
        }

        /// <summary>
        /// Restricts editing to Type (and formatting to the allowed styles when EnforceStyleLock).
        /// A password is stored as a salted SHA-512 hash with 100000 spins (ISO/IEC 29500
        /// documentProtection hashValue/saltValue/spinCount).
        /// </summary>
        public void Protect(WdProtectionType Type, ref object NoReset, ref object Password, ref object UseIRM, ref object EnforceStyleLock)
        {
            var password = Password as string;
            var styleLock = EnforceStyleLock is bool b && b;
            Write(package =>
            {
                GetProtection(package)?.Remove();
                var protection = AddProtection(package);
                protection.Edit = EditValue(Type);
                protection.Formatting = styleLock;
                protection.Enforcement = true;
                if (!string.IsNullOrEmpty(password))
                {
                    var salt = new byte[16];
                    using (var rng = RandomNumberGenerator.Create())
                    {
                        rng.GetBytes(salt);
                    }
                    protection.AlgorithmName = "SHA-512";
                    protection.SpinCount = SpinCount;
                    protection.SaltValue = Convert.ToBase64String(salt);
                    protection.HashValue = Convert.ToBase64String(HashPassword(password, salt, SpinCount));
                }
            });
        }

        /// <summary>
        /// Lifts the editing restriction. A wrong password fails as in Word; a password hash in a
        /// form other than the SHA-512 one Protect writes cannot be checked and fails too.
        /// </summary>
        public void Unprotect(ref object Password)
        {
            var password = Password as string ?? "";
            Write(package =>
            {
                var protection = GetProtection(package);
                if (protection == null)
                {
                    return;
                }
                if (protection.HashValue != null || protection.Hash != null)
                {
                    if (protection.HashValue == null || protection.AlgorithmName?.Value != "SHA-512")
                    {
                        throw new NotSupportedException("The document's protection password is stored in a form this stand-in cannot check.");
                    }
                    var expected = Convert.FromBase64String(protection.HashValue.Value);
                    var actual = HashPassword(password, Convert.FromBase64String(protection.SaltValue.Value), (int)protection.SpinCount.Value);
                    if (!expected.SequenceEqual(actual))
                    {
                        throw new UnauthorizedAccessException("The password is incorrect.");
                    }
                }
                // Style enforcement stays until EnforceStyle is cleared, as in Word.
                var keepStyleLock = protection.Formatting != null && protection.Formatting.Value;
                protection.Remove();
                if (keepStyleLock)
                {
                    var styleLock = AddProtection(package);
                    styleLock.Formatting = true;
                    styleLock.Enforcement = true;
                }
            });
        }

        /// <summary>The whole main text (Start and End are not supported and must be missing).</summary>
        public Range Range(ref object Start, ref object End)
        {
            // Word returns the range between the Start and End character positions; this stub
            // ignores both and always gives the whole main text.
            return new Range(this, Read(package => package.MainDocumentPart.Uri));
        }

        internal T Read<T>(Func<WordprocessingDocument, T> read)
        {
            using (var package = WordprocessingDocument.Open(_workingCopy, false))
            {
                return read(package);
            }
        }

        internal void Write(Action<WordprocessingDocument> write)
        {
            using (var package = WordprocessingDocument.Open(_workingCopy, true))
            {
                write(package);
            }
        }

        internal static IEnumerable<OpenXmlPart> StoryParts(WordprocessingDocument package)
        {
            var main = package.MainDocumentPart;
            yield return main;
            foreach (var part in main.HeaderParts) yield return part;
            foreach (var part in main.FooterParts) yield return part;
            if (main.FootnotesPart != null) yield return main.FootnotesPart;
            if (main.EndnotesPart != null) yield return main.EndnotesPart;
            if (main.WordprocessingCommentsPart != null) yield return main.WordprocessingCommentsPart;
        }

        /// <summary>Asks the next application that opens the file to update its fields.</summary>
        internal void RequestFieldUpdate()
        {
            Write(package =>
            {
                var settingsPart = package.MainDocumentPart.DocumentSettingsPart ?? package.MainDocumentPart.AddNewPart<DocumentSettingsPart>();
                if (settingsPart.Settings == null)
                {
                    settingsPart.Settings = new Settings();
                }
                var update = settingsPart.Settings.GetFirstChild<UpdateFieldsOnOpen>();
                if (update == null)
                {
                    settingsPart.Settings.PrependChild(new UpdateFieldsOnOpen { Val = true });
                }
                else
                {
                    update.Val = true;
                }
            });
        }

        /// <summary>Instructions of the simple and complex fields of the main text, in document order.</summary>
        private List<string> FieldInstructions()
        {
            return Read(package =>
            {
                var document = package.MainDocumentPart.Document;
                var instructions = document.Descendants<SimpleField>().Select(f => f.Instruction?.Value ?? "").ToList();
                StringBuilder current = null;
                foreach (var element in document.Descendants().Where(e => e is FieldChar || e is FieldCode))
                {
                    if (element is FieldCode code)
                    {
                        current?.Append(code.Text);
                    }
                    else if (((FieldChar)element).FieldCharType?.Value == FieldCharValues.Begin)
                    {
                        current = new StringBuilder();
                    }
                    else if (current != null)
                    {
                        instructions.Add(current.ToString());
                        current = null;
                    }
                }
                return instructions.Select(i => i.Trim()).ToList();
            });
        }

        private static bool IsToc(string instruction)
        {
            return instruction.StartsWith("TOC", StringComparison.OrdinalIgnoreCase);
        }

        private static DocumentProtection GetProtection(WordprocessingDocument package)
        {
            return package.MainDocumentPart.DocumentSettingsPart?.Settings?.GetFirstChild<DocumentProtection>();
        }

        private static DocumentProtection AddProtection(WordprocessingDocument package)
        {
            var settingsPart = package.MainDocumentPart.DocumentSettingsPart ?? package.MainDocumentPart.AddNewPart<DocumentSettingsPart>();
            if (settingsPart.Settings == null)
            {
                settingsPart.Settings = new Settings();
            }
            var protection = new DocumentProtection();
            settingsPart.Settings.PrependChild(protection);
            return protection;
        }

        private static DocumentProtectionValues EditValue(WdProtectionType type)
        {
            switch (type)
            {
                case WdProtectionType.wdAllowOnlyRevisions: return DocumentProtectionValues.TrackedChanges;
                case WdProtectionType.wdAllowOnlyComments: return DocumentProtectionValues.Comments;
                case WdProtectionType.wdAllowOnlyFormFields: return DocumentProtectionValues.Forms;
                case WdProtectionType.wdAllowOnlyReading: return DocumentProtectionValues.ReadOnly;
                default: return DocumentProtectionValues.None;
            }
        }

        /// <summary>H0 = SHA-512(salt + UTF-16LE password); Hn = SHA-512(Hn-1 + n as 4 little-endian bytes).</summary>
        private static byte[] HashPassword(string password, byte[] salt, int spinCount)
        {
            using (var sha = SHA512.Create())
            {
                var hash = sha.ComputeHash(salt.Concat(Encoding.Unicode.GetBytes(password)).ToArray());
                for (var i = 0; i < spinCount; i++)
                {
                    hash = sha.ComputeHash(hash.Concat(BitConverter.GetBytes(i)).ToArray());
                }
                return hash;
            }
        }

        /// <summary>unoconv's name of the document format LibreOffice writes for format.</summary>
        private static string UnoconvFormat(WdSaveFormat format)
        {
            switch (format)
            {
                // A Word 97 template is written in the Word 97 binary format: unoconv has no template
                // variant of it.
                case WdSaveFormat.wdFormatDocument:
                case WdSaveFormat.wdFormatTemplate: return "doc";
                case WdSaveFormat.wdFormatRTF: return "rtf";
                case WdSaveFormat.wdFormatFilteredHTML: return "html";
                case WdSaveFormat.wdFormatXML: return "ooxml";
                case WdSaveFormat.wdFormatPDF: return "pdf";
                // Word also saves plain text, Word 2003 XML, XPS, OpenDocument and other formats;
                // this stub throws for every format not listed above.
                default: throw new NotSupportedException("Save format " + format + " is not supported.");
            }
        }

        /// <summary>The package type of the Word XML formats other than the plain document, else null.</summary>
        private static WordprocessingDocumentType? XmlDocumentType(WdSaveFormat format)
        {
            switch (format)
            {
                case WdSaveFormat.wdFormatXMLDocumentMacroEnabled: return WordprocessingDocumentType.MacroEnabledDocument;
                case WdSaveFormat.wdFormatXMLTemplate: return WordprocessingDocumentType.Template;
                case WdSaveFormat.wdFormatXMLTemplateMacroEnabled: return WordprocessingDocumentType.MacroEnabledTemplate;
                default: return null;
            }
        }

        private static string Extension(string path)
        {
            return Path.GetExtension(path).TrimStart('.');
        }

        private static bool IsWordprocessingName(string path)
        {
            var extension = Extension(path).ToLowerInvariant();
            return extension == "docx" || extension == "docm" || extension == "dotx" || extension == "dotm";
        }

        /// <summary>A Word Open XML file is a zip package, whatever its name.</summary>
        private static bool IsWordprocessingPackage(string path)
        {
            var head = new byte[2];
            using (var stream = File.OpenRead(path))
            {
                if (stream.Read(head, 0, 2) < 2) return false;
            }
            return head[0] == 'P' && head[1] == 'K';
        }

        private void DeleteWorkDir()
        {
            try
            {
                Directory.Delete(_workDir, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
