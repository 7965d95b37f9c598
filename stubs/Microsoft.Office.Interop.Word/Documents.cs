// Stand-in for Microsoft.Office.Interop.Word.Documents (Word COM interop): opens a file, or adds a
// blank document, as a Document worked on through a .docx copy.
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public class Documents
    {
        private readonly List<Document> _open = new List<Document>();

        internal Documents(LibreOfficeServer office)
        {
            Office = office;
        }

        /// <summary>The application's LibreOffice process, which the documents are converted through.</summary>
        internal LibreOfficeServer Office { get; }

        /// <summary>
        /// Opens FileName. Passwords are not supported: an encrypted file fails to open, as it does
        /// in Word when the given password is wrong. The other options only steer Word's dialogs.
        /// </summary>
        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly,
            ref object AddToRecentFiles, ref object PasswordDocument, ref object PasswordTemplate, ref object Revert,
            ref object WritePasswordDocument, ref object WritePasswordTemplate, ref object Format, ref object Encoding,
            ref object Visible, ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog,
            ref object XMLTransform)
        {
            var document = Document.Open((string)FileName, this);
            _open.Add(document);
            return document;
        }

        /// <summary>Adds a new blank document (Template and the other options are not used).</summary>
        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            var document = Document.CreateBlank(this);
            _open.Add(document);
            return document;
        }

        internal void Closed(Document document)
        {
            _open.Remove(document);
        }

        internal void CloseAll(bool saveChanges)
        {
            foreach (var document in _open.ToArray())
            {
                object save = saveChanges;
                object missing = System.Reflection.Missing.Value;
                document.Close(ref save, ref missing, ref missing);
            }
        }
    }
}
