/*
 * Wraps one EditVersionDTO so a grid can bind to it, exposing the DTO's fields as read-only
 * properties. IDs are exposed as strings, and numbers and the status code are passed through
 * unchanged. init must run before any property is read, since it sets both the DTO and the
 * context. UpdateDate and StatusDescription also read the app manager and login context from that
 * context.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using Selnomex.Tara.TaraWeb;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.TaraWeb.Code.DTOWrappers
{
    /// <summary>
    /// Wrapper for one version of an edit.
    /// </summary>
    public class EditVersionDTOWrapper : WrapperDataSource.Wrapper
    {        
        private EditVersionDTO _obj;

        /// <summary>
        /// Supplies the app manager and login context for date formatting and status lookups, and
        /// stays null until init runs.
        /// </summary>
        private DTOWrapperContext _context;

        public void init(object obj, object context)
        {
            _obj = (EditVersionDTO)obj;
            // A context of any other type makes this cast throw InvalidCastException, as a wrong
            // object does in the cast above.
            _context = (DTOWrapperContext)context;
        }

        public string ObjectId
        {
            get
            {
                return _obj.ObjectId.ToString();
            }
        }

        public string EditId
        {
            get
            {
                return _obj.EditId.ToString();
            }
        }

        public int Version
        {
            get
            {
                return _obj.Version;
            }

        }
        public string UpdateDate
        {
            get
            {
                // Formatted through the app manager with the login context each time it is read,
                // not stored on the wrapper.
                return _context.AppManager.FormatDateForDisplay(_context.LoginContext, _obj.UpdateDate, true);
            }
        }

        public string Status
        {
            get
            {
                return _obj.Status;
            }
        }

        /// <summary>
        /// The description comes from the "H" group of status codes.
        /// </summary>
        public string StatusDescription
        {
            get
            {
                return _context.AppManager.StatusCodes.GetStatusCodeDesc("H", _obj.Status);
            }
        }

        public int ModificationCount
        {
            get
            {
                return _obj.ModificationCount;
            }
        }

        public int LastUpdatedBySubjectId
        {
            get
            {
                return _obj.LastUpdatedBySubjectId;
            }
        }

        public int UploadedBySubjectId
        {
            get
            {
                return _obj.UploadedBySubjectId;
            }
        }

        /// <summary>
        /// Always throws.
        /// </summary>
        public IComparer GetComparer(string sortExpr, bool descending)
        {
            throw new NotImplementedException();
        }
    }
}
