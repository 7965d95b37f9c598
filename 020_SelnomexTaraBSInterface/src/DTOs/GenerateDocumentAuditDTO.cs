using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    /// <summary>
    /// GenDocAuditId links each fragment to its parent GenerateDocumentAuditDTO.
    /// </summary>
    [Serializable]
    public class GenerateDocumentFragmentAuditDTO
    {
        public int ObjectId;
        public int GenDocAuditId;
        public int FragmentDocumentId;
        public string FragmentDocumentTitle;
    }

    [Serializable]
    public class GenerateDocumentAuditDTO
    {
        public int ObjectId;
        public int SubjectId;
        public int WorkgroupId;
        public DateTime GenerateDate;
        public string GenDocTitle;
        public int TemplateDocumentId;
        public string TemplateDocumentTitle;        
    }

    /// <summary>
    /// FeatureParams carries the value that IsFeatureEnabled parses as a boolean.
    /// </summary>
    [Serializable]
    public class LicenseFeatureDTO
    {
        public string FeatureName;
        public string FeatureParams;
    }
}
