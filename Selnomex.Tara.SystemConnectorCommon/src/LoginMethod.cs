using System;
using System.Web;

namespace Selnomex.Tara.SystemConnectorCommon
{
    /// <summary>
    /// An immutable class to store static loginmethod infromation
    /// on how Login against a particular Loginmethod can become use a particualar Authenticator.
    /// </summary>
    [Serializable()]
    public class LoginMethod
    {
        public readonly string ExtSource;
        public readonly string Authenticator;
        public readonly string FriendlyName;

        /// <summary>
        /// This copies only ExtSource, Authenticator and FriendlyName, so CustomData from the
        /// config entry is not kept here.
        /// </summary>
        public LoginMethod(Config.LoginMethod lm)
        {
            ExtSource = lm.ExtSource;
            Authenticator = lm.Authenticator;
            FriendlyName = lm.FriendlyName;
        }

        /// <summary>
        /// Bypass config categories. This is generally for testing purposes only
        /// </summary>
        /// <param name="extSource"></param>
        /// <param name="authenticator"></param>
        public LoginMethod(string extSource, string authenticator)
        {
            // FriendlyName stays null on this path.
            ExtSource = extSource;
            Authenticator = authenticator;
        }

        public override string ToString()
        {
            return ExtSource + ":" + Authenticator;
        }

        public override bool Equals(object obj)
        {
            LoginMethod o = obj as LoginMethod;

            if (o == null)
                return false;

            // Equality ignores FriendlyName, so two methods that differ only in display name count
            // as equal.
            return o.ExtSource == this.ExtSource &&
                o.Authenticator == this.Authenticator;
        }

        public override int GetHashCode()
        {
            // This throws if ExtSource or Authenticator is null, so such instances cannot be used
            // as dictionary keys.
            return ExtSource.GetHashCode()
                ^ Authenticator.GetHashCode();
        }
    }
}
