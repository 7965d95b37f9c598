/*
 * Adapts a FileFormatViewModeDTO for data binding, passing its names and frameset through and
 * giving localized descriptions to the "normal" and "layout" view modes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Globalization;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.TaraWeb.Code.DTOWrappers
{
    public class FileFormatViewModeDTOWrapper : WrapperDataSource.Wrapper
    {

        private FileFormatViewModeDTO _obj;

        private DTOWrapperContext Context { get; set; }
        public void init(object obj, object context)
        {
            _obj = (FileFormatViewModeDTO)obj;
            Context = (DTOWrapperContext)context;
        }
        public FileFormatViewModeDTO Dto
        {
            get
            {
                return _obj;
            }
        }

        public string Name
        {
            get
            {
                return _obj.Name;
            }
        }

        public string DisplayName
        {
            get
            {
                return _obj.DisplayName;
            }
        }

        public string Frameset
        {
            get
            {
                return _obj.Frameset;
            }
        }

        public string Description
        {
            get
            {
                // Name is trimmed and lower-cased with the invariant culture, so " Normal "
                // matches "normal"; a null Name skips both branches and keeps the DTO's own
                // description.
                if (_obj.Name != null && _obj.Name.Trim().ToLower(CultureInfo.InvariantCulture).Equals("normal"))
                {
                    // Writes the localized text back into the DTO, so the change is visible to
                    // anything else holding the same DTO, not only to this getter.
                    _obj.Description = Resources.ReviewToolbar.NormalView;
                }
                else if (_obj.Name != null && _obj.Name.Trim().ToLower(CultureInfo.InvariantCulture).Equals("layout"))
                {
                    _obj.Description = Resources.ReviewToolbar.LayoutView;
                }
                return _obj.Description;
            }
        }

        public IComparer GetComparer(string sortExpr, bool descending)
        {
            throw new NotImplementedException();
        }
    }
}
