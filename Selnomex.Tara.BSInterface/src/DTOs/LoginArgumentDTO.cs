/*
 * One login argument's name, its values and a list-rendering flag.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class LoginArgumentDTO
    {
        public string ArgumentName;
        public bool RenderAsList;
        public string[] Values;
    }
}
