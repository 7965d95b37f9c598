/*
 * Cuts a full list of log file items down to one page, turning a non-positive page number or page
 * size into 1 or 10, and records the totals and the 1-based range of items shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.AdminModels
{
    /// <summary>
    /// One page of the log file list, paged like ReviewMetricsListApiModel.
    /// </summary>
    public class LogFilesListApiModel
    {
        private const int DefaultPageNumber = 1;
        private const int DefaultPageSize = 10;

        public LogFilesListApiModel(IReadOnlyCollection<LogFileListItemApiModel> items, int requestedPage, int pageSize)
        {
            RequestedPage = requestedPage > 0 ? requestedPage : DefaultPageNumber;
            PageSize = pageSize > 0 ? pageSize : DefaultPageSize;
            TotalItems = items.Count;
            TotalPages = (int)Math.Ceiling((double)TotalItems / PageSize);

            // A page past the end falls back to the last one: with 23 items, size 10 and page 5
            // there are 3 pages, and page 3 shows items 21 to 23.
            CurrentPage = Math.Min(RequestedPage, TotalPages);

            // With no items, TotalPages and CurrentPage are 0 and both indexes stay 0.
            if (TotalItems > 0)
            {
                FromIndex = ((CurrentPage - 1) * PageSize) + 1;
                ToIndex = CurrentPage == TotalPages ? TotalItems : CurrentPage * PageSize;
            }

            Items = items.Skip((CurrentPage - 1) * PageSize).Take(PageSize).ToArray();
        }

        public LogFileListItemApiModel[] Items { get; }

        public int TotalItems { get; }

        public int PageSize { get; }

        public int RequestedPage { get; }

        public int CurrentPage { get; }

        public int TotalPages { get; }

        public int FromIndex { get; }

        public int ToIndex { get; }
    }
}
