/*
 * Declares a license check that runs inside a caller's transaction and takes a license file id, a
 * subject id, a role and a review type; it returns nothing.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Shared;

namespace Selnomex.Tara.BusinessServices.Licensing
{
    public interface ILicenseFileManager
    {
        void CheckCanUserConsumeLicense(RdbTransaction transaction, int licenseFileId, int subjectId, string role, string reviewType);
    }
}
