/*
 * Serializable permission set: id, type, title, flag string, product and an internal flag.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class PermissionSetDTO
    {
        public int ObjectId;
        public string PermissionType;
        public string Title;
        public string PermissionFlags;
        public string Product;
        public bool Internal;
    }
}
