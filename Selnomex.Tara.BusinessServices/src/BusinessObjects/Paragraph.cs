/*
 * Exposes one paragraph record as typed properties. Each property reads and writes a named field
 * in the base class's property store, and the constructor fixes the DTO type and the record type.
 * No property computes or checks anything, so values are stored exactly as assigned.
 */
using System;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    public class Paragraph : BusinessObject
    {
        /// <summary>
        /// Sets _dtoType to ParagraphDTO; the subclasses shown here cast the result of
        /// base.GetDto() to this type. Sets _recordType to "Paragraph".
        /// </summary>
        public Paragraph()
            : base()
        {
            _dtoType = typeof(ParagraphDTO);
            _recordType = "Paragraph";
        }

        #region Properties

        /// <summary>
        /// DocumentId and ReviewId are integer fields, read through getIntProperty.
        /// </summary>
        public int DocumentId
        {
            get
            {
                return getIntProperty("DocumentId");
            }
            set
            {
                setProperty("DocumentId", value);
            }
        }

        public int ReviewId
        {
            get
            {
                return getIntProperty("ReviewId");
            }
            set
            {
                setProperty("ReviewId", value);
            }
        }

        /// <summary>
        /// Unlike the integer document and review ids, the parent, source and own paragraph ids are
        /// held as strings, so any comparison on them is a string comparison.
        /// </summary>
        public String ParentParagraphId
        {
            get
            {
                return getProperty("ParentParagraphId");
            }
            set
            {
                setProperty("ParentParagraphId", value);
            }
        }

        public String SourceParagraphId
        {
            get
            {
                return getProperty("SourceParagraphId");
            }
            set
            {
                setProperty("SourceParagraphId", value);
            }
        }

        public String ParagraphId
        {
            get
            {
                return getProperty("ParagraphId");
            }
            set
            {
                setProperty("ParagraphId", value);
            }
        }

        /// <summary>
        /// ParagraphNumber and Position are two separate stored fields, and setting one does not
        /// change the other.
        /// </summary>
        public Int32 ParagraphNumber
        {
            get
            {
                return getIntProperty("ParagraphNumber");
            }
            set
            {
                setProperty("ParagraphNumber", value);
            }
        }

        /// <summary>
        /// The view HTML and the edit HTML are stored independently, and nothing here keeps them in
        /// step.
        /// </summary>
        public String ParagraphViewHtml
        {
            get
            {
                return getProperty("ParagraphViewHtml");
            }
            set
            {
                setProperty("ParagraphViewHtml", value);
            }
        }

        public String ParagraphEditHtml
        {
            get
            {
                return getProperty("ParagraphEditHtml");
            }
            set
            {
                setProperty("ParagraphEditHtml", value);
            }
        }

        public Int32 Position
        {
            get
            {
                return getIntProperty("Position");
            }
            set
            {
                setProperty("Position", value);
            }
        }

        /// <summary>
        /// Written with setProperty and read back through getEnumProperty, which converts the
        /// stored value to ParagraphType.
        /// </summary>
        public ParagraphType ParagraphType
        {
            get
            {
                return getEnumProperty<ParagraphType>("ParagraphType");
            }
            set
            {
                setProperty("ParagraphType", value);
            }
        }

        /// <summary>
        /// This is a plain stored count; nothing in this class increments it.
        /// </summary>
        public Int32 ModificationCount
        {
            get
            {
                return getIntProperty("ModificationCount");
            }
            set
            {
                setProperty("ModificationCount", value);
            }
        }

        /// <summary>
        /// SubjectId is an integer field, read through getIntProperty.
        /// </summary>
        public Int32 SubjectId
        {
            get
            {
                return getIntProperty("SubjectId");
            }
            set
            {
                setProperty("SubjectId", value);
            }
        }

        /// <summary>
        /// CreateDate and UpdateDate are only stored. This class never sets them, so callers must
        /// assign them.
        /// </summary>
        public DateTime CreateDate
        {
            get
            {
                return getDateTimeProperty("CreateDate");
            }
            set
            {
                setProperty("CreateDate", value);
            }
        }

        public DateTime UpdateDate
        {
            get
            {
                return getDateTimeProperty("UpdateDate");
            }
            set
            {
                setProperty("UpdateDate", value);
            }
        }

        #endregion Properties
    }
}
