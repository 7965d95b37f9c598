/*
 * Reads feedback type definitions from FeedbackConfig.xml when constructed, and looks up a
 * feedback document's "map" file in the file store to learn which feedback type a paragraph uses.
 * GenerateFeedbackTypeObject builds each type definition and fills any missing field from a named
 * parent type, found among the config types already loaded. The public operations validate the
 * document, resolve the paragraph's type, create that type's BSFeedbackAdapter from its class name
 * and hand the work to it: option lists, results, HTML, WordML and permission checks. When no
 * adapter is named they return empty values. Other methods change head comments' status or
 * sequence through the comment manager, and static regex helpers turn inline CSS style attributes
 * into tbl_* attributes for Word output or drop repeated style keys.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.Text.RegularExpressions;

using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.FileStorage;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.Feedback;

namespace Selnomex.Tara.BusinessServices
{
    /// <summary>
    /// Config-derived state is filled only in the constructor and only read afterwards, while the
    /// map-file lookups keep no state and reopen the map file on every call.
    /// </summary>
    public class FeedbackManager
    {
        /// <summary>
        /// Owning manager, used for the config directory, document lookup, the comment manager and
        /// saving comments; it is also passed to every adapter's Init.
        /// </summary>
        private BSManager _bsMgr;
        /// <summary>
        /// Taken from the BSManager at construction and used to open each document's map file; it
        /// is also passed to the adapters.
        /// </summary>
        private FileStore _fileStore;
        /// <summary>
        /// Returned as is by FeedbackConfig, so callers see the live object, including the Feedback
        /// list the constructor fills.
        /// </summary>
        private FeedbackConfigDTO _feedbackConfig;
        /// <summary>
        /// Config types by name, used to resolve "inherits"; a later duplicate name replaces the
        /// earlier entry, while the published type array keeps both.
        /// </summary>
        private Dictionary<string, FeedbackTypeDTO> _feedbackTypeByName;
        /// <summary>
        /// Adapters created at construction, keyed by adapter class name, so two types that share a
        /// class share one entry; only the string overload of GetFeedbackAdapter reads it.
        /// </summary>
        private Hashtable _feedbackAdapters;

        public FeedbackManager(BSManager bsMgr)
        {
            _bsMgr = bsMgr;
            _fileStore = bsMgr.FileStore;

            // The config path is the manager's ConfigDir with "/FeedbackConfig.xml" appended.
            string configPath = _bsMgr.ConfigDir + "/FeedbackConfig.xml";
            _feedbackConfig = new FeedbackConfigDTO();
            _feedbackAdapters = new Hashtable();

            // A missing config file stops construction with a TaraUserException, so no manager is
            // produced without feedback types.
            if (!File.Exists(configPath))
            {
                _feedbackConfig.IsFeebackEnabled = false;
                throw new TaraUserException(TaraUserExceptionCode.InvalidConfigFilePath, "FeedbackConfig.xml could not be found in " + configPath, string.Empty);
            }

            // Collections are created before the loop, because GenerateFeedbackTypeObject resolves
            // "inherits" through _feedbackTypeByName while the types are still loading.
            _feedbackConfig.IsFeebackEnabled = true;
            FeedbackDTO feedBackDTO = new FeedbackDTO();
            List<FeedbackTypeDTO> feedbackTypeDTOList = new List<FeedbackTypeDTO>();
            _feedbackTypeByName = new Dictionary<string, FeedbackTypeDTO>();

            XmlDocument doc = new XmlDocument();
            // Only direct children of the root element are read, and only those named
            // feedbackType; other elements are ignored.
            doc.Load(configPath);
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                // Whitespace, comments and other non-element nodes are skipped before the
                // XmlElement cast, and because of the continue they also skip the array refresh at
                // the end of the loop body.
                if (node.NodeType != XmlNodeType.Element)
                    continue;

                XmlElement el = (XmlElement) node;
                if (el.Name == "feedbackType")
                {

                    // Types are parsed in document order, so a type can inherit only from a type
                    // that appears earlier in the file; a later parent is not yet in the
                    // dictionary, and GetFeedbackType returns an empty DTO for it.
                    FeedbackTypeDTO feedbackTypeDTO = GenerateFeedbackTypeObject(el);

                    feedbackTypeDTOList.Add(feedbackTypeDTO);

                    _feedbackTypeByName[feedbackTypeDTO.Name] = feedbackTypeDTO;

                    // Type.GetType with throwOnError true throws for an unknown class name instead
                    // of returning null, so one bad bsAdapter entry makes the whole constructor
                    // fail. The created type must derive from BSFeedbackAdapter for the cast to
                    // succeed.
                    BSFeedbackAdapter adapter = (BSFeedbackAdapter)Activator.CreateInstance(System.Type.GetType(feedbackTypeDTO.BsAdapter, true));
                    adapter.Init(_bsMgr, this, _fileStore);
                    // The adapter is initialised with this manager before it is stored, so it can
                    // call back into the manager.
                    _feedbackAdapters[feedbackTypeDTO.BsAdapter] = adapter;
                }
                // The array is rebuilt after every element child, so when the loop ends it holds
                // all types in file order; if the root has no element children, Feedback is never
                // assigned.
                feedBackDTO.ListOfFeedbackTypeDTO = feedbackTypeDTOList.ToArray();
                _feedbackConfig.Feedback = feedBackDTO;
            }
        }

        /// <summary>
        /// Creates and initialises a new adapter instance on every call instead of reading the
        /// cache; it returns null when the type names no adapter, and every public caller treats
        /// null as "no result".
        /// </summary>
        private BSFeedbackAdapter GetFeedbackAdapter(FeedbackTypeDTO feedbackTypeDTO)
        {
            BSFeedbackAdapter adapter = null;
            if (feedbackTypeDTO.BsAdapter != null)
            {
                adapter = (BSFeedbackAdapter)Activator.CreateInstance(System.Type.GetType(feedbackTypeDTO.BsAdapter, true));
                adapter.Init(_bsMgr, this, _fileStore);
            }
            return adapter;
        }

        /// <summary>
        /// Cache lookup keyed by adapter class name; Hashtable returns null for a key it does not
        /// hold.
        /// </summary>
        private BSFeedbackAdapter GetFeedbackAdapter(string formatName)
        {
            return (BSFeedbackAdapter)_feedbackAdapters[formatName];
        }

        /// <summary>
        /// Looks up a config-loaded type by name; an unknown name gives a new, empty
        /// FeedbackTypeDTO, whose fields all read as their defaults when a child inherits from it.
        /// </summary>
        private FeedbackTypeDTO GetFeedbackType(string FeedbackTypeName)
        {
            if (_feedbackTypeByName != null && _feedbackTypeByName.ContainsKey(FeedbackTypeName))
            { 
                return _feedbackTypeByName[FeedbackTypeName];
            }
            else
            {
                return new FeedbackTypeDTO();
            }
        }

        /// <summary>
        /// Returns the bsAdapter class of the paragraph's type as declared in the document's own
        /// map file, or null when the paragraph has no type or the map file holds no matching
        /// definition.
        /// </summary>
        private string GetFeedbackTypeBSAdapter(int documentId, string paragraphId)
        {
            ValidateDocument(documentId);
            string feedbackTypeName = GetFeedbackTypeNameFromMapFile(documentId, paragraphId);

            // The map file is opened a second time, because GetFeedbackTypeNameFromMapFile has
            // already read and closed its own stream.
            Stream xmlStream = _fileStore.GetFile(documentId, "map", "1", 0);
            XmlReader reader = null;

            try
            {
                // With XmlResolver set to null, the reader does not fetch external resources such
                // as DTDs that the map file refers to.
                reader = new XmlTextReader(xmlStream) { XmlResolver = null };
                reader.Read();
                bool YetToGetBSAdapter = false;
                // A null or empty type name skips the scan entirely and falls through to return
                // null.
                while (!reader.EOF && (feedbackTypeName != null) && (feedbackTypeName != String.Empty))
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name.Equals("feedbackType"))
                        {
                            if (reader.GetAttribute("name") == feedbackTypeName)
                            {
                                // The flag is set once the matching feedbackType is found, so the
                                // next bsAdapter element in reading order supplies the class; a
                                // bsAdapter seen before any match is ignored.
                                YetToGetBSAdapter = true;
                            }

                        }
                        else if (reader.Name.Equals("bsAdapter"))
                        {
                            if (YetToGetBSAdapter)
                            {
                                return reader.GetAttribute("class");
                            }
                        }
                    }
                    reader.Read();
                }
                // Reached at end of file, or at once when the paragraph has no type.
                return null;
            }
            finally
            {
                // The finally block closes the reader and the stream on every return and on any
                // exception.
                if (reader != null)
                {
                    reader.Close();
                }
                Utils.CloseStreamSilent(xmlStream);
            }
        }

        /// <summary>
        /// Exposes the configuration built in the constructor; it holds no per-document data.
        /// </summary>
        public FeedbackConfigDTO FeedbackConfig
        {
            get { return _feedbackConfig; }
        }

        /// <summary>
        /// Scans the map file for the first paragraph element whose paragraphId attribute equals
        /// the given id, and returns its feedbackgroup attribute. It returns null when that
        /// paragraph has no text descendant or its text is empty, and also when no paragraph
        /// matches.
        /// </summary>
        public string GetFeedbackTypeNameFromMapFile(int documentId, string paragraphId)
        {
            ValidateDocument(documentId);

            // The document is validated first, so a missing or non-"FB" document throws before the
            // file store is touched.
            Stream xmlStream = _fileStore.GetFile(documentId, "map", "1", 0);
            XmlReader reader = null;

            try
            {
                reader = new XmlTextReader(xmlStream) { XmlResolver = null };
                reader.Read();
                while (!reader.EOF)
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name.Equals("paragraph"))
                        {
                            string paraId = reader.GetAttribute("paragraphId");
                            // The comparison is ordinal and exact, and a paragraph without the
                            // attribute never matches a non-null id.
                            if (paraId == paragraphId)
                            {
                                string feedbackType = Utils.ParseOptionalString(reader.GetAttribute("feedbackgroup"), null);
                                // ReadToDescendant looks only inside the current paragraph
                                // element. The type counts only when the paragraph carries
                                // non-empty text, which matches the filter in
                                // GetFeedbackParagraphListing.
                                if (reader.ReadToDescendant("text") && reader.ReadString().Length > 0)
                                {
                                    return feedbackType;
                                }
                                // The first matching paragraph decides the result; later
                                // paragraphs with the same id are never examined.
                                return null;
                            }
                        }
                    }
                    reader.Read();
                }
                return null;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
                Utils.CloseStreamSilent(xmlStream);
            }
        }

        /// <summary>
        /// Loads the document with no transaction and returns it only if it exists and its
        /// DocumentType is "FB"; otherwise it throws TaraException. The null check covers both a
        /// missing document and one the lookup does not return.
        /// </summary>
        public Document ValidateDocument(int documentId)
        {
            Document doc = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, documentId);
            if (doc == null) throw new TaraException("Document is null or Permission is not valid");
            // The match is an exact, case-sensitive comparison with "FB".
            if (doc.DocumentType != "FB") 
                throw new TaraException("Document is not a feedback type document");
            return doc;
        }

        /// <summary>
        /// Builds one FeedbackTypeDTO from a feedbackType element, whether it comes from the config
        /// file or from a map file. Fields left unset are then copied from the parent type named by
        /// "inherits".
        /// </summary>
        private FeedbackTypeDTO GenerateFeedbackTypeObject(XmlElement el)
        {
            FeedbackTypeDTO feedbackTypeDTO = new Selnomex.Tara.BSInterface.DTOs.FeedbackTypeDTO();
            List<Selnomex.Tara.BSInterface.DTOs.FeedbackOptionDTO> ratings = new List<Selnomex.Tara.BSInterface.DTOs.FeedbackOptionDTO>();

            // Empty and missing attributes are handled the same way: GetAttribute returns an empty
            // string for a missing attribute, and ParseOptionalString is then given null as its
            // default.
            feedbackTypeDTO.Name = Utils.ParseOptionalString(el.GetAttribute("name"), null);

            // The parsed value is used only as a test, and the raw attribute text is stored when
            // the test passes.
            if (Utils.ParseOptionalString(el.GetAttribute("inherits"), null) != null)
                feedbackTypeDTO.Inherits = el.GetAttribute("inherits");
            else
                feedbackTypeDTO.Inherits = null;
            

            //default value
            feedbackTypeDTO.MaxLength = -1;

            foreach (XmlNode n in el.ChildNodes)
            {
                // Every child node is cast to XmlElement, so the element is expected to hold only
                // element children.
                XmlElement child = (XmlElement)n;
                // Each recognised child sets one field. A repeated child overwrites the earlier
                // value, except rating, which appends to the list.
                if (n.Name == "bsAdapter")
                {
                    feedbackTypeDTO.BsAdapter = Utils.ParseOptionalString(child.GetAttribute("class"), null);

                    // The group type is taken from the adapter class name. For example, a name
                    // containing ".Rating" (RatingAdapter) sets Rating.
                    if (feedbackTypeDTO.BsAdapter.Contains("." + FeedbackTypeList.Rating.ToString()))
                        feedbackTypeDTO.GroupType = FeedbackTypeList.Rating;
                    else if (feedbackTypeDTO.BsAdapter.Contains("." + FeedbackTypeList.Bullet.ToString()))
                        feedbackTypeDTO.GroupType = FeedbackTypeList.Bullet;
                    else
                        feedbackTypeDTO.GroupType = FeedbackTypeList.None;

                }
                else if (n.Name == "webAdapter")
                    feedbackTypeDTO.WebAdapter = Utils.ParseOptionalString(child.GetAttribute("class"), null);
                else if (n.Name == "ajaxRefreshHandler")
                    feedbackTypeDTO.AjaxRefreshHandler = Utils.ParseOptionalString(child.GetAttribute("function"), null);
                else if (n.Name == "wordRenderXSL")
                    feedbackTypeDTO.WordRenderXSL = Utils.ParseOptionalString(child.GetAttribute("filename"), null);
                else if (n.Name == "reconReportRenderXSL")
                    feedbackTypeDTO.ReconReportRenderXSL = Utils.ParseOptionalString(child.GetAttribute("filename"), null);
                else if (n.Name == "triggerStyle")
                    feedbackTypeDTO.TriggerStyle = Utils.ParseOptionalString(child.GetAttribute("name"), null);
                else if (n.Name == "outputStyle")
                {
                    // The Style, TableStyle and ParagraphStyle fields keep the full outer XML of
                    // their child element, tags included. A later sibling with the same name
                    // overwrites the earlier one.
                    foreach (XmlNode outputStyle in n.ChildNodes)
                    {
                        XmlElement elOutputStyle = (XmlElement)outputStyle;
                        if (outputStyle.Name == "style")
                            feedbackTypeDTO.Style = Utils.ParseOptionalString(elOutputStyle.OuterXml, null);
                        if (outputStyle.Name == "tableStyle")
                            feedbackTypeDTO.TableStyle = Utils.ParseOptionalString(elOutputStyle.OuterXml, null);
                        if (outputStyle.Name == "paragraphStyle")
                            feedbackTypeDTO.ParagraphStyle = Utils.ParseOptionalString(elOutputStyle.OuterXml, null);
                    }
                } 
                else if (n.Name == "options")
                {
                    // Any attribute missing from options falls back to its default: AllowReply and
                    // EnableLike to false, and MaxLength to -1.
                    feedbackTypeDTO.AllowReply = Utils.ParseOptionalBool(child.GetAttribute("allowReply"), false);
                    feedbackTypeDTO.MaxLength = Utils.ParseOptionalInt(child.GetAttribute("maxLength"), -1);
                    feedbackTypeDTO.EnableLike = Utils.ParseOptionalBool(child.GetAttribute("enableLike"), false);
                }
                else if (n.Name == "wordMLOutputStyle")
                {
                    // The WordML fields store the inner XML, so the wrapper element itself is
                    // dropped.
                    feedbackTypeDTO.WordMLOutputStyle = Utils.ParseOptionalString(n.InnerXml, null);
                }
                else if (n.Name == "wordMLNumberingOutputStyle")
                {
                    feedbackTypeDTO.WordMLNumberingOutputStyle = Utils.ParseOptionalString(n.InnerXml, null);
                }
                else if (n.Name == "rating")
                {
                    // Each rating child becomes one option, and the options keep their document
                    // order.
                    Selnomex.Tara.BSInterface.DTOs.FeedbackOptionDTO opt = new Selnomex.Tara.BSInterface.DTOs.FeedbackOptionDTO();
                    opt.Name = Utils.ParseOptionalString(child.GetAttribute("name"), null);
                    opt.Title = Utils.ParseOptionalString(child.GetAttribute("title"), null);
                    opt.Description = Utils.ParseOptionalString(child.GetAttribute("description"), null);
                    opt.Color = Utils.ParseOptionalString(child.GetAttribute("color"), null);
                    ratings.Add(opt);
                }
            }
            // Ratings is always assigned, so it is an empty list rather than null when no rating
            // child exists.
            feedbackTypeDTO.Ratings = ratings;
            

            // The parent is resolved through the config dictionary, even for an element read from
            // a map file. A parent that is unknown or defined later resolves to an empty DTO, so
            // nothing is copied from it.
            if (Utils.ParseOptionalString(feedbackTypeDTO.Inherits, null) != null)
            {
                // The adapter and the group type are inherited together, so a child with no
                // bsAdapter also takes the parent's group type instead of keeping None.
                if (feedbackTypeDTO.BsAdapter == null)
                {
                    feedbackTypeDTO.BsAdapter = GetFeedbackType(Utils.ParseOptionalString(feedbackTypeDTO.Inherits, null)).BsAdapter;
                    feedbackTypeDTO.GroupType = GetFeedbackType(Utils.ParseOptionalString(feedbackTypeDTO.Inherits, null)).GroupType;
                }
                    
                if (feedbackTypeDTO.WebAdapter == null)
                    feedbackTypeDTO.WebAdapter = GetFeedbackType(Utils.ParseOptionalString(feedbackTypeDTO.Inherits, null)).WebAdapter;

                if (feedbackTypeDTO.AjaxRefreshHandler == null)
                    feedbackTypeDTO.AjaxRefreshHandler = GetFeedbackType(Utils.ParseOptionalString(feedbackTypeDTO.Inherits, null)).AjaxRefreshHandler;

                if (feedbackTypeDTO.WordRenderXSL == null)
                    feedbackTypeDTO.WordRenderXSL = GetFeedbackType(Utils.ParseOptionalString(feedbackTypeDTO.Inherits, null)).WordRenderXSL;

                if (feedbackTypeDTO.ReconReportRenderXSL == null)
                    feedbackTypeDTO.ReconReportRenderXSL = GetFeedbackType(Utils.ParseOptionalString(feedbackTypeDTO.Inherits, null)).ReconReportRenderXSL;

                if (feedbackTypeDTO.TriggerStyle == null)
                    feedbackTypeDTO.TriggerStyle = GetFeedbackType(Utils.ParseOptionalString(feedbackTypeDTO.Inherits, null)).TriggerStyle;

                if (feedbackTypeDTO.Style == null)
                    feedbackTypeDTO.Style = GetFeedbackType(Utils.ParseOptionalString(feedbackTypeDTO.Inherits, null)).Style;

                if (feedbackTypeDTO.TableStyle == null)
                    feedbackTypeDTO.TableStyle = GetFeedbackType(Utils.ParseOptionalString(feedbackTypeDTO.Inherits, null)).TableStyle;

                if (feedbackTypeDTO.ParagraphStyle == null)
                    feedbackTypeDTO.ParagraphStyle = GetFeedbackType(Utils.ParseOptionalString(feedbackTypeDTO.Inherits, null)).ParagraphStyle;

                // Booleans inherit only while they are false, so a parent's true always carries
                // over and a child cannot switch it off.
                if (!feedbackTypeDTO.AllowReply)
                    feedbackTypeDTO.AllowReply = GetFeedbackType(Utils.ParseOptionalString(feedbackTypeDTO.Inherits, null)).AllowReply;

                // -1 means "not set", so the parent's value is used. For example, a child with no
                // maxLength whose parent has maxLength="500" gets 500; a child with
                // maxLength="200" keeps 200.
                if (feedbackTypeDTO.MaxLength == -1)
                    feedbackTypeDTO.MaxLength = GetFeedbackType(Utils.ParseOptionalString(feedbackTypeDTO.Inherits, null)).MaxLength;

                if (!feedbackTypeDTO.EnableLike)
                    feedbackTypeDTO.EnableLike = GetFeedbackType(Utils.ParseOptionalString(feedbackTypeDTO.Inherits, null)).EnableLike;

                // The child takes the parent's whole list (the same list reference) only when it
                // declares no ratings at all; lists are never merged.
                if (feedbackTypeDTO.Ratings.Count == 0)
                    feedbackTypeDTO.Ratings = GetFeedbackType(Utils.ParseOptionalString(feedbackTypeDTO.Inherits, null)).Ratings;
            }

            return feedbackTypeDTO;
        }

        /// <summary>
        /// Resolves the paragraph's type name from the map file, then reads the map file again to
        /// find the feedbackType element with that name and builds the type from it. This makes the
        /// map file's own definition authoritative for that document.
        /// </summary>
        public FeedbackTypeDTO GetFeedbackType(int documentId, string paragraphId)
        {
            ValidateDocument(documentId);
            // Both the name lookup and this method call ValidateDocument, so every call loads the
            // document twice and opens the map file twice.
            string feedbackTypeName = GetFeedbackTypeNameFromMapFile(documentId, paragraphId);

            Stream xmlStream = _fileStore.GetFile(documentId, "map", "1", 0);
            XmlReader reader = null;

            try
            {
                reader = new XmlTextReader(xmlStream) { XmlResolver = null };
                reader.Read();
                // Only the first feedbackType element with the matching name is used.
                while (!reader.EOF && (feedbackTypeName != null) && (feedbackTypeName != String.Empty))
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name.Equals("feedbackType"))
                        {
                            if (reader.GetAttribute("name") == feedbackTypeName)
                            {
                                XmlDocument xmlNode = new XmlDocument();
                                // ReadOuterXml returns the element's full markup, which is loaded
                                // into its own XmlDocument so it can be processed as an
                                // XmlElement.
                                xmlNode.LoadXml(reader.ReadOuterXml());
                                return GenerateFeedbackTypeObject(xmlNode.DocumentElement);
                            }
                        }
                    }
                    reader.Read();
                }

                // No type, or an unknown name, gives an empty None type with no adapter, so
                // callers fall back to their empty results.
                FeedbackTypeDTO emptyFeedbackType = new FeedbackTypeDTO();
                emptyFeedbackType.GroupType = FeedbackTypeList.None;
                return emptyFeedbackType;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
                Utils.CloseStreamSilent(xmlStream);
            }
        }

        /// <summary>
        /// Returns the adapter's option list for the paragraph, or an empty list when its type has
        /// no adapter. A non-"FB" or missing document throws through ValidateDocument.
        /// </summary>
        public List<FeedbackOptionDTO> GetFeedbackOptionList(LoginContext loginContext, int documentId, string paragraphId)
        {
            List<Selnomex.Tara.BSInterface.DTOs.FeedbackOptionDTO> feedbackOptionList = new List<Selnomex.Tara.BSInterface.DTOs.FeedbackOptionDTO>();
            // The call goes through the BSManager's FeedbackManager property rather than this
            // instance; both resolve the type from the same map file.
            FeedbackTypeDTO feedbackTypeDTO = _bsMgr.FeedbackManager.GetFeedbackType(documentId, paragraphId);
            // A fresh adapter is created for each call.
            BSFeedbackAdapter adapter = GetFeedbackAdapter(feedbackTypeDTO);

            if (adapter != null)
            {
                feedbackOptionList = adapter.GetFeedbackOptionList(loginContext, documentId, paragraphId);
            }

            return feedbackOptionList;
        }

        /// <summary>
        /// Same pattern as GetFeedbackOptionList: an empty list when no adapter is named, and
        /// otherwise the adapter's results for the review and paragraph.
        /// </summary>
        public List<Selnomex.Tara.BSInterface.DTOs.CommentDTO> GetFeedbackResultList(LoginContext loginContext, 
            int reviewId, int documentId, string paragraphId)
        {
            List<CommentDTO> listComment = new List<CommentDTO>();
            FeedbackTypeDTO feedbackTypeDTO = _bsMgr.FeedbackManager.GetFeedbackType(documentId, paragraphId);
            BSFeedbackAdapter adapter = GetFeedbackAdapter(feedbackTypeDTO);

            if (adapter != null)
            {
                listComment = adapter.GetFeedbackResultList(loginContext, reviewId, documentId, paragraphId);
            }
            return listComment;
        }

        /// <summary>
        /// Changes the caller's parameter object before handing it to the adapter: subjects are
        /// included, statuses are limited to "O" and "A", and category filtering is cleared.
        /// Returns an empty string for a document that is not "FB" or a type without an adapter.
        /// </summary>
        public string GetHtmlOutput(LoginContext loginContext, ListCommentParamsDTO listCommentParamsDTO)
        {
            listCommentParamsDTO.IncludeSubjectDto = true;
            // Add support for accepted comment.
            listCommentParamsDTO.Status = new string[2] { "O", "A" };
            // Only this HTML path clears CommentCategories; the Word download variants keep
            // whatever categories the caller set.
            listCommentParamsDTO.CommentCategories = null;
            
            
            // The document type is checked here rather than through ValidateDocument, so a
            // document that exists but is not "FB" gives an empty string instead of an exception.
            Document doc = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, listCommentParamsDTO.DocumentId);
            if (doc.DocumentType == "FB")
            {
                FeedbackTypeDTO feedbackTypeDTO = _bsMgr.FeedbackManager.GetFeedbackType(listCommentParamsDTO.DocumentId, listCommentParamsDTO.ParagraphId);
                BSFeedbackAdapter adapter = GetFeedbackAdapter(feedbackTypeDTO);
                if (adapter != null)
                {
                    return adapter.GetHtmlOutput(listCommentParamsDTO);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Same as GetHtmlOutput, except that CommentCategories keeps the caller's value and the
        /// adapter's overload with the extra true argument is used.
        /// </summary>
        public string GetHtmlOutputForWordDownload(LoginContext loginContext, ListCommentParamsDTO listCommentParamsDTO)
        {
            listCommentParamsDTO.IncludeSubjectDto = true;
            // Add support for accepted comment.
            listCommentParamsDTO.Status = new string[2] { "O", "A" };

            Document doc = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, listCommentParamsDTO.DocumentId);

            if (doc.DocumentType == "FB")
            {
                FeedbackTypeDTO feedbackTypeDTO = _bsMgr.FeedbackManager.GetFeedbackType(listCommentParamsDTO.DocumentId, listCommentParamsDTO.ParagraphId);

                BSFeedbackAdapter adapter = GetFeedbackAdapter(feedbackTypeDTO);

                if (adapter != null)
                {
                    return adapter.GetHtmlOutput(listCommentParamsDTO, true);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Fetches the word OOXML style code from MAP file for numbered feedback type using XML reader and append it to a string
        /// WordMLNumberingOutputStyle
        /// </summary>
        /// <param name="documentId">Document Id</param>
        /// <returns>String of all numbered feedback style</returns>
        public string GetAllNumberingWordMLStyle(int documentId)
        {
            // The set of types already handled is keyed by the paragraph's feedbackgroup name, so
            // each type's numbering style is appended at most once, in order of first appearance.
            StringBuilder styleBuilder = new StringBuilder();
            List<string> InUsedFeedbackType = new List<string>();
            List<FeedbackParagraphDTO> listFeedbacks = GetFeedbackParagraphListing(documentId);

            //Adding all used feedbackTypeList Style to string object
            foreach (Selnomex.Tara.BSInterface.DTOs.FeedbackParagraphDTO feedbackParagraphObj in listFeedbacks)
            {                
                //if unique then only run this operation
                if (!InUsedFeedbackType.Contains(feedbackParagraphObj.FeedbackType))
                {
                    InUsedFeedbackType.Add(feedbackParagraphObj.FeedbackType);                    
                    // The type is resolved through the first paragraph that uses the group. For
                    // example, with paragraphs p1 (A), p2 (B) and p3 (A), the styles of A (via p1)
                    // and then B (via p2) are appended, and p3 is skipped.
                    FeedbackTypeDTO feedbackTypeDTO = GetFeedbackType(documentId, feedbackParagraphObj.ParagraphId);

                    // Types with a null or empty numbering style add nothing.
                    if (feedbackTypeDTO.WordMLNumberingOutputStyle != null && feedbackTypeDTO.WordMLNumberingOutputStyle !="")
                    {
                        styleBuilder.Append(feedbackTypeDTO.WordMLNumberingOutputStyle);
                    }
                }
            }
            return styleBuilder.ToString();
        }

        /// <summary>
        /// Lists, in document order, the paragraphs that have both a non-empty feedbackgroup
        /// attribute and non-empty text, with each paragraph's id, type name and text.
        /// </summary>
        public List<FeedbackParagraphDTO> GetFeedbackParagraphListing(int documentId)
        {
            ValidateDocument(documentId);
            List<FeedbackParagraphDTO> listFeedback = new List<FeedbackParagraphDTO>();

            Stream xmlStream = _fileStore.GetFile(documentId, "map", "1", 0);
            XmlReader reader = null;

            try
            {
                reader = new XmlTextReader(xmlStream) { XmlResolver = null };
                reader.Read();
                while (!reader.EOF)
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name.Equals("paragraph"))
                        {
                            // Paragraphs without a type are skipped without reading their text.
                            if (reader.GetAttribute("feedbackgroup") != null && reader.GetAttribute("feedbackgroup").Length > 0)
                            {
                                FeedbackParagraphDTO feedbackPara = new FeedbackParagraphDTO();
                                feedbackPara.ParagraphId = reader.GetAttribute("paragraphId");
                                feedbackPara.FeedbackType = reader.GetAttribute("feedbackgroup");
                                // ParagraphText stays null when the paragraph has no text
                                // descendant, and the check below then drops it.
                                if (reader.ReadToDescendant("text"))
                                {
                                    feedbackPara.ParagraphText = reader.ReadString();
                                }

                                if (feedbackPara.ParagraphText != null && feedbackPara.ParagraphText.Length > 0)
                                {
                                    listFeedback.Add(feedbackPara);
                                }
                            }

                        }
                    }
                    reader.Read();
                }
                return listFeedback;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
                Utils.CloseStreamSilent(xmlStream);
            }
        }

        /// <summary>
        /// Returns the adapter's answer for a paragraph of an "FB" document, and false for any
        /// other document type or when the type has no adapter.
        /// </summary>
        public bool CanFeedback(int reviewId, int documentId, string paragraphId)
        {
            Document doc = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, documentId);
            if (doc.DocumentType == "FB")
            {
                FeedbackTypeDTO feedbackTypeDTO = _bsMgr.FeedbackManager.GetFeedbackType(documentId, paragraphId);
                BSFeedbackAdapter adapter = GetFeedbackAdapter(feedbackTypeDTO);

                if (adapter != null)
                {
                    return adapter.CanFeedback(reviewId, documentId, paragraphId);
                }
            }
            return false;
        }

        /// <summary>
        /// Prepares the parameters as in GetHtmlOutputForWordDownload, then returns the adapter's
        /// WordML output, or an empty string when the document is not "FB" or no adapter exists.
        /// </summary>
        public string GetWordMLOutputForDownload(LoginContext loginContext, ListCommentParamsDTO listCommentParamsDTO)
        {
            listCommentParamsDTO.IncludeSubjectDto = true;
            // Add support for accepted comment.
            listCommentParamsDTO.Status = new string[2] { "O", "A" };

            Document doc = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, listCommentParamsDTO.DocumentId);

            if (doc.DocumentType == "FB")
            {
                FeedbackTypeDTO feedbackTypeDTO = _bsMgr.FeedbackManager.GetFeedbackType(listCommentParamsDTO.DocumentId, listCommentParamsDTO.ParagraphId);

                BSFeedbackAdapter adapter = GetFeedbackAdapter(feedbackTypeDTO);

                if (adapter != null)
                {
                    return adapter.GetWordMLOutput(listCommentParamsDTO);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the next sequence number, one more than the highest sequence among the
        /// paragraph's head comments, and 1 when there are none. Along the way, any head comment
        /// with sequence 0 is given a number and saved.
        /// </summary>
        public int GetLatestSequenceNumber(LoginContext loginContext, int reviewId, int documentId, string paragraphId)
        {
            Document doc = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, documentId);
            ListCommentParamsDTO paramsDTO = new ListCommentParamsDTO();
            paramsDTO.ReviewId = reviewId;
            paramsDTO.DocumentId = doc.ObjectId;
            paramsDTO.ParagraphId = paragraphId;
            paramsDTO.HeadCommentsOnly = true;
            // Worked example: comments in list order with sequences 2 and 0. seq starts at 1; 2 is
            // at least 1, so seq becomes 3; the 0 comment is set to 4 and saved, and seq becomes
            // 5, which is returned.
            int seq = 1;
            foreach (Comment comment in _bsMgr.CommentManager.ListComments((RdbTransaction)null, paramsDTO))
            {
                // A zero sequence is treated as "unassigned", and the new value is saved at once
                // through BSManager.SaveComment, so this lookup also writes to the store.
                if(comment.CommentSequence == 0)
                {
                    comment.CommentSequence = seq + 1;
                    _bsMgr.SaveComment(loginContext, (CommentDTO)comment.GetDto(), true);
                }
                // The comparison uses at least, not greater than, so a sequence equal to the
                // running value still moves it forward.
                if(comment.CommentSequence >= seq)
                {
                    seq = comment.CommentSequence + 1;
                }
            }
            return seq;
        }

        /// <summary>
        /// Every open ("O") head comment on the paragraph for this review is set to "R" and saved
        /// one at a time; replies are not touched.
        /// </summary>
        public void RejectAllOpenItem(LoginContext loginContext, int reviewId, int documentId, string paragraphId)
        { 
            Document doc = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, documentId);
            ListCommentParamsDTO paramsDTO = new ListCommentParamsDTO();
            paramsDTO.ReviewId = reviewId;
            paramsDTO.DocumentId = doc.ObjectId;
            paramsDTO.ParagraphId = paragraphId;
            paramsDTO.HeadCommentsOnly = true;
            // The status filter limits the listing to open items, so comments that are already "R"
            // or "A" keep their status.
            paramsDTO.Status = new string[1] { "O" };
            foreach (Comment comment in _bsMgr.CommentManager.ListComments((RdbTransaction)null, paramsDTO))
            {
                comment.Status = "R";
                _bsMgr.SaveComment(loginContext, (CommentDTO)comment.GetDto(), true);
            }
        }
        /// <summary>
        /// The reverse of RejectAllOpenItem: each "R" head comment on the paragraph becomes "O" and
        /// is saved.
        /// </summary>
        public void OpenAllRejectItem(LoginContext loginContext, int reviewId, int documentId, string paragraphId)
        {
            Document doc = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, documentId);
            ListCommentParamsDTO paramsDTO = new ListCommentParamsDTO();
            paramsDTO.ReviewId = reviewId;
            paramsDTO.DocumentId = doc.ObjectId;
            paramsDTO.ParagraphId = paragraphId;
            paramsDTO.HeadCommentsOnly = true;
            paramsDTO.Status = new string[1] { "R" };
            foreach (Comment comment in _bsMgr.CommentManager.ListComments((RdbTransaction)null, paramsDTO))
            {
                comment.Status = "O";
                _bsMgr.SaveComment(loginContext, (CommentDTO)comment.GetDto(), true);
            }
        }

        /// <summary>
        /// Replaces every quoted style attribute in the markup with the tbl_* attributes that
        /// RegexProcessStyle derives from it. A style with no recognised border, background colour
        /// or width is replaced with nothing, which removes the attribute.
        /// </summary>
        public static string ProcessTableMarkupForWord(string feedback)
        {
            string processed;
            // Matches "styl", then an optional "e" and "=", and then a quote, and stops lazily at
            // the next quote of either kind.
            Regex pattern = new Regex("style?=?[\"'](.)*?[\"']");
            
            // Example: style="border:1pt solid black;width:100pt" becomes " tbl_border='single'
            // tbl_thickness='8' tbl_color='black' tbl_width='2000'".
            processed = pattern.Replace(feedback,RegexProcessStyle);
            return processed;
        }

        /// <summary>
        /// Rewrites every non-empty style attribute so that each CSS property appears once, with
        /// its last value; the rewritten attribute always uses double quotes.
        /// </summary>
        public static string UseLastStyleOccurance(string original)
        {
            string processed;
            StringBuilder rejoin = new StringBuilder();
            Regex pattern = new Regex("style\\s*=\\s*(\"[^\"]+\"|'[^']+')");
            // Example: style='color:red; width:5pt; color:blue' becomes style="color:blue;
            // width:5pt;". Keys keep the order of their first appearance, but take the value of
            // their last.
            processed = pattern.Replace(original, GetLastStyleOccurance);
            return processed;
        }

        private static string GetLastStyleOccurance(Match style)
        {
            // The greedy match runs from the first quote to the last quote, and the pipe in the
            // character class also counts as a boundary character.
            Regex getQuotedString = new Regex("[\'|\"].+[\'|\"]");
            string stringvalue = getQuotedString.Matches(style.ToString())[0].ToString();
            StringBuilder distinctStyleString = new StringBuilder();
            // The quotes are removed by position, so the value must be at least two characters
            // long, which the caller's non-empty pattern ensures.
            stringvalue = stringvalue.Remove(0, 1);             //removes opening quote mark
            stringvalue = stringvalue.Remove(stringvalue.Length - 1, 1);   //removes closing quote mark

            string[] distinctStyle = stringvalue.Split(';');

            List<string> keysArray = new List<string>();
            List<string> distinctStyleList = new List<string>(distinctStyle);


            // The loop stops before index 0, so blank entries are removed everywhere except at the
            // front.
            for(int i = distinctStyleList.Count-1;i>0;i-- )
            {
                if (distinctStyleList[i].ToString().Trim()== "")
                {
                    distinctStyleList.RemoveAt(i);
                }
            }

            //populates keysArray
            foreach (string distinctStyleItem in distinctStyleList)
            {
                // The key is the text before the first colon, kept untrimmed, so " width" and
                // "width" count as different keys.
                string[] keyValue = distinctStyleItem.Split(':');
                string key = keyValue[0].ToString();                
                
                if (!keysArray.Contains(key))
                {
                    keysArray.Add(key);
                }
            }

            //array that contains contains the last occurance of the style
            List<string> cleanStyleArray = new List<string>();
            // A closing semicolon is added when missing, so the last declaration can still be
            // matched by the semicolon-terminated pattern.
            string styleText = stringvalue.TrimEnd().EndsWith(";") ? stringvalue : stringvalue + ";";
            foreach (string keyValue in keysArray) { 
                // The style key is matched literally, and the match runs over the style value
                // with a closing semicolon added when missing, so the last occurrence of each key
                // wins. For example, "color:red;color:blue;" keeps only "color:blue;".
                getQuotedString = new Regex(Regex.Escape(keyValue) + ".?:(.)+?.?;");
                MatchCollection styleOccurances = getQuotedString.Matches(styleText);
                if (styleOccurances.Count > 0)
                {                    
                    cleanStyleArray.Add(styleOccurances[styleOccurances.Count - 1].ToString());
                }
            }            

            //rejoin the distinct style
            distinctStyleString.Append("style=\""); 

            // Keys that found no match are left out, and the kept declarations are joined without
            // separators because each one already ends with its semicolon.
            foreach (string distinctstyles in cleanStyleArray)
            {               
                distinctStyleString.Append(distinctstyles);
            }
            distinctStyleString.Append("\"");

            return distinctStyleString.ToString();
        }

        /// <summary>
        /// Builds the replacement for one style match by joining the border, background colour and
        /// width attributes, in that fixed order, each of which may be empty.
        /// </summary>
        private static string RegexProcessStyle(Match m)
        {
            StringBuilder returnObject = new StringBuilder();
            string save = m.ToString();
            string borderlines;
            
            // Only the first border declaration in the style is used.
            borderlines = RegexProcessBorder(save);
            returnObject.Append(borderlines);

            string backgroundColor;
            
            backgroundColor = GetBackgroundColor(save);
            returnObject.Append(backgroundColor);

            string tagWidth;
            tagWidth = GetTagWidth(save);
            returnObject.Append(tagWidth);

            return returnObject.ToString();
            
        }
        private static string RegexProcessBorder(string inputBorder)
        {
            // Lazily matches "border", any characters up to a colon, and then up to the next
            // semicolon, so a border declaration without a closing semicolon is not found.
            Regex getBorder = new Regex("border.*?:(.)*?;");
            if (!getBorder.IsMatch(inputBorder))
            {
                return string.Empty;
            }
            string borderValue = getBorder.Matches(inputBorder)[0].ToString();            
            StringBuilder output = new StringBuilder();
            
            // Each line style is tested separately, so a value that names several styles emits
            // several tbl_border attributes.
            if (borderValue.Contains("solid"))
                output.Append(" tbl_border='single'");
            if(borderValue.Contains("double"))
                output.Append(" tbl_border='double'");            
            if (borderValue.Contains("dotted"))
                output.Append(" tbl_border='dotted'");

            string borderWidthPatternString;
            Regex borderWidthPattern;
            if (borderValue.Contains("pt"))
            {
                // Takes the first one- or two-digit number before "pt" and multiplies it by 8. For
                // example, "2pt" gives tbl_thickness='16'; in "0.5pt" the match is "5pt", which
                // gives 40.
                borderWidthPattern = new Regex("(\\d){1,2}pt");
                if (borderWidthPattern.IsMatch(borderValue))
                {
                    string siftedBorderWidthString = borderWidthPattern.Matches(borderValue)[0].ToString();
                    
                    siftedBorderWidthString = siftedBorderWidthString.Replace("pt", "");
                    int siftedBorderWidthInt;
                    bool conversionsucess = int.TryParse(siftedBorderWidthString, out siftedBorderWidthInt);
                    if (conversionsucess)
                    {
                        Decimal borderWidthDecimal = siftedBorderWidthInt;
                        borderWidthDecimal *= 8;
                        output.Append(" tbl_thickness='" + Math.Ceiling(borderWidthDecimal) + "'");
                    }
                }
            }

            // Despite the variable name, this second pattern is the colour list, and the first
            // listed colour name found anywhere in the border value becomes tbl_color.
            borderWidthPatternString = "black|blue|gray|red|yellow|green|purple|orange|brown|cyan|silver";
            borderWidthPattern = new Regex(borderWidthPatternString);

            if (borderWidthPattern.IsMatch(borderValue))
            { 
                string borderColor = borderWidthPattern.Matches(borderValue)[0].ToString();
                output.Append(" tbl_color='" + borderColor + "'");
            }

            return output.ToString();

        }

        /// <summary>
        /// Emits tbl_background_color for the first listed colour name found anywhere in the
        /// matched text, and an empty string when none is found.
        /// </summary>
        private string RegexProcessBackgroundColor(Match m)
        {
            StringBuilder output = new StringBuilder();
            string save = m.ToString();
            string colorPatternString = "black|blue|gray|red|yellow|green|purple|orange|brown|cyan|silver";
            Regex colorPattern = new Regex(colorPatternString);
            if (colorPattern.IsMatch(save))
            {
                string resultColor = colorPattern.Matches(save)[0].ToString();
                try
                {
                    output.Append(" tbl_background_color='" + resultColor + "'");
                }
                catch (Exception)
                {}
            }
            return output.ToString();
        }

        /// <summary>
        /// Returns tbl_background_color for a background-color declaration whose value contains one
        /// of the listed colour names, and an empty string otherwise.
        /// </summary>
        private static string GetBackgroundColor(string input)
        {
            StringBuilder output = new StringBuilder();
            // The bracketed part is a character class, not an alternation: it accepts any run of
            // the listed names' letters or "|" before the semicolon, so a value with digits, "#"
            // or spaces does not match.
            string backgroudPatternString = "background-color ?: ?[black|blue|gray|red|yellow|green|purple|orange|brown|cyan|silver]*?;";
            string colorPatternString = "black|blue|gray|red|yellow|green|purple|orange|brown|cyan|silver";
            Regex backgroundPattern = new Regex(backgroudPatternString);
            if (backgroundPattern.IsMatch(input))
            {
                string sifted = backgroundPattern.Matches(input)[0].ToString();
                Regex colorPattern = new Regex(colorPatternString);
                try
                {
                    // When the declaration matched but holds no complete colour name,
                    // Matches(...)[0] throws, and the empty catch leaves the output empty.
                    output.Append(" tbl_background_color='" + colorPattern.Matches(sifted)[0].ToString() + "'");
                }
                catch (Exception)
                { }
            }
            return output.ToString();
        }

        /// <summary>
        /// Builds the same border, background colour and width sequence as RegexProcessStyle, but
        /// as an instance method.
        /// </summary>
        private string RegexProcessStyleOccurance(Match m)
        {
            StringBuilder rejoin = new StringBuilder();
            string original = m.ToString();
            string borderlines;

            borderlines = RegexProcessBorder(original);
            rejoin.Append(borderlines);

            string backgroundColor;

            backgroundColor = GetBackgroundColor(original);
            rejoin.Append(backgroundColor);
            
            string tagWidth;
            tagWidth = GetTagWidth(original);
            rejoin.Append(tagWidth);

            return rejoin.ToString();
        }

        /// <summary>
        /// Converts the first width given in whole points into tbl_width, multiplying it by 20; for
        /// example, "width:100pt" gives tbl_width='2000'.
        /// </summary>
        private static string GetTagWidth(string input)
        {
            StringBuilder output = new StringBuilder();
            // The character before "width" must exist and must not be a hyphen, so "border-width"
            // is skipped, and a width at the very start of the input is not found.
            Regex pattern = new Regex("[^-]width.?:.?(\\d){1,3}pt");
            if(pattern.IsMatch(input))
            {
                string matched = pattern.Matches(input)[0].ToString();
                Regex digitpattern = new Regex("(\\d){1,3}");
                // Up to three digits are read, so "1500pt" is not matched as written, because the
                // pattern needs "pt" right after at most three digits.
                int width = Convert.ToInt32(digitpattern.Matches(matched)[0].ToString());
                output.Append(" tbl_width='" + (width * 20) + "'");
            }
            return output.ToString();
        }
    }
}
