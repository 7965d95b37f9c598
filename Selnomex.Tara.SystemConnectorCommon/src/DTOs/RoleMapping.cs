/*
 * Pairs a workgroup ext ref with a role and gives them value equality, so equal pairs match as
 * dictionary keys or in set lookups.
 */
namespace Selnomex.Tara.SystemConnectorCommon.DTOs
{
    public class RoleMapping
    {
        public string RoleWorkgroupExtRef;
        public string Role;

        public override bool Equals(object obj)
        {
            RoleMapping o = obj as RoleMapping;

            if (o == null)
                return false;

            return o.RoleWorkgroupExtRef == this.RoleWorkgroupExtRef &&
                o.Role == this.Role;
        }

        public override int GetHashCode()
        {
            // Combines both field hashes by XOR, which keeps it consistent with Equals comparing
            // both fields.
            return RoleWorkgroupExtRef.GetHashCode()
                ^ Role.GetHashCode();
        }

        public override string ToString()
        {
            return "RoleMapping[" + RoleWorkgroupExtRef + ":" + Role + "]";
        }
    }
}
