/*
 * Carries the business-object operation an event refers to: the parameterless constructor defaults
 * it to Create, and the setter can change it later.
 */
using System;
using System.Web;

namespace Selnomex.Tara.TaraWeb.Review.BusinessObjects
{
    public class BusinessObjectEventArgs : EventArgs
    {
        public BusinessObjectOperation Operation
        {
            get { return _operation; }
            set { _operation = value; }
        }
        private BusinessObjectOperation _operation;

        public BusinessObjectEventArgs()
        {
            _operation = BusinessObjectOperation.Create;
        }

        public BusinessObjectEventArgs(BusinessObjectOperation operation)
        {
            _operation = operation;
        }

    }
}
