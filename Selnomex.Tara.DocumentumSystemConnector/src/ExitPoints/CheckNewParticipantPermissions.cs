/*
 * Exit point that checks one subject against every document of a review. It collects each
 * validation failure instead of stopping at the first one. At the end it throws one combined
 * validation exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnomex.Tara.Common;
using Selnomex.Tara.BusinessServices.ExitPoints;
using Selnomex.Tara.DocumentumSystemConnector.Api;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;


namespace Selnomex.Tara.DocumentumSystemConnector.ExitPoints
{
    public class CheckNewParticipantPermissions : ReviewUserAction
    {
        public void Action(
            LoginContext loginContext,
            bool isLockedWorkgrop,
            SubjectDTO subject,
            DocumentDTO[] documents)
        {
            List<string> Messages = new List<string>();

            CheckUserDocumentPermissions cudp = new CheckUserDocumentPermissions();

            foreach (DocumentDTO document in documents)
            {
                try
                {
                    cudp.Action(loginContext, isLockedWorkgrop, subject, document);
                }
                catch (TaraUserException ex)
                {
                    // Only ValidationFailure messages are collected. Any other TaraUserException
                    // code is rethrown at once, so the remaining documents are not checked.
                    if (ex.ExceptionCode == TaraUserExceptionCode.ValidationFailure)

                        Messages.Add(ex.UserMessage);
                    else
                        throw;

                }
            }

            if (Messages.Count > 0)
            {
                // Messages are joined with HTML line breaks; for example, failures "A" and "B"
                // give "A<br>B". With no documents or no failures, nothing is thrown.
                string message = string.Join("<br>", Messages.ToArray());
                throw new TaraUserException(TaraUserExceptionCode.ValidationFailure, message, "Checking for one or more docs fail");
            }
        }

    }

}
