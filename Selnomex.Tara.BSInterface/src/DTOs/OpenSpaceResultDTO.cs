/*
 * Serializable result of an open-space call: a success flag, a folder URL, and the users and
 * documents not added.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class OpenSpaceResultDTO
    {
        public bool OK;
        public string   FolderURL; 
        public string[] UsersNotAdded;
        public DocumentDTO[] DocumentsNotAdded;
    }
}
