using Selnomex.Tara.BSInterface.DTOs;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Selnomex.Tara.BSInterface
{
    /// <summary>
    /// Summary description for Subjects.
    /// </summary>
    public class Subjects
    {
        /// <summary>
        /// Looks up and maintains subjects and their external-source records. Each call takes the
        /// caller's LoginContext.
        /// </summary>
        public interface Methods
        {
            SubjectDTO GetSubject(LoginContext loginContext, int subjectId);

            /// <summary>
            /// With populateSubjectExtSources set, the subject comes back with its external-source
            /// records filled in.
            /// </summary>
            SubjectDTO GetSubject(LoginContext loginContext, int subjectId, bool populateSubjectExtSources);

            //get subject by email
            SubjectDTO GetSubjectByEmail(LoginContext loginContext, string emailAddress);

            //get subject by subjectRef
            SubjectDTO GetSubjectBySubjectRef(LoginContext loginContext, string subjectRef);

            //get subject by email
            SubjectDTO GetSubjectByEmail(LoginContext loginContext, string emailAddress, string extSource);

            //get subject by subjectRef
            SubjectDTO GetSubjectBySubjectRef(LoginContext loginContext, string subjectRef, string extSource);

            //get subject by subjectRef w/ subject ext source option
            SubjectDTO GetSubjectBySubjectRef(LoginContext loginContext, string subjectRef, string extSource, bool populateSubjectExtSources);

            //get subject by external userid or group id
            SubjectDTO GetSubjectExtSourceByExtRef(LoginContext loginContext, string extRef, string extSource);

            //get subjects by external userids or group ids as specified in extRef parameter
            SubjectDTO[] ListSubjectExtSourceByExtRef(LoginContext loginContext, string[] extRef, string extSource);

            //get subject by subject id for SubjectExtSource
            SubjectDTO GetSubjectBySubjectExtSourceId(LoginContext loginContext, int subjectExtSourceId);

            //save subject
            int SaveSubject(LoginContext loginContext, SubjectDTO dto);

            //delete subject
            void DeleteSubject(LoginContext loginContext, int subjectId);

            //save subject ext source
            int SaveSubjectExtSource(LoginContext loginContext, int subjectid, SubjectExtSourceDTO subjectExtSourceDTO, string password, bool neverSendEmail);

            //delete subject ext source
            void DeleteSubjectExtSource(LoginContext loginContext, int subjectExtSourceId);

            //USER NAME
            bool UserNameExists(LoginContext loginContext, string username);

            /// <summary>
            /// params lets callers pass ids one by one or as an array. An empty call is allowed by
            /// the signature.
            /// </summary>
            IEnumerable<SubjectDTO> ListSubjectsByIds(LoginContext loginContext, params int[] ids);

            /// <summary>
            /// Takes several filter fields for one external source. How null or empty filters are
            /// treated is up to the implementation.
            /// </summary>
            IEnumerable<SubjectDTO> ListSubjectsByExtSource(LoginContext loginContext, string extSource, string email, string userName, string fullName, string externalId);

            /// <summary>
            /// Wild search for subjects. Use '*' as wild card. Search on 3 fields and need to specify at least one. null entry on field meant that field is not searched.
            /// </summary>
            /// <param name="emailAddress"></param>
            /// <param name="userName"></param>
            /// <param name="fullName"></param>
            /// <returns></returns>
            SubjectDTO[] FindSubjects(LoginContext loginContext, string emailAddress, string userName, string fullName, bool showInactiveUsers);
        }
    }
}
