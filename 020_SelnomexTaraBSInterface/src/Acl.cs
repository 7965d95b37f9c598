namespace Selnomex.Tara.BSInterface
{
    /// <summary>
    /// Permission type and required right names passed to HasRequiredPermission.
    /// </summary>
    public static class Acl
    {
        public static class ScopeType
        {
            public const string WORKGROUP = "Workgroup";
        }

        public static class PermissionType
        {
            public const string CREATEREVIEW = "CREATEREVIEW";
            public const string WORKGROUPADMIN = "WORKGROUPADMIN";
        }
    }
}
