/*
 * Converts a PDF bookmark tree into contents-panel navigation models. Top-level bookmarks are
 * mapped lazily, and each one recurses depth-first through its children. A counter passed by ref
 * gives NavigateIds in pre-order across the whole tree, and each child records its parent's id. Y
 * coordinates are flipped to a top origin using page heights keyed by 1-based page number. GoTo
 * bookmarks get an encoded paragraph id.
 */
using Selnomex.Tara.Shared.FileFormats;
using Selnomex.Tara.Shared.FileFormats.Pdf;
using System.Collections.Generic;
using System.Linq;
using NavigationModel = Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels.NavigationModel;
using System;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Code.Reviews
{
	public class PdfBookmarkHelper : IPdfBookmarkHelper
	{
		public IEnumerable<NavigationModel> MapBookmarksToNavigationModel(IEnumerable<PdfBookmark> bookmarks, IEnumerable<PdfAsImageListDocumentMap.PageDTO> pages)
		{
			// PageId is parsed and shifted by one so keys are 1-based, like bookmark.PageNumber.
			// PageId "0" becomes key 1. A non-numeric PageId or a duplicate key throws.
			var pageHeights = pages.ToDictionary(x => int.Parse(x.PageId) + 1, x => x.Height);
			// The counter is pre-incremented, so the first id is 1.
			var navigationId = 0;
			foreach (var bookmark in bookmarks)
			{
				yield return MapBookmarkToNavigationModel(bookmark, null, pageHeights, ref navigationId);
			}
		}

		private static NavigationModel MapBookmarkToNavigationModel(PdfBookmark bookmark, int? parentId, IDictionary<int, double> pageHeights, ref int navigateId)
		{
			var positions = NormalizeBookmarkPositions(bookmark, pageHeights);

			// The id is taken before the children recurse. Top-level A with children B and C, then
			// top-level D, gives A=1, B=2, C=3, D=4.
			var model = new NavigationModel
			{
				NavigateId = ++navigateId,
				NavigationMode = NavigationModel.NavigationModes.Contents,
				ParentId = parentId,
				Toc = new TocEntryDTO
				{
					ParagraphId = FormatParagraphId(bookmark, positions),
					HeadingText = bookmark.Title,
					TocLevel = bookmark.Level
				}
			};

			// A null Children list marks a leaf.
			if (bookmark.Children != null)
				foreach (var child in bookmark.Children)
				{
					var childModel = MapBookmarkToNavigationModel(child, model.NavigateId, pageHeights, ref navigateId);
					model.ChildToc.Add(childModel);
				}

			return model;
		}

		private static BookmarkPositions NormalizeBookmarkPositions(PdfBookmark bookmark, IDictionary<int, double> pageHeights)
		{
			// Convert the bookmark Y position, which is counted from the bottom-left corner of the page,
			// to a Y position counted from the top-left corner of the page, because that's what C# wants.
			if (!pageHeights.ContainsKey(bookmark.PageNumber))
			{
				// When the page height is unknown, positions pass through unflipped.
				return new BookmarkPositions
				{
					Y1 = bookmark.Y,
					X1 = bookmark.X,
					Y2 = bookmark.Y2,
					X2 = bookmark.X2
				};
			}

			// With page height 792, Y 700 becomes Y1 92. X values are left unchanged.
			var pageHeight = pageHeights[bookmark.PageNumber];
			return new BookmarkPositions
			{
				Y1 = pageHeight - bookmark.Y,
				X1 = bookmark.X,
				Y2 = pageHeight - bookmark.Y2,
				X2 = bookmark.X2
			};
		}

		/// <summary>
		/// Non-GoTo bookmarks get an empty id. For GoTo, the page goes back to 0-based and W and H
		/// are fixed at zero. Page 3 with Y1 92 and X1 50 starts "P2;Y92.00;X50.00;W0.00;H0.00;".
		/// The numbers use the current culture's decimal separator.
		/// </summary>
		private static string FormatParagraphId(PdfBookmark bookmark, BookmarkPositions positions)
		{
			if (bookmark.Action != PdfBookmarkAction.GoTo)
				return "";

			return $"P{bookmark.PageNumber - 1};Y{positions.Y1:0.00};X{positions.X1:0.00};"
				+ $"W0.00;H0.00;Z{bookmark.Zoom:0.00};F{bookmark.DestinationType};"
				+ $"B{positions.Y2:0.00};R{positions.X2:0.00};";
		}

		private struct BookmarkPositions
		{
			public double Y1 { get; set; }
			public double X1 { get; set; }
			public double Y2 { get; set; }
			public double X2 { get; set; }
		}
	}
}
