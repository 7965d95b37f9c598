/*
 * Renders a stored Word document's HTML rendition to an output stream, overlaid with review
 * markup. GetWordDocAsHtml first gathers lookup tables keyed by paragraph id from the review
 * services: review zones, edit zones and their contributors, bookmarks and participants. When
 * markup is shown it also gathers comment details, conflicts and comment images. Documents stored
 * by a server older than 4.2.0 are then streamed by ProcessHTML1_prior42, and all others by
 * ProcessHTML1; both receive the same tables. ProcessHTML1_prior42 reads the stored HTML line by
 * line and turns "<tara:" marker lines into paragraph, image, section and script output. It copies
 * or replaces the other lines according to the requested section or header/footer part.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Text.RegularExpressions;
using System.Web;
using DocumentFormat.OpenXml;
using Selnomex.Tara.BusinessServices.FileStorage;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.Rendering;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.Shared.FileFormats.MSWord;
using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord
{
	/// <summary>
	/// A processor class for dealing with writing Word doc  as HTML
	/// markup. 
	/// </summary>
	public partial class ToHtml
	{
		/// <summary>
		/// Every table is keyed by paragraph id as text, so it can be queried with the id found in
		/// the stored HTML markers. The output stream is handed to the chosen renderer, which
		/// closes it when it finishes. Exceptions from the review, zone and comment managers pass
		/// through, and in that case the finally block still closes the map stream.
		/// </summary>
		public void GetWordDocAsHtml(DocMarkUpParamsDTO param, int[] callerSubjectIds, Stream outputStream)
		{
		    // Holds the paragraph ids that have comment details. It is filled only when ShowMarkup
		    // is set; otherwise it stays empty but not null.
		    var allowThruPara	= new ArrayList();
			// Collects the paragraph ids whose comment details report a conflict.
			var conflictList	= new ArrayList();
			// Maps each paragraph id to its edit zone; a paragraph covered by several zones keeps
			// the one listed last.
			var editList		= new Dictionary<string, EditDTO>();
			// Holds contributor roles keyed as edit id and subject id joined by "|"; for example,
			// edit 7 and subject 12 give the key "7|12".
			var editParticipantList		= new Dictionary<string, EditRoleDTO>();
			// Holds the review zones per paragraph id, but only zones whose subject is the
			// requesting subject. It is passed to the renderer as iListReviewZoneOfCurrentSubject.
			var participantList	= new Dictionary<string, ExtendedEditRoleDTO>();
			var reviewZoneList	= new Dictionary<string, ExtendedEditRoleDTO>();
			// Maps paragraph ids to comment details. It is a Hashtable, so an id with no details
			// reads back as null in the renderer.
			var paragraphsById	= new Hashtable();
			// Maps paragraph ids to bookmarks wrapped in ObjectArray. During rendering, the
			// document-level bookmark is looked up under the key "-1".
			var bookmarkList	= new Dictionary<string, ObjectArray>();
			// Passed empty to the renderer, which hands it on to the edit zone and paragraph start
			// helpers.
			var processParagraphIds = new ArrayList();
		
			var yellowColor			= " style='text-decoration:none;color:grey;background-color:" 
																+ _bsMgr.EditZoneColor_OtherContributor + "'";
			CommentImages commentImages = null;
			// Holds the paragraph map stream fetched most recently. It stays null when no review
			// or edit zone is listed, and the renderer then receives that null.
			Stream mapFile			= null;
			XmlDocument tmpDoc = null;
			WordDocumentMap documentMap = null;
			WordCustomSelection wcs = null;
			bool showTrackedChanges = false;
			
			try
			{
				//Get Doc
				Document doc = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, param.DocumentId);
				// The server version is copied onto param so that later code sees the version of
				// the stored document.
				param.ServerVersion = doc.ServerVersion.ToString();
				FileFormatDTO format = _bsMgr.FileFormatManager.GetFormat(doc.FormatName);
				// Rich text editing needs both format support and a document stored at server
				// version 3.5.0 or later. For "3.4.9" the comparison is negative, so the flag is
				// false.
				bool supportRichText = (format.SupportsRichTextEditing && !(Utils.CompareVersionStrings(doc.ServerVersion, "3.5.0")<0));

				//Get all Editzoon including no contributor
				ListExtendedEditRoleDTO listReviewZoneOfCurrentSubjectParam = new ListExtendedEditRoleDTO();
				
				listReviewZoneOfCurrentSubjectParam.ReviewId		= param.ReviewId;
				listReviewZoneOfCurrentSubjectParam.DocumentId		= param.DocumentId;
				// Completed edits are left out, so finished zones contribute no paragraphs.
				listReviewZoneOfCurrentSubjectParam.NotIncludeCompletedEdit	= true;
				IList<ExtendedEditRoleDTO> listReviewZoneOfCurrentSubject = _bsMgr.ZoneManager.ListExtendedEditRoles(null, listReviewZoneOfCurrentSubjectParam);
				foreach(ExtendedEditRoleDTO edit in listReviewZoneOfCurrentSubject)
				{
					// The map for the document's current modification count is fetched again for
					// each zone. It resolves the zone's start and end paragraph ids into every
					// paragraph id in between.
					mapFile = _fileStore.GetFile(param.DocumentId, "map", "1", doc.ModificationCount);
					IList paragraphs = HtmlUtils.GetParagraphInRange(mapFile, edit.StartParagraphId, edit.EndParagraphId);
					if (paragraphs != null)
					{
						foreach (string paragraphId in paragraphs)
						{
							// When zones share a paragraph, a later zone overwrites an earlier
							// one.
							reviewZoneList[paragraphId] = edit;
							//Only draw review zone around the paragraph level 
							if(edit.SubjectId == param.SubjectId)
							{
								// Only zones owned by the requesting subject reach
								// participantList, the table the renderer uses for review zone
								// permissions.
								participantList[paragraphId] = edit;
							}
						}
					}
				}
				
				//Get EditZones
				ListEditDTO listEditParam =	new ListEditDTO();
				listEditParam.ReviewId		= param.ReviewId;
				listEditParam.DocumentId	= param.DocumentId;
				listEditParam.NotIncludeCompletedEdit = true;
				// Only zones enabled for editing in Word are listed here.
				listEditParam.IsEditInWordEnabled = true;
				IList<EditDTO> listEditZone = _bsMgr.ZoneManager.ListZones(null, listEditParam);
				foreach(EditDTO edit in listEditZone)
				{
					ListEditRoleDTO editRoleParamDto = new ListEditRoleDTO();
					editRoleParamDto.EditId = edit.ObjectId;
					// Only contributor roles are requested, so non-contributors have no entry in
					// editParticipantList.
					editRoleParamDto.IsContributor = true;
					IList<EditRoleDTO> editRoleDto = _bsMgr.ZoneManager.ListEditRoles(null, editRoleParamDto);

					foreach(EditRoleDTO editRole in editRoleDto)
					{
						editParticipantList[edit.ObjectId + "|" + editRole.SubjectId.ToString()] = editRole;
					}
					mapFile = _fileStore.GetFile(param.DocumentId, "map", "1", doc.ModificationCount);
					IList paragraphs =
						HtmlUtils.GetParagraphInRange(mapFile, edit.StartParagraphId, edit.EndParagraphId);
					if (paragraphs != null)
					{
						foreach(string paragraphId in paragraphs)
						{
							editList[paragraphId] = edit;
						}
					}
				}

				//Get Bookmarks
				ListBookmarkParamsDTO listBookmarkParam = new ListBookmarkParamsDTO();
				listBookmarkParam.ReviewId = param.ReviewId;
				listBookmarkParam.DocumentId = param.DocumentId;
				// Bookmarks are listed for the requesting subject only.
				listBookmarkParam.SubjectIds = new int[] {param.SubjectId};
				ParticipantDTO[] parictipantsList = _bsMgr.ReviewManager.ListAllParticipants(param.ReviewId, true);
				// Participants are indexed by subject id as text; a duplicate subject id keeps the
				// last entry.
				Dictionary<string,ParticipantDTO> participantDic = new Dictionary<string, ParticipantDTO>();
				foreach (ParticipantDTO participant in parictipantsList)
				{
					participantDic[participant.SubjectId.ToString()] = participant;
				}
				BookmarkDTO[] bookmarkDtoReturned = _bsMgr.CommentManager.ListBookmarks((LoginContext)null,listBookmarkParam);
				ObjectArray newProp;
				foreach(BookmarkDTO bookmark in bookmarkDtoReturned)
				{
					newProp = new ObjectArray();
					newProp.KeyName = bookmark.ParagraphId;
					newProp.ObjectType = typeof(BookmarkDTO);
					newProp.KeyObjectContents = bookmark;
					// A later bookmark on the same paragraph replaces an earlier one.
					bookmarkList[bookmark.ParagraphId.ToString()] = newProp;
				}

				List<CommentManager.ParagraphCommentDetails> iListCommentsRoleDto = null;
				// Without markup, the document map, selection and comment images stay null and the
				// comment tables stay empty. The renderer then copies paragraphs without rewriting
				// tracked changes.
				if (param.ShowMarkup)
				{
					//Get list of comments for all paragraphs in the document map
					ListCommentParamsDTO listCommentParamsDto = 
						(param.ListCommentParamsDTO == null) ? new ListCommentParamsDTO() :  param.ListCommentParamsDTO;
					
					//Set other filter values
					listCommentParamsDto.DocumentId = param.DocumentId;
					listCommentParamsDto.IncludeSubjectDto = true;
					listCommentParamsDto.ModificationCount = param.ModificationCount;
					// Comment types default to "C" and "P" only when the caller gave none.
					if (listCommentParamsDto.CommentTypes == null)
						listCommentParamsDto.CommentTypes = new string[] {"C", "P"};
					// Comments are filtered by the caller's subject ids, not by param.SubjectId.
					listCommentParamsDto.SubjectIds = callerSubjectIds;
					// Mode "O" asks for open tracked changes; mode "A" sets AcceptedAsTracked on
					// the selection below.
					listCommentParamsDto.ShowOpenTrackChanges = param.TrackedChangeMode == "O";

					iListCommentsRoleDto = _bsMgr.CommentManager.GetParagraphCommentDetailsAsList(listCommentParamsDto, null, null);
					
					//process comment for paragraph
					tmpDoc = new XmlDocument();
					XmlElement tableOfContentElem = _msWordAdapter.GetTableOfContents(param.DocumentId, param.ModificationCount);
					// The table of contents for this modification count is wrapped in a document
					// map, which both the conflict check and the markup rendering use.
					documentMap = new WordDocumentMap(tableOfContentElem, true);

					wcs = new WordCustomSelection();
					wcs.AcceptedAsTracked = (param.TrackedChangeMode == "A");

					foreach (CommentManager.ParagraphCommentDetails data in iListCommentsRoleDto)
					{
						allowThruPara.Add(data.ParagraphId);
						// A fresh element per paragraph receives the conflict output, and it is
						// not kept after the call.
						XmlElement resultXml = tmpDoc.CreateElement("comments");
						//This function is the one that will be used to render the comments when markup is used.
						_msWordAdapter.ToWord.GetConflict(data, resultXml, documentMap, wcs);
						// IsConflict is read only after GetConflict has run for this paragraph.
						if (data.IsConflict)
						{
							conflictList.Add(data.ParagraphId);
						}
					}
					// A second pass builds the id lookup; a paragraph listed twice keeps its last
					// details.
					foreach(CommentManager.ParagraphCommentDetails data in iListCommentsRoleDto)
					{
						paragraphsById[data.ParagraphId] = data;
					}

					// In mode "O" or "A", comment images come from the fetched comment details,
					// and the renderer rewrites paragraphs from their tracked text. Any other mode
					// builds the images from the request and the caller's subject ids instead.
					if (param.TrackedChangeMode == "O" || param.TrackedChangeMode == "A")
					{
						showTrackedChanges = true;
						commentImages = new CommentImages(_bsMgr, iListCommentsRoleDto);
					}
					else
					{
						commentImages = new CommentImages(_bsMgr, param, callerSubjectIds);
					}							
				}

				// Documents stored by a server older than 4.2.0 use the older renderer; for
				// example, "4.1.9" compares below "4.2.0" and goes to ProcessHTML1_prior42.
				if(Utils.CompareVersionStrings(doc.ServerVersion, "4.2.0")<0) {
 				ProcessHTML1_prior42(param, tmpDoc, commentImages,
 				 documentMap, mapFile, wcs, supportRichText, showTrackedChanges, conflictList, allowThruPara,
 				 editList, editParticipantList, participantDic, participantList, bookmarkList, paragraphsById, processParagraphIds,
 				 outputStream);
 				} else ProcessHTML1(param, tmpDoc, commentImages,
 				 documentMap, mapFile, wcs, supportRichText, showTrackedChanges, conflictList, allowThruPara,
 				 editList, editParticipantList, participantDic, participantList, bookmarkList, paragraphsById, processParagraphIds,
 				 outputStream);

				if (mapFile != null)
				{
					// Closing the stream here and nulling the variable stops the finally block
					// from closing it again. The finally block matters only when something above
					// threw.
					mapFile.Close();
					mapFile = null;
				}
			}
			finally
			{
				Utils.CloseStreamSilent(mapFile);
			}
		}
		
		/// <summary>
		/// Streams the stored "html" rendition for the given modification count to outputStream,
		/// line by line. Lines starting with "&lt;tara:" are markers and are never copied; instead
		/// they emit paragraph wrappers, image wrappers, section anchors, the script header and the
		/// body footer. startAppending decides whether ordinary lines and most rendered output
		/// reach the writer. It follows the requested section, or the requested header/footer part
		/// when param.DocumentPart is set. When tracked changes are shown, the first content line
		/// of a paragraph with comment details is replaced by rendered markup, and the stored lines
		/// of that paragraph may be dropped.
		/// </summary>
		public void ProcessHTML1_prior42(DocMarkUpParamsDTO param,
		 XmlDocument tmpDoc,	CommentImages commentImages, WordDocumentMap documentMap, Stream mapFile,
		 WordCustomSelection wcs, bool supportRichText, bool showTrackedChanges, IList iListConflict, 
		 IList iListAllowThruPara, Dictionary<string, EditDTO> iListEdit, 
		 Dictionary<string, EditRoleDTO> iListEditParticipant, Dictionary<string, ParticipantDTO> iListParticipant, 
		 Dictionary<string, ExtendedEditRoleDTO> iListReviewZoneOfCurrentSubject, Dictionary<string, ObjectArray> iListBookmark, Hashtable paragraphsById, ArrayList processParagraphIds, Stream outputStream)
		{
			// Passed unchanged to every RenderParagraphStart call.
			string strDocument = "B";
			ParagraphFormat paragraphFormat = new ParagraphFormat();
			
			TextReader reader = null;
			TextWriter writer = null;
			Stream wordMarkUpDocFile = null;
			
			UserTypeRuntimePermissionDTO userTypeRuntimePermissionDto = _bsMgr.GetUserTypeRuntimePermission(param.SubjectId);
			Document document = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, param.DocumentId);

			bool showComments		= param.HighlightParagraph; 
			bool showPageBorders	= param.ShowPageBorders;
			int reviewId			= param.ReviewId;
			int documentId			= param.DocumentId;
			int subjectId			= param.SubjectId;

			// A non-empty DocumentPart selects a single header or footer instead of the body. Its
			// first character is the position code and its second the type code, so it must be at
			// least two characters long.
			bool isSubset = !string.IsNullOrEmpty(param.DocumentPart);

			// Its a bit expensive to check SectionId & HeaderFooterPart in ref to an XmlSection, so we prepare the data here as local vars first.
			string hfPosition = null;
			string hfType= null;
			if (isSubset)
			{
				hfPosition = param.DocumentPart[0].ToString();
				hfType= param.DocumentPart[1].ToString();
			}

			try
			{
				// If the reviewid is -1, it will throw an exception later. 
				// It has to do with the fillparticipantcolor in bsreviewmanager
				// having to do with VSA
				wordMarkUpDocFile	= _fileStore.GetFile(param.DocumentId, "html", "1", param.ModificationCount);
				
				reader		= new StreamReader(wordMarkUpDocFile);
				writer		= new StreamWriter(outputStream);

				bool startAppending	= true;
				string sectionId	= "1";
				bool startReplacingFootnote = false;
				bool startReplacingEndnote = false;

				// Null outside a paragraph; the tracked-change rewrite runs only while it is set.
				string paragraphId = null; // The currently rendered ParagraphId
				// Set at each paragraph start so that the paragraph's markup is rendered at most
				// once, on its first copied content line.
				bool waitForImageEnd = false;
				// Kept across the lines of one paragraph: once rendered markup has replaced the
				// paragraph, its remaining stored lines are dropped as well.
				bool bRenderedComplete = false;
				string replaceFalseStart_workaround = ""; // On some platforms, Word HTML doesn't output </p> when embedding an ActiveX element
				
				string currentImageId = null;
				int imageCount = 0;
				
				// With no review, an empty XmlDocument is passed to the markup renderers in place
				// of participant colours.
				XmlDocument viewDoc;
				if (reviewId != Reviews.NO_REVIEW)
				{
					viewDoc = _bsMgr.ReviewManager.FillParticipantColor(reviewId);
				}
				else
				{
					viewDoc = new XmlDocument();
				}
					
				// Null means the pattern has not been detected yet. False means each line goes
				// through FixCommentTooltipBug, whose out parameter then sets the state for the
				// next line.
				bool? isCommentTooltipBugFixed = null;
				int linesCheckedForTooltipBug = 0;
				string currentLine = reader.ReadLine();
				while (currentLine != null)
				{
					//workaround for the comment tooltip bug
						if (linesCheckedForTooltipBug < 500) //only detect the first 500 lines to improve the performance.
							{
							// Detection runs only until the pattern is first found. After 500
							// lines, neither detection nor fixing happens, even if the bug was
							// found.
							if(!isCommentTooltipBugFixed.HasValue && DetectCommentTooltipBug(currentLine)) isCommentTooltipBugFixed = false;
							if(isCommentTooltipBugFixed == false)
								{
									currentLine=FixCommentTooltipBug(currentLine, out isCommentTooltipBugFixed);
								}
							linesCheckedForTooltipBug++;
							}

					// Image lines get bookmark output first, even outside the appended part. The
					// line itself still falls through to the ordinary copy branch below.
					if (currentLine.StartsWith("<img" ))
					 	{
						writer.Write(RenderBookmark(currentLine));
					    }
					if (currentLine.StartsWith("<tara:"))
					{
						if(currentLine.StartsWith("<tara:paraContentStart"))
						{
							// Paragraph "-1" gets neither zone processing nor a paragraph start,
							// but its content lines are still copied.
							paragraphId = ExtractAttribute(currentLine, "paragraphId");

							// Each paragraph starts as black text on white with no decoration;
							// edit zone and review zone processing may then change this style.
							paragraphFormat = new ParagraphFormat();
							paragraphFormat.paragraphStyle.text_decoration = "none";
							paragraphFormat.paragraphStyle.color ="black";
							paragraphFormat.paragraphStyle.background_color = "white";
							paragraphFormat.inlineEditing = param.InlineEditing;

							if (paragraphId != "-1")
							{
								// Edit zones are applied only inside a real review (a positive id)
								// and only when ShowEditZone allows it for this subject. Review
								// zone permissions are checked for every real paragraph.
								if ((reviewId > 0) && (ShowEditZone(reviewId, subjectId)))
								{
									paragraphFormat = ProcessEditZone(iListEdit, iListEditParticipant, paragraphId, param, subjectId, processParagraphIds, paragraphFormat);
								}
								paragraphFormat = CheckReviewZonePermission(param, iListReviewZoneOfCurrentSubject, paragraphId, subjectId, iListParticipant, paragraphFormat);
							}

							waitForImageEnd = true;
							if(startAppending && paragraphId != "-1")
							{
								bool commentsFlag = showComments ? true : false;
								// Details come from paragraphsById and are null for paragraphs
								// without comments. Whether the document type is "FB" is passed
								// along as well.
								if (iListAllowThruPara != null)
								{
									// Past Main paragraph with comment or edit icon

									if(iListAllowThruPara.Contains(paragraphId))
										writer.Write(RenderParagraphStart((CommentManager.ParagraphCommentDetails)paragraphsById[paragraphId], reviewId, paragraphId, documentId, param, commentImages,commentsFlag, 
											param.ShowEdit, iListConflict, iListEdit, iListReviewZoneOfCurrentSubject, processParagraphIds, subjectId, 
											iListBookmark, iListParticipant, iListEditParticipant, strDocument, null, null, paragraphFormat, userTypeRuntimePermissionDto, document.DocumentType == "FB"));
									else
										writer.Write(RenderParagraphStart((CommentManager.ParagraphCommentDetails)paragraphsById[paragraphId], reviewId, paragraphId, documentId, param, commentImages, commentsFlag, 
											param.ShowEdit, iListConflict, iListEdit, iListReviewZoneOfCurrentSubject, processParagraphIds, subjectId, 
											iListBookmark, iListParticipant, iListEditParticipant, strDocument, null, null, paragraphFormat, userTypeRuntimePermissionDto, document.DocumentType == "FB"));
								}
								else
									writer.Write(RenderParagraphStart((CommentManager.ParagraphCommentDetails)paragraphsById[paragraphId], reviewId, paragraphId, documentId, param, commentImages,commentsFlag, 
										param.ShowEdit, iListConflict, iListEdit, iListReviewZoneOfCurrentSubject, processParagraphIds, subjectId, iListBookmark, 
										iListParticipant, iListEditParticipant, strDocument, null, null, paragraphFormat, userTypeRuntimePermissionDto, document.DocumentType == "FB"));
							}
						}
						else if(currentLine.StartsWith("<tara:paraContentEnd"))
						{
							if(startAppending)
							{
								// The end is written only when a start could have been written.
								// paragraphId is cleared afterwards so that following lines count
								// as outside a paragraph.
								writer.Write(RenderParagraphEnd(paragraphId));
							}

							paragraphId = null;

							if (replaceFalseStart_workaround != "")
							{
								writer.Write(replaceFalseStart_workaround);
							}

							replaceFalseStart_workaround = string.Empty;
						}

						if(currentLine.StartsWith("<tara:imageStart"))
						{
							currentImageId = ExtractAttribute(currentLine, "imageId");
							// The counter rises for every image marker, even in skipped sections,
							// so image numbers stay the same whichever section is shown.
							imageCount++;

							if(startAppending)
							{
								writer.Write(RenderImageStart(documentId, currentImageId, imageCount));
							}
						}

						if(currentLine.StartsWith("<tara:imageEnd"))
						{
							if(startAppending)
							{
								// Uses the id and count from the most recent image start marker.
								writer.Write(RenderImageEnd(documentId, currentImageId, imageCount));
							}
						}
						else if(currentLine.StartsWith("<tara:headerEnd"))
						{
							// The style block and script references are written where the header
							// end marker stands, whatever the value of startAppending.
							writer.WriteLine("<style type=\"text/css\">");
							writer.WriteLine(".hilightU {}");
							writer.WriteLine(".hilightI {text-decoration:underline; color:Red;}");
							writer.WriteLine(".hilightD {text-decoration:line-through; color:Red;}");
							writer.WriteLine(".mceToolbar {display: none;}");
							writer.WriteLine("</style>");
							// This comment is used for detecting whether jQuery/ajax-tooltips.js have already been put in the header.
							//  They appear on first html view and on subsequent (click on compare) versions, such that they would appear twice.
							writer.WriteLine("<!-- Tara.71868f15-04e5-41cb-9a16-47d099414f34 -->");
							writer.WriteLine("<link rel=\"stylesheet\" href=\"../Styles/ajax-tooltip.css\" media=\"screen\" type=\"text/css\">");
							writer.WriteLine("<link rel=\"stylesheet\" href=\"../Styles/jquery.qtip.min.css\" media=\"screen\" type=\"text/css\">");
							writer.WriteLine("<link rel=\"stylesheet\" href=\"../Styles/jquery.qtip.custom.css\" media=\"screen\" type=\"text/css\">");
							writer.WriteLine("<script src=\"../ReviewMVC/Scripts/Libraries/jquery.js\"></script>");
							writer.WriteLine("<script src=\"../ReviewMVC/Scripts/Libraries/jquery.qtip.min.js\"></script>");
							writer.WriteLine("<script src=\"../Javascript/common.js\"></script>");
							writer.WriteLine("<script src=\"../Javascript/reviewmenu.js\"></script>");
							writer.WriteLine("<script src=\"../Javascript/viewworddoc.js\"></script>");

							if (param.IsTabletModeAllowed)
							{
								writer.WriteLine("<script src=\"../Javascript/view_word_excel_doc_tablet.js\"></script>");
							}

							// "ToolbarOff" loads the dynamic-content and tooltip scripts in
							// addition to ajax.js; every other mode loads only ajax.js.
							if (param.InlineEditing == "ToolbarOff")
							{
								writer.WriteLine("<script type=\"text/javascript\" src=\"../Javascript/ajax-dynamic-content.js\"></script>");
								writer.WriteLine("<script type=\"text/javascript\" src=\"../Javascript/ajax.js\"></script>");
								writer.WriteLine("<script type=\"text/javascript\" src=\"../Javascript/ajax-tooltips.js\"></script>");
							}
							else
							{
								writer.WriteLine("<script type=\"text/javascript\" src=\"../Javascript/ajax.js\"></script>");
							}

							writer.WriteLine("<script type=\"text/javascript\" src=\"../Javascript/qtip-tooltips.js\"></script>");
							writer.WriteLine("<script type=\"text/javascript\" src=\"../Javascript/ajaxRefresh.js\"></script>");
							writer.WriteLine("<script type=\"text/javascript\" src=\"../TinyMCE2/jscripts/tiny_mce/jquery.tinymce.js\"></script>");
							writer.WriteLine("<script type=\"text/javascript\" src=\"../Javascript/inlineEdit.js\"></script>");

							writer.WriteLine("<!-- Tara.387017c1-c733-4bbc-9535-56c606d38d97 -->");
							writer.WriteLine("<script type=\"text/javascript\">");
							
							writer.WriteLine("function resetInlineEditingMode()");
							writer.WriteLine("{");
							writer.WriteLine("    getTopmostFrame('banner').document.forms['Form1'].elements['txtInlineEditingMode'].value ='False';");
							writer.WriteLine("}");

							// With markup, the script also reads the navigation tab mode from the
							// review menu frame.
							if (param.ShowMarkup == false)
							{
								writer.WriteLine("var documentId =" + param.DocumentId.ToString() + "; var reviewId=" + param.ReviewId.ToString() + ";");
							}
							else
							{
								writer.WriteLine("var documentId =" + param.DocumentId.ToString() + "; var reviewId=" + param.ReviewId.ToString() + "; var navigateMode=getTopmostFrame('menu').frames['reviewmenu'].currentTabMode; var vid; var currentTabMode = getTopmostFrame('menu').frames['reviewmenu'].currentTabMode;");
							}

							// A non-empty Vid makes loadParagraph call refreshParagraph with the
							// interval in milliseconds; for example, refreshInterval 30 gives
							// 30000. String values are JavaScript-encoded before being quoted, and
							// the navigation panel is then updated unless it shows contents.
							// Otherwise loadParagraph does nothing.
							if (param.Vid != "")
							{
								writer.WriteLine("function loadParagraph(){");
								writer.WriteLine(" refreshParagraph(" + (param.refreshInterval * 1000).ToString() + ",'" +
												 param.ReviewId + "','" + param.DocumentId + "','" +
												 HttpUtility.JavaScriptStringEncode(Convert.ToString(param.OrigFormat)) + "','" + param.ShowMarkup + "','" +
												 param.ShowEdit + "','" + HttpUtility.JavaScriptStringEncode(Convert.ToString(param.ShowBookmark)) + "','" +
												 HttpUtility.JavaScriptStringEncode(Convert.ToString(param.IncludeParagraphIds)) + "','" + param.ModificationCount.ToString()+ "','" + HttpUtility.JavaScriptStringEncode(param.Vid.ToString()) + "');");

								writer.WriteLine(" try {");
								writer.WriteLine(" if(getTopmostFrame('menu').frames['navtoolbar'].document.getElementById('sel_NavigateBy').value != 'contents'){");
								writer.WriteLine(" getTopmostFrame('menu').frames['reviewmenu'].document.getElementById('btn_UpdateNavigation').click();");
								writer.WriteLine(" }");
								writer.WriteLine("     } catch(ex){}");
								writer.WriteLine("}");
							}
							else
							{
								writer.WriteLine("function loadParagraph(){return;}");
							}

							writer.WriteLine("function reloadReviewMenu() {");
							writer.WriteLine("if(window.name =='Commentbody' || window.name =='frmcomment'){");
							writer.WriteLine("    if(getTopmostFrame('menu').frames['navtoolbar'].document.getElementById('sel_NavigateBy').value =='comments') //to refresh left hand panel, only applicable for comments type");
							writer.WriteLine("    {");
							writer.WriteLine("       getTopmostFrame('menu').frames['reviewmenu'].ChangeNavigateBy('comments');");
							writer.WriteLine("    }");
							writer.WriteLine("    if(getTopmostFrame('menu').frames['navtoolbar'].document.getElementById('sel_NavigateBy').value == 'bookmarks') //to refresh left hand panel, only applicable for comments type (that came from bookmark)");
							writer.WriteLine("    {");
							writer.WriteLine("       getTopmostFrame('menu').frames['reviewmenu'].ChangeNavigateBy('bookmarks');");
							writer.WriteLine("    }");
							writer.WriteLine("} }");
							writer.WriteLine("</script>");
						}
						else if(currentLine.StartsWith("<tara:bodyStart"))
						{
							// The form, anchor and hidden toolbar are written even when the body
							// is not being appended.
							writer.WriteLine("<form>");
							writer.WriteLine("<input type='hidden' id='LastModificationCount' value=''>");
							writer.WriteLine("<a name=\"topofdocument\"></a>");
							writer.WriteLine("<div onmouseout=\"disponseTimerOn();\" ID='toolbar' style='display:none;zIndex:1000' >..</div>");
							
							// Body content is appended only in a full-document view whose
							// requested section is none or "1"; a header/footer view suppresses
							// the whole body.
							startAppending = (!isSubset) && (param.SectionId == null || param.SectionId.Equals("1"));
						}
						else if(currentLine.StartsWith("<tara:sectionBreak"))
						{
							// sectionId is remembered so that a later header/footer end marker can
							// restore the same decision.
							sectionId	= ExtractAttribute(currentLine, "sectionId");

							startAppending = (!isSubset) && (param.SectionId == null || param.SectionId.Equals(sectionId));
							
							if(startAppending)
							{
								writer.Write("<a name=\"section");
								writer.Write(sectionId);
								writer.Write("\" />");

								// General comments appear once: in the requested section, or in
								// section 1 when no section was requested.
								if((param.SectionId == null && sectionId.Equals("1")) || (param.SectionId != null && param.SectionId.Equals(sectionId)))
								{
									BookmarkDTO bookmark;
									if (iListBookmark.ContainsKey("-1"))
									{
										bookmark = (BookmarkDTO) ((ObjectArray) iListBookmark["-1"]).KeyObjectContents;
									}                                       
									else
										bookmark = null;
									writer.Write(CheckForGeneralComments(reviewId, documentId, param, commentImages, iListConflict, bookmark, param.SubjectId, processParagraphIds, subjectId, userTypeRuntimePermissionDto,document.DocumentType == "FB"));
								}
							}
						}
						else if(currentLine.StartsWith("<tara:bodyEnd"))
						{
							writer.WriteLine("<a name=\"bottomofdocument\"></a>");
							writer.WriteLine("</form>");
							// Appending is switched back on for whatever follows the body,
							// whichever section was requested.
							startAppending = true;

							writer.WriteLine("<script type=\"text/javascript\">");
							// Remove "onclick" handler from Table Of Content because it will open with the hash "#_Toc..." a new browser
							//  window which is a duplicate of the main window (at least in Internet Explorer)
							writer.WriteLine("$('span[id^=paragraph_ALL] a[href^=\"#_Toc\"]').each(function(){");
							writer.WriteLine("      $(this).closest('span[id^=paragraph_ALL]').removeAttr('onclick');");
							writer.WriteLine("      $(this).closest('span[id^=paragraph_ALL]').removeAttr('onmouseover');");
							writer.WriteLine("});");
							// Links in paragraph text get a qtip tooltip. Absolute http links
							// without a fragment open in a new window. Links matching the
							// temporary internal URI prefix get the second resource text and an
							// empty link.
							writer.WriteLine("var regexPRTmpURI = new RegExp('^http://SelleTraTmpURI', 'i');");
							writer.WriteLine("$('span[id^=paragraph][id$=_text] a[href!=\"#\"][href!=\"\"]').each(function(){");
							writer.WriteLine("   var hrefValue = $(this).attr('href');");
							writer.WriteLine("   if (hrefValue != undefined && hrefValue != '' && hrefValue != '#' && hrefValue.indexOf('#_Toc') == -1 && hrefValue.indexOf('#TaraBullet') == -1) { ");
							writer.WriteLine("        var tooltipLink = $(this).attr('href');");
							writer.WriteLine("   var tooltipText = '" + Selnomex.Tara.BusinessServices.App_GlobalResources.BSResource.BSResource310 + "';");
							writer.WriteLine("   var target = '';");
							writer.WriteLine("   if (tooltipLink.match('^http') && !tooltipLink.match('#')) {");
							writer.WriteLine("      target = 'target=\"_blank\"';");
							writer.WriteLine("   }");
							writer.WriteLine("   if (tooltipLink.match(regexPRTmpURI)) {");  // is an internal link
							writer.WriteLine("      tooltipText = '" + Selnomex.Tara.BusinessServices.App_GlobalResources.BSResource.BSResource311 + "';");
							writer.WriteLine("      tooltipLink = '';");
							writer.WriteLine("   }");
							writer.WriteLine("   $(this).qtip({ ");
							writer.WriteLine("      content: tooltipText + '<br/><a href=\"' + tooltipLink + '\" ' + target + '>' + tooltipLink + '</a>',");
							writer.WriteLine("      position: { my: 'bottomleft' },");
							writer.WriteLine("      hide: { fixed: true, delay: 80 },");
							writer.WriteLine("      style: { classes: 'ui-tooltip-blue pr-custom-linkstyle', tip: { corner: false } }");
							writer.WriteLine("   });");
							writer.WriteLine("});");
							// The periodic reload starts only when refreshing is enabled (not -1)
							// and the review is not offline. The delay is refreshInterval seconds
							// converted to milliseconds.
							if (param.refreshInterval!=-1 && !param.IsInOfflineMode)
							{
							writer.WriteLine("timerId = setInterval('loadParagraph()'," + (param.refreshInterval * 1000).ToString() +");");
							}
							writer.WriteLine("</script>");
						}
						else if(currentLine.StartsWith("<tara:headerFooterStart"))
						{
							// Body should have been rendered already.
							if (!isSubset)
							{
								// In a full-document view, header and footer parts are skipped.
								startAppending = false;
							}
							else
							{
								string paramSectionId = ExtractAttribute(currentLine, "sectionId");

								string parsedHFPosition = WordUtils.ParseHFPosition(ExtractAttribute(currentLine, "hfPosition"));

								string parsedHFType = WordUtils.ParseHFType(ExtractAttribute(currentLine, "hfType"));

								// In a subset view, a part is appended only when its section id,
								// parsed type and parsed position all match the request. If
								// param.SectionId is null, nothing matches.
								startAppending = paramSectionId.Equals(param.SectionId) && parsedHFType.Equals(hfType) && parsedHFPosition.Equals(hfPosition);
							}

						}
						else if(currentLine.StartsWith("<tara:headerFooterEnd"))
						{
							// Restores the body rule using the last section break id, so a subset
							// view goes back to appending nothing.
							startAppending = (!isSubset) && (param.SectionId == null || param.SectionId.Equals(sectionId));
						}
						else if(currentLine.StartsWith("<tara:footnoteStart"))
						{
							string footnotesectionId = ExtractAttribute(currentLine, "sectionId");

							// Footnotes follow the same section rule as the body, using the
							// section id on their own marker.
							startAppending = (!isSubset) && (param.SectionId == null || param.SectionId.Equals(footnotesectionId));
							
							// The separator rule is written before the first appended footnote
							// only; startReplacingFootnote stops it from repeating.
							if(startAppending && !startReplacingFootnote)
							{
								writer.WriteLine("<hr align=\"left\" size=\"1\" width=\"33%\"/>");
								startReplacingFootnote = true;
							}
						}
						else if(currentLine.StartsWith("<tara:footnoteEnd"))
						{
							// After a footnote, appending is switched on whatever the view, until
							// the next marker changes it.
							startAppending = true;
						}
						else if(currentLine.StartsWith("<tara:endnoteStart"))
						{
							string endnotsectionId = ExtractAttribute(currentLine, "sectionId");

							startAppending = (!isSubset) && (param.SectionId == null || param.SectionId.Equals(endnotsectionId));
							
							// The same one-time separator is written before the first appended
							// endnote.
							if(startAppending && !startReplacingEndnote)
							{
								writer.WriteLine("<hr align=\"left\" size=\"1\" width=\"33%\"/>");
								startReplacingEndnote = true;
							}
						}
						else if(currentLine.StartsWith("<tara:endnoteEnd"))
						{
							startAppending = true;
						}
					}
					else
					{
						if (startAppending)
						{
							// Tracked-change rewriting applies only to lines inside a paragraph,
							// and only when mode "O" or "A" was requested.
							if (showTrackedChanges && paragraphId != null)
							{
								// Special HOOK to render the newer formatting of paragraphs as apropriate
								CommentManager.ParagraphCommentDetails pcd = (CommentManager.ParagraphCommentDetails)paragraphsById[paragraphId];
								if (pcd != null)
								{
									if (waitForImageEnd)
									{
										// When the details ask for the current text, it is
										// rendered with the paragraph's background colour. BR
										// images are then removed, and the result replaces the
										// stored paragraph.
										if (pcd.ShouldRenderParagraphCurrentText)
										{
											bRenderedComplete = true;
											string sRendered;
											RenderMarkupText(tmpDoc, pcd.CurrentText, documentMap, wcs, viewDoc, paragraphFormat.paragraphStyle.background_color, out sRendered);
											string sRenderBeforeStripped = HtmlUtils.RemoveBRImages(sRendered);
											writer.WriteLine(sRenderBeforeStripped);
										}
										else
										{
											string sRendered;
											// An empty result that does not hide the original
											// keeps the stored lines, as long as the current text
											// holds more than empty spans. In every other case the
											// result replaces the stored lines, and for a hidden
											// paragraph nothing is written.
											bool hideOriginal = RenderMarkedUpText(tmpDoc, pcd, documentMap, wcs, viewDoc, paragraphFormat.paragraphStyle.background_color, out sRendered, true);
											if (hideOriginal == false && sRendered == "" && !HtmlUtils.ContainsOnlyEmptySpans(pcd.CurrentText))
												bRenderedComplete = false;  // No need to render, but have to fix-up!!! on next line
											else
											{
												bRenderedComplete = true;
												if (!paragraphFormat.hidden)
													writer.WriteLine(sRendered);
											}
										}
										// Cleared after the first content line, so later lines of
										// the paragraph follow bRenderedComplete alone.
										waitForImageEnd = false;
									}
								}
								else
								{
									bRenderedComplete = false;
								}
							}
							else
							{
								bRenderedComplete = false;
							}
							if (!bRenderedComplete)
							{
								// Stored lines are copied after their self-closing tags are
								// expanded. A self-closing title is rewritten because HTML parsers
								// treat "<title />" as an unclosed start tag.
								currentLine = FixSelfClosingTags(currentLine);
								if (currentLine.Trim().Contains("<title />"))
								{
									currentLine = currentLine.Replace("<title />", "<title></title>");
								}
								writer.Write(currentLine.ToString());
							}
						}
					}

					// The next line is read and repaired here, before the loop's checks, so
					// tooltip detection, marker tests and copying all see the repaired line.
					currentLine = reader.ReadLine();
					// Workaround for a known Word bug with TOC hyperlinks to removed pictures; such a link may also be rendered as
					//   <a href="file:///tmp/00000000/000/000/#_Toc500591616"> </a>
					if (currentLine != null && (currentLine.Contains("></a>") || currentLine.Contains("> </a>") || currentLine.StartsWith("<a ") && currentLine.Contains("<a ")))
						{
						currentLine = HtmlUtils.RearrangeTOCHyperLink(currentLine);
						}

					// These string and regex literals occur twice in the following if block
					string lookForSpanPattern = "<span[^>]*(/>)";
				    Regex foundSpan = new Regex(lookForSpanPattern);
					// Self-closing spans are expanded because HTML parsers ignore the slash and
					// leave the span open. For example, "<span class=x/>" becomes "<span
					// class=x></span>".
					if (currentLine != null && foundSpan.IsMatch(currentLine))
					{
						// Step 1: Search through the entire line and see if we need to fix any <span ... /> tags.
					    foreach (Match m in Regex.Matches(currentLine, lookForSpanPattern))
						{
							string replacee = m.Value;

							// Replace changes every identical occurrence at once, so a repeated
							// tag is fixed by its first match and later matches have nothing left
							// to replace.
							string replacement = m.Value.Replace("/>", "></span>");
							
							// Fix the line...
							currentLine = currentLine.Replace(replacee, replacement);
						}
					}
				}

		        // Closing the writer flushes it and also closes outputStream. The variables are
		        // nulled so the finally block skips them after normal completion.
		        writer.Close();
				writer = null;

				reader.Close();
				reader = null;

				wordMarkUpDocFile.Close();
				wordMarkUpDocFile = null;
			}
			finally
			{
				// Holds non-null values only when an exception interrupted the loop; the silent
				// close helpers release them then.
				Utils.CloseWriterSilent(writer);
				Utils.CloseReaderSilent(reader);
				Utils.CloseStreamSilent(wordMarkUpDocFile);
			}
		}

	}
}
