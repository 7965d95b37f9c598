/*
 * Streams an incremental update of a review document's paragraphs as a <comments> XML fragment,
 * rendering only those paragraphs whose comments, bookmarks or zones differ from what the client
 * reported. UpdateParagraph first compares the client's comment and bookmark paragraph ids with
 * the database to build a set of changed paragraphs. It then collects edit zones, review zones,
 * bookmarks and participants into dictionaries keyed by paragraph or subject id. Next it reads the
 * stored HTML rendition line by line, using tara: marker lines to track the current paragraph,
 * section and nesting depth, and writes paragraph markup, tracked-change text or cleaned raw
 * lines. ShowEditZone decides from the review status and the caller's role whether edit-zone
 * formatting is applied.
 */
using System;
using System.IO;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using HtmlAgilityPack;
using System.Collections.Generic;
using System.Web;

using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.FileStorage;
using Selnomex.Tara.BusinessServices.Rendering;
using Selnomex.Tara.Shared.FileFormats.MSWord;
using System.Xml.Serialization;
using log4net;
using Jalroro.Zalverio.Common.Pdf;
using Selnomex.Tara.Shared;
using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord
{
	/// <summary>
	///This class converts Tara's own XML format to HTML
	/// </summary>
	public partial class ToHtml
	{
        /// <summary>
        /// Writes the update to outputStream and changes param along the way: ServerVersion is
        /// always set, XmlMode is switched off briefly for nested paragraphs, and in XmlMode
        /// CommentParaIds and BookmarkParaIds are rewritten. callerSubjectIds is used only as the
        /// subject filter for comment details when ShowMarkup is set.
        /// </summary>
        public void UpdateParagraph(DocMarkUpParamsDTO param, int[] callerSubjectIds, Stream outputStream)
		{
            // Fetched once for the caller and passed unchanged to every paragraph-start and
            // general-comment rendering call.
            UserTypeRuntimePermissionDTO userTypeRuntimePermissionDTO = _bsMgr.GetUserTypeRuntimePermission(param.SubjectId);
            int reviewId;
			ArrayList includedZoneList = new ArrayList();

            int subjectId = param.SubjectId;
			//To store Comment Conflict paraIDs
			IList conflictParagraphIds = new ArrayList();
			//To store paragraphIDs in paragraph zones
			IList paragraphIds;
			// ArrayList copies of the client's id arrays; in XmlMode they grow with newly found
			// paragraphs and are copied back into param in the finally block.
			IList commentParaIds = SharedUtils.StringArrayToIList(param.CommentParaIds);
			IList bookmarkParaIds = SharedUtils.StringArrayToIList(param.BookmarkParaIds);
			HashSet<string> commentParagraphsInDb = new HashSet<string>();
			HashSet<string> bookmarkParagraphsInDb = new HashSet<string>();
			//To store Comment paraIDs
			HashSet<string> commentedParagraphIds = new HashSet<string>();
			HashSet<string> bookmarkParaIdsSet = new HashSet<string>();
            Hashtable paraCommentHashtable = new Hashtable();

			// Set forms of the same client arrays, used for fast membership tests while scanning
			// lines.
			HashSet<string> commentParaSet = SharedUtils.StringArrayToHash(param.CommentParaIds);
			HashSet<string> bookmarkParaSet = SharedUtils.StringArrayToHash(param.BookmarkParaIds);
			HashSet<string> editedParaIds = SharedUtils.StringArrayToHash(param.EditParaIds);
			HashSet<string> deletedParaIds = SharedUtils.StringArrayToHash(param.DeletedParaIds);
			int commentCountDB, commentCountParam;

            Dictionary<string, EditDTO> editZones = new Dictionary<string, EditDTO>();
            Dictionary<string, EditRoleDTO> editZoneRoles = new Dictionary<string, EditRoleDTO>();
            Dictionary<string, ObjectArray> reviewBookmarks = new Dictionary<string, ObjectArray>();
			List<CommentManager.ParagraphCommentDetails> commentDetails;
			// The xml document containing the participant colours
			XmlDocument xmlDocument = null;
			StreamWriter output = null;
			bool hightlightParagraph = param.HighlightParagraph;
			bool showpageborders = param.ShowPageBorders;

			Stream paraIdFileStream = null;
			Stream inputFileStream = null;
			String tempFilename = null;
			TextReader reader = null;
			int documentId = param.DocumentId;
			reviewId = param.ReviewId;
            FileFormatDTO format;
			bool useSection = !String.IsNullOrEmpty(param.DocumentPart);
            StringBuilder strTrackedChanges = new StringBuilder();
            String style = " style='text-decoration:none;color:grey;background-color:" + _bsMgr.EditZoneColor_OtherContributor + "'";
            String beginSectionType = "P";
            String hfPosition;
			String hfType;
			bool showTrackChanges = false;
			bool fileChange = false;
			WordDocumentMap wdoc = null;
			XmlDocument trackedXmlDoc = null;
			WordCustomSelection selection = null;

			if (useSection)
			{
				// DocumentPart needs at least two characters: the first is taken as the
				// header/footer position and the second as its type, later compared with values
				// parsed from headerFooter markers.
				hfPosition = param.DocumentPart.Substring(0, 1);
				hfType = param.DocumentPart.Substring(1, 1);
			}
			else
			{
				hfPosition = null;
				hfType = null;
			}

			CommentImages commentImages = null;

			ListCommentParamsDTO paramDto = new ListCommentParamsDTO();
			paramDto.DocumentId = param.DocumentId;
			paramDto.ReviewId = param.ReviewId;
			paramDto.ModificationCount = param.ModificationCount;
			// Lists comments at the client's modification count; their paragraph ids fill
			// commentParagraphsInDb and the per-paragraph tallies in commentStatDB.
			IList<Comment> paragraphsInDb = _businessObjectMgr.BSManager.CommentManager.ListComments((RdbTransaction)null, paramDto);

			paramDto.UpdateDate = param.LastUpdate;
			// Reuses the same criteria object with UpdateDate set to the client's last update;
			// every paragraph returned is treated as changed and also forces that paragraph to be
			// rendered.
			IList<Comment> paragraphsChanged = _businessObjectMgr.BSManager.CommentManager.ListComments((RdbTransaction)null, paramDto);
			Dictionary<string, int> commentStatDB = new Dictionary<string, int>();

			foreach (Comment comment in paragraphsInDb)
			{
				commentParagraphsInDb.Add(comment.ParagraphId);
				commentStatDB = SharedUtils.SumKey(commentStatDB, comment.ParagraphId);

			}
			foreach (Comment comment in paragraphsChanged)
			{
				bookmarkParagraphsInDb.Add(comment.ParagraphId);
			}

			// Set differences against the client's view, e.g. client {p1,p2} and database {p2,p3}
			// give commentsDeleted {p1} and commentsAdded {p3}.
			HashSet<string> commentsDeleted = new HashSet<string>();
			commentsDeleted.UnionWith(commentParaSet);
			commentsDeleted.ExceptWith(commentParagraphsInDb);

			HashSet<string> commentsAdded = new HashSet<string>();
			commentsAdded.UnionWith(commentParagraphsInDb);
			commentsAdded.ExceptWith(commentParaSet);

			HashSet<string> changedparagraphs = new HashSet<string>();
			changedparagraphs.UnionWith(commentsAdded);
			changedparagraphs.UnionWith(commentsDeleted);
			changedparagraphs.UnionWith(bookmarkParagraphsInDb);
			changedparagraphs.UnionWith(editedParaIds);

			// Keyed by paragraph id like commentStatDB, so the two can be compared paragraph by
			// paragraph.
			Dictionary<string, int> commentStatParam = SharedUtils.SumIListString((IList)param.CommentParaIds);

			//This is to find out Comment paras for which count stat in DB and param is differnt !!
			foreach (var stat in commentStatDB)
			{
				// Paragraphs present on only one side are already covered by the added and deleted
				// sets; this catches paragraphs known to both whose tallies differ, such as 3 in
				// the database against 2 from the client.
				if (commentStatParam.ContainsKey(stat.Key))
				{
					int statInParam = commentStatParam[stat.Key];

					if (stat.Value != statInParam)
					{
						if (!changedparagraphs.Contains(stat.Key)) changedparagraphs.Add(stat.Key);
					}
				}
			}

			try
			{
				ObjectArray objectArray;

				Document document = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, param.DocumentId);
				// Written back so the caller receives the document's current server version.
				param.ServerVersion = document.ServerVersion.ToString();

				format = _bsMgr.FileFormatManager.GetFormat(document.FormatName);
				// True only when the format supports rich text editing and the server version is
				// not below "3.5.0"; "3.4.9" gives false, "3.5.0" gives true.
				bool editZoneEnabled = (format.SupportsRichTextEditing && !(Common.Utils.CompareVersionStrings(document.ServerVersion, "3.5.0") < 0));

				ListEditDTO editCriteria = new ListEditDTO();
				editCriteria.ReviewId = param.ReviewId;
				editCriteria.DocumentId = param.DocumentId;
				editCriteria.NotIncludeCompletedEdit = true;
				editCriteria.UpdateDate = param.LastUpdate;
				editCriteria.IsEditInWordEnabled = true;
				// Edit zones updated since the client's last update, excluding completed ones;
				// their paragraphs are marked for re-rendering below.
				IList<EditDTO> editDtos = _bsMgr.ZoneManager.ListZones(null, editCriteria);

				// For delta, we need to find out the paragraphs for editzones that have been recently updated/deleted
				// The ones not in the deleteEdits, the client doesn't know the paragraphs so we need to get them from the server
				// The ones in updatedEdits, we need to get their latest paragraphs in case user extend it.
				foreach (EditDTO edit in editDtos)
				{
					// A fresh map stream is fetched for each zone before GetParagraphInRange reads
					// the zone's paragraphs from it.
					paraIdFileStream = _fileStore.GetFile(param.DocumentId, "map", "1", document.ModificationCount);
					paragraphIds = HtmlUtils.GetParagraphInRange(paraIdFileStream, edit);
					if (paragraphIds != null)
					{
						
						foreach (string paragraphId in paragraphIds)
						{
							// Membership here later sets isInUpdatedEditZone, which alone is
							// enough to re-render the paragraph.
							if (!bookmarkParaIdsSet.Contains(paragraphId)) bookmarkParaIdsSet.Add(paragraphId);
						}
					}
				}

				// The update date is reset so that edit zones updated before the last update date
				// are fetched as well, otherwise they are ignored.
				editCriteria.UpdateDate = DateTime.MinValue;
				editDtos = _bsMgr.ZoneManager.ListZones(null, editCriteria);

				//find all the paras to build a hashtable to referesh the persmission as users' roles may have been changed
				// If the editzone colors are different, than we need to refresh the para
				foreach (EditDTO edit in editDtos)
				{
					//find out all the roles for an editzone even if submitted
					ListEditRoleDTO editZoneRoleDto = new ListEditRoleDTO();
					editZoneRoleDto.EditId = edit.ObjectId;
					editZoneRoleDto.IsContributor = true;
					// Contributor roles for every listed zone, gathered so role changes are
					// reflected in the rendering.
					IList<EditRoleDTO> editZoneRoleLists = _bsMgr.ZoneManager.ListEditRoles(null, editZoneRoleDto);

					foreach (EditRoleDTO subjectDto in editZoneRoleLists)
					{
						// Composite key of edit id and subject id separated by "|", so one
						// dictionary holds roles for all zones.
						editZoneRoles[edit.ObjectId + "|" + subjectDto.SubjectId.ToString()] = subjectDto;
					}

					paraIdFileStream = _fileStore.GetFile(param.DocumentId, "map", "1", document.ModificationCount);
					paragraphIds = HtmlUtils.GetParagraphInRange(paraIdFileStream, edit);

					if (paragraphIds != null)
					{
						foreach (string paragraphId in paragraphIds)
						{
							// A paragraph covered by more than one zone keeps the last zone
							// listed.
							editZones[paragraphId] = edit;
						}
					}
				}

				Dictionary<string, ExtendedEditRoleDTO> reviewZones = new Dictionary<string, ExtendedEditRoleDTO>();
				ListExtendedEditRoleDTO reviewZoneDTO = new ListExtendedEditRoleDTO();
				reviewZoneDTO.ReviewId = param.ReviewId;
				reviewZoneDTO.DocumentId = param.DocumentId;
				reviewZoneDTO.NotIncludeCompletedEdit = true;
				reviewZoneDTO.UpdateDate = DateTime.MinValue;
				reviewZoneDTO.SubjectId = param.SubjectId;

				// Extended review zones for the caller's subject only, resolved to paragraphs by
				// their start and end paragraph ids.
				IList<ExtendedEditRoleDTO> reviewZoneDtos = _bsMgr.ZoneManager.ListExtendedEditRoles(null, reviewZoneDTO);

				foreach (ExtendedEditRoleDTO reviewZone in reviewZoneDtos)
				{
					//find out all the paragraphs in the extended review  zone so that we know which paragraphs are in the zone
					paraIdFileStream = _fileStore.GetFile(param.DocumentId, "map", "1", document.ModificationCount);
					paragraphIds = HtmlUtils.GetParagraphInRange(paraIdFileStream, reviewZone.StartParagraphId, reviewZone.EndParagraphId);
					if (paragraphIds != null)
					{
						foreach (string paragraphId in paragraphIds)
						{
							// As with edit zones, a later review zone overwrites an earlier one
							// for the same paragraph.
							reviewZones[paragraphId] = reviewZone;
						}
					}
				}
 
				ListBookmarkParamsDTO bookmarkDto = new ListBookmarkParamsDTO();
				bookmarkDto.ReviewId = param.ReviewId;
				bookmarkDto.DocumentId = param.DocumentId;
				bookmarkDto.SubjectIds = new int[] {param.SubjectId};
				// Only the caller's own bookmarks are listed; they drive rendering and, in
				// XmlMode, replace param.BookmarkParaIds at the end.
				BookmarkDTO[] bookmarks = _bsMgr.CommentManager.ListBookmarks((LoginContext)null, bookmarkDto);

				foreach (BookmarkDTO bookmark in bookmarks)
				{
					objectArray = new ObjectArray();
					objectArray.KeyName = bookmark.ParagraphId;
					objectArray.ObjectType = typeof (BookmarkDTO);
					objectArray.KeyObjectContents = bookmark;
					// Keyed by paragraph id as a string; the key "-1" carries the bookmark used
					// for general comments at a section break.
					reviewBookmarks[bookmark.ParagraphId.ToString()] = objectArray;
				}
                
				ParticipantDTO[] participants = _bsMgr.ReviewManager.ListAllParticipants(reviewId, true);
				Dictionary<string, ParticipantDTO> participantDictionary = new Dictionary<string, ParticipantDTO>();
				foreach (ParticipantDTO participant in participants)
				{
					// Keyed by subject id as a string for lookups during zone permission checks
					// and paragraph rendering.
					participantDictionary[participant.SubjectId.ToString()] = participant;
				}

				if (param.ShowMarkup)
				{
					// When the caller supplied a ListCommentParamsDTO, that same object is
					// modified here, so the caller sees these settings afterwards.
					ListCommentParamsDTO paramListComments = param.ListCommentParamsDTO ?? new ListCommentParamsDTO();

					paramListComments.DocumentId = param.DocumentId;
					paramListComments.IncludeSubjectDto = true;
					paramListComments.ModificationCount = param.ModificationCount;
					paramListComments.UpdateDate = DateTime.MinValue;

					if (paramListComments.CommentTypes == null)
						paramListComments.CommentTypes = new[] {"C", "P"};

					// Call showall ignore the param as it is only for filter.
					paramListComments.SubjectIds = callerSubjectIds;
					// Mode "O" requests open tracked changes; mode "A" instead marks accepted
					// changes as tracked in the selection below.
					paramListComments.ShowOpenTrackChanges = param.TrackedChangeMode == "O";
					// Details are requested only for the changed-paragraph set, so unchanged
					// paragraphs get no details and render from the stored HTML.
					commentDetails = _bsMgr.CommentManager.GetParagraphCommentDetailsAsList(paramListComments, changedparagraphs, null);

					log.Debug("UpdateParagraph: loading document map");
					trackedXmlDoc = new XmlDocument();
					XmlElement tocElement = _msWordAdapter.GetTableOfContents(param.DocumentId, param.ModificationCount);
					wdoc = new WordDocumentMap(tocElement, true);
					selection = new WordCustomSelection();
					selection.AcceptedAsTracked = param.TrackedChangeMode == "A";

					log.Debug("UpdateParagraph: looking for conflicts");

					foreach (CommentManager.ParagraphCommentDetails detail in commentDetails)
					{
						commentedParagraphIds.Add(detail.ParagraphId);
						// A scratch element per detail; it is not written to the output, and
						// IsConflict is read only after GetConflict has run on the detail.
						XmlElement element = trackedXmlDoc.CreateElement("comments");
						_msWordAdapter.ToWord.GetConflict(detail, element, wdoc, selection);

						if (detail.IsConflict)
						{
							conflictParagraphIds.Add(detail.ParagraphId);
						}
					}

					foreach (CommentManager.ParagraphCommentDetails detail in commentDetails)
					{
						// Lookup by paragraph id during rendering; a paragraph without details
						// yields null from the Hashtable.
						paraCommentHashtable[detail.ParagraphId] = detail;
					}

					log.Debug("UpdateParagraph: analysing stats");

					// Both branches build CommentImages the same way; only modes "O" and "A"
					// enable tracked-change rendering of paragraph text.
					if (param.TrackedChangeMode == "O" || param.TrackedChangeMode == "A")
					{
						showTrackChanges = true;
						commentImages = new CommentImages(_bsMgr, commentDetails);
					}
					else
					{
						commentImages = new CommentImages(_bsMgr, commentDetails);
					}
				}


				log.Debug("UpdateParagraph: Reading HTML");

				// The HTML rendition is read at the client's modification count, whereas the
				// paragraph map above uses the document's current count.
				inputFileStream = _fileStore.GetFile(param.DocumentId, "html", "1", param.ModificationCount);

				reader = new StreamReader(inputFileStream); ;
				output = new StreamWriter(outputStream);

				Boolean flagIncludeSection = false;
				Boolean processComment = false;
				int paragraphCommentDepth = 0;
				String sectionId = "1";
				String tmpParagraphId = null;
				bool paragraphStarted = false;
				fileChange = false;
				String endOfParagraph = "";

				// Participant colours come from the review; without a review an empty document is
				// used.
				if (param.ReviewId == Reviews.NO_REVIEW)
					xmlDocument = new XmlDocument();
				else
					xmlDocument = _bsMgr.ReviewManager.FillParticipantColor(param.ReviewId);

				// Tri-state: null means no bug seen yet, false means lines still need fixing, and
				// FixCommentTooltipBug reports through its out value when fixing can stop.
				bool? isCommentTooltipBugFixed = null;

				int linesCheckedForTooltipBug = 0;

				string line = reader.ReadLine();

				output.Write("<comments inlineEditing=\"" + param.InlineEditing + "\"" +
							 " modificationCount=\"" + document.ModificationCount + "\"" +
							 " reviewid=\"" + param.ReviewId + "\"" +
							 " documentid=\"" + param.DocumentId + "\">");

				ParagraphFormat paragraphFormat = null;

				while (null != line)
				{
					
					// Detection and fixing are limited to the first 500 lines read, counting every
					// line whether or not it changed.
					if (linesCheckedForTooltipBug < 500)
					{
						if (!isCommentTooltipBugFixed.HasValue && DetectCommentTooltipBug(line)) isCommentTooltipBugFixed = false;
						if (isCommentTooltipBugFixed == false) line = FixCommentTooltipBug(line, out isCommentTooltipBugFixed);
						linesCheckedForTooltipBug++;
					}
					
					// Image lines are written through RenderBookmark at once, regardless of
					// whether the current section is included.
					if (line.StartsWith("<img"))
					{
						output.Write(RenderBookmark(line));
					}

					// Marker lines drive the state machine; lines containing tara:text markers are
					// treated as content and handled by the else branch.
					if ((line.StartsWith("<tara:") || line.StartsWith("</tara:")) && (!line.Contains("<tara:text>") && !line.Contains("</tara:text>")))
					{
						// identify a para.  if it equals the paraID we are looking for, output comments.
						// and then we will output all subsequent text.
						if (line.StartsWith("<tara:para ") || line.StartsWith("<tara:paraContentStart"))
						{
							// The paragraph id "-1" skips the zone and permission checks below.
							tmpParagraphId = ExtractAttribute(line, "paragraphId");

							// Each paragraph starts from a fresh format; zone processing may
							// replace it, and a null result or a hidden format stops the paragraph
							// from rendering.
							paragraphFormat = new ParagraphFormat();
							paragraphFormat.inlineEditing = param.InlineEditing;
							paragraphStarted = false;

							if (tmpParagraphId != "-1")
							{
								// Edit-zone formatting applies only inside a real review and only
								// while ShowEditZone allows it for the caller.
								if (reviewId > 0 && ShowEditZone(reviewId, subjectId))
								{
									paragraphFormat = ProcessEditZone(editZones, editZoneRoles, tmpParagraphId, param, subjectId, includedZoneList, paragraphFormat);
								}

								paragraphFormat = CheckReviewZonePermission(param, reviewZones, tmpParagraphId, subjectId, participantDictionary, paragraphFormat);
							}

							// wdoc is created only when ShowMarkup is set; without it the
							// paragraph is treated as body text.
							WordDocumentMap.HFResults hf = wdoc != null ? wdoc.FindHF(tmpParagraphId) : null;

							// The header/footer position becomes the section type for rendering;
							// body paragraphs, and every paragraph when markup is off, use "P".
							if (hf != null)
								beginSectionType = hf.HeaderFooterDTO.HFPosition;
							else
								beginSectionType = "P";

							bool hasReviewBookmark = bookmarkParaSet.Contains(tmpParagraphId);
							bool hasComment = commentParagraphsInDb.Contains(tmpParagraphId);
							bool hasReviewInformation = reviewBookmarks.ContainsKey(tmpParagraphId);
							bool isInUpdatedEditZone = bookmarkParaIdsSet.Contains(tmpParagraphId);

							// A paragraph missing from either tally counts as 0, so a paragraph
							// whose only comment was withdrawn compares 0 with 1 and is
							// re-rendered.
							if (!commentStatDB.ContainsKey(tmpParagraphId))
								commentCountDB = 0;
							else
								commentCountDB = commentStatDB[tmpParagraphId];

							if (!commentStatParam.ContainsKey(tmpParagraphId))
								commentCountParam = 0;
							else
								commentCountParam = commentStatParam[tmpParagraphId];


							// In XmlMode newly commented paragraphs and paragraphs with an
							// unreported bookmark are appended to the lists returned through
							// param.
							if (param.XmlMode)
							{
								if (commentsAdded.Contains(tmpParagraphId))
									commentParaIds.Add(tmpParagraphId.ToString());

								if (!hasReviewBookmark && hasReviewInformation)
									bookmarkParaIds.Add(tmpParagraphId.ToString());
							}

							// Taken together, the bookmark terms select any paragraph that the
							// caller has a bookmark on or that the client listed as bookmarked;
							// processComment stays set until the paragraph closes at depth 0.
							if (paragraphFormat != null && paragraphFormat.hidden == false &&
								(bookmarkParagraphsInDb.Contains(tmpParagraphId) ||
								 commentsAdded.Contains(tmpParagraphId) ||
								 commentsDeleted.Contains(tmpParagraphId) ||
								 (hasReviewInformation && !hasReviewBookmark) ||
								 (!hasReviewInformation && hasReviewBookmark) ||
								 reviewBookmarks.ContainsKey(tmpParagraphId) ||
								 isInUpdatedEditZone ||
								 //To handle withdrawn/delete comment case
								 (commentCountDB != commentCountParam)))
							{
								processComment = true;
								log.Debug(" paragraph " + tmpParagraphId + " content needed");
							}

						}

						// Render the comments BEHIND <tara:para> marker
						if (line.StartsWith("<tara:paraContent ") || line.StartsWith("<tara:paraContentStart"))
						{

							// Marks the first content line as pending so the tracked-change branch
							// renders the paragraph text exactly once.
							paragraphStarted = true;
							if (flagIncludeSection && processComment)
							{

								bool showComment = hightlightParagraph;

								// Hidden paragraphs and the "-1" id write no start markup, though
								// the depth is still counted below so end markers stay balanced.
								if (paragraphFormat != null && !paragraphFormat.hidden && tmpParagraphId != "-1")
								{ 
									bool xmlModeTemp = param.XmlMode;
									// Nested paragraphs are rendered with XmlMode off so no second
									// CDATA section is opened inside the outer one; the flag is
									// restored after the CDATA check.
									if (paragraphCommentDepth > 0)
									{
										param.XmlMode = false; // no xml mode for sub paragraph
									}

									// Only paragraphs with comment details receive them and use
									// hightlightParagraph directly; all others get null details
									// and showComment, which holds the same value.
									if (commentedParagraphIds.Count > 0)
									{
										if (commentedParagraphIds.Contains(tmpParagraphId))
										{
											output.Write(
												RenderParagraphStart((CommentManager.ParagraphCommentDetails) paraCommentHashtable[tmpParagraphId],
													reviewId,
													tmpParagraphId,
													documentId,
													param,
													commentImages,
													hightlightParagraph,
													param.ShowEdit,
													conflictParagraphIds,
													editZones,
													reviewZones,
													includedZoneList,
													subjectId,
													reviewBookmarks,
													participantDictionary,
													editZoneRoles,
													beginSectionType,
													null,
													null,
													paragraphFormat,
													userTypeRuntimePermissionDTO,
													document.DocumentType == "FB"
												));
										}
										else
											output.Write(
												RenderParagraphStart(null,
													reviewId,
													tmpParagraphId,
													documentId,
													param,
													commentImages,
													showComment,
													param.ShowEdit,
													conflictParagraphIds,
													editZones,
													reviewZones,
													includedZoneList,
													subjectId,
													reviewBookmarks,
													participantDictionary,
													editZoneRoles,
													beginSectionType,
													null,
													null,
													paragraphFormat,
													userTypeRuntimePermissionDTO,
												document.DocumentType == "FB"
												
												));
									}
									else
										output.Write(
											RenderParagraphStart(null,
												reviewId,
												tmpParagraphId,
												documentId,
												param,
												commentImages,
												showComment,
												param.ShowEdit,
												conflictParagraphIds,
												editZones,
												reviewZones,
												includedZoneList,
												subjectId,
												reviewBookmarks,
												participantDictionary,
												editZoneRoles,
												beginSectionType,
												null,
												null,
												paragraphFormat,
												userTypeRuntimePermissionDTO,
												document.DocumentType == "FB"
												));


									// Opens the CDATA that wraps the paragraph text; it is closed
									// when the depth returns to 0.
									if (param.XmlMode)
									{
										output.Write("<![CDATA[");
									}

									param.XmlMode = xmlModeTemp;

								}
								// Depth counts open paragraph contents so nested paragraphs close
								// with RenderParagraphEnd and only the outermost writes the
								// closing text and paragraph tags.
								paragraphCommentDepth++;
							}
						}

						// Render the comments AFTER <tara:paraContentEnd/> marker
						if (line.StartsWith("<tara:paraContentEnd") || line.StartsWith("</tara:paraContent"))
						{
							paragraphStarted = false;
							if (flagIncludeSection && processComment)
							{
								//Paragraph feedback
								output.Write(GetFeedbackOutput(param.ListCommentParamsDTO, tmpParagraphId));
								// The outermost paragraph's close writes the CDATA end and closing
								// tags directly; inner ones use RenderParagraphEnd.
								paragraphCommentDepth--;
								if (paragraphCommentDepth == 0)
								{
									output.WriteLine("]]></text></paragraph>");
								}
								else
								{
									output.Write(RenderParagraphEnd(tmpParagraphId));
								}
							}
							// Clearing the id stops tracked-change rendering for content lines
							// that follow the paragraph's end.
							tmpParagraphId = null;

							if (endOfParagraph != "")
							{
								output.Write(endOfParagraph);
							}

							endOfParagraph = string.Empty;
						}

						if (line.StartsWith("</tara:para>") || (line.StartsWith("<tara:paraContentEnd")))
						{
							// If a paragraph with no para content is about to end, turn
							// off process comment
							if (paragraphCommentDepth == 0) processComment = false;
						}
                   
						if (line.StartsWith("<tara:bodyStart") || (line.StartsWith("<tara:body")))
						{
							// Body text is included only for whole-document requests where
							// SectionId is null or "1".
							flagIncludeSection = !useSection && (null == param.SectionId || param.SectionId.Equals("1"));
						}

						if (line.StartsWith("<tara:sectionBreak"))
						{
							sectionId = ExtractAttribute(line, "sectionId");
							// Each section break recomputes inclusion from its own sectionId, so a
							// request for section "2" starts including at that break.
							flagIncludeSection = !useSection && (null == param.SectionId || param.SectionId.Equals(sectionId));
							if (flagIncludeSection)
							{
								// Equivalent to (SectionId null and break id "1") or (SectionId
								// set and equal to the break id); with SectionId null, a break
								// with id "2" writes no general comments.
								if (!(null != param.SectionId || !sectionId.Equals("1")) ||
								   (null != param.SectionId && param.SectionId.Equals(sectionId)))
								{
                                    BookmarkDTO generalCommentBookmarkDTO;
                                    
                                    // General comments use the caller's bookmark stored under
                                    // paragraph id "-1", or none when absent.
                                    if (reviewBookmarks.ContainsKey("-1"))
                                    {
                                        generalCommentBookmarkDTO = (BookmarkDTO)reviewBookmarks["-1"].KeyObjectContents;
                                    }
                                    else
                                    {
                                        generalCommentBookmarkDTO = null;
                                    }
                                    output.Write(CheckForGeneralComments(reviewId, documentId, param, commentImages, conflictParagraphIds, generalCommentBookmarkDTO, param.SubjectId, includedZoneList, subjectId, userTypeRuntimePermissionDTO, document.DocumentType == "FB"));

								}
							}

						}

						if (line.StartsWith("<tara:bodyEnd") || (line.StartsWith("</tara:body")))
						{
							flagIncludeSection = false;
						}

						if (line.StartsWith("<tara:headerFooterStart") ||
							(line.StartsWith("<tara:headerFooter ")))
						{
							// Headers and footers are included only when a DocumentPart was
							// requested; whole-document requests skip them.
							if (useSection)
							{
								string sectionIdTmp = ExtractAttribute(line, "sectionId");
								string hfPositionTmp = WordUtils.ParseHFPosition(ExtractAttribute(line, "hfPosition"));
								string hfTypeTmp = WordUtils.ParseHFType(ExtractAttribute(line, "hfType"));
								// All three must match: section id, parsed type against the second
								// DocumentPart character, and parsed position against the first.
								flagIncludeSection = sectionIdTmp.Equals(param.SectionId) && hfTypeTmp.Equals(hfType) && hfPositionTmp.Equals(hfPosition);
							}
							else
							{
								flagIncludeSection = false;
							}
						}

						if (line.StartsWith("<tara:headerFooterEnd") || (line.StartsWith("</tara:headerFooter")))
						{
							// After a header or footer the body rule is restored using the most
							// recent section break id.
							flagIncludeSection = !useSection && (null == param.SectionId || param.SectionId.Equals(sectionId));
						}

						// Footnotes and endnotes are included regardless of the requested part and
						// excluded again at their end markers.
						if (line.StartsWith("<tara:footnoteStart") || (line.StartsWith("<tara:footnote ")))
						{
							flagIncludeSection = true;
						}

						if (line.StartsWith("<tara:footnoteEnd") || (line.StartsWith("</tara:footnote")))
						{
							flagIncludeSection = false;
						}

						if (line.StartsWith("<tara:endnoteStart") || (line.StartsWith("<tara:endnote ")))
						{
							flagIncludeSection = true;
						}

						if (line.StartsWith("<tara:endnoteEnd") || (line.StartsWith("</tara:endnote")))
						{
							flagIncludeSection = false;
						}
					}
					else
					{
						// all tags between bodys, headers, footers, footnotes, etc
						if (flagIncludeSection && processComment)
						{
							// Tracked-change text replaces the stored HTML only in modes "O" and
							// "A" and only while inside a paragraph.
							if (showTrackChanges && tmpParagraphId != null)
							{
								CommentManager.ParagraphCommentDetails temporaryCommentDetail = (CommentManager.ParagraphCommentDetails)paraCommentHashtable[tmpParagraphId];
								if (temporaryCommentDetail != null)
								{
									// Rendering happens once per paragraph; fileChange keeps its
									// value for the rest of the paragraph, so when it is true the
									// stored lines of that paragraph are suppressed.
									if (paragraphStarted)
									{
										// Renders the paragraph's current text, using the
										// paragraph's background colour, instead of its tracked
										// markup.
										if (temporaryCommentDetail.ShouldRenderParagraphCurrentText)
										{
											fileChange = true;
											string currentTextHtml;
											RenderMarkupText(trackedXmlDoc, temporaryCommentDetail.CurrentText, wdoc, selection, xmlDocument, paragraphFormat.paragraphStyle.background_color, out currentTextHtml);
											output.WriteLine(HtmlUtils.RemoveBRImages(currentTextHtml));
                                        }
										else
										{
											string trackedChangesHtml;
											// The last argument is passed as true; the returned
											// flag reports a failed markup render.
											bool trackedFail = RenderMarkedUpText(trackedXmlDoc, temporaryCommentDetail, wdoc, selection, xmlDocument, paragraphFormat.paragraphStyle.background_color, out trackedChangesHtml, true);
											// A successful render with empty output for a
											// paragraph whose current text is more than empty
											// spans falls back to the stored HTML lines.
											if (!trackedFail && trackedChangesHtml == "" && !HtmlUtils.ContainsOnlyEmptySpans(temporaryCommentDetail.CurrentText))
												fileChange = false;
											else
											{
												fileChange = true;
                                                if(!paragraphFormat.hidden)
                                                    output.WriteLine(HtmlUtils.RemoveBRImages(trackedChangesHtml));
                                            }

										}
										paragraphStarted = false;
									}
								}
								else
								{
									// this is only for cases when comment is empty and just paraCount tag runs
									fileChange = false;
								}
                            }
							else
							{
								fileChange = false;
							}

							// Stored HTML is written only when no tracked-change text replaced it.
							if (!fileChange)
							{
								if (line != "")
								{
                                    // Closes self-closing tags, removes BR images and expands
                                    // "<title />", then strips tara:text markers so only the HTML
                                    // content is written.
                                    line = FixSelfClosingTags(line);
                                    line = HtmlUtils.RemoveBRImages(line);

									if (line.Trim().Contains("<title />"))
									{
										line = line.Replace("<title />", "<title></title>");
                                    }

                                    line = line.Replace("<tara:text>", string.Empty).Replace("</tara:text>", string.Empty).Replace("<tara:text />", string.Empty);
									output.Write(line);

								}
							}
						}


					}

					// The next line is pre-processed before the loop's next pass; the very first
					// line read skips these TOC fixes.
					line = reader.ReadLine();

					// Lines containing anchors are passed to RearrangeTOCHyperLink before
					// processing.
					if (line != null && ((line.Contains("></a>")) || line.Contains("> </a>") || line.Contains("<a ")))
					{
						line = HtmlUtils.RearrangeTOCHyperLink(line);
					}

					// FIXING Isolated Tags - TOC - Case T.O.C spans
					string paragraphContent = @"<span[^>]*(/>)";
					// Matches one self-closing span tag, since [^>]* stops at the first ">"; e.g.
					// <span class="x"/> becomes <span class="x"></span>.
					Regex rx = new Regex(paragraphContent);

					// NULL issue fix
					if (line != null && rx.IsMatch(line))
					{
						// isolated tags (spans) need to be closed
						foreach (Match match in Regex.Matches(line, paragraphContent))
						{
							string find = match.Value;
							string replace = match.Value.Replace("/>", "></span>");
							line = line.Replace(find, replace);
						}
					}
				}

				// Closes the root element opened before the loop and flushes the writer.
				output.WriteLine("</comments>");
				output.Flush();

				log.Debug("UpdateParagraph: Finished Reading HTML");
				// Closing the StreamWriter also closes outputStream; in XmlMode both are left
				// open.
				if (!param.XmlMode)
				{
					output.Close();
					output = null;
				}
				else
				{

					// In XmlMode the caller's bookmark paragraph ids replace the returned bookmark
					// list; with no bookmarks the list keeps the ids appended during the scan.
					if (bookmarks.Length > 0)
					{
						string[] bookmarkIds = new string[bookmarks.Length];
						int count = 0;
						foreach (BookmarkDTO objBookmark in bookmarks)
						{
							bookmarkIds[count] = objBookmark.ParagraphId;
							count = count + 1;
						}

						param.BookmarkParaIds = bookmarkIds;
						bookmarkParaIds = new ArrayList(bookmarkIds);
					}
				}

				reader.Close();
				reader = null;

				inputFileStream.Close();
				inputFileStream = null;
				if (paraIdFileStream != null)
				{
					paraIdFileStream.Close();
					paraIdFileStream = null;
				}

				log.Debug("UpdateParagraph: end");
			}
			finally
			{
				// Runs on success and on exceptions: outside XmlMode the writer is closed quietly,
				// in XmlMode the grown id lists are copied back to param.
				if (!param.XmlMode)
					Common.Utils.CloseWriterSilent(output);
				else
				{
					// Lists are copied back only when their length changed, which happens once ids
					// were appended or, for bookmarks, replaced.
					if (param.CommentParaIds.Length != commentParaIds.Count)
					{
						string[] tempStr = new string[commentParaIds.Count];
						commentParaIds.CopyTo(tempStr, 0);
						param.CommentParaIds = tempStr;
					}
					if (param.BookmarkParaIds.Length != bookmarkParaIds.Count)
					{
						string[] tempStr = new string[bookmarkParaIds.Count];
						bookmarkParaIds.CopyTo(tempStr, 0);
						param.BookmarkParaIds = tempStr;
					}
				}

                // Silent closes cover the paths where an exception left the reader or streams
                // open; the success path has already nulled them.
                Common.Utils.CloseReaderSilent(reader);
                Common.Utils.CloseStreamSilent(inputFileStream);
                Common.Utils.CloseStreamSilent(paraIdFileStream);
                Common.Utils.DeleteFileSilent(tempFilename);
            }
        }

        /// <summary>
        /// Returns false when edits are over for this caller: review status "T", or status "C" for
        /// a participant whose role lacks the "AUTHOR" permission on "Review".
        /// </summary>
        private bool ShowEditZone(int reviewID, int currentSubjectId)
        {
            Review review = _bsMgr.ReviewManager.GetReview((RdbTransaction)null, reviewID);
            //45202 Refresh editzone colour on review coordinator change
            Participant currentParticipant = _bsMgr.ParticipantManager.GetParticipant(null, reviewID, currentSubjectId);
            // With status "C" and no participant record the result is true, so edit zones are
            // still shown.
            bool userEditComplete = review.Status == "T"
                               || (review.Status == "C"
                               && currentParticipant != null
                               && !_bsMgr.AuthorizationManager.HasRequiredPermission("Review", currentParticipant.Role, "AUTHOR"));
            return !userEditComplete;
        }
	}
}
