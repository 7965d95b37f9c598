using System.Collections;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Web;
using System.Reflection;

namespace Selnomex.Tara.SystemConnectorCommon
{
    /// <summary>
    /// This class provides a series of static utility methods to simplify development of 
    /// system connectors.
    /// </summary>
    public class SysconUtils
    {
        /// <summary>
        /// These are the Documentum object permissions
        /// </summary>
        public enum DCTMObjectPerms
        {
            /// <summary>
            /// The values rise with the level of access, so callers can compare them as an ordered
            /// scale.
            /// </summary>
            NONE = 1,
            BROWSE = 2,
            READ = 3,
            RELATE = 4,
            VERSION = 5,
            WRITE = 6,
            DELETE = 7
        }

        /// <summary>
        /// the action string for assignment task docteps that require checkout
        /// </summary>
        public const string CHECKOUTACTION = "CHECKOUT";

        /// <summary>
        /// checks if the sting specified for docAction is CHECKOUT, ignoring case
        /// </summary>
        /// <param name="docAction"></param>
        /// <returns></returns>
        public static bool IsActionCheckout(string docAction)
        {
            // String.Compare treats null as less than any string, so a null action returns false.
            return (String.Compare(docAction, SysconUtils.CHECKOUTACTION, StringComparison.InvariantCultureIgnoreCase) == 0);
        }

        /// <summary>
        /// Returns an array of checkin mode ids representing checkin mode ids as new revisions
        /// suitbale for use with Check In tasks.
        /// Ensure that no generic server talks about id 64 (make version series).
        /// </summary>
        /// <returns></returns>
        public static int[] CheckInModeIdAsNewRevision()
        {
            // Id 64 must not be added here; see the summary above.
            return new int[] { 0, 1, 2, 3, 32, 33 };
        }

        /// <summary>
        /// This method iterates over the collection of server objects (which are managed in the appdomain
        /// by tara.web) and extracts the login source from it which is used to return an array of 
        /// NameValueDTO representing the login source and the human-readable display label.
        /// The Name/Value pairs are used, for example, to populate drop down lists on login pages.
        /// </summary>
        /// <param name="serverList"></param>
        /// <returns></returns>
        public static NameValueDTO[] CreateLoginSource(IDictionary serverList)
        {
            ArrayList loginSources = new ArrayList();
            // get each server object from the hashtable and extract its login source from
            // its admin information
            foreach (Object serverObj in serverList.Values)
            {

                FieldInfo fieldInfo;
                NameValueDTO loginSource = new NameValueDTO();
                // get the name of the Login Source
                fieldInfo = serverObj.GetType().GetField("Name", BindingFlags.Instance | BindingFlags.Public);
                // Value holds the key-like Name and Name holds the display text, so a dropdown
                // shows DisplayName and posts Name.
                loginSource.Value = (string)fieldInfo.GetValue(serverObj);
                fieldInfo = serverObj.GetType().GetField("DisplayName", BindingFlags.Instance | BindingFlags.Public);
                loginSource.Name = (string)fieldInfo.GetValue(serverObj);
                loginSources.Add(loginSource);
            }

            // convert to a strongly typed array
            return (NameValueDTO[])loginSources.ToArray(typeof(NameValueDTO));
        }


        //returns the defaultrole for this externalSource.
        public static string GetDefaultRole(Hashtable serverList, string extSource)
        {
            string loginSource = ExtSourceObj.GetLoginSource(extSource);

            // The table is keyed by login source, e.g. "DCTM:LaO" looks up "LaO". A missing key
            // gives null, and the next line then throws.
            object server = serverList[loginSource];

            return (string)server.GetType().GetField("DefaultRole", BindingFlags.Instance | BindingFlags.Public).GetValue(server);
        }

        public static Regex RegexFromSearchTerm(string s, RegexOptions options)
        {
            // The pattern is lowercased to match SearchValueMatchesRegex, which lowercases its
            // input the same way.
            s = s.ToLower(CultureInfo.InvariantCulture);
            s = Regex.Escape(s);
            // Escaping first keeps other regex characters literal, and only * becomes a wildcard.
            // For example "ab*" becomes ^ab.*$.
            s = s.Replace("\\*", ".*");
            // The anchors make the match cover the whole value, not just a substring.
            s = "^" + s + "$";
            return new Regex(s, options);
        }

        public static bool SearchValueMatchesRegex(Regex rx, string s)
        {
            return s != null && rx.Match(s.ToLower(CultureInfo.InvariantCulture)).Success;
        }

        public static bool IsLockedWorkgroup(string extSource, string extRef)
        {
            // Any non-blank extRef counts as locked except for this one native ext source.
            return (extSource != "SelleTra:NativeUser") && (!String.IsNullOrWhiteSpace(extRef));
        }
    }
}
