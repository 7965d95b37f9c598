/*
 * Lists the results a participant resync can report, from membership changes to permission and
 * lookup failures.
 */
namespace Selnomex.Tara.VeevaVaultSystemConnector.Context
{
    public enum ResyncAction
    {
        AddedParticipant,
        RemovedParticipant,
        ChangedParticipant,
        InsufficientRolePermission,
        ParticipantNotFound
    }
}
