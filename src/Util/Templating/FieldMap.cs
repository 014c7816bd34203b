using System;
using System.Collections.Generic;
using System.Reflection;

namespace EnterpriseDT.Util.Templating
{
	/// <summary>
	/// Calculates the value of a template field for an object.
	/// </summary>
	/// <param name="fieldName">The field (e.g. "%FileName%")</param>
	/// <param name="obj">The object the field is taken from</param>
	/// <returns>The value</returns>
	public delegate object FieldValueCalculator(string fieldName, object obj);

	/// <summary>
	/// Post-processes the value of a template field.
	/// </summary>
	/// <param name="fieldName">The field</param>
	/// <param name="obj">The object the field is taken from</param>
	/// <param name="value">The value found so far</param>
	/// <returns>The new value</returns>
	public delegate object FieldValueFormatter(string fieldName, object obj, object value);

	/// <summary>
	/// Maps template fields (e.g. "%FileName%") to values of objects: a property name, a
	/// calculator, and optional formatters applied in turn. Repeated sections of a template
	/// are marked by the begin and end fields.
	/// </summary>
	public class FieldMap
	{
		private class Field
		{
			public string PropertyName;
			public FieldValueCalculator Calculator;
			public List<FieldValueFormatter> Formatters = new List<FieldValueFormatter>();
		}

		private Dictionary<string, Field> fields = new Dictionary<string, Field>();

		/// <summary>
		/// The field marking the start of a repeated section (or null)
		/// </summary>
		public string BeginField { get; private set; }

		/// <summary>
		/// The field marking the end of a repeated section (or null)
		/// </summary>
		public string EndField { get; private set; }

		/// <summary>
		/// All mapped fields
		/// </summary>
		public IEnumerable<string> FieldNames
		{
			get { return fields.Keys; }
		}

		/// <summary>
		/// Set the begin field
		/// </summary>
		public void AddBegin(string fieldName)
		{
			BeginField = fieldName;
		}

		/// <summary>
		/// Set the end field
		/// </summary>
		public void AddEnd(string fieldName)
		{
			EndField = fieldName;
		}

		/// <summary>
		/// Map a field to a property of the object
		/// </summary>
		public void Add(string fieldName, string propertyName)
		{
			GetField(fieldName).PropertyName = propertyName;
		}

		/// <summary>
		/// Map a field to a calculated value
		/// </summary>
		public void Add(string fieldName, FieldValueCalculator calculator)
		{
			GetField(fieldName).Calculator = calculator;
		}

		/// <summary>
		/// Add a formatter for a field's value
		/// </summary>
		public void Add(string fieldName, FieldValueFormatter formatter)
		{
			GetField(fieldName).Formatters.Add(formatter);
		}

		/// <summary>
		/// True if the field is mapped
		/// </summary>
		public bool Contains(string fieldName)
		{
			return fields.ContainsKey(fieldName);
		}

		/// <summary>
		/// Get the value of a field for an object
		/// </summary>
		public object GetValue(string fieldName, object obj)
		{
			Field field;
			if (!fields.TryGetValue(fieldName, out field))
				return null;
			object value = null;
			if (field.Calculator != null)
				value = field.Calculator(fieldName, obj);
			else if (field.PropertyName != null && obj != null)
			{
				PropertyInfo property = obj.GetType().GetProperty(field.PropertyName);
				if (property != null)
					value = property.GetValue(obj, null);
			}
			foreach (FieldValueFormatter formatter in field.Formatters)
				value = formatter(fieldName, obj, value);
			return value;
		}

		private Field GetField(string fieldName)
		{
			Field field;
			if (!fields.TryGetValue(fieldName, out field))
				fields[fieldName] = field = new Field();
			return field;
		}
	}
}
