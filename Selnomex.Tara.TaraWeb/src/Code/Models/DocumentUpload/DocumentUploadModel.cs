/*
 * Holds the result of a document upload or delete: a success flag, ids and an error message. It
 * also holds the document rows shown for a review, built from review document wrappers by a static
 * converter. Further classes describe a review in the uploader and an external document record
 * with its usage entries.
 */
using System;
using System.Collections.Generic;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;

namespace Selnomex.Tara.TaraWeb.Code.Models.DocumentUpload
{
    public class DocumentUploadModel
    {
        /// <summary>
        /// Two-letter type codes written into DocumentUploaderDocumentModel.DocumentType; the
        /// converter assigns the reference code itself, while other codes come from the document
        /// DTO.
        /// </summary>
        public const string DocumentReviewType = "RD";
        public const string DocumenReferenceType = "RF";

        public bool IsSuccess { get; set; }
        public bool IsDeleted { get; set; }
        public string Guid { get; set; }
        public int DocumentId { get; set; }
        public string ErrorMsg { get; set; }
        public List<DocumentUploaderDocumentModel> Documents { get; set; }

        /// <summary>
        /// Builds one DocumentUploaderDocumentModel per wrapper, in the data source's enumeration
        /// order, so an empty source yields an empty list rather than null.
        /// </summary>
        public static List<DocumentUploaderDocumentModel> ConvertWrapperToDocument(WrapperDataSource wrapperResult)
        {
            var documents = new List<DocumentUploaderDocumentModel>();
            // The foreach casts every element to ReviewDocumentDTOWrapper, so an element of any
            // other type throws InvalidCastException and stops the conversion.
            foreach (ReviewDocumentDTOWrapper document in wrapperResult)
            {
                var docModel = new DocumentUploaderDocumentModel();
                docModel.DocumentId = Convert.ToInt32(document.DocumentId);
                docModel.Title = document.Title;
                // A reference-only document always gets the reference code, whatever type its
                // DocumentDTO reports; only other documents take the DTO's type.
                if (document.ReferenceOnlyFlag)
                {
                    docModel.DocumentType = DocumenReferenceType;
                }
                else
                {
                    docModel.DocumentType = document.DocumentDTO.DocumentType;
                }
                // A preparation timeout overrides the wrapper's own status: a timed-out document
                // reports "FT" even when PreparationStatus says otherwise.
                docModel.Status = document.DocumentDTO.PreparationFailedDueToTimeout ?
                    "FT" : document.PreparationStatus;
                docModel.FormatName = document.DocumentDTO.FormatName;
                docModel.DocSequence = document.DocSequence;
                // Both flags come from the same clone flag in opposite senses: a cloned document
                // is marked as the master review document and its type cannot be changed, while
                // any other document allows the change and is not master.
                docModel.AllowChangeDocType = !document.IsCloneFlag;
                docModel.IsMasterReviewDocument = document.IsCloneFlag;
                docModel.ExtSource = document.ExtSource;

                documents.Add(docModel);
            }

            return documents;
        }

    }

    public class DocumentUploaderReviewModel
    {
        public int ReviewId { get; set; }
        public string Title { get; set; }
        public List<DocumentUploaderDocumentModel> Documents { get; set; }
        public string Status { get; set; }
        public bool IsSubReview { get; set; }
        public bool IsPhaseReview { get; set; }
        public bool IsSorted { get; set; }
        public string DefaultDocType { get; set; }
        public bool AllowFeedbackDocument { get; set; }
        public string ReviewFlow { get; set; }
        public int ReviewTypeId { get; set; }
        public bool IsTemplate { get; set; }
    }

    public class DocumentUploaderDocumentModel
    {
        public int DocumentId { get; set; }
        public string Title { get; set; }
        // Document or Reference Document 
        public string DocumentType { get; set; }
        public string Status { get; set; }
        public string FormatName { get; set; }
        public int DocSequence { get; set; }
        public bool AllowChangeDocType { get; set; }
        public bool IsMasterReviewDocument { get; set; }
        public string ExtSource { get; set; }
    }

    /// <summary>
    /// Flat record for a document from an external source, with string-typed id, GUID and reference
    /// fields, table-of-contents position and level, and its usages.
    /// </summary>
    public class ExternalDocument
    {
        public string Checkout { get; set; }
        public string Checkoutoriginalvalue { get; set; }
        public string DialogTitle { get; set; }
        public string DocumentId { get; set; }
        public Docusages Docusages { get; set; }
        public string ExtRef { get; set; }
        public string FileName { get; set; }
        public bool Fixedrefdoc { get; set; }
        public string Guid { get; set; }
        public string Id { get; set; }
        public string Originalextref { get; set; }
        public string Refdoc { get; set; }
        public string ReferenceDoc { get; set; }
        public string Title { get; set; }
        public int Toc { get; set; }
        public int TocLevel { get; set; }
        public string Versionlabels { get; set; }
    }

    /// <summary>
    /// Holds exactly three usage entries under the fixed names The0, The1 and The2, each a usage id
    /// and title.
    /// </summary>
    public class Docusages
    {
        public Fluffy0 The0 { get; set; }
        public Fluffy0 The1 { get; set; }
        public Fluffy0 The2 { get; set; }
    }

    public class Fluffy0
    {
        public string Usageid { get; set; }
        public string Usagetitle { get; set; }
    }
}
