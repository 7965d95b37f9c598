using System;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BSInterface
{
    #region Bookmarks Service
    public class Bookmarks
    {
        public interface Methods
        {
            /// <summary>
            /// ListBookmarkHistory takes the same parameters as ListBookmarks but returns earlier
            /// versions.
            /// </summary>
            BookmarkDTO[] ListBookmarks(LoginContext loginContext, ListBookmarkParamsDTO listBookmarkParamsDto);
            BookmarkDTO[] ListBookmarkHistory(LoginContext loginContext, ListBookmarkParamsDTO listBookmarkParamsDto);
            /// <summary>
            /// Returns the id of the saved bookmark.
            /// </summary>
            Int32 SaveBookmark(LoginContext loginContext, BookmarkDTO bookmarkDto);
            void DeleteBookmark(LoginContext loginContext, Int32 bookmarkId);
            BookmarkDTO GetBookmark(LoginContext loginContext, Int32 bookmarkId);
        }
        /// <summary>
        /// Sentinel paragraph id for a bookmark that is not attached to any paragraph. It matches
        /// Comments.NO_PARAGRAPH, so the two should stay equal.
        /// </summary>
        public const String NO_PARAGRAPH = "-1";

        public const Int32 IS_PUBLIC_VIEW = 1;
    }
    #endregion    
}
