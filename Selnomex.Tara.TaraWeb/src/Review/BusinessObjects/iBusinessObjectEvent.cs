namespace Selnomex.Tara.TaraWeb.Review.BusinessObjects
{
    /// <summary>
    /// Handler of a change to a business object; the sender is the object itself.
    /// </summary>
    public delegate void BusinessObjectEvent<T>(T sender, BusinessObjectEventArgs e);

    /// <summary>
    /// The events every business object raises when it is created, saved or deleted.
    /// </summary>
    public interface iBusinessObjectEvent<T>
    {
        event BusinessObjectEvent<T> OnDelete;
        event BusinessObjectEvent<T> OnCreate;
        event BusinessObjectEvent<T> OnSave;
    }
}
