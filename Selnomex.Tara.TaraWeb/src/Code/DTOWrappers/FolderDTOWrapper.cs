/*
 * Adapts a FolderDTO for data binding, exposing its ObjectId as a string and its Title unchanged;
 * both properties read the DTO stored by init, so init must be called first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.TaraWeb.Code.DTOWrappers
{
    public class FolderDTOWrapper : WrapperDataSource.Wrapper
    {
        private FolderDTO _obj;
        private DTOWrapperContext Context { get; set; }

        public void init(object obj, object context)
        {
            _obj = (FolderDTO)obj;
            // The context must be a DTOWrapperContext or null, or the cast throws.
            Context = (DTOWrapperContext)context;
        }
        public string ObjectId
        {
            get
            {
                return _obj.ObjectId.ToString();
            }
        }
        public string Title
        {
            get
            {
                return _obj.Title;
            }
        }
        public IComparer GetComparer(string sortExpr, bool descending)
        {
            throw new NotImplementedException();
        }
    }
}
