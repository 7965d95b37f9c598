namespace Selnomex.Tara.BSInterface
{
    /// <summary>
    /// Workgroup configuration entries named by enum member; the member name is the entry name.
    /// </summary>
    public enum ConfigValueTypeWorkgroup
    {
        AllowCloneReview
    }
}
