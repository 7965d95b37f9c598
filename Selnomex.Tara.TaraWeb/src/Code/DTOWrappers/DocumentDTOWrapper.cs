/*
 * Adapts a DocumentDTO for data binding. init stores the DTO and a DTOWrapperContext, and the
 * properties either pass DTO fields through or turn coded values into display text. TocLevel maps
 * its two special levels to words, CreateDate is formatted through AppManager for the login
 * context, and PreparationStatusText turns the conversion status code into a localized label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using Selnomex.Tara.TaraWeb;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.TaraWeb.Code.DTOWrappers
{
    public class DocumentDTOWrapper : WrapperDataSource.Wrapper
    {
        private DocumentDTO _obj;
        private DTOWrapperContext _context;

        public void init(object obj, object context)
        {
            _obj = (DocumentDTO)obj;
            _context = (DTOWrapperContext)context;
        }
        public string ObjectId
        {
            get
            {
                return _obj.ObjectId.ToString();
            }
        }
        public DocumentDTO Dto
        {
            get
            {
                return _obj;
            }
        }
        public string Title
        {
            get
            {
                return _obj.Title;
            }
        }
        public string FileName
        {
            get
            {
                return _obj.FileName;
            }
        }
        public string TocLevel
        {
            get
            {
                var ret = _obj.TocLevel;
                // -1 shows as "All", 0 as "None" and any other level as its number, so 3 gives
                // "3".
                switch (ret)
                {
                    case -1:
                        return "All";
                    case 0:
                        return "None";
                    default:
                        return ret.ToString();
                }
            }
        }
        public string CreateDate
        {
            get
            {
                // Passes false as the last argument, where the comment wrapper passes true for its
                // date.
                return _context.AppManager.FormatDateForDisplay(_context.LoginContext, _obj.CreateDate, false);
            }
        }

        public string PreparationStatus
        {
            get
            {
                // Returns the raw conversion status code; PreparationStatusText gives the display
                // form of the same value.
                return _obj.ConvertStatus;
            }
        }

        public string PreparationStatusText
        {
            get
            {
                string ret = _obj.ConvertStatus;
                switch (ret)
                {
                    case "C":
                        return Resources.DTOWrappers.CustomResource2;
                    case "Q":
                        return Resources.DTOWrappers.CustomResource3;
                    case "F":
                        // The "F" label is wrapped in an errorlabelgrid span, so this text is HTML
                        // and shows its styling only when rendered unencoded.
                        return "<span class=\"errorlabelgrid\">" + Resources.DTOWrappers.CustomResource4 + "</span>";
                    default:
                        // Codes other than C, Q and F, null included, produce null.
                        return null;
                }
            }
        }
        public string ExtRef
        {
            get
            {
                return _obj.ExtRef;
            }
        }
        public string ExtSource
        {
            get
            {
                return _obj.ExtSource;
            }
        }
        public IComparer GetComparer(string sortExpr, bool descending)
        {
            throw new NotImplementedException();
        }
    }
}
