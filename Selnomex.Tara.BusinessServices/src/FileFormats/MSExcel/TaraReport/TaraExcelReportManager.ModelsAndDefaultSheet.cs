/*
 * Builds one reconciliation-report worksheet per reviewed document and derives heading context and
 * tree order for comments, together with the model classes that carry settings, services, loaded
 * data and style indices between the report methods. GenerateWorksheetForDefaultDocument adds a
 * sheet named after the document title, writes a header row, then writes one row per comment in
 * the order SortComments returns. GetWordDocumentMap maps each comment's ObjectId to the Word
 * heading that covers its paragraph and that heading's level-0 and level-1 ancestors. TreeSort
 * flattens a parent/child set into depth-first order through TreeItem, ordering siblings with a
 * caller-supplied key.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Shared;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord;
using static Selnomex.Tara.BusinessServices.FileFormats.MSWord.MapGenerator;
using Selnomex.Tara.BusinessServices.Rendering;
using System.Xml;
using DocumentFormat.OpenXml.Validation;
using System.Xml.Xsl;
using OpenXmlPowerTools;
using Ionic.Zip;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSExcel.TaraReport
{
	public partial class TaraExcelReportManager
	{
		#region Models
		/// <summary>
		/// Display switches for the report; in this part only ShowAttachment is read, and it adds
		/// column 14 to both the header row and every comment row.
		/// </summary>
		public class ReconciliationReportSetting
		{
			public bool ShowReviewTime { get; set; }
			public bool ShowAttachment { get; set; }
			public bool ShowSubteamNames { get; set; }
			public bool ShowCapacity { get; set; }
			public bool ShowOpinion { get; set; }
		}

		/// <summary>
		/// Bundles the logger, managers and XSLT objects that report methods share, so they travel
		/// as one argument instead of seven.
		/// </summary>
		class ReconciliationReportExternal
		{
			public ILog Log { get; set; }
			public BSManager BsManager { get; set; }
			public RenderManager RenderManager { get; set; }
			public XslCompiledTransform HtmlToWordTransformer { get; set; }
			public XslCompiledTransform DiffXTransformer { get; set; }
			public XsltArgumentList DiffXArguments { get; set; }
			public XmlReaderSettings ReaderSettings { get; set; }
		}

		/// <summary>
		/// Data loaded once per report and shared by every worksheet. The dictionaries are lookups
		/// keyed by document or subject id. Here CommentsByDocumentID supplies the rows written to
		/// a sheet, while AllCommentsByDocumentID is used only to number them.
		/// </summary>
		class ReconciliationReportData
		{
			public StatusCodeCache StatusCodes { get; set; }
			public ReviewDTO Review { get; set; }
			public SubjectDTO Owner { get; set; }
			public SubjectDTO GeneratedFor { get; set; }
			public ParticipantDTO[] Participants { get; set; }
			public SubjectDTO[] AllSubjects { get; set; }
			public ReviewDocumentDTO[] ReviewDocuments { get; set; }
			public CommentDTO[] Comments { get; set; }
			public ExtendedEditRoleDTO[] EditRoles { get; set; }
			public ReviewMetricsValueDTO[] ReviewMetricsValues { get; set; }
			public Dictionary<int, IGrouping<int, CommentDTO>> AllCommentsByDocumentID { get; set; }
			public Dictionary<int,IGrouping<int,CommentDTO>>  CommentsBySubjectID { get; set; }
			public Dictionary<int, IGrouping<int, CommentDTO>> CommentsByDocumentID { get; set; }
			public Dictionary<int, SubjectDTO> SubjectsBySubjectID { get; set; }
		}

		/// <summary>
		/// Identifies a document, a subject and a paragraph span; the private setters make it
		/// read-only once constructed.
		/// </summary>
		class EditRoleFilter
		{
			public int DocumentId { get; private set; }
			public int SubjectId { get; private set; }
			public int StartParagraphId { get; private set; }
			public int EndParagraphId { get; private set; }

			public EditRoleFilter(int documentId, int subjectId, int startParagraphId, int endParagraphId)
			{
				DocumentId = documentId;
				SubjectId = subjectId;
				StartParagraphId = startParagraphId;
				EndParagraphId = endParagraphId;
			}
		}

		/// <summary>
		/// Indices passed as the style argument of each cell write, so a single style set is reused
		/// across all sheets.
		/// </summary>
		class ReconciliationReportStyles
		{
			public uint TitleStyleIndex { get; set; }
			public uint SummaryHeaderStyleIndex { get; set; }
			public uint SummaryContentStyleIndex { get; set; }
			public uint ColumnHeaderStyleIndex { get; set; }
			public uint ContentStyleIndex { get; set; }
			public uint WrapContentStyleIndex { get; set; }
			public uint WrapContentLeftToRightStyleIndex { get; set; }
			public uint WrapContentRightToLeftStyleIndex { get; set; }
		}

		/// <summary>
		/// Heading context for one comment, filled by GetWordDocumentMap: Header and HeaderText
		/// come from the heading that covers the paragraph, H1 from a level-0 ancestor and H2 from
		/// a level-1 ancestor.
		/// </summary>
		class ReportWordDocHeading
		{
			public string ParagraphForDisplay { get; set; }
			public string Header { get; set; }
			public string HeaderText { get; set; }
			public string H1 { get; set; }
			public string H1Text { get; set; }
			public string H2 { get; set; }
			public string H2Text { get; set; }
		}
		#endregion
		/// <summary>
		/// One log4net logger for the declaring type, shared by all instances.
		/// </summary>
		private static readonly ILog Logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		#region Default template
		/// <summary>
		/// Writes a header row in row 1 and one row per comment of the document from row 2 down.
		/// Columns 1 to 13 are always written and column 14 only when ShowAttachment is set, so the
		/// header and the rows stay aligned.
		/// </summary>
		private void GenerateWorksheetForDefaultDocument(SpreadsheetDocument spreadsheetDoc, ReviewDocumentDTO reviewDocument, ReconciliationReportSetting reportSetting, ReconciliationReportExternal external, ReconciliationReportData data, ReconciliationReportStyles styles)
		{
			// The returned name, not the title, addresses the sheet in every later call.
			string worksheetName = ExtWorksheetAccessor.Add(spreadsheetDoc, reviewDocument.DocumentDTO.Title);

			//Set column width
			ExtWorksheetAccessor.SetColumnWidth(spreadsheetDoc, worksheetName, 1, 25, 20, false);
			//reconciliation content will automatically wrap. So column width set a wider value.
			ExtWorksheetAccessor.SetColumnWidth(spreadsheetDoc, worksheetName, 2, 2, 80, false);

			//Add column header
			ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 1, Selnomex.Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Para, styles.ColumnHeaderStyleIndex);
			// Column 2 holds the proposed-change text written as an inline string in each row
			// below.
			ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 2, Selnomex.Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Text, styles.ColumnHeaderStyleIndex);
			ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 3, Selnomex.Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_CommentType, styles.ColumnHeaderStyleIndex);
			ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 4, Selnomex.Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_CommentNo, styles.ColumnHeaderStyleIndex);
			ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 5, Selnomex.Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Comment, styles.ColumnHeaderStyleIndex);
			ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 6, Selnomex.Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_User, styles.ColumnHeaderStyleIndex);
			ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 7, Selnomex.Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_CreatedDate, styles.ColumnHeaderStyleIndex);
			ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 8, Selnomex.Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_UpdatedDate, styles.ColumnHeaderStyleIndex);
			ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 9, Selnomex.Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_CommentStatus, styles.ColumnHeaderStyleIndex);
			ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 10, Selnomex.Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_ReconcileSubject, styles.ColumnHeaderStyleIndex);
			ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 11, Selnomex.Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Category, styles.ColumnHeaderStyleIndex);
			ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 12, Selnomex.Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_OriginalCategory, styles.ColumnHeaderStyleIndex);
			ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 13, Selnomex.Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_AuthorComment, styles.ColumnHeaderStyleIndex);
			// This condition must match the one in the row loop, or the attachment column gets a
			// header with no data or data with no header.
			if (reportSetting.ShowAttachment)
				ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 14, Selnomex.Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Attachment, styles.ColumnHeaderStyleIndex);

			// Starts at the header row; the loop increments before writing, so the first comment
			// lands in row 2.
			int rowIndex = 1;
			// A document without comments yields an empty array, giving a sheet with only the
			// header row.
			var normalComments = data.CommentsByDocumentID.ContainsKey(reviewDocument.DocumentId) ? data.CommentsByDocumentID[reviewDocument.DocumentId].ToArray() : new CommentDTO[0];
			var allComments = data.AllCommentsByDocumentID.ContainsKey(reviewDocument.DocumentId) ? data.AllCommentsByDocumentID[reviewDocument.DocumentId].ToArray() : new CommentDTO[0];
			//The paragraph id of reconciliation report depends on the Satzzahlung of file format settings.
			BSFileFormatAdapter fileFormatAdapter = external.BsManager.FileFormatManager.GetFileFormatAdapter(reviewDocument.DocumentDTO.FormatName);

			// ToDictionary throws if two comments share an ObjectId.
			var normalCommentsDict = normalComments.ToDictionary(c => c.ObjectId);
			// Comment numbers are looked up in the full set, so a comment keeps the number it has
			// among all comments even though only normal comments are written.
			var allCommentsDict = allComments.ToDictionary(c => c.ObjectId);
			foreach (var comment in SortComments(fileFormatAdapter, normalComments))
			{
				rowIndex++;
				// Null when the subject is not loaded, which leaves column 6 empty rather than
				// failing.
				string reconciledSubjectFullName = data.SubjectsBySubjectID.ContainsKey(comment.SubjectId) ? data.SubjectsBySubjectID[comment.SubjectId].FullName : null;

				// The adapter for the document's format decides how the stored paragraph id is
				// shown.
				string paraId = fileFormatAdapter.FormatParagraphIdForDisplay(comment.ParagraphId, false);

				// Column 2 is built from the comment type and the displayed paragraph id only.
				var proposedChangeText = GetProposedChangeText(comment.CommentType, paraId, external, null, null, null, false);
				//Set paragragh id
				ExtWorksheetAccessor.SetCellInlineString(spreadsheetDoc, worksheetName, rowIndex, 1, ExtWorksheetAccessor.CreateRun(paraId), styles.ContentStyleIndex);
				//Set author original text + Est. Alteration proposal 
				ExtWorksheetAccessor.SetCellInlineString(spreadsheetDoc, worksheetName, rowIndex, 2, proposedChangeText, styles.ContentStyleIndex);
				//Set comment type
				ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 3, GetCommentType(comment), styles.ContentStyleIndex);
				//Set comment no
				ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 4, GetCommentNumber(allCommentsDict, comment), styles.ContentStyleIndex);
				//Set comment text
				ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 5, comment.CommentText, styles.ContentStyleIndex);
				//Set user name
				ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 6, reconciledSubjectFullName, styles.ContentStyleIndex);
				//Set created date
				ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 7, external.BsManager.FormatDateForDisplay(comment.CreateDate, true), styles.ContentStyleIndex);
				//Set updated date
				ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 8, external.BsManager.FormatDateForDisplay(comment.UpdateDate, true), styles.ContentStyleIndex);
				//Set status
				ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 9, GetCommentStatus(comment), styles.ContentStyleIndex);

				//Set reconcile subject name
				ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 10, GetReconcileSubjectName(data.SubjectsBySubjectID, comment), styles.ContentStyleIndex);

				//Set reconcile category
				ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 11, GetCommentCategoryText(comment.CategoryText), styles.ContentStyleIndex);

				//Set original category
				ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 12, GetCommentCategoryText(comment.ReviewerCategoryText), styles.ContentStyleIndex);

				//Set reconcile text
				ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 13, comment.ReconcileText, styles.ContentStyleIndex);

				//Set attachment (file name)
				if (reportSetting.ShowAttachment)
					ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 14, comment.AttachFileName, styles.ContentStyleIndex);
			}
		}
		#endregion

		#region Word document
		/// <summary>
		/// Returns an entry for every comment, keyed by comment ObjectId, even when no heading can
		/// be found; in that case only ParagraphForDisplay is set. A non-numeric ParagraphId also
		/// gets only the display value.
		/// </summary>
		private Dictionary<int, ReportWordDocHeading> GetWordDocumentMap(MSWordAdapter adapter, DocumentDTO document, CommentDTO[] comments)
		{
			// Headings keyed by paragraph id.
			Dictionary<int, Map1Heading> map1Headings = adapter.GetAllMap1Headings(document.ObjectId, document.ModificationCount);
			Dictionary<int, ReportWordDocHeading> map = new Dictionary<int, ReportWordDocHeading>();

			foreach (CommentDTO comment in comments)
			{
				int paragraphId;

				ReportWordDocHeading heading = new ReportWordDocHeading();
				// The entry is added before the lookup so the later continue still leaves it in
				// the map; a duplicate ObjectId makes Add throw.
				map.Add(comment.ObjectId, heading);

				heading.ParagraphForDisplay = adapter.FormatParagraphIdForDisplay(comment.ParagraphId, false);

				if (int.TryParse(comment.ParagraphId, out paragraphId))
				{
					Map1Heading map1Heading;
					if (map1Headings.ContainsKey(paragraphId))
						map1Heading = map1Headings[paragraphId];
					else
					{
						// For a paragraph that is not itself a heading, takes the last heading in
						// the dictionary's enumeration order whose ParagraphID is not above it.
						// With headings 10 and 40 enumerated in that order, a comment on paragraph
						// 25 gets heading 10; with none at or below, the comment keeps only its
						// display id.
						var nearestMap = map1Headings.Where(h => h.Value.ParagraphID <= paragraphId).Select(h => h.Value).LastOrDefault();
						if (nearestMap != null)
							map1Heading = nearestMap;
						else
							continue;
					}

					heading.Header = map1Heading.HeadingNumber;
					heading.HeaderText = map1Heading.Text;

					if (map1Heading.ParentParagraphID.HasValue)
					{
						// Walks up the parent chain; ancestors at levels other than 0 or 1 are
						// passed over but the walk continues through them.
						int? parentParagraphId = map1Heading.ParentParagraphID;

						do
						{
							if (map1Headings.ContainsKey(parentParagraphId.Value))
							{
								Map1Heading parent = map1Headings[parentParagraphId.Value];
								// Because the walk goes upward, a higher ancestor at the same
								// level overwrites a nearer one.
								if (parent.HeadingLevel == 0)
								{
									heading.H1 = parent.HeadingNumber;
									heading.H1Text = parent.Text;
								}
								else if (parent.HeadingLevel == 1)
								{
									heading.H2 = parent.HeadingNumber;
									heading.H2Text = parent.Text;
								}

								parentParagraphId = parent.ParentParagraphID;
							}
							else
								break;
						} while (parentParagraphId.HasValue);
					}
				}
			}

			return map;
		}

		/// <summary>
		/// Arranges entities so each follows its parent, siblings ordered by funcSort, in
		/// depth-first pre-order. Entities whose parent id is null or not in the set stay at the
		/// top level. Duplicate ids make ToDictionary throw.
		/// </summary>
		private IEnumerable<TEntity> TreeSort<TEntity, TID, TSort>(IEnumerable<TEntity> entities, Func<TEntity, TID> funcID, Func<TEntity, TID> funcParentID, Func<TEntity, TSort> funcSort)
		{
			var map = entities.ToDictionary(i => funcID(i), i => new TreeItem<TEntity, TSort>(i, funcSort));
			// A root with a default entity holds every top-level item; it is removed again by
			// Skip(1).
			TreeItem<TEntity, TSort> tree = new TreeItem<TEntity, TSort>(default(TEntity), funcSort);

			foreach (var item in map)
			{
				// Every item first hangs under the root; the next loop moves those with a known
				// parent.
				tree.AddChild(item.Value);
			}

			// ToArray takes a snapshot of the values before AddChild moves items between child
			// lists.
			foreach (var item in map.Values.ToArray())
			{
				var parentId = funcParentID(item.Entity);

				// Avoids a null dictionary key; for a non-nullable value-type id this check always
				// passes and ContainsKey decides.
				if (parentId != null)
				{
					if (map.ContainsKey(parentId))
						map[parentId].AddChild(item);
				}
			}

			// Example: A(id 1, no parent, key 2), B(id 2, parent 1, key 1), C(id 3, no parent, key
			// 1) leaves root children C and A, with B under A, so the result is C, A, B.
			var tmp = tree.Skip(1);
			var sortedEntity = tmp.Select(i => i.Entity).ToArray();

			return (sortedEntity);
		}

		/// <summary>
		/// Tree node that enumerates itself and then its subtree depth-first, ordering each level
		/// by FuncSort.
		/// </summary>
		internal class TreeItem<T, TSort> : IEnumerable<TreeItem<T, TSort>>
		{
			public T Entity { get; set; }
			public Func<T, TSort> FuncSort { get; set; }
			private readonly List<TreeItem<T, TSort>> _childrens = new List<TreeItem<T, TSort>>();

			internal TreeItem(T entity, Func<T, TSort> funcSort)
			{
				this.Entity = entity;
				this.FuncSort = funcSort;
			}

			internal TreeItem<T, TSort> Parent { get; private set; }

			internal ReadOnlyCollection<TreeItem<T, TSort>> Childrens { get { return _childrens.AsReadOnly(); } }

			/// <summary>
			/// Detaches the item from its current parent first, so a node is in only one child list
			/// and is enumerated once.
			/// </summary>
			internal void AddChild(TreeItem<T, TSort> item)
			{
				if (item.Parent != null)
					item.Parent._childrens.Remove(item);
				item.Parent = this;
				_childrens.Add(item);
			}

			public IEnumerator<TreeItem<T, TSort>> GetEnumerator()
			{
				yield return this;
				// OrderBy is stable, so siblings with equal keys keep the order in which they were
				// added.
				foreach (var child in this.Childrens.OrderBy(c => this.FuncSort(c.Entity)))
				{
					var enumerator = child.GetEnumerator();
					while (enumerator.MoveNext())
					{
						yield return enumerator.Current;
					}
				}
			}

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
		}
		#endregion
	}
}
