/*
 * Maps a comment like's data record onto typed properties named by the CommentLikeDTO fields and
 * reads and writes them through BusinessObject's record accessors. Saving, reloading and deleting
 * are inherited unchanged, and Document's delete removes each like of a review's document this
 * way.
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
    /// <summary>
    /// One rating record by a subject on a comment; stored under CommentLikeDTO fields.
    /// </summary>
    public class CommentLike : BusinessObject
    {
        public const string CommentIdAttribute = "CommentId";

        public CommentLike() : base()
        {
           

            // The base class needs both fields: GetDto builds from _dtoType, and ReloadFromDb and
            // the logs use _recordType. init must still supply the record before any property is
            // read.
            _dtoType = typeof(CommentLikeDTO);
            _recordType = CommentLikeDTO.RECORD_TYPE;
        }

        public override object GetDto()
        {
            // The cast throws if the record yields another type; the return type stays object to
            // match the override.
            return (CommentLikeDTO) base.GetDto();
        }


        public int CommentId
        {
            set { setProperty(CommentLikeDTO.COMMENT_ID, value); }
            get { return getIntProperty(CommentLikeDTO.COMMENT_ID); }
        }

        public int SubjectId
        {
            set { setProperty(CommentLikeDTO.SUBJECT_ID, value); }
            get { return getIntProperty(CommentLikeDTO.SUBJECT_ID); }
        }

        /// <summary>
        /// Rating value kept as a string; no check is made here on what it may hold.
        /// </summary>
        public string Likes
        {
            set { setProperty(CommentLikeDTO.LIKES, value); }
            get { return getProperty(CommentLikeDTO.LIKES); }
        }

        public DateTime CreateDate
        {
            set { setProperty(CommentLikeDTO.CREATE_DATE, value); }
            // These setters only store values; nothing in this class stamps the dates.
            get { return getDateTimeProperty(CommentLikeDTO.CREATE_DATE); }
        }

        public DateTime UpdateDate
        {
            set { setProperty(CommentLikeDTO.UPDATE_DATE, value); }
            get { return getDateTimeProperty(CommentLikeDTO.UPDATE_DATE); }
        }
    }
}
