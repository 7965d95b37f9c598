/*
 * Holds one email entry: the address, its type label and whether it is the primary one.
 */
using System.Web;

namespace SCIM.DTOs
{
    public class ScimEmail
    {
        public string Value { get; set; }
        public string EmailType { get; set; }
        public bool Primary { get; set; }
    }
}
