/*
 * Loads participants for the manager layer, either by primary key through BusinessObjectManager or
 * by a ReviewId/SubjectId filter read from DataStore's "Participant" records and wrapped in a new
 * Participant.
 */
using System.Text;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.Managers.Participants
{
    public class ParticipantDataAccess : IParticipantDataAccess
    {
        public BusinessObjectManager BusinessObjectManager { get; set; }
        public DataStore DataStore { get; set; }
        public RdbManager RdbManager { get; set; }
        public ParticipantDataAccess(BusinessObjectManager businessObjectManager, DataStore dataStore, RdbManager rdbManager)
        {
            this.BusinessObjectManager = businessObjectManager;
            this.DataStore = dataStore;
            this.RdbManager = rdbManager;
        }
        public ParticipantDTO GetParticipant(RdbTransaction trans, int participantId)
        {
            // Returns null when no participant exists for the id. It also returns null when GetDto
            // yields something other than a ParticipantDTO, because of the "as" cast.
            return GetParticipantObject(trans, participantId)?.GetDto() as ParticipantDTO;
        }
        private Participant GetParticipantObject(RdbTransaction trans, int participantId)
        {
            return BusinessObjectManager.GetBusinessObject<Participant>(trans, participantId);
        }
        public virtual Participant GetParticipant(RdbTransaction trans, int reviewId, int subjectId)
        {
            StringBuilder sb = new StringBuilder();
            // Builds a filter such as "ReviewId=5 AND SubjectId=9"; both values are ints, so no
            // quoting is involved.
            sb.Append("ReviewId").Append("=").Append(reviewId).Append(" AND ").Append("SubjectId").Append("=").Append(subjectId);
            DataRecord record = DataStore.GetRecord(trans, "Participant", sb.ToString());
            if (record == null)
            {
                return null;
            }
            Participant participant = new Participant();
            // The object is filled from the fetched record by init rather than loaded through
            // BusinessObjectManager.
            participant.init(BusinessObjectManager, record);
            return participant;
        }
    }
}
