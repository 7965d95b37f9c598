/*
 * Extends the document model with four review fields (type, title, due date and next action), all
 * held as strings. One constructor builds a lightweight review through the protected base
 * constructor, setting only Id, status and lifecycle alongside the review fields. The other
 * forwards every document field to the lifecycle-aware base constructor, so the display name and
 * type path are derived there.
 */
using System;
using Newtonsoft.Json.Linq;


namespace Selnomex.Tara.VeevaVaultSystemConnector.Context
{
    public class DocumentReview : Document
    {
        public DocumentReview(int id,
                        String selleTraType,
                        String selleTraTitle,
                        String selleTraDuedate,
                        String selleTraNextAction,
                        String status,
                        String lifecycle)
        {
            // These go through the base class's protected setters; other document properties,
            // including displayname, typefull and mode, keep their defaults, so extref for Id 7
            // reads "7:0:0:".
            this.Id = id;
            this.SelleTraType = selleTraType;
            this.SelleTraTitle = selleTraTitle;
            this.SelleTraDuedate = selleTraDuedate;
            this.SelleTraNextAction = selleTraNextAction;
            this.status = status;
            this.lifecycle = lifecycle;
        }

        /// <summary>
        /// Chains to the base constructor that accepts lifecycle, then assigns only the
        /// review-specific fields.
        /// </summary>
        public DocumentReview(int id,
                              String selleTraType,
                              String selleTraTitle,
                              String selleTraDuedate,
                              String selleTraNextAction,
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
        : base(id, name, title, majorversion, minorversion, status, type, subtype, classification, format, isbinder, islocked, modifieddate, createddate, documentnumber, lifecycle, customfield1, customfield2, customfield3, customfield4)
        {
            this.SelleTraType = selleTraType;
            this.SelleTraTitle = selleTraTitle;
            this.SelleTraDuedate = selleTraDuedate;
            this.SelleTraNextAction = selleTraNextAction;
        }

        public String SelleTraType { get; }
        public String SelleTraTitle { get; }
        /// <summary>
        /// The due date is kept as text and is not parsed.
        /// </summary>
        public String SelleTraDuedate { get; }
        public String SelleTraNextAction { get; }
    }
}
