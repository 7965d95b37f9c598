using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.SystemConnectorCommon
{
    /// <summary>
    /// Concrete implementation of AbstractExternalSessionData to store a string
    /// This is used for OAuth 2.0
    /// </summary>
    public class StringExternalSession : AbstractExternalSessionData
    {
        protected string Str;


        public StringExternalSession(string extSource, string str) : base(extSource)
        {
            Str = str;
        }

        /// <summary>
        /// The cast throws InvalidCastException when the session data is not a
        /// StringExternalSession.
        /// </summary>
        public static string GetString(AbstractExternalSessionData sessionData)
        {
            return ((StringExternalSession)sessionData).Str;
        }
    }
}
