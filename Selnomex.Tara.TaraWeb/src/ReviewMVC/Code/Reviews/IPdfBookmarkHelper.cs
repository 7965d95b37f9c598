using System.Collections.Generic;
using Selnomex.Tara.Shared.FileFormats;
using Selnomex.Tara.Shared.FileFormats.Pdf;
using NavigationModel = Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels.NavigationModel;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Code.Reviews
{
    /// <summary>
    /// Turns the bookmarks of a PDF into the navigation tree of the modern PDF viewer.
    /// </summary>
    public interface IPdfBookmarkHelper
    {
        IEnumerable<NavigationModel> MapBookmarksToNavigationModel(IEnumerable<PdfBookmark> bookmarks, IEnumerable<PdfAsImageListDocumentMap.PageDTO> pages);
    }
}
