/*
 * Carries one page of search results: the search inputs (text, view, status, document type and
 * selected filters), the paging figures and the neighbouring page URLs, all fixed at construction.
 * It also holds document and filter lists that stay mutable so they can be filled afterwards.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Selnomex.Tara.VeevaVaultSystemConnector.Context
{
    public class DocumentSet
    {
        /// <summary>
        /// Both lists start empty rather than null, so code can add to them without first creating
        /// them.
        /// </summary>
        public List<Document> DocumentList { get; set; } = new List<Document>();
        public List<SelectableFilter> SelectableFiltersList { get; set; } = new List<SelectableFilter>();

        public DocumentSet(String find,
                           int limit,
                           int rowoffsetinresult,
                           int rows,
                           int totalrows,
                           VaultContext.SearchViewFilter view,
                           VaultContext.SearchStatusFilter status,
                           String documenttype,
                           Object selectedfilterlist,
                           String nextPage,
                           String previousPage)
        {
            this.Find = find;
            this.Limit = limit;
            this.RowOffsetInResult = rowoffsetinresult;
            this.Rows = rows;
            this.TotalRows = totalrows;
            this.SearchView = view;
            this.SearchStatus = status;
            this.SearchDocumentType = documenttype;
            this.SelectedFilterList = selectedfilterlist;
            this.NextPageUrl = nextPage;
            this.PreviousPageUrl = previousPage;
        }

        public String Find { get; }
        public int Limit { get; }
        public int RowOffsetInResult { get; }
        public int Rows { get; }
        public int TotalRows { get; }
        public VaultContext.SearchViewFilter SearchView { get; }
        public VaultContext.SearchStatusFilter SearchStatus { get; }
        public String SearchDocumentType { get; }
        /// <summary>
        /// Typed as object, so its shape is whatever the caller supplied.
        /// </summary>
        public Object SelectedFilterList { get; }
        public String NextPageUrl { get; }
        public String PreviousPageUrl { get; }
    }
}
