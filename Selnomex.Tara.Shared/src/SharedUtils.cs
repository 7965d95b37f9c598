using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.StatusCodes;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared.XmlDiff;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace Selnomex.Tara.Shared
{
    /// <summary>
    /// Static helpers for zone status, display text, paragraph ids, strings, dates and XML. The
    /// constructor is private, so the class is never instantiated.
    /// </summary>
    public class SharedUtils
    {
        public const string NAMESPACE_TARA = "solratia:tara";
        public const string INTERNAL_DATE_FORMAT = "yyyyMMddHHmmss";
        public const string BLANK_CATEGORY = "<Blank>";
        public const string BLANK_CATEGORY_HTML_ENCODED = "&lt;Blank&gt;";

        /// <summary>
        /// For Utility Classes
        /// </summary>
        private SharedUtils()
        {
        }

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static XmlNodeList SelectNodeList(string path, string nodeName)
        {
            XmlDocument doc = new XmlDocument();
            if (File.Exists(path))
            {
                doc.Load(path);
                return doc.SelectNodes(nodeName);
            }
            else
                return null;
        }

        public static string GetSingleNodeValue(string path, string nodeName, string attrName)
        {
            XmlDocument doc = new XmlDocument();
            if (File.Exists(path))
            {
                doc.Load(path);
                XmlNode node = doc.SelectSingleNode("/" + nodeName);
                if (node != null)
                {
                    return node.Attributes[attrName].Value;
                }
            }

            return "";
        }

        public static IEnumerable<T> FilterByZonePermissionSet<T>(
            IEnumerable<T> enumerable,
            Func<PermissionSet, bool> filterCriteria,
            Func<T, PermissionSet> getPermissionSet)
        {
            return enumerable.Where(
                    e => getPermissionSet(e) == null || (filterCriteria(getPermissionSet(e)))
            );
        }

        public static PermissionSet GetZonePermissionSet(
            string paragraphId,
            PermissionSet defaultPermissionSet,
            Dictionary<string, PermissionSet> paraIdPermissionSet)
        {
            if (paragraphId == "-1")
            {
                return null;
            }
            PermissionSet permissionSet;
            if (paraIdPermissionSet == null || !paraIdPermissionSet.TryGetValue(paragraphId, out permissionSet))
            {
                permissionSet = defaultPermissionSet;
            }

            return permissionSet;
        }

        /// <summary>
        /// Maps a zone's edit-in-Word status code and its edit versions to a ZoneStatus. Only
        /// element 0 is read, so callers must pass the versions sorted with the one that decides
        /// the status first. A null array counts as empty, and any unlisted code yields
        /// CannotGetStatus.
        /// </summary>
        public static ZoneStatus GetZoneStatus(EditVersionDTO[] sortedEditVersionDtos, string editInWordStatus)
        {
            ZoneStatus zoneStatus = ZoneStatus.CannotGetStatus;
            if (sortedEditVersionDtos == null)
            {
                sortedEditVersionDtos = new EditVersionDTO[0];
            }
            // "P" is decided only by whether any version exists: none means the zone can still be
            // edited, one or more means it has a history.
            if (editInWordStatus == "P")
            {
                zoneStatus = sortedEditVersionDtos.Length == 0 ? ZoneStatus.NotStarted : ZoneStatus.Published;
            }
            else if (editInWordStatus == "G"
                || editInWordStatus == "L")
            {
                // For "G" and "L" only a generating or failed head version changes the result.
                // Other version statuses leave CannotGetStatus.
                if (sortedEditVersionDtos.Length != 0)
                {
                    switch (sortedEditVersionDtos[0].Status)
                    {
                        case "G":
                            zoneStatus = ZoneStatus.Generating;
                            break;
                        case "F":
                            zoneStatus = ZoneStatus.Failed;
                            break;
                    }
                }
            }
            else if (editInWordStatus == "E")
            {
                // "E" defaults to DownloadedForEditing, so an empty version list or an unlisted
                // head status still reads as downloaded.
                zoneStatus = ZoneStatus.DownloadedForEditing;
                if (sortedEditVersionDtos.Length != 0)
                {
                    switch (sortedEditVersionDtos[0].Status)
                    {
                        case "G":
                            zoneStatus = ZoneStatus.Generating;
                            break;
                        case "R":
                            zoneStatus = ZoneStatus.PublishedReadOnly;
                            break;
                        case "S":
                        case "P":
                            /* read/write */
                            zoneStatus = ZoneStatus.DownloadedForEditing;
                            break;
                        case "F":
                            zoneStatus = ZoneStatus.Failed;
                            break;
                    }
                }
            }
            return zoneStatus;
        }

        public static string GetEditInWordStatusDisplayText(ZoneStatus zoneStatus)
        {
            // Any status without a case here, such as CannotGetStatus, shows the no-edit-status text.
            string result = App_GlobalResources.Shared.EditInWordStatus_NoEditStatus;
            switch (zoneStatus)
            {
                case ZoneStatus.NotStarted:
                    result = App_GlobalResources.Shared.EditInWordStatus_NotStarted;
                    break;
                case ZoneStatus.DownloadedForEditing:
                    result = App_GlobalResources.Shared.EditInWordStatus_DownloadedForEditing;
                    break;
                case ZoneStatus.Published:
                    result = App_GlobalResources.Shared.EditInWordStatus_Published;
                    break;
                case ZoneStatus.PublishedReadOnly:
                    result = App_GlobalResources.Shared.EditInWordStatus_PublishedReadOnly;
                    break;
                case ZoneStatus.Generating:
                    result = App_GlobalResources.Shared.EditInWordStatus_Generating;
                    break;
                case ZoneStatus.Failed:
                    result = App_GlobalResources.Shared.EditInWordStatus_GeneratingFailed;
                    break;
            }
            return result;
        }

        public static string FormatDateInternal(DateTime date)
        {
            return date.ToString(INTERNAL_DATE_FORMAT, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Null or empty input gives DateTime.MinValue instead of an exception. Any other value
        /// must match yyyyMMddHHmmss exactly, or ParseExact throws FormatException.
        /// </summary>
        public static DateTime ParseDateInternal(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return DateTime.MinValue;
            }

            return DateTime.ParseExact(s, INTERNAL_DATE_FORMAT, CultureInfo.InvariantCulture);
        }

        #region Version & Paragraph Id
        /// <summary>
        /// Keeps only the numeric dot-separated segments and drops their leading zeros. For
        /// example, "001.020.x" becomes "1.20": the trailing dot left by the skipped last segment
        /// is trimmed. int.Parse throws if a numeric segment is longer than int can hold.
        /// </summary>
        public static string FormatParagraphIdForDisplay(string paragraphId, bool returnPrefix)
        {
            var strArray = Utils.SplitString(paragraphId, new[] { '.' });
            var sb = new StringBuilder();
            int i = 0;
            foreach (var s in strArray)
            {
                i++;
                if (Utils.IsNumeric(s))
                {
                    if (i == strArray.Length)
                    {
                        sb.Append(int.Parse(s).ToString());
                    }
                    else
                    {
                        sb.Append(int.Parse(s).ToString()).Append(".");
                    }
                }
            }

            // A dot is appended after every numeric segment except the last, so a dot is left over
            // when the last segment is not numeric.
            if (sb.Length > 0 && sb.ToString().EndsWith("."))
            {
                paragraphId = sb.ToString().Substring(0, sb.Length - 1);
            }
            else
            {
                paragraphId = sb.ToString();
            }

            if (returnPrefix)
            {
                return App_GlobalResources.Shared.CommonResource33 + paragraphId;
            }
            return paragraphId;
        }
        #endregion

        #region String-related functions
        /// <summary>
        /// Counts non-overlapping-start matches by searching again just past each hit. For example,
        /// "aaa" with "aa" gives 2, because the search restarts one character past each hit. An
        /// empty search word returns -1, because the loop never runs.
        /// </summary>
        public static int CountOccurenceInString(string strInput, string strWordToMatch)
        {
            int counter = 0;
            int intIdx = -1;
            int intIdx2 = -1;
            while (counter != -1 && strWordToMatch != "")
            {
                // Each hit makes the next search start one character past it. When IndexOf returns
                // -1, the loop ends, and intIdx then holds the number of hits.
                counter = strInput.IndexOf(strWordToMatch, intIdx2 + 1);
                intIdx++;
                intIdx2 = counter;
            }

            return intIdx;
        }

        public static DateTime Max(DateTime a, DateTime b)
        {
            return a > b ? a : b;
        }

        /// <summary>
        /// Compares as if both strings were left-padded with '0' to the same length, so numeric
        /// strings order by value. For example, "9" against "10" compares "09" with "10" and
        /// returns "10". Null is treated as empty. On a tie, s2 is returned.
        /// </summary>
        public static string Max(string s1, string s2)
        {
            if (s1 == null)
                s1 = string.Empty;
            if (s2 == null)
                s2 = string.Empty;
            int length = s1.Length;
            if (length < s2.Length)
                length = s2.Length;
            // CompareTo here is culture-sensitive, so non-digit content orders by the current
            // culture.
            return s1.PadLeft(length, '0').CompareTo(s2.PadLeft(length, '0')) > 0 ? s1 : s2;
        }

        public static string Min(string s1, string s2)
        {
            if (s1 == null)
                s1 = string.Empty;
            if (s2 == null)
                s2 = string.Empty;
            int length = s1.Length;
            if (length < s2.Length)
                length = s2.Length;
            // Same padding rule as Max. On a tie, s2 is returned.
            return s1.PadLeft(length, '0').CompareTo(s2.PadLeft(length, '0')) < 0 ? s1 : s2;
        }

        public static bool IsMatchValue(string s, string pattern)
        {
            // The pattern is compiled on every call, so a malformed pattern throws
            // ArgumentException here.
            Regex regEx = new Regex(pattern);
            return regEx.IsMatch(s);
        }

        /// <summary>
        /// Replaces " " with "(\s+)", except at start and end of the string.
        /// </summary>
        /// <example>[" abc def ghi "] => [" abc(\s+)def(\s+)ghi "]</example>
        public static string NormalizeKeywordSpaces(string keyword)
        {
            var leadingSpace = keyword.StartsWith(" ", StringComparison.Ordinal);
            var trailingSpace = keyword.EndsWith(" ", StringComparison.Ordinal);

            // Trim runs before Replace so that only inner spaces become the regex group. The
            // removed edge spaces are then restored as literal spaces.
            keyword = keyword.Trim().Replace(" ", @"(\s+)");
            keyword = (leadingSpace ? " " : string.Empty) + keyword + (trailingSpace ? " " : string.Empty);

            return keyword;
        }

        /// <summary>
        /// Collapses only runs of the space character. Tabs and newlines are left as they are.
        /// </summary>
        private static readonly Regex DoubleSpacesRegex = new Regex(@"[ ]{2,}", RegexOptions.None);

        public static string RemoveMultipleSpace(string value)
        {
            return DoubleSpacesRegex.Replace(value, " ");
        }

        /// <summary>
        /// For "font-size:" the last matching part wins, because a later declaration overrides an
        /// earlier one in a style string. Every other prefix returns the first match. No match
        /// gives an empty string.
        /// </summary>
        public static string ExtractPart(string whole, char[] separator, string prefix, bool removePrefix)
        {
            var springCell = Utils.SplitString(whole, separator);
            if (prefix == "font-size:")
            {
                ArrayList al = new ArrayList();
                foreach (var temp in springCell)
                {
                    if (temp.StartsWith(prefix))
                    {
                        if (removePrefix)
                        {
                            al.Add(temp.Remove(0, prefix.Length));
                        }
                        else
                        {
                            al.Add(temp);
                        }
                    }
                }
                if (al.Count > 0)
                    return (string)al[al.Count - 1];
                else
                    return "";
            }
            else
            {
                foreach (var temp in springCell)
                {
                    if (temp.StartsWith(prefix))
                    {
                        if (removePrefix)
                        {
                            return temp.Remove(0, prefix.Length);
                        }
                        return temp;
                    }
                }
                return "";
            }
        }

        /// <summary>
        /// The first argument is used as a regex pattern, not as literal text, so metacharacters in
        /// it change what is counted.
        /// </summary>
        public static int CountOccurance(string c, string s)
        {
            int index = 0;
            index = Regex.Matches(s, c).Count;
            return index;
        }

        /// <summary>
        /// Returns the first double-quoted value after the prefix. For example, RetrieveValue("a
        /// x=\"5\" b", "x=") gives "5". A missing prefix gives null. A missing closing quote makes
        /// Substring throw, because IndexOf returns -1.
        /// </summary>
        public static string RetrieveValue(string s, string prefix)
        {
            if (s != null)
            {
                int pos = s.IndexOf(prefix);
                if (pos >= 0)
                {
                    s = s.Substring(pos, s.Length - pos);
                    pos = s.IndexOf("\"");
                    // The condition never holds, because s starts with the prefix and so is not
                    // empty. pos is therefore always moved past the opening quote.
                    pos = (pos == 0 && s.Length < 1) ? pos : ++pos;
                    s = s.Substring(pos, s.Length - pos);
                    pos = s.IndexOf("\"");
                    s = s.Substring(0, pos);
                }
                else
                {
                    s = null;
                }
            }

            return s;
        }

        public static string JoinStrings(string[] s, string separator)
        {
            return string.Join(separator, s);
        }

        /// <summary>
        /// Takes the first character of each part and upper-cases the result. The SplitString
        /// result is indexed directly, so an empty part would throw IndexOutOfRangeException.
        /// </summary>
        public static string GetInitials(string fullname)
        {
            string[] sName = Utils.SplitString(fullname, null);
            var initials = new StringBuilder();
            foreach (string name in sName)
            {
                initials.Append(name[0]);
            }

            return initials.ToString().ToUpper(CultureInfo.InvariantCulture);
        }
        #endregion

        #region IList helper functions
        public static IList StringArrayToIList(string[] source)
        {
            IList result = new ArrayList();
            foreach (string s in source)
            {
                result.Add(s);
            }

            return result;
        }

        public static System.Collections.Generic.HashSet<string> StringArrayToHash(string[] source)
        {
            HashSet<string> result = new HashSet<string>();
            foreach (string s in source)
            {
                if (!result.Contains(s))
                    result.Add(s);
            }

            return result;
        }

        /// <summary>
        /// Counts how many times each string occurs. Every item must be a string, or the foreach
        /// cast throws.
        /// </summary>
        public static Dictionary<string, int> SumIListString(IList ilist)
        {
            Dictionary<string, int> summary = new Dictionary<string, int>();
            foreach (string s in ilist)
            {
                if (!summary.ContainsKey(s))
                    summary.Add(s, 1);
                else
                {
                    summary[s] = summary[s] + 1;
                }
            }

            return summary;
        }

        /// <summary>
        /// Increments the count for str in place and returns the same dictionary, so calls can be
        /// chained.
        /// </summary>
        public static Dictionary<string, int> SumKey(Dictionary<string, int> dict, string str)
        {
            if (!dict.ContainsKey(str))
            {
                dict.Add(str, 1);
            }
            else
            {
                dict[str] = dict[str] + 1;
            }
            return dict;
        }

        /// <summary>
        /// Returns the index of the first element whose public field of that name reads as search.
        /// Any reflection failure, such as a missing field, a null element or a null value, ends
        /// the search with -1.
        /// </summary>
        public static int FieldValueInArray(object[] source, string fieldname, string search)
        {
            try
            {
                int c = 0;
                while (c < source.Length)
                {
                    string val = source[c].GetType().GetField(fieldname).GetValue(source[c]).ToString();
                    if (val == search)
                    {
                        return c;
                    }

                    c++;
                }

                return -1;
            }
            catch
            {
                return -1;
            }
        }
        #endregion

        public static string WrapDoubleQuoteSymbol(string textToWrap)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("\"").Append(textToWrap).Append("\"");
            return sb.ToString();
        }

        /// <summary>
        /// Wrap JavacriptTags
        /// </summary>
        /// <param name="textToWrap"></param>
        /// <returns></returns>
        public static string WrapJavascriptTags(string textToWrap)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(@"<script language=""Javascript"">").Append(textToWrap).Append(@"</script>");
            return sb.ToString();
        }

        #region Clone
        /// <summary>
        /// The whole object graph must be marked [Serializable], or Serialize throws.
        /// </summary>
        public static object Clone(Object o)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream stream = new MemoryStream();
            formatter.Serialize(stream, o);
            stream.Position = 0;
            return formatter.Deserialize(stream);
        }
        #endregion

        /// <summary>
        /// Algorithm 3 needs server version 3.5.0 or later together with rich text. Without rich
        /// text, 3.5.0 still falls back to algorithm 2, which needs 3.1.1 or later. Anything older
        /// gets 1.
        /// </summary>
        public static int GetWordBreakAlgorithm(string serverVersion, bool SupportRichText)
        {
            if (
                Common.Utils.CompareVersionStrings(serverVersion, "3.5.0") >= 0
                && SupportRichText
            )
            {
                return 3;
            }
            if (Common.Utils.CompareVersionStrings(serverVersion, "3.1.1") >= 0)
            {
                return 2;
            }
            return 1;
        }

        /// <summary>
        /// Builds an RFC 2047 encoded word in the form =?charset?Q|B?text?=. The subject is first
        /// converted from UTF-16 to the target encoding, so BodyName must name that same charset.
        /// </summary>
        public static string EncodeUTFDataForRFC2047(Encoding encoding, BinaryEncodingMethod bem, string subject)
        {
            byte[] bytesOfEmail = Encoding.Convert(Encoding.Unicode, encoding, Encoding.Unicode.GetBytes(subject));
            StringBuilder builder = new StringBuilder();

            // Pass either BASE64 or QUOTED-PRINTABLE
            string encodedStr;
            if (bem == BinaryEncodingMethod.QUOTEDPRINTABLE)
            {
                encodedStr = QuotedPrintable.Encode(bytesOfEmail, Encoding.Unicode);
            }
            else
            {
                encodedStr = Convert.ToBase64String(bytesOfEmail);
            }

            builder.Append(@"=?").Append(encoding.BodyName).Append(@"?")
            .Append((bem == BinaryEncodingMethod.QUOTEDPRINTABLE) ? "Q" : "B")
            .Append(@"?")
            .Append(encodedStr).Append("?=");

            return builder.ToString();
        }

        #region Serialize to Xml
        /// <summary>
        /// Writes each non-null public instance field as an attribute, using ToString. Properties
        /// and null fields are left out.
        /// </summary>
        public static XmlElement Serialize(object obj, XmlDocument doc, string elementName)
        {
            XmlElement elem = doc.CreateElement(elementName);
            foreach (FieldInfo info in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (info.GetValue(obj) != null)
                {
                    elem.SetAttribute(info.Name, info.GetValue(obj).ToString());
                }
            }
            return elem;
        }

        public static XmlElement Serialize(IList objects, XmlDocument doc, string parentElementName, string childElementName)
        {
            XmlElement elem = doc.CreateElement(parentElementName);
            foreach (object obj in objects)
            {
                elem.AppendChild(Serialize(obj, doc, childElementName));
            }

            return elem;
        }
        #endregion
        #region GetHashCode directly from Object
        /// <summary>
        /// Calls the runtime's non-public object hash directly, so it ignores any GetHashCode
        /// override.
        /// </summary>
        public static int InternalGetHashCode(object obj)
        {
            return (int)_internalGetHashCode.Invoke(null, new object[] { obj });
        }

        static MethodInfo _internalGetHashCode =
            typeof(object).GetMethod("InternalGetHashCode", BindingFlags.Static | BindingFlags.NonPublic);
        #endregion

        public static string NVL(object obj, string replaceString)
        {
            if (obj == null) return replaceString;
            else return obj.ToString();
        }

        /// <summary>
        /// Search for any category names including empty tags. Wrapped with "<" and ">".
        /// Return the one category name if found.
        /// Only return the first match, not suppose to have 2 Blank. Nor need to check duplicate category names.
        /// </summary>
        /// <param name="commentCategories"></param>
        /// <returns></returns>
        public static string GetBlankCategory(string[] commentCategories)
        {
            // Returns the first category whose first and last characters are angle brackets. The
            // lower-casing does not change that test. A null array gives null, and a null element
            // throws.
            return commentCategories == null ? null : Array.Find(commentCategories, s => s.ToLower(CultureInfo.InvariantCulture).StartsWith("<") && s.ToLower(CultureInfo.InvariantCulture).EndsWith(">"));
        }

        /// <summary>
        /// Search for any category names including empty tags. Wrapped with "<" and ">".
        /// Return true for any match.
        /// Only return the first match, not suppose to have 2 Blank. Nor need to check duplicate category names.
        /// </summary>
        /// <param name="commentCategories"></param>
        /// <returns></returns>
        public static bool HasBlankCategory(string[] commentCategories)
        {
            return commentCategories != null && commentCategories.Any(s => s.ToLower(CultureInfo.InvariantCulture).StartsWith("<") && s.ToLower(CultureInfo.InvariantCulture).EndsWith(">"));
        }

        /// <summary>
        /// Search for any category names including empty tags. Wrapped with "<" and ">".
        /// Return true for any match.
        /// Only return the first match, not suppose to have 2 Blank. Nor need to check duplicate category names.
        /// </summary>
        /// <param name="commentCategoriesList"></param>
        /// <returns></returns>
        public static bool HasBlankCategory(List<string> commentCategoriesList)
        {
            // The list must not be null. ToArray throws before the null check in the overload it
            // calls.
            var ccArray = commentCategoriesList.ToArray();

            return HasBlankCategory(ccArray);
        }

        public static bool IsBlankCategory(string commentCategory)
        {
            // Null or empty input counts as not blank, so Substring is never reached with an empty
            // string.
            return !string.IsNullOrEmpty(commentCategory) && (commentCategory.Substring(0, 1) == "<" && commentCategory.Substring(commentCategory.Length - 1, 1) == ">");
        }

        /// <summary>
        /// The type of base64 or quotedprintable encoding used
        /// </summary>
        public enum BinaryEncodingMethod
        {
            BASE64,
            QUOTEDPRINTABLE
        }

    }


    /// <summary>
    /// Extension methods for strings.
    /// </summary>
    public static class StringUtils
    {
        /// <summary>
        /// Injects the specified texts into the specified indices of the string.
        /// </summary>
        /// <param name="str">String to enrich.</param>
        /// <param name="textsGroupedByIndex">Dictionary with string groups to inject at target indices.</param>
        /// <returns>The enriched string.</returns>
        public static string InjectTexts(this string str, Dictionary<int, string[]> textsGroupedByIndex)
        {
            // Inserts each group of texts in front of the character at its key. Keys equal to the
            // string length, or otherwise never reached by a segment, are appended at the end in
            // ascending key order.
            if (string.IsNullOrEmpty(str) || textsGroupedByIndex == null || !textsGroupedByIndex.Any())
            {
                // Nothing to work with.
                return str;
            }

            var strBuilder = new StringBuilder();

            var remainingIndices = textsGroupedByIndex.Keys.OrderBy(k => k).ToList();
            // SplitAt expects the indices in ascending order, so the keys are sorted first.
            var splitStrs = str.SplitAt(remainingIndices.ToArray());
            foreach (var strPart in splitStrs)
            {
                var index = strPart.Key;
                if (textsGroupedByIndex.ContainsKey(index))
                {
                    remainingIndices.Remove(index);
                    var textsAtIndex = textsGroupedByIndex[index];
                    foreach (var t in textsAtIndex)
                    {
                        strBuilder.Append(t);
                    }
                }

                strBuilder.Append(strPart.Value);
            }

            // Handle remaining items after the above.
            foreach (var remainingIndex in remainingIndices)
            {
                var remainingItems = textsGroupedByIndex[remainingIndex];
                foreach (var remaining in remainingItems)
                {
                    strBuilder.Append(remaining);
                }
            }

            return strBuilder.ToString();
        }

        /// <summary>
        /// Splits the specified string at the given indices.
        /// </summary>
        /// <example>
        /// "Hello, World.".SplitAt(7) -->
        /// [
        ///   0: Hello,
        ///   7: &lt;space&gt;,
        ///   8: World.
        /// ]
        /// </example>
        /// <param name="str">String to split.</param>
        /// <param name="indices">Indices to split at.</param>
        /// <returns>Gets a list containing the original string in splitted segments.</returns>
        public static IEnumerable<KeyValuePair<int, string>> SplitAt(this string str, params int[] indices)
        {
            if (string.IsNullOrEmpty(str))
            {
                // Nothing to work with.
                yield break;
            }

            foreach (var range in GenerateTextRange(indices, str.Length))
            {
                var start = range.Item1;
                var end = range.Item2;
                yield return new KeyValuePair<int, string>(start, str.Substring(start, end - start + 1));
            }
        }

        /// <summary>
        /// Generates the text ranges at the given indices.
        /// </summary>
        /// <param name="indices">Indices within a string.</param>
        /// <param name="maxLength">Maximum length of the string.</param>
        /// <returns>Text ranges.</returns>
        internal static IEnumerable<Tuple<int, int>> GenerateTextRange(int[] indices, int maxLength)
        {
            // Turns split indices into inclusive [start, end] ranges. For example, indices {3, 7}
            // with length 10 give (0,2), (3,6) and (7,9). An index of 0 or of maxLength yields no
            // leading range, and an index at or past the end stops the split.
            var isFirst = true;
            var lastIndex = maxLength - 1;
            var prevIndex = 0;
            foreach (var index in indices)
            {
                // maxLength itself is allowed, so a caller can target the end of the string.
                if (index < 0 || index > maxLength)
                {
                    throw new Exception("Indices must be within the length of the given string.");
                }

                if (isFirst)
                {
                    isFirst = false;
                    if (index > 0 && index < maxLength)
                    {
                        // At the first instance, without 0 and maxLength.
                        yield return Tuple.Create(prevIndex, index - 1);
                    }
                }
                else if (index <= lastIndex)
                {
                    // Remaining indices to split.
                    yield return Tuple.Create(prevIndex, index - 1);
                }
                else
                {
                    break;
                }

                prevIndex = index;
            }

            // End of string.
            yield return Tuple.Create(prevIndex, lastIndex);
        }

        /// <summary>
        /// Compares strings in invariant culture.
        /// </summary>
        /// <param name="strA">String A.</param>
        /// <param name="strB">String B.</param>
        /// <param name="invariantCulture">if set to <c>true</c> then use <see cref="CultureInfo.InvariantCulture"/>.</param>
        /// <param name="ignoreCase">if set to <c>true</c> [ignore case].</param>
        /// <param name="trim">if set to <c>true</c> [trim].</param>
        /// <returns>
        /// If strings are equal, returns <c>true</c>, otherwise <c>false</c>.
        /// </returns>
        public static bool EqualsForInvariantCulture(
            this string strA,
            string strB,
            bool invariantCulture = true,
            bool ignoreCase = true,
            bool trim = false)
        {
            // Whitespace-only or null strings are not trimmed. Only strings with other content are
            // trimmed.
            var compareStrA = trim ? string.IsNullOrWhiteSpace(strA) ? strA : strA.Trim() : strA;
            var compareStrB = trim ? string.IsNullOrWhiteSpace(strB) ? strB : strB.Trim() : strB;

            if (invariantCulture)
            {
                return string.Compare(compareStrA, compareStrB, ignoreCase, CultureInfo.InvariantCulture) == 0;
            }

            return string.Compare(compareStrA, compareStrB, ignoreCase) == 0;
        }

        private static readonly Regex RegexNormalizeWhiteSpace = new Regex("[ ]+", RegexOptions.Compiled);

        /// <summary>
        /// Normalizes whitespace.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="delimiter">The delimiter. If specified will remove whitespace before or after delimiter.</param>
        /// <returns></returns>
        public static string NormalizeWhiteSpace(string text, string delimiter = null)
        {
            try
            {
                if (string.IsNullOrEmpty(text))
                {
                    return text;
                }

                var result = RegexNormalizeWhiteSpace.Replace(text, " ");
                if (delimiter != null)
                {
                    // Spaces next to the delimiter are removed only after runs have been collapsed
                    // to single spaces, so one Replace on each side is enough.
                    result = result.Replace(delimiter + " ", delimiter).Replace(" " + delimiter, delimiter);
                }

                return result;
            }
            catch
            {
                return text;
            }
        }
    }


    public static class XmlSerialization
    {
        /// <summary>
        /// Extensions the method to serialize an object to proper xml format, that can be readable by C#.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="toSerialize"></param>
        /// <returns></returns>
        public static String Serialize<T>(this T toSerialize)
        {
            // Uses the runtime type, not T, so a value held by a base-type variable still writes
            // its derived members.
            var xmlSerializer = new System.Xml.Serialization.XmlSerializer(toSerialize.GetType());

            // To omit having xmlns:xsi and xmlns:xsd attributes in the serialized XML,
            // create an empty namespaces manager.

            var namespaces = new System.Xml.Serialization.XmlSerializerNamespaces(
                new[] { System.Xml.XmlQualifiedName.Empty });

            var settings = new System.Xml.XmlWriterSettings
            {
                // Indent elements.
                Indent = true,

                // Omit the XML declaration.
                OmitXmlDeclaration = true
            };

            using (var writer = new System.IO.StringWriter())
            {
                using (var xmlWriter = System.Xml.XmlWriter.Create(writer, settings))
                {
                    xmlSerializer.Serialize(xmlWriter, toSerialize, namespaces);
                    // The text is read inside the inner using, before the XmlWriter is disposed.
                    // This relies on Serialize having flushed its output.
                    return writer.ToString();
                }
            }
        }

        /// <summary>
        /// Extension method to String to deserialize the object to the specified type
        /// </summary>
        /// <typeparam name="T">Object Type</typeparam>
        /// <param name="value">String value</param>
        /// <returns></returns>
        public static T Deserialize<T>(this String value)
        {
            var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(T));

            using (var reader = new System.IO.StringReader(value))
            {
                return ((T)xmlSerializer.Deserialize(reader));
            }
        }

        /// <summary>
        /// Convert string XML serialization into an object T
        /// </summary>
        /// <typeparam name="T">Object type to deserialize</typeparam>
        /// <param name="value">Value of string.</param>
        /// <param name="result">Result of deserialization.</param>
        /// <returns><c>true</c> if deserialization is successful, otherwise <c>false</c>.</returns>
        public static bool TryDeserialize<T>(this string value, out T result) where T : class
        {
            // Null or blank input is reported as a failure instead of throwing. Any exception
            // during deserialization is also turned into false.
            if (string.IsNullOrWhiteSpace(value))
            {
                result = default(T);
                return false;
            }

            var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(T));

            try
            {
                using (var reader = new System.IO.StringReader(value))
                {
                    result = (T)xmlSerializer.Deserialize(reader);
                    return true;
                }
            }
            catch
            {
                result = default(T);
                return false;
            }
        }
    }
}
