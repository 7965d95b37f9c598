/*
 * Exposes the Documentum remoting client through IDocumentumClient, turning the navigation results
 * into DocumentumFileInfoDTO values; since the class is not abstract, every interface member it
 * does not declare here must come from public members it inherits.
 */
using Selnomex.Tara.DocumentumSystemConnector.DocumentumRemotingLayer;
using Selnomex.Tara.DocumentumSystemConnector.DTO;

namespace Selnomex.Tara.DocumentumSystemConnector.Api
{
    public class DocumentumClientWcf : DocumentumThunkClient, IDocumentumClient
    {
        /// <summary>
        /// These methods hide the same-named base methods, so a caller holding a
        /// DocumentumThunkClient reference gets the raw DocumentumFileInfo arrays instead.
        /// </summary>
        public DocumentumFileInfoDTO[] ListCabinets(string sessionId)
        {
            return base.ListCabinets(sessionId).ToDocumentumFileInfoDTOs();
        }

        public DocumentumFileInfoDTO[] ListChildren(string sessionId, string parentNodeValue)
        {
            return base.ListChildren(sessionId, parentNodeValue).ToDocumentumFileInfoDTOs();
        }

        public DocumentumFileInfoDTO GetFileInfo(string sessionId, string objectId, string requiredLabel)
        {
            // A single item goes through an explicit cast, not the array helper that the other
            // three methods use.
            return (DocumentumFileInfoDTO)base.GetFileInfo(sessionId, objectId, requiredLabel);
        }

        public DocumentumFileInfoDTO[] ListFolders(string sessionId, string parentNodeValue)
        {
            return base.ListFolders(sessionId, parentNodeValue).ToDocumentumFileInfoDTOs();
        }
    }
}
