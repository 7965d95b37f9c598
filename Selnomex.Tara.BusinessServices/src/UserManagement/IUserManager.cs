/*
 * Declares subject lookups. Several subjects can be fetched as DTOs from a params array of ids. A
 * single subject can be fetched by id, either as a business object inside a transaction or as a
 * DTO for a login context, optionally with its external sources populated.
 */
using System.Collections.Generic;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices.UserManagement
{
    public interface IUserManager
    {
        IEnumerable<SubjectDTO> ListSubjectsByIds(params int[] ids);
        Subject GetSubject(RdbTransaction trans, int subjectId, bool populateSubjectExtSources);
        SubjectDTO GetSubject(LoginContext loginContext, int subjectId, bool populateSubjectExtSources);
    }
}
