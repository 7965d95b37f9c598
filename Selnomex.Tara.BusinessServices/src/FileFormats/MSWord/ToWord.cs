/*
 * Holds the shared state of the ToWord partial class: constants for property-part store item IDs
 * and a hyperlink pattern, a logger, references to the Word adapter and business-service manager,
 * six template strings and a bidirectional marker modifier. Two constructors fill it; the short
 * one sets only the adapter, manager and modifier, leaving the file store and every template null,
 * while the long one also takes the file store from the manager and stores each template.
 */
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Web;
using log4net;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.StatusCodes;
using Selnomex.Tara.BusinessServices.FileStorage;
using Selnomex.Tara.Shared;


using System.Runtime.Caching;
using Selnomex.Tara.BusinessServices.Bidirectional;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Office.CustomUI;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord
{
    public partial class ToWord
    {
        public const string STORE_ITEM_ID_CORE_FILE_PROPERTIES_PART = "{6C3C8BC8-F283-45AE-878A-BAB7291924A1}";
        public const string STORE_ITEM_ID_EXTENDED_FILE_PROPERTIES_PART = "{6668398D-A668-4E3E-A5EB-62B293D839F1}";
        private const string HyperlinkRegex =
            @"^(http:\/\/www\.|https:\/\/www\.|http:\/\/|https:\/\/)?[a-z0-9]+([\-\.]{1}[a-z0-9]+)*\.[a-z]{2,5}(:[0-9]{1,5})?(\/.*)?$";
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ToWord));
        BSManager _bsMgr = null;
        FileStore _fileStore;
        private MSWordAdapter _msWordAdapter;
        private string _addMarkupTemplate;
        private string _htmlToWordTemplate;
        private string _addMarkupRichTextTemplate;
        private string _editableSectionTemplate;
        private string _xhtmlToWordTemplate;
        private string _addMarkupRichTextDocxTemplate;
        BidirectionalMarkerModifier bidiMarkerMod;

        const int NO_WORD = -1;

        /// <summary>
        /// A HashSet gives constant-time membership checks against these five zone statuses.
        /// </summary>
        readonly static HashSet<ZoneStatus> CloneableStatuses = new HashSet<ZoneStatus>
        {
            ZoneStatus.Awaiting,
            ZoneStatus.Locked,
            ZoneStatus.LockedByMonitor,
            ZoneStatus.PendingForward,
            ZoneStatus.PendingForwardBack
        };

        /// <summary>
        /// Starts false for every instance, since neither constructor sets it.
        /// </summary>
        private bool isRestoreCCPlaceholderEnabled = false;
        static Regex ColorAttributeText;
        public ToWord(MSWordAdapter msWordAdapter, BSManager bsMgr)
        {
            _msWordAdapter = msWordAdapter;
            _bsMgr = bsMgr;
            bidiMarkerMod = new BidirectionalMarkerModifier();
        }

        public ToWord(MSWordAdapter msWordAdapter,
                      BSManager bsMgr,
                      string addMarkupTemplate,
                      string htmlToWordTemplate,
                      string addMarkupRichTextTemplate,
                      string editableSectionTemplate,
                      string xhtmlToWordTemplate,
                      string addMarkupRichTextDocxTemplate
            )
        {
            _msWordAdapter = msWordAdapter;
            _bsMgr = bsMgr;
            // Reads FileStore from bsMgr, so this constructor needs a non-null manager or it
            // throws a NullReferenceException before any template is stored.
            _fileStore = _bsMgr.FileStore;
            this._addMarkupTemplate = addMarkupTemplate;
            this._htmlToWordTemplate = htmlToWordTemplate;
            this._addMarkupRichTextTemplate = addMarkupRichTextTemplate;
            this._editableSectionTemplate = editableSectionTemplate;
            this._xhtmlToWordTemplate = xhtmlToWordTemplate;
            this._addMarkupRichTextDocxTemplate = addMarkupRichTextDocxTemplate;
            bidiMarkerMod = new BidirectionalMarkerModifier();
        }
    }
}
