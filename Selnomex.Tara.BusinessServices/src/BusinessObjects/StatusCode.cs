/*
 * Read-only view of a status code record: its type, status, basic status and description are
 * record fields with no setters. The language code is not stored but built from the object id.
 */
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    public class StatusCode : BusinessObject
    {
        #region constructor

        public StatusCode()
        {
            _dtoType = typeof(StatusCodeDTO);
            _recordType = "StatusCode";
        }
        #endregion

        #region property

        public string StatusType
        {
            get
            {
                return getProperty("StatusType");
            }
        }

        public string Status
        {
            get
            {
                return getProperty("Status");
            }
        }

        public string BasicStatus
        {
            get
            {
                return getProperty("BasicStatus");
            }
        }

        public string Description
        {
            get
            {
                return getProperty("Description");
            }
        }

        /// <summary>
        /// Derived from the object id rather than read from the record; for example, an object id
        /// of 12 gives "SC_12".
        /// </summary>
        public string LanguageCode
        {
            get
            {
                return "SC_" + ObjectId.ToString();
            }
        }

        #endregion
    }
}
