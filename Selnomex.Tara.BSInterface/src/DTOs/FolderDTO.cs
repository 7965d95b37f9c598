/*
 * Serializable folder record: its own id, a workgroup id, a folder id and a title.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class FolderDTO
    {
        public int ObjectId;
        public int WorkgroupId;
        public int FolderId;
        public string Title;
    }
}
