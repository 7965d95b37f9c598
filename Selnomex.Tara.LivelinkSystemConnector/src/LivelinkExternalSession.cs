using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.LivelinkSystemConnector
{
    /// <summary>
    /// External session of a user signed in to a Livelink server: it carries the interop session
    /// (the authentication token) that every call to the server is made with.
    /// </summary>
    public class LivelinkExternalSession : AbstractExternalSessionData
    {
        internal AbstractLivelinkInteropSession InteropSession;

        public LivelinkExternalSession(string extSource, AbstractLivelinkInteropSession interopSession) : base(extSource)
        {
            InteropSession = interopSession;
        }

        /// <summary>
        /// The cast throws InvalidCastException when the session data is not a
        /// LivelinkExternalSession.
        /// </summary>
        public static AbstractLivelinkInteropSession GetInteropSession(AbstractExternalSessionData sessionData)
        {
            return ((LivelinkExternalSession)sessionData).InteropSession;
        }
    }
}
