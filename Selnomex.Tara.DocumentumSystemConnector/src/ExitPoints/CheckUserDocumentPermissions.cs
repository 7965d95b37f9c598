/*
 * Exit point for a locked workgroup and a document that has an external reference. It asks the
 * Documentum server of the login's external source whether the subject has read permission on the
 * document, and turns any refusal text into a validation exception. In every other case it only
 * writes a debug log line. CheckNewParticipantPermissions calls it once per document.
 */
using System;
using System.Text;
using Selnomex.Tara.Common;
using Selnomex.Tara.BusinessServices.ExitPoints;
using Selnomex.Tara.DocumentumSystemConnector.Api;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using log4net;
using System.Reflection;


namespace Selnomex.Tara.DocumentumSystemConnector.ExitPoints
{
    public class CheckUserDocumentPermissions : ReviewDocumentAction
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public void Action(
            LoginContext loginContext,
            bool isLockedWorkgroup,
            SubjectDTO subject,
            DocumentDTO document)
        {
            if (isLockedWorkgroup && !string.IsNullOrEmpty(document.ExtRef))
            {
                DocumentumServer dctmServer = DocumentumSystemConnector.GetServerInfo(loginContext.SubjectExtSourceDTO.ExtSource);

                // The using block disposes the client after its single call, including when the
                // exception below is thrown.
                using (IDocumentumClient documentumClient = DocumentumSystemConnector.GetDocumentumClient(dctmServer.Name))
                {
                    string externalSessionCode = StringExternalSession.GetString(loginContext.ExternalSession);
                    // The object id is the text before the first colon of ExtRef; for example,
                    // "abc:1" gives "abc". If there is no colon, the whole ExtRef is used.
                    string dctmObjectId = document.ExtRef.Split(':')[0];
                    string result = documentumClient.HasUserRequiredPermissionOnDocument(externalSessionCode, dctmObjectId, subject.FullName, (int)SysconUtils.DCTMObjectPerms.READ);

                    // A null or empty result means permission is present. Any text becomes the
                    // message shown to the user.
                    if (!string.IsNullOrEmpty(result))
                        throw new TaraUserException(TaraUserExceptionCode.ValidationFailure, result, "");

                }
            }
            else
            {
                Log.Debug("isLockedWorkgroup = " + isLockedWorkgroup.ToString() + " extref = " + document.ExtRef);
            }
        }

    }
}
