namespace Selnomex.Tara.TaraWeb.Review.BusinessObjects
{
    /// <summary>
    /// State of a business object: New until stored, Exist once stored, Dirty when changed since,
    /// Error when a business rule or a service call failed.
    /// </summary>
    public enum BusinessObjectStatus
    {
        New,
        Exist,
        Dirty,
        Error
    }

    /// <summary>
    /// The operation a business object event reports.
    /// </summary>
    public enum BusinessObjectOperation
    {
        Create,
        Save,
        Delete
    }
}
