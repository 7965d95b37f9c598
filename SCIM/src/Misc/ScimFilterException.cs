/*
 * Signals filter text that cannot be split into a field, an operator and a value.
 */
using System;

namespace SCIM.Misc
{
    [Serializable]
    public class ScimFilterException : Exception
    {
        public ScimFilterException(string message) : base(message)
        {
        }
    }
}
