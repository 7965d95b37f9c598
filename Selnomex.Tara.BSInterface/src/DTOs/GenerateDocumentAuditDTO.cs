/*
 * Serializable audit records for generating a document from a template. GenerateDocumentAuditDTO
 * holds the subject, workgroup, date, generated title and template document. Each
 * GenerateDocumentFragmentAuditDTO carries a GenDocAuditId and names one fragment document.
 * LicenseFeatureDTO is a plain pair of name and parameter text.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class GenerateDocumentFragmentAuditDTO
    {
        /// <summary>
        /// Stored property names; each name is the DTO field it fills.
        /// </summary>
        public const string GEN_DOC_AUDIT_ID        = "GenDocAuditId";
        public const string FRAGMENT_DOCUMENT_ID    = "FragmentDocumentId";
        public const string FRAGMENT_DOCUMENT_TITLE = "FragmentDocumentTitle";

        public int ObjectId;
        public int GenDocAuditId;
        public int FragmentDocumentId;
        public string FragmentDocumentTitle;
    }

    [Serializable]
    public class GenerateDocumentAuditDTO
    {
        /// <summary>
        /// Stored property names; each name is the DTO field it fills.
        /// </summary>
        public const string SUBJECT_ID              = "SubjectId";
        public const string WORKGROUP_ID            = "WorkgroupId";
        public const string GENERATE_DATE           = "GenerateDate";
        public const string GEN_DOC_TITLE           = "GenDocTitle";
        public const string TEMPLATE_DOCUMENT_ID    = "TemplateDocumentId";
        public const string TEMPLATE_DOCUMENT_TITLE = "TemplateDocumentTitle";

        public int ObjectId;
        public int SubjectId;
        public int WorkgroupId;
        public DateTime GenerateDate;
        public string GenDocTitle;
        public int TemplateDocumentId;
        public string TemplateDocumentTitle;        
    }

    /// <summary>
    /// LicenseFileDTO finds features by FeatureName ignoring case and, in IsFeatureEnabled, parses
    /// FeatureParams as a bool.
    /// </summary>
    [Serializable]
    public class LicenseFeatureDTO
    {
        public string FeatureName;
        public string FeatureParams;
    }
}
