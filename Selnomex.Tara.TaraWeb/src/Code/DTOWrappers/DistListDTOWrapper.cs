/*
 * Adapts a DistListDTO for data binding, exposing its ObjectId as a string and its Title
 * unchanged; init must run before either property is read, since both read the stored DTO.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using Selnomex.Tara.TaraWeb;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.TaraWeb.Code.DTOWrappers
{
    internal class DistListDTOWrapper : WrapperDataSource.Wrapper
    {
        private DistListDTO _obj;
        private DTOWrapperContext Context { get; set; }

        public void init(object obj, object context)
        {
            _obj = (DistListDTO)obj;
            // The context must be a DTOWrapperContext or null, or this cast throws.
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
