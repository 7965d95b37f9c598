namespace Selnomex.Tara.BusinessServices
{
    /// <summary>
    /// Marks the managers BSManager creates and hands out to the business-services layer.
    /// </summary>
    public interface IBusinessManager
    {
    }
}
