/*
 * Pages an already loaded list of review metric items in memory. The constructor replaces a zero
 * or negative page or size with the defaults, computes the page count and 1-based display range,
 * and keeps only the slice for the chosen page.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewMetricsModels
{
    public class ReviewMetricsListApiModel
    {
        private const int DefaultPageNumber = 1;
        private const int DefaultPageSize = 10;
        public ReviewMetricsListApiModel(IReadOnlyCollection<ReviewMetricsListItemApiModel> items, int requestedPage,
                                                                                    int pageSize, int actualTotal)
        {
            RequestedPage = requestedPage > 0 ? requestedPage : DefaultPageNumber;
            PageSize = pageSize > 0 ? pageSize : DefaultPageSize;
            ActualTotalItems = actualTotal;
            TotalItems = items.Count;
            TotalPages = (int)Math.Ceiling((double)TotalItems / (double)PageSize);

            // A page past the end is pulled back to the last page. Example: 25 items, size 10,
            // page 5 requested gives TotalPages 3, CurrentPage 3, FromIndex 21, ToIndex 25 and 5
            // items.
            CurrentPage = Math.Min(RequestedPage, TotalPages);

            // With no items, TotalPages and CurrentPage are 0, FromIndex and ToIndex stay 0, and
            // Skip receives a negative count, which LINQ treats as zero, so Items is empty.
            if (TotalItems > 0)
            {
                FromIndex = ((CurrentPage - 1) * PageSize) + 1;
                ToIndex = CurrentPage == TotalPages ? TotalItems : CurrentPage * PageSize;
            }


            Items = items.Skip((CurrentPage - 1) * PageSize).Take(PageSize).ToArray();
        }

        public ReviewMetricsListItemApiModel[] Items { get; }

        public int TotalItems { get; }

        public int ActualTotalItems { get; }

        public int PageSize { get; }

        public int RequestedPage { get; }

        public int CurrentPage { get; }

        public int TotalPages { get; }

        public int FromIndex { get; }

        public int ToIndex { get; }
    }
}
