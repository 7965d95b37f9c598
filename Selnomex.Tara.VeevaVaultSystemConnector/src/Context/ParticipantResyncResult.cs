/*
 * Records the outcome of resyncing one participant (the affected subject, the action taken, and
 * the new and previous roles) and turns it into a readable message.
 */
namespace Selnomex.Tara.VeevaVaultSystemConnector.Context
{
    public class ParticipantResyncResult
    {
        public ParticipantResyncResult(string subjectName,ResyncAction resyncAction, string role)
        {
            SubjectName = subjectName;
            Action = resyncAction;
            Role = role;
        }

        /// <summary>
        /// Needed for changed and removed results, whose messages use OldRole; the three-argument
        /// constructor leaves it null.
        /// </summary>
        public ParticipantResyncResult(string subjectName, ResyncAction resyncAction, string role, string oldRole)
            : this(subjectName, resyncAction, role)
        {            
            OldRole = oldRole;
        }

        public string SubjectName { get; }
       
        public ResyncAction Action { get; }
        
        public string Role { get; }

        public string OldRole { get; }

        /// <summary>
        /// Each known action has its own sentence, and null roles format as empty text.
        /// </summary>
        public override string ToString()
        {
            switch (Action)
            {
                case ResyncAction.AddedParticipant:
                    return string.Format("{0} added as {1}", SubjectName , Role);
                                      
                case ResyncAction.ChangedParticipant:
                    return string.Format("{0} changed to {1} from {2}",SubjectName, Role,OldRole);

                case ResyncAction.RemovedParticipant:
                    // Reports OldRole rather than Role.
                    return string.Format("{0} removed from {1}",SubjectName,OldRole);

                case ResyncAction.InsufficientRolePermission:
                    return string.Format("{0} does not have {1} role permissions in SelleTra Vault UI workgroup.",SubjectName , Role);

                case ResyncAction.ParticipantNotFound:
                    return string.Format("{0} does not exist in SelleTra.",SubjectName);

                default:
                    // Any other action value falls back to listing all four fields separated by
                    // spaces.
                    return string.Format("{0} {1} {2} {3}", SubjectName, Action, Role, OldRole);

            }

        }
    }
}
