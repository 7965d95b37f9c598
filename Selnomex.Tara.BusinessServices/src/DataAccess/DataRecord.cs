/*
 * Holds one record's field values in an untyped Hashtable keyed by property name, together with
 * its record type, its object ID and two state flags. SetProperty marks the record dirty, and the
 * typed getters turn absent values into defaults. DataStore reads Exists to choose between insert
 * and update, and clears Dirty after saving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Selnomex.Tara.BusinessServices.DataAccess {
	public class DataRecord {
		internal bool Dirty { get; set; }
		private Hashtable _props;
		private bool _exists;
		private string _recordType;
		private int _objectId;

		internal bool Exists {
			get { return _exists; }
			set { _exists = value; }
		}

		public DataRecord(string recordType, int objectId) {
			_recordType = recordType;
			_objectId = objectId;
			_props = new Hashtable();
		}

		public IEnumerable<string> GetPropertyNames() {
			return _props.Keys.OfType<object>().Select(x=>x.ToString());
		}

		public string GetProperty(string name) {
			var val = _props[name];
			switch (val) {
				case null:
					return null;
				case string s:
					return s;
				default:
					// Non-string values come back through ToString, so a stored int 5 reads as
					// "5", and an absent key gives null.
					return _props[name].ToString();
			}
		}

		public int GetIntProperty(string name) {
			var val = _props[name];
			// A stored value that is not a boxed int, such as a boxed long, throws
			// InvalidCastException on unboxing. An absent key gives 0.
			return val == null ? 0 : (int) val;
		}

		public bool GetBoolProperty(string name) {
			var val = _props[name];
			return val == null ? false : (bool) val;
		}

		public DateTime GetDateTimeProperty(string name) {
			var val = _props[name];
			return val == null ? DateTime.MinValue : (DateTime) val;
		}

		public object GetUntypedProperty(string name) {
			return _props[name];
		}

		public T GetEnumProperty<T>(string name) {
			var val = GetEnumProperty(name, typeof(T));
			return val == null ? default(T) : (T) val;
		}

		public object GetEnumProperty(string name, Type enumType) {
			var val = _props[name];
			// String values are parsed case-insensitively into enumType. Anything else, including
			// null or an already typed enum, is returned unchanged.
			if (val is string) {
				return Enum.Parse(enumType, (string) val, true);
			}
			return val;
		}

		public virtual void SetProperty(string name, object value) {
			if (value is string) {
				value = Common.XmlUtils.FilterInvalidChars((string)value);
			}
			_props[name] = value;
			Dirty = true;
		}

		public string RecordType {
			get { return _recordType; }
		}

		public int ObjectId {
			get { return _objectId; }
			set { _objectId = value; }
		}

		public object GetDto(Type dtoType) {
			var dto = Activator.CreateInstance(dtoType);
			// Only public instance fields declared directly on dtoType are filled, each from the
			// property of the same name. A field named ObjectId is taken from the record's ID
			// rather than from the property table.
			var fields = dtoType.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
			foreach (var fi in fields) {
				if (fi.Name.Equals("ObjectId")) {
					fi.SetValue(dto, _objectId);
					continue;
				}
				if (fi.FieldType.IsEnum) {
					fi.SetValue(dto, GetEnumProperty(fi.Name, fi.FieldType));
					continue;
				}
				fi.SetValue(dto, GetUntypedProperty(fi.Name));
			}
			return dto;
		}

		public DataRecord Clone() {
			var rec = MemberwiseClone() as DataRecord;
			// MemberwiseClone alone would leave both records sharing one table. Cloning the table
			// lets the copy's properties change independently, although the stored values
			// themselves stay shared.
			rec._props = _props.Clone() as Hashtable;
			return rec;
		}

        public bool IsPropertyExist(string name)
        {
            return _props.ContainsKey(name);
        }
	}
}
