/*
 * Reads archive set definitions from an XML configuration and later decides which archive
 * directories a review belongs to. Init builds one ArchiveSet per "archiveSet" element. Sets with
 * "text" children match substrings against chosen review fields. The other sets load an assembly
 * from a file path and create plugin instances, each of whose Init methods receives the whole
 * configuration and the BSManager. MatchingArchiveSets relies on the list Init built; it walks the
 * sets in configuration order and collects the archive directory of each set that matches, either
 * by field checks or by the plugin's IsReviewInArchiveSet.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using log4net;
using System.Reflection;
using System.Xml;
using Selnomex.Tara.BusinessServices.BusinessObjects;

namespace Selnomex.Tara.BusinessServices
{
    public class ArchiveSetFilter
    {
        /// <summary>
        /// Errors while loading or matching are written to this logger instead of being thrown to
        /// the caller.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );

        /// <summary>
        /// Accepted values of a field element's select attribute; any other value falls to the
        /// default case and never matches.
        /// </summary>
        private const String MATCH_FEILD_REVIEW_TITLE = "review.title";
        private const String MATCH_FIELD_REVIEW_DESCRIPTION = "review.description";
        private const String MATCH_FIELD_DOCUMENT_TITLE = "document.title";
        private const String MATCH_FIELD_METRICS = "metrics";

        public ArchiveSetFilter()
        {
            // Stays false until Init builds at least one set.
            IsArchiveSetAvailable = false;
        }

        /// <summary>
        /// Assigned only when Init builds at least one set, so it stays null after a failed or
        /// empty load.
        /// </summary>
        public IList<ArchiveSet> ArchiveSetList { get; private set; }
        public Boolean IsArchiveSetAvailable { get; private set; }

        /// <summary>
        /// The list is built locally and published only at the end, so any exception in the outer
        /// try, such as a missing name attribute or archiveDir element, is logged and discards
        /// every set from this configuration.
        /// </summary>
        public void Init( XDocument configElement, BSManager bsMgr )
        {
            try {
                List<ArchiveSet> archiveSetList = new List<ArchiveSet>();
                // Descendants finds archiveSet elements at any depth, in document order, which
                // fixes the order of the directories MatchingArchiveSets returns.
                foreach (var configSet in configElement.Root.Descendants("archiveSet")) {
                    ArchiveSet archiveSet = new ArchiveSet();
                    archiveSet.Name = configSet.Attribute( "name" ).Value;
                    archiveSet.ArchiveDirectory = configSet.Element( "archiveDir" ).Attribute( "value" ).Value;
                    // A set with at least one text child is a field-type set: each text's match
                    // attribute is a search string, and each field's select attribute names where
                    // to search. Field elements are read only in this branch.
                    if (configSet.Elements( "text" ).Count() > 0) {
                        archiveSet.ArchiveType = ArchiveSet.ArchiveSetType.FieldType;
                        List<String> matchStr = new List<String>();
                        foreach (var configMatchStr in configSet.Elements("text")) {
                            matchStr.Add( configMatchStr.Attribute( "match" ).Value );
                        }
                        // With no text or field elements the lists stay null, and
                        // MatchingArchiveSets treats missing fields as none.
                        if (matchStr.Count > 0) {
                            archiveSet.Matches = matchStr;
                        }
                        List<String> fields = new List<String>();
                        foreach (var configfield in configSet.Elements("field")) {
                            fields.Add( configfield.Attribute( "select" ).Value );
                        }
                        if (fields.Count > 0) {
                            archiveSet.Fields = fields;
                        }
                    }
                    else {
                        // Without text children, the filter's class attribute is used as an
                        // assembly file path. LoadFile sits outside the inner try, so a load
                        // failure reaches the outer catch and drops all sets.
                        archiveSet.ArchiveType = ArchiveSet.ArchiveSetType.FilterClass;
                        archiveSet.FilterClass = configSet.Element("filter").Attribute("class").Value;
                        Assembly assembly = Assembly.LoadFile(archiveSet.FilterClass);
                        try {
                            Type[] types = assembly.GetTypes();
                            foreach (Type objType in types) {
                                // Every type in the assembly is created with its public
                                // parameterless constructor; a type without one, or one that is
                                // abstract or an interface, is skipped.
                                if (objType.IsAbstract || objType.IsInterface || (!objType.IsValueType && objType.GetConstructor(Type.EmptyTypes) == null)) {
                                    continue;
                                }
                                // CreateInstance with an empty member name runs the parameterless
                                // constructor checked above.
                                Object classInstance = objType.InvokeMember(string.Empty, BindingFlags.CreateInstance, null, null, null);
                                MethodInfo[] mis = objType.GetMethods();
                                foreach (MethodInfo mi in mis) {
                                    // The instance is stored only on a set whose type has a public
                                    // Init method; when several types have one, a later type
                                    // overwrites the instance stored by an earlier one.
                                    if ("Init" == mi.Name) {
                                        // The plugin's Init is given an XmlElement, so the
                                        // XDocument is re-read into an XmlDocument; it receives
                                        // the whole configuration root, not only this set's
                                        // element.
                                        XmlDocument xmlDocument = new XmlDocument();
                                        using (XmlReader xmlReader = configElement.CreateReader()) {
                                            xmlDocument.Load(xmlReader);
                                        }
                                        XmlElement configElm = xmlDocument.DocumentElement;
                                        mi.Invoke(classInstance, new Object[] { configElm, bsMgr });
                                        archiveSet.FilterClassInstance = classInstance;
                                    }
                                }
                            }
                        }
                        catch (Exception err) {
                            // Failures in type loading, construction or plugin Init are logged,
                            // and the set is still added, possibly with no instance.
                            log.Error( "Fail to load filter class assembly.", err );
                        }
                    }
                    archiveSetList.Add( archiveSet );
                }
                if (archiveSetList.Count > 0) {
                    ArchiveSetList = archiveSetList;
                    IsArchiveSetAvailable = true;
                }
            }
            catch (Exception err) {
                log.Error( "Fail to load archive set.", err );
            }
        }

        /// <summary>
        /// Returns the directories of all matching sets in list order, or null when nothing matches
        /// or no list exists, so callers must check for null rather than an empty list. Two
        /// matching sets sharing a directory add it twice.
        /// </summary>
        public List<string> MatchingArchiveSets(Review review, List<Document> documentList, Dictionary<String, String> metrics) {
            if (ArchiveSetList != null) {
                List<String> matchingDirectory = new List<String>();
                foreach (ArchiveSet archiveSet in ArchiveSetList) {
                    Boolean isMatching = false;
                    if (archiveSet.ArchiveType == ArchiveSet.ArchiveSetType.FieldType) {
                        // Fields are checked in configuration order; the first field that matches
                        // adds the directory once and stops. Example: Matches ["Q3"] with Fields
                        // ["document.title", "review.title"] and a review titled "Q3 audit" fails
                        // on the first field, matches on the second, and adds one entry.
                        foreach (String field in archiveSet.Fields ?? new List<String>()) {
                            switch (field) {
                                case MATCH_FEILD_REVIEW_TITLE:
                                    foreach (String match in archiveSet.Matches) {
                                        // Contains is an ordinal, case-sensitive test, so "q3"
                                        // does not match "Q3".
                                        if (review.Title.Contains( match )) {
                                            isMatching = true;
                                            break;
                                        }
                                    }
                                    break;
                                case MATCH_FIELD_REVIEW_DESCRIPTION:
                                    foreach (String match in archiveSet.Matches) {
                                        if (review.Description != null && review.Description.Contains(match)) {
                                            isMatching = true;
                                            break;
                                        }
                                    }
                                    break;
                                case MATCH_FIELD_DOCUMENT_TITLE:
                                    // The inner break leaves only the document loop; the
                                    // isMatching test below it also leaves the match loop.
                                    foreach (String match in archiveSet.Matches) {
                                        if (documentList != null) {
                                            foreach (Document doc in documentList) {
                                                if (doc.Title.Contains( match )) {
                                                    isMatching = true;
                                                    break;
                                                }
                                            }
                                        }
                                        if (isMatching) {
                                            break;
                                        }
                                    }
                                    break;
                                case MATCH_FIELD_METRICS:
                                    foreach (String match in archiveSet.Matches) {
                                        if (metrics != null) {
                                            foreach (KeyValuePair<String, String> metric in metrics) {
                                                // Only metric values are searched; keys are ignored.
                                                if (metric.Value.Contains( match )) {
                                                    isMatching = true;
                                                    break;
                                                }
                                            }
                                            if (isMatching) {
                                                break;
                                            }
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }
                            if (isMatching) {
                                matchingDirectory.Add( archiveSet.ArchiveDirectory );
                                break;
                            }
                        }
                    }
                    else {
                        // Plugin sets decide through every public method named
                        // IsReviewInArchiveSet, called with the review alone; documents and
                        // metrics are not passed.
                        try {
                            Object objType = archiveSet.FilterClassInstance;
                            Type type = objType.GetType();
                            MethodInfo[] mis = type.GetMethods();
                            foreach (MethodInfo mi in mis) {
                                if ("IsReviewInArchiveSet" == mi.Name) {
                                    if ((Boolean) mi.Invoke(objType, new Object[] { review })) {
                                        matchingDirectory.Add( archiveSet.ArchiveDirectory );
                                    }
                                }
                            }
                        }
                        catch (Exception err) {
                            // The exception is logged, the set counts as not matching, and the
                            // remaining sets are still checked.
                            log.Error( "Fail to load archive filter assembly::" + archiveSet.FilterClass, err );
                        }
                    }
                }
                // An empty result is turned into null.
                if (matchingDirectory.Count > 0) {
                    return matchingDirectory;
                }
            }
            return null;
        }
    }
}
