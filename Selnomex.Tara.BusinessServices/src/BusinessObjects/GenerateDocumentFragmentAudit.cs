using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.FileFormats;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    /// <summary>
    /// Records one fragment document used in a generation, linked to its GenerateDocumentAudit
    /// record through GenDocAuditId, with the fragment's id and title stored under
    /// GenerateDocumentFragmentAuditDTO keys.
    /// </summary>
    public class GenerateDocumentFragmentAudit : BusinessObject
  {
      public GenerateDocumentFragmentAudit()
          : base()
      {
          

          _dtoType = typeof(GenerateDocumentFragmentAuditDTO);
          // Record type is a string literal, like the one for GenerateDocumentAudit.
          _recordType = "GenDocFragmentAudit";
      }

      public int GenDocAuditId
      {
          set { setProperty(GenerateDocumentFragmentAuditDTO.GEN_DOC_AUDIT_ID, value); }
          get { return getIntProperty(GenerateDocumentFragmentAuditDTO.GEN_DOC_AUDIT_ID); }
      }

      public int FragmentDocumentId
      {
          set { setProperty(GenerateDocumentFragmentAuditDTO.FRAGMENT_DOCUMENT_ID, value); }
          get { return getIntProperty(GenerateDocumentFragmentAuditDTO.FRAGMENT_DOCUMENT_ID); }
      }

      public string FragmentDocumentTitle
      {
          set { setProperty(GenerateDocumentFragmentAuditDTO.FRAGMENT_DOCUMENT_TITLE, value); }
          get { return getProperty(GenerateDocumentFragmentAuditDTO.FRAGMENT_DOCUMENT_TITLE); }
      }
  }
}
