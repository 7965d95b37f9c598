/*
 * Models a single vault document version for display and selection. The constructors take raw
 * field values, derive a display name and a combined type path once, and expose everything through
 * mostly read-only properties. The lifecycle-aware constructor delegates to the field constructor
 * and then adds the lifecycle. A protected parameterless constructor lets subclasses build a
 * partial document and fill only Id, status and lifecycle through protected setters. The extref
 * property combines id, version and mode into one key string.
 */
using System;
using Newtonsoft.Json.Linq;

namespace Selnomex.Tara.VeevaVaultSystemConnector.Context
{
    public class Document
    {
        /// <summary>
        /// Leaves every derived property at its default, so name, displayname and typefull stay
        /// null, and mode stays null unless a subclass sets it.
        /// </summary>
        protected Document()
        {
        }

        public Document(int id,
                        String name,
                        String title,
                        int majorversion,
                        int minorversion,
                        String status,
                        String type,
                        String subtype,
                        String classification,
                        String format,
                        bool isbinder,
                        bool islocked,
                        DateTime modifieddate,
                        DateTime createddate,
                        String documentnumber,
                        String lifecycle, 
                        String customfield1, 
                        String customfield2, 
                        String customfield3, 
                        String customfield4)
        : this (id, name, title, majorversion, minorversion, status, type, subtype, classification, format, isbinder, islocked, modifieddate, createddate, documentnumber, customfield1, customfield2, customfield3, customfield4)
        {
            // Set after the chained constructor runs, because that constructor has no lifecycle
            // parameter and leaves it null.
            this.lifecycle = lifecycle;
        }

        public Document(int id,
                        String name,
                        String title,
                        int majorversion,
                        int minorversion,
                        String status,
                        String type,
                        String subtype,
                        String classification,
                        String format,
                        bool isbinder,
                        bool islocked,
                        DateTime modifieddate,
                        DateTime createddate,
                        String documentnumber,
                        String customfield1,
                        String customfield2,
                        String customfield3,
                        String customfield4)
        {
            this.Id = id;
            this.name = name;
            this.title = title;
            this.majorversion = majorversion;
            this.minorversion = minorversion;
            // For example, name "Spec" with version 2 and 1 gives "Spec (v2.1)".
            this.displayname = this.name + " (v" + this.majorversion.ToString() + "." + this.minorversion.ToString() + ")";
            this.status = status;
            this.type = type;
            // Trim removes leading and trailing spaces and '>' characters, so type "Manual" with
            // empty subtype and classification becomes "Manual" rather than "Manual >  > ".
            this.typefull = (type + " > " + subtype + " > " + classification).Trim(' ', '>');
            this.format = format;
            this.isbinder = isbinder;
            this.islocked = islocked;
            this.modifieddate = modifieddate;
            this.createddate = createddate;
            this.documentnumber = documentnumber;
            this.customfield1 = customfield1;
            this.customfield2 = customfield2;
            this.customfield3 = customfield3;
            this.customfield4 = customfield4;
            // New documents start neither selectable nor removable and in GET mode; callers can
            // change all three through the public setters.
            this.selectable = false;
            this.removable = false;
            this.mode = "GET";
        }

        public int Id { get; protected set; }
        public String name { get; }
        public String title { get; }
        public int majorversion { get; }
        public int minorversion { get; }
        public String displayname { get; }
        public String status { get; protected set; }
        public String type { get; }
        public String typefull { get; }
        public String format { get; }
        public bool isbinder { get; }
        public bool islocked { get; }
        public DateTime modifieddate { get; }
        public DateTime createddate { get; }
        public String lifecycle { get; protected set; }
        public String customfield1 { get; }
        public String customfield2 { get; }
        public String customfield3 { get; }
        public String customfield4 { get; }
        public String documentnumber { get; }
        public bool selectable { get; set; }
        public bool removable { get; set; }
        public String mode { get; set; }

        public String extref
        {
            get
            {
                // For example, Id 42, version 1.0 and mode GET give "42:1:0:GET", so changing mode
                // changes the key.
                return Id.ToString() + ":" + majorversion.ToString() + ":" + minorversion.ToString() + ":" + mode;
            }
        }
    }
}
