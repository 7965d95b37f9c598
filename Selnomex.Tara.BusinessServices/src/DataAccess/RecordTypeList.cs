/*
 * Reads an XML config of record types into a dictionary of RecordTypeInfo keyed by type name. Each
 * entry maps field names to one of six field types and notes whether any field is text. DataStore
 * and SqlBuilder use this metadata to build SQL. The two RecordToXml overloads use it to write a
 * record's ObjectId and every configured field as XML attributes, formatting each value by its
 * field type.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices.DataAccess {
	/// <summary>
	/// Loads and stores metadata describing available record types in Tara
	/// </summary>
	class RecordTypeList {
		private readonly Dictionary<string,RecordTypeInfo> _recordTypes;
        private readonly BSManager _bsMgr;

		public RecordTypeList(string filename, BSManager bsMgr) {
            _bsMgr = bsMgr;
			_recordTypes = new Dictionary<string,RecordTypeInfo>();
			LoadConfig(filename);
		}

		private void LoadConfig(string filename) {
			var doc = new XmlDocument();
			doc.Load(filename);
			// Only top-level recordTypes elements, their recordType children and those children's
			// field elements are read, and other nodes are skipped. A missing name or type
			// attribute throws NullReferenceException.
			foreach (XmlNode node in doc.ChildNodes) {
				if (node.NodeType!=XmlNodeType.Element || !node.Name.Equals("recordTypes")) continue;
				foreach (XmlNode recordTypeNode in node.ChildNodes) {
					if ( recordTypeNode.NodeType!=XmlNodeType.Element || !recordTypeNode.Name.Equals("recordType")) continue;
					var name = recordTypeNode.Attributes["name"].Value;
					var info = new RecordTypeInfo { Name = name, FieldTypes = new Dictionary<string, FieldInfo>() };
					foreach (XmlNode fieldNode in recordTypeNode.ChildNodes) {
						if ( fieldNode.NodeType!=XmlNodeType.Element || !fieldNode.Name.Equals("field")) continue;
						var fieldInfo = new FieldInfo {
							FieldName = fieldNode.Attributes["name"].Value,
							FieldType = identifyFieldType(fieldNode.Attributes["type"].Value)
						};
						// A repeated field name overwrites the earlier entry, as a repeated record
						// type name does further down.
						info.FieldTypes[fieldInfo.FieldName] = fieldInfo;
						if ( fieldInfo.FieldType == FieldInfo.FieldTypes.TEXT) {
							// One text field is enough to set this flag, and SqlBuilder then drops
							// DISTINCT unless the database allows it with text fields.
							info.HasTextFields = true;
						}
					}
					_recordTypes[name] = info;
				}
			}
		}

		internal RecordTypeInfo GetRecordTypeInfo(string recordType) {
			// An unknown record type throws KeyNotFoundException.
			return _recordTypes[recordType];
		}

		private FieldInfo.FieldTypes identifyFieldType(string fieldTypeName) {
			// Matching is exact and case-sensitive, so a type of "String" throws a TaraException.
			if (fieldTypeName.Equals("string")) return FieldInfo.FieldTypes.STRING;
			if (fieldTypeName.Equals("int")) return FieldInfo.FieldTypes.INT;
			if (fieldTypeName.Equals("bool")) return FieldInfo.FieldTypes.BOOL;
			if (fieldTypeName.Equals("date")) return FieldInfo.FieldTypes.DATE;
			if (fieldTypeName.Equals("datetime")) return FieldInfo.FieldTypes.DATETIME;
			if (fieldTypeName.Equals("text")) return FieldInfo.FieldTypes.TEXT;
			throw new TaraException("unrecognised field type " + fieldTypeName);
		}

		private string GetFieldValueAsString(FieldInfo fieldInfo, DataRecord rec) {
			switch (fieldInfo.FieldType) {
				case FieldInfo.FieldTypes.STRING:
				case FieldInfo.FieldTypes.TEXT: 
					return rec.GetProperty(fieldInfo.FieldName);
				// Absent int, bool and date values fall back to 0, False and DateTime.MinValue
				// before they are converted to text.
				case FieldInfo.FieldTypes.INT: return rec.GetIntProperty(fieldInfo.FieldName).ToString();
				case FieldInfo.FieldTypes.BOOL: return rec.GetBoolProperty(fieldInfo.FieldName).ToString();
				case FieldInfo.FieldTypes.DATE: 
					var date = rec.GetDateTimeProperty(fieldInfo.FieldName);
					// The boolean passed to FormatDateForDisplay is false for date fields and true
					// for datetime fields.
					return _bsMgr.FormatDateForDisplay(date, false);
				case FieldInfo.FieldTypes.DATETIME:
					var datetime = rec.GetDateTimeProperty(fieldInfo.FieldName);
					return _bsMgr.FormatDateForDisplay(datetime, true);
				default: return null;
			}
		}

		public XmlElement RecordToXml(XmlDocument doc, string elementName, DataRecord rec) {
			var result = doc.CreateElement(elementName);
			var types = GetRecordTypeInfo(rec.RecordType).FieldTypes;
			// ObjectId is written from the record itself, since it is not in the field list.
			result.SetAttribute("ObjectId", rec.ObjectId.ToString());
			foreach (var fieldInfo in types.Values) {
				result.SetAttribute(fieldInfo.FieldName, GetFieldValueAsString(fieldInfo, rec));
			}
			return result;
		}

		/// <summary>
		/// Converts the <paramref name="rec"/> into an <see cref="System.Xml.Linq.XElement"/> object.
		/// </summary>
		/// <param name="elementName">The name of the output element. When <paramref name="elementName"/> is 
		/// null or empty, the record type name of <paramref name="rec"/> will be used as the
		/// element name.</param>
		public System.Xml.Linq.XElement RecordToXml(string elementName, DataRecord rec) {
            // if no element name is specified, we will use the record type name as the element name instead
		    var name = String.IsNullOrWhiteSpace(elementName) ? rec.RecordType : elementName;
		    var result = new System.Xml.Linq.XElement(name);
			var types = GetRecordTypeInfo(rec.RecordType).FieldTypes;
		    result.Add(new System.Xml.Linq.XAttribute("ObjectId", rec.ObjectId.ToString()));
			foreach (var fieldInfo in types.Values) {
				// XAttribute rejects a null value, so an absent string field becomes an empty
				// attribute.
				result.Add(new System.Xml.Linq.XAttribute(fieldInfo.FieldName, GetFieldValueAsString(fieldInfo, rec) ?? ""));
			}
			return result;            
		}
	}
}
