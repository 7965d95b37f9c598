/*
 * Serializable pair of a name string and a value string.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class NameValueDTO
    {
        public string Name;
        public string Value;
    }
}
