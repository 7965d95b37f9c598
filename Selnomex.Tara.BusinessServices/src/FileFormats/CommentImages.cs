/*
 * Turns per-paragraph comment statistics into status icons, XML and bookmark listings for a
 * marked-up document view. Either constructor fills a nested table keyed by paragraph id, comment
 * type and status. The data comes from the comment manager's grouped counts or from paragraph
 * comments already in memory. BuildStatsTable then flattens that table into _allStats, holding one
 * list per comment type for each paragraph, ordered by the static priority tables so that each
 * list's first entry is its highest-priority status. RenderStatusIcon and GetAsXml read only
 * _allStats, while the bookmark and comment-listing methods query the comment manager directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.Caching;

using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Rendering;
using Selnomex.Tara.Common;

using ICSharpCode.SharpZipLib.Zip;

using System.Xml;
using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices.FileFormats
{
	public class CommentImages
	{
		/// <summary>
		/// Orders CommentStatsDTO entries by their _statusPriority value, lowest first. Every
		/// status must appear in that table, because a missing key yields null and the unboxing
		/// cast in GetPriority then throws.
		/// </summary>
		private class CompareCommentStatus : IComparer
		{
			public int Compare(Object x, Object y)
			{
				return this.GetPriority(x).CompareTo(this.GetPriority(y));
			}

			private int GetPriority(Object o)
			{
				CommentStatsDTO stat = (CommentStatsDTO) o;
				return (int) _statusPriority[stat.Status];
			}
		}

		/// <summary>
		/// Orders the per-type lists by the _commentTypePriority of their first entry's
		/// CommentType, so each list must be non-empty and its type must be in the table.
		/// </summary>
		private class CompareCommentType : IComparer
		{
			public int Compare(Object x, Object y)
			{
				return this.GetPriority(x).CompareTo(this.GetPriority(y));
			}

			private int GetPriority(Object o)
			{
				ArrayList stats = (ArrayList) o;
				CommentStatsDTO stat = (CommentStatsDTO) stats[0];
				return (int) _commentTypePriority[stat.CommentType];
			}
		}

		private static Hashtable _statusPriority;
		private static CompareCommentStatus _compareStatus;
		private static Hashtable _commentTypePriority;
		private static CompareCommentType _compareCommentType;
		private static Hashtable _commentTypeDesc;
		private static Hashtable _statusCodeDesc;

		static CommentImages()
		{
			_statusPriority = new Hashtable();
			_statusPriority["O"] = 1;
			_statusPriority["A"] = 2;
			_statusPriority["R"] = 3;
			_statusPriority["W"] = 3;
			_statusPriority["I"] = 3;
			_statusPriority["M"] = 3;
			_compareStatus = new CompareCommentStatus();
			_commentTypePriority = new Hashtable();
			_commentTypePriority["P"] = 1;
			_commentTypePriority["C"] = 2;
			_compareCommentType = new CompareCommentType();
			_commentTypeDesc = new Hashtable();
			_commentTypeDesc["C"] = "comment";
			_commentTypeDesc["P"] = "change";
			_statusCodeDesc = new Hashtable();
			_statusCodeDesc["A"] = "accepted";
			_statusCodeDesc["O"] = "unaccepted";
			_statusCodeDesc["R"] = "closed or withdrawn";
			_statusCodeDesc["W"] = _statusCodeDesc["R"];
			_statusCodeDesc["M"] = "merged";
		}



		/// <summary>
		/// Set by BuildStatsTable: maps a paragraph id to an ArrayList of per-type ArrayLists of
		/// CommentStatsDTO, each already sorted.
		/// </summary>
		private Hashtable _allStats = null;
		private BSManager _bsMgr = null;

		public CommentImages(BSManager bsMgr, DocMarkUpParamsDTO docMarkUpParamsDTO, int[] callerSubjectIds)
		{
			_bsMgr = bsMgr;
			// With ShowMarkup off, ListMarkedUpParas returns an empty table, so every later render
			// call yields no icons.
			this.BuildStatsTable(this.ListMarkedUpParas(docMarkUpParamsDTO, callerSubjectIds));
		}

		public CommentImages(BSManager bsMgr, IList paragraphs)
		{
			_bsMgr = bsMgr;
			this.BuildStatsTable(this.ExtractStats(paragraphs));
		}

		/// <summary>
		/// Emits one icon per comment type, using only the first (highest-priority) status in that
		/// type's list. For example, type "C" with status "A" and no conflict gives &lt;img
		/// border="0" src="../images/iconCAbig.gif", then the tooltip attributes, then "/&gt;" in
		/// HTML mode, and &lt;icon type="CA"/&gt; in XML mode. When highlightComment is set and the
		/// id is not "-1", nothing is written.
		/// </summary>
		public string RenderStatusIcon(int reviewId, string paragraphId, bool isConflict
			, bool highlightComment, bool xmlMode)
		{
			ArrayList db = (ArrayList) _allStats[paragraphId];
			StringBuilder html = new StringBuilder();
			int tooltipsDelay = _bsMgr.ToolTipsDelay;
			if (highlightComment)
			{
				tooltipsDelay = _bsMgr.HighlightToolTipsDelay;
			}
			// A paragraph with no stats returns an empty string.
			if (db == null)
				return "";

			foreach(ArrayList rows in db)
			{
				CommentStatsDTO stat = (CommentStatsDTO) rows[0];

				// Paragraph id "-1" produces "G"-prefixed icons and ignores isConflict and
				// highlightComment.
				if (paragraphId == "-1")
				{
					if (xmlMode)
					{
						html.Append("<icon type=\"G"+stat.Status+"\"/>");
					}
					else
					{
						html.Append("<img border=\"0\" src=\"../images/icon");
						html.Append("G");
						html.Append(stat.Status);
						html.Append("big.gif\"");
						html.Append(MakeMouseOverTooltip(reviewId, stat.DocumentId, stat.ParagraphId, stat.CommentType, tooltipsDelay));
						html.Append("/>");
					}
				}
				else
				{
					if (!highlightComment)
					{
						if (xmlMode)
							html.Append("<icon type=\"");
						else
							html.Append("<img border=\"0\" src=\"../images/icon");

						html.Append(stat.CommentType);
					
						// In a conflict, a "P" entry becomes iconPObigConflicted.gif, or type "PC"
						// in XML mode, whatever its status. Other types keep the status-based
						// name.
						if (isConflict)
						{
							if (stat.CommentType == "P")
							{
								if (xmlMode)
									html.Append("C");
								else
									html.Append("ObigConflicted.gif\"");
							}
							else
							{
								if (xmlMode)
								{
									html.Append(stat.Status);
								}
								else
								{
									html.Append(stat.Status);
									html.Append("big.gif\"");
								}
							}
						}
						else
						{
							if (xmlMode)
							{
								html.Append(stat.Status);
							}
							else
							{
								html.Append(stat.Status);
								html.Append("big.gif\"");
							}
						}
						if (xmlMode)
						{
							html.Append("\"/>");
						}
						else
						{
							html.Append(MakeMouseOverTooltip(reviewId, stat.DocumentId, stat.ParagraphId, stat.CommentType, tooltipsDelay));
							html.Append("/>");
						}
					}
				}
			}
			return html.ToString();
		}

		/// <summary>
		/// Makes the same choices as the string overload. XML text is appended to
		/// paragraphFormat.xml, and HTML icons are added to paragraphFormat.commentIcon as Icon
		/// objects. The passed object is modified and returned, and it comes back unchanged when
		/// the paragraph has no stats.
		/// </summary>
		public ParagraphFormat RenderStatusIcon(int reviewId, string paragraphId, bool isConflict
			, bool highlightComment, bool xmlMode, ParagraphFormat paragraphFormat)
		{
			ArrayList db = (ArrayList) _allStats[paragraphId];
      
			StringBuilder html = new StringBuilder();
			int tooltipsDelay = _bsMgr.ToolTipsDelay;
			if (highlightComment)
            {
                tooltipsDelay = _bsMgr.HighlightToolTipsDelay;
            }
			if (db == null)
            {
                return paragraphFormat;
            }
          
			foreach(ArrayList rows in db)
			{
              
				CommentStatsDTO stat = (CommentStatsDTO) rows[0];

				if (paragraphId == "-1")
				{
                    if (xmlMode)
					{
						paragraphFormat.xml += "<icon type=\"G"+stat.Status+"\"/>";
					}
					else
					{
						Icon icon = new Icon();
						icon.src = "../images/iconG" + stat.Status + "big.gif";
						// Receives the whole attribute string from MakeMouseOverTooltip, which
						// holds both the onmouseover and the onmouseout text.
						icon.onmouseover = MakeMouseOverTooltip(reviewId, stat.DocumentId, stat.ParagraphId, stat.CommentType, tooltipsDelay);

						paragraphFormat.commentIcon.Add(icon);
					}
				}
				else
				{
					string srcPath ="";

					if (!highlightComment)
					{
						if (xmlMode)
						{
							paragraphFormat.xml += "<icon type=\"" + stat.CommentType;
						}
						else
							srcPath ="../images/icon" + stat.CommentType;

                        if (isConflict)
						{
							if (stat.CommentType == "P")
							{
								if (xmlMode)
									paragraphFormat.xml += "C";
								else
									srcPath +="ObigConflicted.gif";
							}
							else
							{
								if (xmlMode)
								{
									paragraphFormat.xml += stat.Status;
								}
								else
								{
									srcPath = srcPath + stat.Status + "big.gif";
								}
							}
						}
						else
						{
							if (xmlMode)
							{
								paragraphFormat.xml += stat.Status;
							}
							else
							{
								srcPath = srcPath +  stat.Status + "big.gif";
							}
						}
						if (xmlMode)
						{
							paragraphFormat.xml += "\"/>";
						}
						else
						{
							Icon icon = new Icon();
							icon.src = srcPath;
							icon.onmouseover = MakeMouseOverTooltip(reviewId, stat.DocumentId, stat.ParagraphId, stat.CommentType, tooltipsDelay);

							paragraphFormat.commentIcon.Add(icon);
						}
					}
				}
			}
			return paragraphFormat;
		}

		/// <summary>
		/// Builds attribute text with a leading space, for appending inside a tag. For example,
		/// reviewId 5, documentId 7 and delay 500 give
		/// onmouseover="showCommentTooltips(5,7,&lt;id&gt;,&lt;type&gt;,500);"
		/// onmouseout="hidetips();", where the paragraph id and the type are quoted by
		/// Utils.QuoteForJavascript.
		/// </summary>
		public static string MakeMouseOverTooltip(int reviewId, int documentId, string paragraphId, string commentType, int defaultTooltipsDelay)
		{
			StringBuilder s = new StringBuilder();
			s.Append(" onmouseover=\"showCommentTooltips(")
				.Append(reviewId)
				.Append(",")
				.Append(documentId)
				.Append(",")
				.Append(Utils.QuoteForJavascript(paragraphId, Utils.EncodeContentType.PCDATA))
				.Append(",")
				.Append(Utils.QuoteForJavascript(commentType, Utils.EncodeContentType.PCDATA))
				.Append(",")
				.Append(defaultTooltipsDelay)
				.Append(");\"");
			s.Append(" onmouseout=\"hidetips();\"");
			return s.ToString();
		}

		/// <summary>
		/// Counts each inner List&lt;Comment&gt; once, and only its first comment supplies the
		/// type, status and ids. The first group seen for a type and status creates the
		/// CommentStatsDTO, and later groups only raise Count. For example, groups headed C/O, C/O
		/// and P/A give C→O with count 2 and P→A with count 1. A paragraph with no groups keeps an
		/// empty map and later renders nothing. A repeated paragraph id replaces the earlier map.
		/// </summary>
		protected Hashtable ExtractStats(IList paragraphs)
		{
			Hashtable content = new Hashtable();
			foreach(CommentManager.ParagraphCommentDetails paragraphs3 in paragraphs)
			{
				Hashtable statsByType = new Hashtable();
				content[paragraphs3.ParagraphId] = statsByType;
				foreach(System.Collections.Generic.List<Comment> comments in paragraphs3.Comments)
				{
					Comment comment = comments[0];
					Hashtable statsByStatus = (Hashtable) statsByType[comment.CommentType];
					if (statsByStatus == null)
					{
						statsByStatus = new Hashtable();
						statsByType[comment.CommentType] = statsByStatus;
					}
					CommentStatsDTO stat = (CommentStatsDTO) statsByStatus[comment.Status];
					if (stat == null)
					{
						stat = new CommentStatsDTO();
						statsByStatus[comment.Status] = stat;
						stat.CommentType = comment.CommentType;
						stat.DocumentId = comment.DocumentId;
						stat.ParagraphId = comment.ParagraphId;
						stat.Status = comment.Status;
						stat.SubjectId = comment.SubjectId;
					}
					stat.Count++;
				}
			}
			return content;
		}

		/// <summary>
		/// Builds the same nested map from GetCommentStats rows, so the counts come from the
		/// query's grouping rather than from local counting. A later row with the same paragraph,
		/// type and status overwrites an earlier one.
		/// </summary>
		protected Hashtable ListMarkedUpParas(DocMarkUpParamsDTO docMarkUpParamsDTO, int[] callerSubjectIds)
		{
			Hashtable stats = new Hashtable();
			if (docMarkUpParamsDTO.ShowMarkup)
			{
				CommentStatsParamsDTO statsParams = new CommentStatsParamsDTO();
				statsParams.ListCommentParamsDTO = (ListCommentParamsDTO) 
					Shared.SharedUtils.Clone(docMarkUpParamsDTO.ListCommentParamsDTO);
				// The query is set to head comments only, UpdateDate taken from LastUpdate, types
				// C and P when none are given, and the caller's subject ids. Grouping by type,
				// status and paragraph yields one row per combination.
				statsParams.ListCommentParamsDTO.HeadCommentsOnly = true;
				statsParams.ListCommentParamsDTO.UpdateDate = docMarkUpParamsDTO.LastUpdate;
				if (statsParams.ListCommentParamsDTO.CommentTypes == null)
					statsParams.ListCommentParamsDTO.CommentTypes = new string[]{"C", "P"};
				statsParams.ListCommentParamsDTO.SubjectIds = callerSubjectIds;
				statsParams.GroupByCommentType = true;
				statsParams.GroupByStatus = true;
				statsParams.GroupByParagraphId = true;
				CommentStatsDTO[] result = _bsMgr.CommentManager.GetCommentStats(statsParams);
				foreach(CommentStatsDTO row in result)
				{
					Hashtable paraStats = (Hashtable) stats[row.ParagraphId];
					if (paraStats == null)
					{
						paraStats = new Hashtable();
						stats[row.ParagraphId] = paraStats;
					}
					Hashtable typeStats = (Hashtable) paraStats[row.CommentType];
					if (typeStats == null)
					{
						typeStats = new Hashtable();
						paraStats[row.CommentType] = typeStats;
					}
					typeStats[row.Status] = row;
				}
			}
			return stats;
		}

		/// <summary>
		/// Replaces _allStats entirely. For example, a paragraph with C:{A, O} and P:{M} becomes
		/// [[P/M], [C/O, C/A]].
		/// </summary>
		private void BuildStatsTable(Hashtable statsByParagraph)
		{
			_allStats = new Hashtable();
			foreach (DictionaryEntry entry in statsByParagraph)
			{
				Hashtable statsByType = (Hashtable) entry.Value;
				ArrayList tmp = new ArrayList();
				foreach (Hashtable statsByStatus in statsByType.Values)
				{
					ArrayList statsSortedByStatus = new ArrayList(statsByStatus.Values);
					statsSortedByStatus.Sort(_compareStatus);
					tmp.Add(statsSortedByStatus);
				}
				tmp.Sort(_compareCommentType);
				_allStats[entry.Key] = tmp;
			}
		}

		public XmlNode GetAsXml()
		{
			return this.GetAsXml(null);
		}

		/// <summary>
		/// Returns _allStats itself, so any change made by the caller alters what later render and
		/// XML calls see.
		/// </summary>
		public Hashtable GetAsHashTable()
		{
			return _allStats;
		}

		/// <summary>
		/// Lists the review's document comments through the instance's _bsMgr with a null
		/// transaction. It returns one paragraph id per comment, keeping duplicates and
		/// ListComments' order.
		/// </summary>
		public ArrayList GetAsArrayList(BSManager bsMgr, DocMarkUpParamsDTO docMarkUpParamsDTO)
		{
			ArrayList paragraphIds = new ArrayList();

			ListCommentParamsDTO listParamDTO = new ListCommentParamsDTO();
			listParamDTO.ReviewId = docMarkUpParamsDTO.ReviewId;
			listParamDTO.DocumentId = docMarkUpParamsDTO.DocumentId;  
			System.Collections.Generic.IList<Comment> commentsList = _bsMgr.CommentManager.ListComments((RdbTransaction)null, listParamDTO);

			foreach (Comment comment in commentsList)
			{
				paragraphIds.Add(comment.ParagraphId);
			}
			return paragraphIds;
		}

		public Hashtable GetBookmarkAsHashtable(BSManager bsMgr, DocMarkUpParamsDTO docMarkUpParamsDTO)
		{
			Hashtable paragraphIds = new Hashtable();

			ListBookmarkParamsDTO listBookmarkParamDTO = new ListBookmarkParamsDTO();
			listBookmarkParamDTO.ReviewId = docMarkUpParamsDTO.ReviewId;  
			listBookmarkParamDTO.DocumentId = docMarkUpParamsDTO.DocumentId;  
			listBookmarkParamDTO.SubjectIds = new int[]{docMarkUpParamsDTO.SubjectId};
			BookmarkDTO[] bookmarkList = _bsMgr.CommentManager.ListBookmarks((LoginContext)null, listBookmarkParamDTO);

			foreach (BookmarkDTO bookmarkDTO in bookmarkList)
			{
				// Keys are paragraph ids as strings. Hashtable.Add throws ArgumentException if two
				// bookmarks of the subject share a paragraph.
				paragraphIds.Add(bookmarkDTO.ParagraphId.ToString(), bookmarkDTO);
			}

			return paragraphIds;
		}
		
		/// <summary>
		/// Writes comments/paragraph/statsByType/stats elements, with the count, type and status on
		/// each stats element. Only a document created here gets the root appended to it; with a
		/// caller's document, the root comes back detached. Paragraph order follows Hashtable
		/// enumeration.
		/// </summary>
		public XmlNode GetAsXml(XmlDocument xmlDoc)
		{
			bool firstTime = (xmlDoc == null);
			if (firstTime)
			{
				xmlDoc = new XmlDocument();
			}
			XmlElement root = xmlDoc.CreateElement("comments");
			foreach (ArrayList statsList in _allStats.Values)
			{
				XmlElement paraElt = xmlDoc.CreateElement("paragraph");
				string paragraphId = null;
				root.AppendChild(paraElt);
				foreach (ArrayList stats in statsList)
				{
					XmlElement stbyt = xmlDoc.CreateElement("statsByType");
					paraElt.AppendChild(stbyt);
					string currentCommentType = null;
					foreach (CommentStatsDTO stat in stats)
					{
						XmlElement stats2 = xmlDoc.CreateElement("stats");
						stbyt.AppendChild(stats2);
						stats2.SetAttribute("commentType", stat.CommentType);
						stats2.SetAttribute("status", stat.Status);
						stats2.SetAttribute("count", stat.Count.ToString());
						// These values are kept from the last stat, because the parent attributes
						// are set only after the children are written.
						paragraphId = stat.ParagraphId;
						currentCommentType = stat.CommentType;
					}
					stbyt.SetAttribute("commentType", currentCommentType);
				}
				paraElt.SetAttribute("paragraphId", paragraphId);
			}
			if (firstTime)
			{
				xmlDoc.AppendChild(root);
			}
			return root;
		}

		/// <summary>
		/// Requires a non-null xmlDoc and returns the bookmarks root without appending it. Each
		/// bookmark of the document for the single SubjectId becomes one element carrying its
		/// paragraph id, public flag, title, text and subject id.
		/// </summary>
		public XmlNode GetBookmarkAsXml(BSManager bsMgr, DocMarkUpParamsDTO docMarkUpParamsDTO, XmlDocument xmlDoc)
		{
			XmlElement root = xmlDoc.CreateElement("bookmarks");
			ListBookmarkParamsDTO listBookmarkParamDTO = new ListBookmarkParamsDTO();
			listBookmarkParamDTO.ReviewId = docMarkUpParamsDTO.ReviewId;  
			listBookmarkParamDTO.DocumentId = docMarkUpParamsDTO.DocumentId;  
			listBookmarkParamDTO.SubjectIds = new int[]{docMarkUpParamsDTO.SubjectId};
			BookmarkDTO[] bookmarkList = _bsMgr.CommentManager.ListBookmarks((LoginContext)null, listBookmarkParamDTO);

			foreach (BookmarkDTO bookmarkDTO in bookmarkList)
			{
				XmlElement bookmarkNode = xmlDoc.CreateElement("bookmark");
				bookmarkNode.SetAttribute("paragraphId", bookmarkDTO.ParagraphId);
				bookmarkNode.SetAttribute("PublicView", bookmarkDTO.PublicView.ToString());
				bookmarkNode.SetAttribute("Title", bookmarkDTO.Title);
				bookmarkNode.SetAttribute("Text", bookmarkDTO.BookmarkText);
				bookmarkNode.SetAttribute("SubjectId", bookmarkDTO.SubjectId.ToString());
				root.AppendChild(bookmarkNode);
			}

			return root;
		}
	}
}
