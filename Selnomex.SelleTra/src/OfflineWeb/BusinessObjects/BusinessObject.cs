/*
 * Abstract base for XML-serializable business objects of type T. Each new object gets a fresh
 * Guid, id 0 and New status. Create turns an XElement into a T through XmlSerializer, and
 * CreateXElement does the reverse for the current instance. Save, Delete and CopyTo do nothing
 * until a subclass overrides them.
 */
using System;
using System.Text;
using log4net;
using System.Reflection;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.TaraWeb.Review.BusinessObjects;

namespace Selnomex.SelleTra.OfflineWeb.BusinessObjects
{
    public abstract class BusinessObject<T>
        where T: iBusinessObjectEvent<T>
    {
        protected static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Resolved once per closed generic type, when that type initializes, so SetInstance or a
        /// live HttpContext must exist by then; otherwise the InvalidOperationException surfaces
        /// wrapped in a TypeInitializationException.
        /// </summary>
        protected static readonly BSInterface _bsMgr = BSManagerFactory.GetInstance();

        protected Guid _objectGuid;
        protected int _objectId;
        protected BusinessObjectStatus _status;

        [XmlIgnore]
        public Guid ObjectGuid { get { return _objectGuid; } }

        [XmlAttribute]
        public int ObjectId { get { return _objectId; } }

        [XmlAttribute]
        public BusinessObjectStatus Status { get { return _status; } }

        protected BusinessObject()
        {
            _objectGuid = Guid.NewGuid();
            _objectId = 0;
            _status = BusinessObjectStatus.New; 
        }
        
        public virtual void Save()
        {
        }

        public virtual void Delete()
        {
        }

        public virtual void CopyTo(T newObj)
        {
        }

        public static T Create(XElement xmlElement)
        {
            T newObject;

            XmlSerializer serializer = new XmlSerializer (typeof(T));
            using (XmlReader reader = xmlElement.CreateReader ())
                newObject = (T)serializer.Deserialize (reader);

            return newObject;
        }

        public virtual XElement CreateXElement()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));

            StringBuilder builder = new StringBuilder(string.Empty);
            using (XmlWriter writer = XmlWriter.Create(builder))
            {
                // Mapping the empty prefix to the empty namespace stops the serializer from
                // emitting its default xsi and xsd declarations on the root element.
                XmlSerializerNamespaces emptyNs = new XmlSerializerNamespaces();
                emptyNs.Add(string.Empty, string.Empty);
                serializer.Serialize(writer, this, emptyNs);
            }

            return XElement.Parse(builder.ToString());
        }
    }
}
