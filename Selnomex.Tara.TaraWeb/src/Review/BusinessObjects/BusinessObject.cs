using System;
using System.Collections.Generic;
using log4net;
using System.Reflection;
using Selnomex.Tara.BSInterface;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using System.Xml.Serialization;
using System.Text;

namespace Selnomex.Tara.TaraWeb.Review.BusinessObjects
{

	/// <summary>
	/// This is the super abstract class representing a
	/// generic business object in the system. Every action
	/// that user performs should be performed on any of the
	/// valid business object. The business object (server side)
	/// implemnents user operations by invoking related web services.
	/// Each business object based on this base class should have
	/// at least a default parameterized constructor. 
	/// </summary>
	public abstract class BusinessObject<T> where T : iBusinessObjectEvent<T>
	{
        #region Static variables

        protected static readonly ILog _log
            = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Resolved once when each closed generic type is first initialised, so an instance passed
        /// to SetInstance afterwards is not seen by that type; a failure here surfaces as a type
        /// initialisation error.
        /// </summary>
        protected static readonly BSInterface.BSInterface _bsMgr = BSManagerFactory.GetInstance();

        #endregion


        #region Data Members
        /// <summary>
        /// Global unique identifier of the business object.
        /// </summary>
        [XmlIgnore]
        public Guid ObjectGuid
        {
            get
            {
                return _objectGuid;
            }
        }
        protected Guid _objectGuid;

        /// <summary>
        /// Database identifier of the business object
        /// </summary>
        [XmlAttribute]
        public  Int32 ObjectId
        {
            get
            {
                    return _objectId;
            }
        }
        protected Int32 _objectId;
        
        /// <summary>
        /// Business rule error messages of the business object.
        /// </summary>
        [XmlAttribute]
        public List<String> BusinessRuleErrorMsg
        {
            get
            {
                return _businessRuleErrorMsg;
            }
        }
        protected List<String> _businessRuleErrorMsg;

        /// <summary>
        /// Status of the business object.
        /// </summary>
        [XmlAttribute]
        public BusinessObjectStatus Status
        {
            get
            {
                return _status;
            }
        }
        protected BusinessObjectStatus _status;
        #endregion

        #region Constructor
        /// <summary>
        /// Creates a new instance representing the given or a new 
        /// business object.  Any new instance creation implies
        /// that an entry has to be made in the database after 
        /// validating the business rules.
        /// </summary>
        protected BusinessObject()
        {
            // Each new object gets a fresh GUID and id 0, which marks it as not yet stored; the
            // status starts as New.
            _objectGuid = Guid.NewGuid();
            _objectId = 0;
            _businessRuleErrorMsg = new List<string>();
            _status = BusinessObjectStatus.New;
        }

        #endregion
		
        #region Methods..
        
        /// <summary>
        /// Save changes made to the business object
        /// </summary>
		public virtual void Save()
		{
		}
		
        /// <summary>
        /// Deletes the business object form the system.
        /// </summary>
		public virtual void Delete()
		{
		}

        /// <summary>
        /// Copy objects
        /// </summary>
        /// <param name="newObj"></param>
        public virtual void CopyTo(T newObj)
		{
		}

        /// <summary>
        /// Creates object from XML.
        /// </summary>
        /// <param name="xmlElement">XElement containing XML</param>
        /// <returns></returns>
        public static T Create(XElement xmlElement)
        {
            // Deserialises the element as T; XmlSerializer needs a public parameterless
            // constructor on T, and malformed content raises InvalidOperationException.
            T temp;
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            using (XmlReader xmlReader = xmlElement.CreateReader())
            {
                temp = (T)xmlSerializer.Deserialize(xmlReader);
            }
            return temp;
        }
        
        /// <summary>
        /// Make XElement from object based on the model.
        /// </summary>
        /// <returns></returns>
        public virtual XElement CreateXElement()
        {
            // The serializer is typed to T while this is passed as the object, so the instance
            // must be a T or the call throws.
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            StringBuilder stringBuilder = new StringBuilder(string.Empty);
            using (XmlWriter xmlWriter = XmlWriter.Create(stringBuilder))
            {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                // An empty prefix and namespace pair stops the serializer adding the default xsi
                // and xsd declarations to the root element.
                ns.Add(string.Empty, string.Empty);
                xmlSerializer.Serialize(xmlWriter, this, ns);
            }
            // The text is parsed only after the writer is disposed, because disposal flushes the
            // last of the output into the builder.
            return XElement.Parse(stringBuilder.ToString());
        }

        #endregion

	}
}
