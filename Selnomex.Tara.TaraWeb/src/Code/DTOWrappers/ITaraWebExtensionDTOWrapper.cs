/*
 * Adapts a TaraWebExtensionEntryDTO for data binding, exposing the entry's fields as strings under
 * the DTO's own member names, lowercase ones included.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.TaraWeb.Code.DTOWrappers
{
    public class ITaraWebExtensionDTOWrapper : WrapperDataSource.Wrapper
    {

        private TaraWebExtensionEntryDTO _obj;

        private DTOWrapperContext Context { get; set; }
        public void init(object obj, object context)
        {
            _obj = (TaraWebExtensionEntryDTO)obj;
            // init must run before any property is read, since every property dereferences the
            // stored entry.
            Context = (DTOWrapperContext)context;
        }

        public string ControlSetName
        {
            get
            {
                return _obj.ControlSetName.ToString();
            }
        }

        public string location
        {
            get
            {
                return _obj.location.ToString();
            }
        }

        public string path
        {
            get
            {
                // path is returned as stored, while the other properties go through ToString.
                return _obj.path;
            }
        }

        public string buttonCaption
        {
            get
            {
                return _obj.buttonCaption.ToString();
            }
        }

        public string tooltip
        {
            get
            {
                return _obj.tooltip.ToString();
            }
        }

        public string screenTitle
        {
            get
            {
                return _obj.screenTitle.ToString();
            }
        }

        public IComparer GetComparer(string sortExpr, bool descending)
        {
            throw new NotImplementedException();
        }

    }
}
