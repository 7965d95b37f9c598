/*
 * Declares the nested types of the partial CommentManager class: three enums that name modes and
 * one interface for getting paragraph text by document id and paragraph id, either alone, with an
 * XmlDocument, with a modification count and server version, or for an array of ids.
 */
using System.Collections.Generic;
using System.Xml;
using System.Runtime.Remoting.Contexts;
using System.Drawing.Imaging;
using System.Xml.XPath;
using ICSharpCode.SharpZipLib.Zip;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using log4net;
using System.Windows.Forms;
using System.Web;
using Newtonsoft.Json;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using HtmlAgilityPack;
using System.Collections.Concurrent;
using DocumentFormat.OpenXml;
using System.Security.Cryptography;
using Aspose.Pdf;

namespace Selnomex.Tara.BusinessServices
{
    public partial class CommentManager : ICommentManager
    {
        /// <summary>
        /// Private, so only CommentManager code can use it; every member has an explicit value, so
        /// reordering members keeps their integer values.
        /// </summary>
        private enum AutoUpdateCommentMode
        {
            COPY_ACCEPTED = 0,
            REPLACE_ACCEPTED = 1,
            REPLACE_OPEN = 2,
        }

        /// <summary>
        /// Being public and nested, outside code refers to it as
        /// CommentManager.IParagraphTextProvider.
        /// </summary>
        public interface IParagraphTextProvider
        {
            string GetParagraphText(int documentId, string paragraphId);
            /// <summary>
            /// Because of ref, an implementation may assign a different XmlDocument to the caller's
            /// variable, not only read it.
            /// </summary>
            string GetParagraphText(int documentId, string paragraphId, ref XmlDocument xmlDocument);
            string GetParagraphText(int documentId, int modificationCount, string paragraphId, string serverVersion);
            Dictionary<string, string> GetParagraphText(int documentId, string[] paragraphIds);
        }

        public enum PartialSelectionMode
        {
            UseLatestAcceptedText = 0,
            UseLatestOriginalText = 1,
            UseUnmodifiedOriginalText = 2,
        }

        private enum SaveMode
        {
            NEW = 0,
            REPLY = 1,
            UPDATE = 2,
        }
    }
}
