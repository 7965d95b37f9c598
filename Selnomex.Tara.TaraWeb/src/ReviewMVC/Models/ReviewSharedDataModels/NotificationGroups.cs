namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels
{
    /// <summary>
    /// Groups of notification messages; the client replaces or hides the messages of one group
    /// together.
    /// </summary>
    public enum NotificationGroups
    {
        ReadonlyMode,
        ParticipantPermissions,
        PartialLoading
    }
}
