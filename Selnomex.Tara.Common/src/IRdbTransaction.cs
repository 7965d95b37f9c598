namespace Selnomex.Tara.Common
{
    /// <summary>
    /// A database transaction as seen by parts that cannot reference the business services, such
    /// as system connectors. It has no members: such parts only pass it back to the business
    /// services, whose RdbTransaction extends it.
    /// </summary>
    public interface IRdbTransaction
    {
    }
}
