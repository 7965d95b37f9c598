/*
 * Holds one review type row as typed properties over the base record. GetDto first runs the base
 * conversion and then sets the DTO's IsReviewTypeEnabled from the int IsEnabled column. The
 * business object and its DTO therefore carry the same flag with different types, an int on one
 * side and a bool on the other.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    /// <summary>
    /// Review type record. IsEnabled is stored as an int and exposed on the DTO as a bool.
    /// </summary>
    public class ReviewType : BusinessObject
    {
        /// <summary>
        /// The ReviewType value of a real review, as opposed to a template.
        /// </summary>
        public const string REVIEW = Reviews.REVIEWTYPE_REVIEW;

        #region constructor

        public ReviewType()
        {
            _dtoType = typeof(ReviewTypeDTO);
            _recordType = "ReviewType";
        }
        #endregion

        #region implementation
        public int ParentReviewTypeId
        {
            get
            {
                return getIntProperty("ParentReviewTypeId");
            }
            set
            {
                setProperty("ParentReviewTypeId", value);
            }
        }

        public int WorkgroupId
        {
            get
            {
                return getIntProperty("WorkgroupId");
            }
            set
            {
                setProperty("WorkgroupId", value);
            }
        }
        
        public string ReviewTypeName
        {
            get
            {
                return getProperty("ReviewTypeName");
            }
            set
            {
                setProperty("ReviewTypeName", value);
            }
        }

        public string ReviewTypeDescription
        {
            get
            {
                return getProperty("ReviewTypeDescription");
            }
            set
            {
                setProperty("ReviewTypeDescription", value);
            }
        }

        public string ReviewFlow
		{
			get
			{
				return getProperty("ReviewFlow");
			}
			set
			{
				setProperty("ReviewFlow", value);
			}
		}

        /// <summary>
        /// The flag is an int on this object but a bool on the DTO. Code that compares it here must
        /// test against 0, while code reading the DTO sees true or false.
        /// </summary>
        public int IsEnabled
        {
            get
            {
                return getIntProperty("IsEnabled");
            }
            set
            {
                setProperty("IsEnabled", value);
            }
        }

        /// <summary>
        /// The bool assignment runs after the base conversion, so it is the value
        /// IsReviewTypeEnabled ends with, whatever the base conversion put there.
        /// </summary>
        public override object GetDto()
        {
            ReviewTypeDTO dto = (ReviewTypeDTO)base.GetDto();
            // Convert.ToBoolean makes any nonzero value true and 0 false.
            dto.IsReviewTypeEnabled = System.Convert.ToBoolean(this.IsEnabled);
            return dto;
        }

        #endregion
    }
}
