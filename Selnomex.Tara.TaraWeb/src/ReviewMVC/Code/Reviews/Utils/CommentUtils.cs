/*
 * Classifies a posted comment as a proposed change or a general comment, using the stored comment,
 * the posted type, or a comparison of its original and edited texts.
 */
using System.Linq;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Shared;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Code.Reviews.Utils
{
	public class CommentUtils
	{

		/// <summary>
		/// Checks run in priority order: a saved comment (id &gt; 0) uses its stored type "P";
		/// otherwise a posted type decides. Failing both, an original text with no paragraph text,
		/// or an added paragraph, counts as a change. Otherwise the texts are compared, raw first
		/// and then after normalizing the original.
		/// </summary>
		public static bool IsProposedChange(ActiveCommentModel commentModel, CommentDTO commentDto)
		{
			if (commentModel.CommentId > 0) return commentDto.CommentType == "P";
			if (!string.IsNullOrWhiteSpace(commentModel.CommentType))
				return commentModel.CommentType == "P";
			if (commentModel.OriginalText != null)
			{
				if (commentModel.ParagraphText == null)
					return true;
				if (commentModel.IsAddParagraph)
					return true;
				if (WebUtils.PostedStringsEqual(commentModel.OriginalText, commentModel.ParagraphText))
					return false;

				// The dummy root lets a fragment with several top-level nodes parse as one
				// element; its child nodes are then re-serialized unformatted so the comparison
				// uses the normalized markup.
				var doc = HtmlUtils.ParseHtml("<dummy>" + commentModel.OriginalText + "</dummy>");
				var docOriginalTextString = string.Concat(doc.Nodes().Select(n => n.ToString(System.Xml.Linq.SaveOptions.DisableFormatting)));
				return !WebUtils.PostedStringsEqual(docOriginalTextString, commentModel.ParagraphText);
			}
			return false;
		}

		public static bool IsGeneralComment(ActiveCommentModel commentModel)
		{
			// A paragraph id of "-1" marks a comment attached to the whole document rather than a
			// paragraph.
			return commentModel.ParagraphId == "-1";
		}
	}
}
