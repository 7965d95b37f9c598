/*
 * Holds one history row for a comment (comment id, subject, update date, action and status) as a
 * business object whose values live in the base property store under CommentHistoryDTO keys.
 * GetDto adds nothing; it only narrows the base result to CommentHistoryDTO.
 */
using System;

using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.FileFormats;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    public class CommentHistory : BusinessObject
    {
        public CommentHistory() : base()
        {
           

            _dtoType = typeof(CommentHistoryDTO);
            _recordType = CommentHistoryDTO.RECORD_TYPE;
        }

        public override object GetDto()
        {
            // Returns the base DTO as is; the cast fails if the base ever builds a type other than
            // the CommentHistoryDTO set in the constructor.
            return (CommentHistoryDTO) base.GetDto();
        }

        public int CommentId
        {
            set { setProperty(CommentHistoryDTO.COMMENT_ID, value); }
            get { return getIntProperty(CommentHistoryDTO.COMMENT_ID); }
        }

        public int SubjectId
        {
            set { setProperty(CommentHistoryDTO.SUBJECT_ID, value); }
            get { return getIntProperty(CommentHistoryDTO.SUBJECT_ID); }
        }

        public DateTime UpdateDate
        {
            set { setProperty(CommentHistoryDTO.UPDATE_DATE, value); }
            get { return getDateTimeProperty(CommentHistoryDTO.UPDATE_DATE); }
        }

        public string CommentAction
        {
            set { setProperty(CommentHistoryDTO.COMMENT_ACTION, value); }
            get { return getProperty(CommentHistoryDTO.COMMENT_ACTION); }
        }

        public string Status
        {
            set { setProperty(CommentHistoryDTO.STATUS, value); }
            get { return getProperty(CommentHistoryDTO.STATUS); }
        }        
    }
}
