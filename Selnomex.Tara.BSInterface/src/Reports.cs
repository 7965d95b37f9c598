/*
 * Declares the reports contract: one method turns a string report type and its parameters into a
 * string, and another saves a generate-document audit and returns an int.
 */
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BSInterface
{
    public class Reports
    {
        public interface Methods
        {
            string GenerateReport(LoginContext loginContext, string reportType, ReportParamsDTO reportParams);
            int SaveGenerateDocumentAudit(LoginContext loginContext, GenerateDocumentAuditDTO generateDocumentAuditDTO);
        }
    }
}
