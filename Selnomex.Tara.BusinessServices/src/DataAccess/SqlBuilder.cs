using System.Collections.Generic;
using System.Text;
using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices.DataAccess {
	class SqlBuilder {
		private readonly RdbManager _rdbMgr;

		public SqlBuilder(RdbManager rdbManager) {
			_rdbMgr = rdbManager;
		}

		public string BuildSelect(RecordTypeInfo recordTypeInfo, string tableAlias, string fromClause, string whereClause, OrderByElement[] orderByClause) {
			var builder = new StringBuilder();
			// With no alias, columns are unqualified, e.g. "ObjectId, Title"; with alias "r" they
			// become "r.ObjectId, r.Title".
			var tablePrefix = tableAlias == null ? "" : tableAlias + ".";
			// Oracle cannot do a DISTINCT select when a table has a text field
			bool distinct = fromClause != null && (!recordTypeInfo.HasTextFields || _rdbMgr.AllowDistinctWithTextFields());
			builder.Append("SELECT ");
			if (distinct) {
				builder.Append("DISTINCT ");
			}
			builder.Append(tablePrefix).Append("ObjectId");
			foreach (var fieldInfo in recordTypeInfo.FieldTypes.Values) {
				builder.Append(", ").Append(tablePrefix).Append(fieldInfo.FieldName);
			}
			// An ORDER BY expression not already selected is added to the select list, because a
			// DISTINCT select can only be ordered by selected columns.
			if (orderByClause != null) {
				foreach (var order in orderByClause) {
					if (!FieldInSelectList(order.Clause, recordTypeInfo.FieldTypes, tablePrefix)) {
						builder.Append(", ").Append(order.Clause);
					}
				}
			}
			builder.Append(" FROM T_").Append(recordTypeInfo.Name);
			if (tableAlias!=null) {
				builder.Append(" ").Append(tableAlias);
			}
			if (fromClause != null) {
				// fromClause is appended as is after a comma, giving an old-style join whose
				// condition must be in whereClause.
				builder.Append(", ").Append(fromClause).Append(" ");
			}
			if (whereClause!=null) {
				builder.Append(" WHERE ").Append(whereClause);
			}
			if (orderByClause != null) {
				builder.Append(" ORDER BY ");
				var first = true;
				foreach (var order in orderByClause) {
					if (first) {
						first = false;
					}
					else {
						builder.Append(", ");
					}
					// Uses OrderByElement.ToString, which adds " ASC " or " DESC " after the
					// clause.
					builder.Append(order);
				}
			}
			return builder.ToString();
		}

		/// <summary>
		/// Matches only the plain "alias.Field" form; an expression with another prefix, or a
		/// function, counts as not selected.
		/// </summary>
		private bool FieldInSelectList(string expr, Dictionary<string,FieldInfo> fields, string alias) {
			if (!expr.StartsWith(alias)) return false;
			var fieldName = expr.Substring(alias.Length);
			return fields.ContainsKey(fieldName) || fieldName.Equals("ObjectId");
		}

		/// <summary>
		/// Generates an SQL update statement for a single record with parameter names for the fields.
		/// The parameters must be added to the command object that executes the sql statement
		/// </summary>
		public CommandAndParameters BuildUpdate(DataRecord rec, RecordTypeInfo recordTypeInfo) {
			var toReturn = new CommandAndParameters(_rdbMgr, rec);
			toReturn.StringBuilder.Append("UPDATE T_").Append(rec.RecordType).Append(" SET ");
			foreach (var fieldInfo in recordTypeInfo.FieldTypes.Values) {
				toReturn.StringBuilder.Append(fieldInfo.FieldName).Append("=");
				toReturn.AppendParameter(fieldInfo);
				toReturn.StringBuilder.Append(", ");
			}
			// Removes the trailing ", " left by the loop; with no configured fields this cuts the
			// trailing "SET " to "SE".
			toReturn.StringBuilder.Length-=2;
			// ObjectId is written into the SQL as an integer, not as a parameter.
			toReturn.StringBuilder.Append(" WHERE ObjectId=").Append(rec.ObjectId);
			return toReturn;
		}

		/// <summary>
		/// Generates an SQL insert statement for a single record with parameter names for the fields.
		/// The parameters must be added to the command object that executes the sql statement
		/// </summary>
		public CommandAndParameters BuildInsert(DataRecord rec, RecordTypeInfo recordTypeInfo) {
			var toReturn = new CommandAndParameters(_rdbMgr, rec);
			toReturn.StringBuilder.Append("INSERT INTO T_").Append(rec.RecordType).Append(" (ObjectId");
			var fields = recordTypeInfo.FieldTypes.Values;
			foreach (var fieldInfo in fields) {
				toReturn.StringBuilder.Append(", ").Append(fieldInfo.FieldName);
			}
			toReturn.StringBuilder.Append(") VALUES (").Append(rec.ObjectId.ToString());
			// Must walk the fields in the same order as the column list above so each parameter
			// lands in its column.
			foreach (var fieldInfo in fields) {
				toReturn.StringBuilder.Append(", ");
				toReturn.AppendParameter(fieldInfo);
			}
			toReturn.StringBuilder.Append(")");
			return toReturn;
		}
	}
}
