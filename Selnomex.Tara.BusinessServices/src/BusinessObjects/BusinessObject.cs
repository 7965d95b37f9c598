using System;
using System.Globalization;
using System.Diagnostics;
using System.Xml;
using System.Xml.Linq;
using System.Reflection;

using log4net;

using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.Events;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.Events;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
	/// <summary>
	/// BusinessObject superclass
	/// </summary>
	public class BusinessObject
	{
        /// <summary>
        /// Column of the record id every record type has.
        /// </summary>
        public const string ObjectIdAttribute = "ObjectId";


        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        
        protected DataRecord _rec = null;
		protected string _recordType;
        protected IBusinessObjectManager _businessObjectMgr;
        protected Type _dtoType;
        
        public virtual void init(IBusinessObjectManager businessObjectMgr, DataRecord rec)
		{
			_businessObjectMgr = businessObjectMgr;
			_rec = rec;
		}
	
        public virtual void UpdateInDb(RdbTransaction trans)
		{
            bool IsNew = !ExistsInDb;
            _businessObjectMgr.BSManager.RaiseEvent(new BusinessObjectEventArgs("BSManager.BusinessObjectPreUpdate") { BusinessObject = this, IsNew = IsNew, RdbTransaction = trans });
			log.Debug("BusinessObject::UpdateInDb: " + this._recordType + " " + this.ObjectId);
			_businessObjectMgr.BSManager.DataStore.UpdateInDb(trans, _rec);
            _businessObjectMgr.BSManager.RaiseEvent(new BusinessObjectEventArgs("BSManager.BusinessObjectPostUpdate") { BusinessObject = this, IsNew = IsNew, RdbTransaction = trans });
		}

		public virtual void UpdateInDb()
		{
            UpdateInDb(null);
		}

        public virtual void DeleteFromDb(RdbTransaction trans, LoginContext loginContext)
		{
			log.Debug("BusinessObject::DeleteFromDb: " + this._recordType + " " + this.ObjectId);

			bool ownTrans = (trans == null);

			RdbManager rdbMgr = _businessObjectMgr.BSManager.RdbManager;
			try
			{
				if (ownTrans)
				{
					trans = rdbMgr.GetTransaction(loginContext);
				}
				
				// We know that if it's possible to create a config for this object type (e.g. User) 
				// Then this function must delete the config entries. Until such time as this relationship is
				// imposed in code, we need to ignore it here (otherwise we get errors when deleting a Config)
				if (this._recordType != "Config")
				{
                    ObjectType objectType;
                    if (Enum.IsDefined(typeof(ObjectType), this._recordType.ToUpper(CultureInfo.InvariantCulture)))
                    {
                        objectType = (ObjectType)Enum.Parse(typeof(ObjectType), this._recordType.ToUpper(CultureInfo.InvariantCulture));
                        _businessObjectMgr.BSManager.ConfigManager.DeleteListOfConfiguration(null, trans, objectType, this.ObjectId);
                    }
				}

				//Delete Settings
				if(this._recordType != "Settings")
				{
					_businessObjectMgr.BSManager.SettingsManager.DeleteSettings(trans, this._recordType, this.ObjectId, null , null);
				}

                _businessObjectMgr.BSManager.RaiseEvent(new BusinessObjectEventArgs("BSManager.BusinessObjectPreDelete") { BusinessObject = this, RdbTransaction = trans });
                
                _businessObjectMgr.BSManager.DataStore.DeleteFromDb(trans, _rec);
				
				_businessObjectMgr.BSManager.RaiseEvent(new BusinessObjectEventArgs("BSManager.BusinessObjectPostDelete") { BusinessObject = this, RdbTransaction = trans });

				if (ownTrans)
				{
					rdbMgr.CommitTransaction(trans);
				}
			}
			finally 
			{
				if (ownTrans)
				{
					rdbMgr.CloseTransaction(trans);
				}
			}
		}

		public bool ExistsInDb
		{
			get { return _rec.Exists; }
		}

		public bool Dirty
		{
			get { return _rec.Dirty; }
		}

		public virtual void ReloadFromDb()
		{
			log.Debug("BusinessObject::ReloadFromDb: " + this._recordType + " " + this.ObjectId);
			_rec = _businessObjectMgr.BSManager.DataStore.GetRecord(null, _recordType, _rec.ObjectId);
		}


		public virtual void AllocateNewObjectId()
		{
			_rec.ObjectId = _businessObjectMgr.BSManager.DataStore.NewObjectId(_rec.RecordType);
			_rec.Exists = false;
			_rec.Dirty = true;
		}
	
		
		// Allow subclasses to provide some type safety against objects
		public string getProperty(string name)
		{
			return _rec.GetProperty(name);
		}
		public virtual void setProperty(string name, object value)
		{
			_rec.SetProperty(name, value);
		}

		public T getEnumProperty<T>(string name) {
			return _rec.GetEnumProperty<T>(name);
		}

		public int getIntProperty(string name)
		{
			return _rec.GetIntProperty(name);
		}
		public bool getBoolProperty(string name)
		{
			return _rec.GetBoolProperty(name);
		}
		public DateTime getDateTimeProperty(string name)
		{
			return _rec.GetDateTimeProperty(name);
		}

		public string RecordType { get { return _recordType; } }
		public virtual int ObjectId { get { return _rec.ObjectId; } }

        /// <summary>
        /// Gets the SOAP object to use to return one of these BusinessObjects in a 
        /// web service call
        /// </summary>
        /// <returns></returns>
        public virtual object GetDto()
        {
            return _rec.GetDto(_dtoType);
        }

		public override string ToString()
		{
            return _rec.RecordType + ":" + _rec.ObjectId.ToString();
		}


		// Return a representation of this object's data. This method needs to be implemented for each Business Object, 
		// so that a standard set of fields are returned that describe the the BusinessObject
		// Useful for UI where you needed to get all the data for a BusinessObject (for auto generated HTML views for instance
		public virtual XmlElement GetAsXml(XmlDocument doc, string elementName)
		{
			return _businessObjectMgr.BSManager.DataStore.RecordToXml(doc, elementName, _rec);
		}

		public virtual XElement GetAsXml(string elementName)
		{
			return _businessObjectMgr.BSManager.DataStore.RecordToXml(elementName, _rec);
		}

		public BusinessObject Clone() 
		{
			BusinessObject bo = this.MemberwiseClone() as BusinessObject;
			bo._rec = this._rec.Clone();
			return bo;
		}

		public virtual DataRecord CloneDataRecord()
		{
			return _rec.Clone();
		}

	}
}
