/*
 * Carries a BusinessObjectOperation through standard .NET event arguments, so handlers can tell
 * which operation raised the event. Either constructor sets the value, and the public Operation
 * property can still change it afterwards.
 */
using System;
using System.Xml.Serialization;
using Selnomex.Tara.TaraWeb.Review.BusinessObjects;

namespace Selnomex.SelleTra.OfflineWeb.BusinessObjects
{
    public class BusinessObjectEventArgs : EventArgs
    {
        private BusinessObjectOperation _operation;

        public BusinessObjectOperation Operation
        {
            get { return _operation; }
            set { _operation = value; }
        }

        /// <summary>
        /// With no argument, the operation defaults to Create.
        /// </summary>
        public BusinessObjectEventArgs()
        {
            _operation = BusinessObjectOperation.Create;
        }

        /// <summary>
        /// Stores the given operation as it is, so the Create default applies only when the
        /// parameterless constructor is used.
        /// </summary>
        public BusinessObjectEventArgs(BusinessObjectOperation operation)
        {
            _operation = operation;
        }
    }
}
