using Selnomex.Tara.Common;
using System;

namespace Selnomex.Tara.SystemConnectorCommon
{
    /// <summary>
    /// Used to represent (and Convert to/from) an ExtSource object
    /// This is a colon seperated string of the recognised system connector abbreviatiopn, and the Login Source
    /// eg, DCTM:LaO
    /// </summary>
    public class ExtSourceObj
    {
        private string _syscon;
        private string _loginSource;

        /// <summary>
        /// Create an ExtSource Object from a string extSource description
        /// </summary>
        /// <param name="extSource"></param>
        public ExtSourceObj(string extSource)
        {
            // Split keeps empty entries, so "DCTM:" gives an empty login source and "a:b:c" is
            // rejected. A null extSource throws NullReferenceException, not TaraException.
            string[] parts = extSource.Split(':');
            if (parts.Length != 2)
            {
                throw new TaraException("ExtSource " + extSource + " not in correct format");
            }

            // The first part is the syscon abbreviation and the second the login source. Neither
            // part is trimmed or checked for emptiness.
            this._syscon = parts[0];
            this._loginSource = parts[1];
        }

        /// <summary>
        /// Create an ExtSource Object from two string parameters
        /// </summary>
        /// <param name="syscon"></param>
        /// <param name="loginSource"></param>
        public ExtSourceObj(string syscon, string loginSource)
        {
            // No format check is made here, so a colon inside either value makes ToString output
            // that the string constructor then rejects.
            this._syscon = syscon;
            this._loginSource = loginSource;
        }

        public string Syscon
        {
            get { return _syscon; }
        }

        public string LoginSource
        {
            get { return _loginSource; }
        }

        public override string ToString()
        {
            // This is the inverse of the string constructor only while neither part holds a colon,
            // e.g. ("DCTM", "LaO") gives "DCTM:LaO".
            return Syscon + ":" + LoginSource;
        }

        /// <summary>
        /// Static method to quickly get the Login Source component from an ext source represnetrend as a colon seperated string
        /// eg, DCTM:LaO => LaO
        /// </summary>
        /// <param name="extSource"></param>
        /// <returns></returns>
        public static string GetLoginSource(string extSource)
        {
            // This throws TaraException for input that is not exactly two colon-separated parts.
            return new ExtSourceObj(extSource).LoginSource;
        }

        /// <summary>
        /// Static method to quickly get the syscon abbreviation from an ext source represented as a colon seperated string
        /// eg DCTM:LaO => DCTM
        /// </summary>
        /// <param name="extSource"></param>
        /// <returns></returns>
        public static string GetSyscon(string extSource)
        {
            return new ExtSourceObj(extSource).Syscon;
        }

        /// <summary>
        /// Static method to quickly make a string representation of an ExtSource colon seperated
        /// eg, (DCTM, LaO) => DCTM:LaO
        /// </summary>
        /// <param name="syscon"></param>
        /// <param name="loginSource"></param>
        /// <returns></returns>
        public static string MakeString(string syscon, string loginSource)
        {
            return new ExtSourceObj(syscon, loginSource).ToString();
        }
    }
}
