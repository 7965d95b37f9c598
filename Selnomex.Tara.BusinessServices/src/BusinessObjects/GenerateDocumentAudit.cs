/*
 * Audits one document generation: who generated it, in which workgroup, when, the generated title
 * and the template document's id and title, all stored in the base property store under
 * GenerateDocumentAuditDTO keys. Fragment audit rows refer back to one of these records by id.
 */
using System;

using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.FileFormats;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
  public class GenerateDocumentAudit : BusinessObject
  {
      public GenerateDocumentAudit()
          : base()
      {
          

          _dtoType = typeof(GenerateDocumentAuditDTO);
          // The record type is given as a string literal here rather than a DTO constant as the
          // other business objects use; it must match what the base class expects for this record.
          _recordType = "GenDocAudit";
      }

      public int SubjectId
      {
          set { setProperty(GenerateDocumentAuditDTO.SUBJECT_ID, value); }
          get { return getIntProperty(GenerateDocumentAuditDTO.SUBJECT_ID); }
      }

      public int WorkgroupId
      {
          set { setProperty(GenerateDocumentAuditDTO.WORKGROUP_ID, value); }
          get { return getIntProperty(GenerateDocumentAuditDTO.WORKGROUP_ID); }
      }

      public DateTime GenerateDate
      {
          set { setProperty(GenerateDocumentAuditDTO.GENERATE_DATE, value); }
          get { return getDateTimeProperty(GenerateDocumentAuditDTO.GENERATE_DATE); }
      }

      public string GenDocTitle
      {
          set { setProperty(GenerateDocumentAuditDTO.GEN_DOC_TITLE, value); }
          get { return getProperty(GenerateDocumentAuditDTO.GEN_DOC_TITLE); }
      }

      public int TemplateDocumentId
      {
          set { setProperty(GenerateDocumentAuditDTO.TEMPLATE_DOCUMENT_ID, value); }
          get { return getIntProperty(GenerateDocumentAuditDTO.TEMPLATE_DOCUMENT_ID); }
      }

      public string TemplateDocumentTitle
      {
          set { setProperty(GenerateDocumentAuditDTO.TEMPLATE_DOCUMENT_TITLE, value); }
          get { return getProperty(GenerateDocumentAuditDTO.TEMPLATE_DOCUMENT_TITLE); }
      }
  }
}
