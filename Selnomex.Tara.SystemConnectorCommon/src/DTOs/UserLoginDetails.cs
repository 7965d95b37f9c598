/*
 * Holds a user's email address, subject ref, two user arguments and external session data
 * together.
 */
using System;
using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.SystemConnectorCommon.DTOs
{
    public class UserLoginDetails
    {
        public String EmailAddress;
        public String SubjectRef;
        public string UserArg1;
        public string UserArg2;
        public AbstractExternalSessionData ExternalSession;
    }
}
