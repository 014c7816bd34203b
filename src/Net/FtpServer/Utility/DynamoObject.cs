using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Text;

namespace EnterpriseDT.Net.FtpServer.Utility
{
	/// <summary>
	/// Checks a value before a property is set; throws to refuse it.
	/// </summary>
	public delegate void PropertyValidator(string propertyName, object value);

	/// <summary>
	/// Handles a change of a member of a <see cref="DynamoObject"/>.
	/// </summary>
	public delegate void PropertyValueChangedEventHandler(object sender, PropertyValueChangedEventArgs e);

	/// <summary>
	/// A member of a <see cref="DynamoObject"/> has changed.
	/// </summary>
	public class PropertyValueChangedEventArgs : EventArgs
	{
		/// <summary>Creates the arguments.</summary>
		public PropertyValueChangedEventArgs(string propertyName, object newValue)
		{
			PropertyName = propertyName;
			NewValue = newValue;
		}

		/// <summary>Name (dotted path for nested objects) of the member.</summary>
		public string PropertyName { get; private set; }

		/// <summary>The new value.</summary>
		public object NewValue { get; private set; }
	}

	/// <summary>
	/// Base of the dynamic objects handed to scripts: members are plain fields, properties
	/// (getter and optional setter) or methods (delegates), stored by their script names.
	/// </summary>
	public abstract partial class DynamoObject : DynamicObject
	{
		/// <summary>A property: a getter and, unless read-only, a setter.</summary>
		public class ObjectProperty
		{
			/// <summary>Reads the value.</summary>
			public Func<object> Getter { get; protected set; }

			/// <summary>Writes the value, or null if read-only.</summary>
			public Action<object> Setter { get; protected set; }
		}

		/// <summary>A property of type T.</summary>
		public class Property<TProperty> : ObjectProperty
		{
			/// <summary>Creates a read-only property.</summary>
			public Property(Func<TProperty> getter) : this(getter, null)
			{
			}

			/// <summary>Creates a property; a null setter makes it read-only.</summary>
			public Property(Func<TProperty> getter, Action<TProperty> setter)
			{
				Getter = () => getter();
				if (setter != null)
					Setter = value => setter(ConvertValue(value));
			}

			private static TProperty ConvertValue(object value)
			{
				if (value == null || value is TProperty)
					return (TProperty) value;
				Type target = Nullable.GetUnderlyingType(typeof(TProperty)) ?? typeof(TProperty);
				if (target.IsEnum)
					return (TProperty) (value is string ? Enum.Parse(target, (string) value, true) : Enum.ToObject(target, value));
				return (TProperty) Convert.ChangeType(value, target);
			}
		}

		/// <summary>A property whose value is a list, read and written as an array.</summary>
		public class ArrayProperty<TProperty> : ObjectProperty
		{
			/// <summary>Creates the property; a null setter makes it read-only.</summary>
			public ArrayProperty(Func<IEnumerable<TProperty>> getter, Action<IEnumerable<TProperty>> setter)
			{
				Getter = () =>
				{
					IEnumerable<TProperty> items = getter();
					return items != null ? items.ToArray() : null;
				};
				if (setter != null)
					Setter = value => setter(value == null ? null : ((IEnumerable) value).Cast<object>().Select(ConvertItem).ToArray());
			}

			private static TProperty ConvertItem(object item)
			{
				if (item == null || item is TProperty)
					return (TProperty) item;
				if (item is IEnumerable && typeof(TProperty).IsArray)
				{
					Type elementType = typeof(TProperty).GetElementType();
					object[] source = ((IEnumerable) item).Cast<object>().ToArray();
					Array array = Array.CreateInstance(elementType, source.Length);
					for (int i = 0; i < source.Length; i++)
						array.SetValue(Convert.ChangeType(source[i], elementType), i);
					return (TProperty) (object) array;
				}
				return (TProperty) Convert.ChangeType(item, typeof(TProperty));
			}
		}

		/// <summary>A method: a delegate.</summary>
		public class Method
		{
			/// <summary>Creates the method.</summary>
			public Method(Delegate del)
			{
				Del = del;
			}

			/// <summary>The delegate that implements the method.</summary>
			public Delegate Del { get; private set; }
		}

		/// <summary>Plain values, by name.</summary>
		protected Dictionary<string, object> fields = new Dictionary<string, object>();

		/// <summary>Properties, by name.</summary>
		protected Dictionary<string, ObjectProperty> properties = new Dictionary<string, ObjectProperty>();

		/// <summary>Methods, by name.</summary>
		protected Dictionary<string, Method> methods = new Dictionary<string, Method>();

		/// <summary>Raised when a member is set (nested objects report dotted paths).</summary>
		public event PropertyValueChangedEventHandler PropertyChanged;

		/// <summary>
		/// The script name of a member: the leading capital (or acronym) lower-cased, so
		/// "SmtpHost" gives "smtpHost", "FTPEnabled" gives "ftpEnabled" and "ID" gives "id".
		/// </summary>
		public static string GetJsFieldName(string name)
		{
			if (string.IsNullOrEmpty(name) || !char.IsUpper(name[0]))
				return name;
			int upper = 0;
			while (upper < name.Length && char.IsUpper(name[upper]))
				upper++;
			// in "FTPEnabled" the last capital starts the next word
			int lower = (upper > 1 && upper < name.Length && char.IsLetter(name[upper])) ? upper - 1 : upper;
			StringBuilder sb = new StringBuilder(name.Length);
			sb.Append(name.Substring(0, lower).ToLowerInvariant());
			sb.Append(name.Substring(lower));
			return sb.ToString();
		}

		/// <summary>Tells the PropertyChanged handlers that a member has changed.</summary>
		protected void TriggerPropertyChange(string name, object value)
		{
			PropertyValueChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyValueChangedEventArgs(name, value));
		}

		/// <summary>
		/// The value of a member: a property's value, a method's delegate or a field's value;
		/// null if there is no such member.
		/// </summary>
		public object GetValue(string key)
		{
			object value;
			return TryGetValue(key, out value) ? value : null;
		}

		/// <summary>
		/// Reads a member, checking properties, then methods, then fields.
		/// </summary>
		public bool TryGetValue(string key, out object value)
		{
			ObjectProperty prop;
			if (properties.TryGetValue(key, out prop))
			{
				value = prop.Getter();
				return true;
			}
			Method m;
			if (methods.TryGetValue(key, out m))
			{
				value = m.Del;
				return true;
			}
			return fields.TryGetValue(key, out value);
		}

		/// <summary>
		/// Sets a member: properties go through their setter (a read-only one refuses),
		/// delegates become methods, anything else is a field. Setting a property or adding a
		/// field raises PropertyChanged.
		/// </summary>
		public void SetValue(string key, object value)
		{
			ObjectProperty prop;
			if (value is ObjectProperty)
				properties[key] = (ObjectProperty) value;
			else if (value is Method)
				methods[key] = (Method) value;
			else if (value is Delegate)
				methods[key] = new Method((Delegate) value);
			else if (properties.TryGetValue(key, out prop))
			{
				if (prop.Setter == null)
					throw new ArgumentException("Property can't be set: " + key);
				prop.Setter(value);
				TriggerPropertyChange(key, value);
			}
			else
			{
				bool isNew = !fields.ContainsKey(key);
				fields[key] = value;
				if (isNew)
					TriggerPropertyChange(key, value);
			}
		}
	}
}
