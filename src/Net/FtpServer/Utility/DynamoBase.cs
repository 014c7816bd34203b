/*
 * Builds a dynamic, dictionary-like object whose members live in three stores: plain fields,
 * getter/setter properties and delegate methods. SetMember is the single write path: the
 * constructor, the Add* builders, dynamic assignment and the fluent helpers all go through it, and
 * it decides which store a value goes into and when to raise change notifications. Properties can
 * wrap a reflected CLR property or a DataRow column, so reads and writes go straight to the owner
 * object. Dynamic member access and the IDictionary view both read all three stores in the order
 * fields, properties, methods. Property values are always computed by their getter at the moment
 * they are read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using EnterpriseDT.Util.Debug;

namespace EnterpriseDT.Net.FtpServer.Utility {
    /// <summary>
    /// T is the concrete subclass, so each fluent method can return (T)this and CreateSelf can
    /// build nested objects of that same subclass.
    /// </summary>
    public class DynamoBase<T> : DynamoObject, IDictionary<string, object>
        where T : DynamoBase<T> {
        static Logger log = Logger.GetLogger("DynamoBase");

        public DynamoBase() {
        }

        /// <summary>
        /// Copies each entry through SetMember. Anonymous objects and nested string-keyed
        /// dictionaries become new T instances, and anonymous elements inside sequences are
        /// converted as well. A null argument leaves the object empty.
        /// </summary>
        public DynamoBase(IDictionary<string, object> members) {
            if (members == null)
                return;
            foreach (var kv in members) {
                object value;
                if (IsAnonymous(kv.Value))
                    value = CreateSelf(kv.Value);
                else if (kv.Value is IDictionary<string, object>)
                    value = CreateSelf((IDictionary<string, object>) kv.Value);
                else if (kv.Value is string)
                    value = kv.Value;
                else if (kv.Value is IEnumerable arr)
                    value = arr.Cast<object>().Select(a => IsAnonymous(a) ? CreateSelf(a) : a).ToArray();
                else
                    value = kv.Value;
                SetMember(kv.Key, value);
            }
        }

        /// <summary>
        /// Anonymous types are recognised by the CompilerGeneratedAttribute on their type. Null is
        /// never treated as anonymous.
        /// </summary>
        bool IsAnonymous(object a) {
            return a != null && a.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false);
        }

        protected T SetMember(string name, object value) {
            // The name is mapped through GetJsFieldName before it is stored. Lookups such as
            // TryGetMember, ContainsKey and Remove use the key exactly as given.
            name = GetJsFieldName(name);
            if (value is ObjectProperty prop)
                properties[name] = prop;
            else if (value is Method m)
                methods[name] = m;
            else if (value is Delegate del)
                methods[name] = new Method(del);
            else if (properties.TryGetValue(name, out prop)) {
                if (prop.Setter == null) throw new ArgumentException("Property can't be set: " + name);
                prop.Setter(value);
                TriggerPropertyChange(name, value);
            } else {
                // For fields, a change notification is raised only when the name is new.
                // Overwriting an existing field updates it silently.
                var isNew = !fields.ContainsKey(name);
                fields[name] = value;
                if (isNew)
                    TriggerPropertyChange(name, value);
            }

            // Child change events are re-raised with a dotted path, so a change to x on child "a"
            // is reported as "a.x". Each call that stores a child adds another subscription.
            if (value is DynamoObject d)
                d.PropertyChanged += (sender, e) => TriggerPropertyChange(name + "." + e.PropertyName, e.NewValue);
            return (T) this;
        }

        /// <summary>
        /// Requires T to have a public constructor that accepts the source object; otherwise
        /// Activator.CreateInstance throws.
        /// </summary>
        internal static T CreateSelf(object source) {
            return (T) Activator.CreateInstance(typeof(T), source);
        }

        /// <summary>
        /// Each alias receives its own Method wrapper around the same delegate.
        /// </summary>
        public T AddMethod(string name, Delegate del, params string[] aliases) {
            SetMember(name, new Method(del));
            foreach (var alias in aliases)
                SetMember(alias, new Method(del));
            return (T) this;
        }

        public T AddMethod(string name, MethodInfo methodInfo, object target) {
            // The delegate type is assembled from the parameter types followed by the return type.
            // Expression.GetDelegateType gives a Func for a non-void return and an Action for
            // void, so (int, string) returning bool becomes Func<int, string, bool>.
            var tArg = methodInfo.GetParameters().Select(p => p.ParameterType).Concat(new[] {methodInfo.ReturnType})
                .ToArray();
            // Static methods are bound with no target, so the target argument is ignored for them.
            var del = methodInfo.CreateDelegate(Expression.GetDelegateType(tArg), methodInfo.IsStatic ? null : target);
            AddMethod(name, del);
            return (T) this;
        }

        public T AddField(string name, object value) {
            return SetMember(name, value);
        }

        public T AddProperty<TProperty>(string name, Func<TProperty> getter) {
            return SetMember(name, new Property<TProperty>(getter));
        }

        public T AddProperty<TProperty>(string name, Func<TProperty> getter, Action<TProperty> setter) {
            return SetMember(name, new Property<TProperty>(getter, setter));
        }

        /// <summary>
        /// Exposes several same-typed properties of propertyOwner under their own names, writable
        /// by default.
        /// </summary>
        public T AddProperties<TProperty>(object propertyOwner, params string[] propertyNames) {
            return AddProperties<TProperty>(propertyOwner, false, propertyNames);
        }
        public T AddProperties<TProperty>(object propertyOwner, bool readOnly, params string[] propertyNames) {
            foreach (var name in propertyNames)
                AddProperty<TProperty>(propertyOwner, name, readOnly);
            return (T) this;
        }

        public T AddProperty<TProperty>(object propertyOwner, string propertyName, bool readOnly) {
            AddProperty<TProperty>(propertyName, propertyOwner, propertyName, readOnly);
            return (T) this;
        }

        /// <summary>
        /// The CLR property is looked up once by name through reflection. A missing name gives null
        /// here and only fails later, when the getter or setter runs.
        /// </summary>
        public T AddProperty<TProperty>(string name, object propertyOwner, string propertyName, bool readOnly) {
            var p = propertyOwner.GetType().GetProperty(propertyName);
            if (readOnly)
                return AddProperty<TProperty>(name,
                    () => (TProperty) p.GetValue(propertyOwner));
            else
                return AddProperty<TProperty>(name,
                    () => (TProperty) p.GetValue(propertyOwner),
                    f => SetValue(f));

            // When the owner is a DataRow, null is converted to DBNull.Value before the write.
            void SetValue(object value) {
                if (value == null && propertyOwner is DataRow)
                    value = DBNull.Value;

                p.SetValue(propertyOwner, value);
            }
        }

        public T AddArrayProperty<TProperty>(string name, Func<IEnumerable<TProperty>> getter)
            where TProperty : IEnumerable {
            return SetMember(name, new ArrayProperty<TProperty>(getter, null));
        }

        public T AddArrayProperty<TProperty>(string name, Func<IEnumerable<TProperty>> getter,
            Action<IEnumerable<TProperty>> setter) where TProperty : IEnumerable {
            return SetMember(name, new ArrayProperty<TProperty>(getter, setter));
        }

        /// <summary>
        /// Maps a JS name onto a DataRow column. DBNull reads back as default(TProperty), and a
        /// null write stores DBNull.Value.
        /// </summary>
        public T AddProperty<TProperty>(DataRow dataRow, string jsFieldName, string dbFieldName,
            bool readOnly = false) {
            if (readOnly)
                return AddProperty<TProperty>(jsFieldName,
                    () => dataRow[dbFieldName] is DBNull ? default(TProperty) : (TProperty) dataRow[dbFieldName]);
            else
                return AddProperty<TProperty>(jsFieldName,
                    () => dataRow[dbFieldName] is DBNull ? default(TProperty) : (TProperty) dataRow[dbFieldName],
                    v => dataRow[dbFieldName] = (object) v ?? DBNull.Value);
        }

        public T AddProperties<TProperty>(DataRow dataRow, params string[] fieldNames) {
            return AddProperties<TProperty>(dataRow, false, fieldNames);
        }
        public T AddProperties<TProperty>(DataRow dataRow, bool readOnly, params string[] fieldNames) {
            return AddProperties<TProperty>(dataRow, readOnly, null, fieldNames);
        }
        public T AddProperties<TProperty>(DataRow dataRow, PropertyValidator validator, params string[] fieldNames) {
            return AddProperties<TProperty>(dataRow, false, validator, fieldNames);
        }
        /// <summary>
        /// Each field name is used both as the member name and as the column name.
        /// </summary>
        public T AddProperties<TProperty>(DataRow dataRow, bool readOnly, PropertyValidator validator, params string[] fieldNames) {
            foreach (var name in fieldNames)
                AddProperty<TProperty>(dataRow, readOnly, validator, name);
            return (T) this;
        }
        /// <summary>
        /// Each dictionary entry goes through SetMember, so it can overwrite an existing field or
        /// be routed into an existing property's setter.
        /// </summary>
        public T AddFields<TField>(IDictionary<string, TField> dictionary) {
            foreach (var kv in dictionary)
                AddField(kv.Key, kv.Value);
            return (T) this;
        }

        public T AddProperty<TProperty>(DataRow dataRow, PropertyValidator validator, string fieldName) {
            return AddProperty<TProperty>(dataRow, false, validator, fieldName);
        }

        public T AddProperty<TProperty>(DataRow dataRow, bool readOnly, PropertyValidator validator, string fieldName) {
            AddProperty<TProperty>(fieldName, dataRow, fieldName, readOnly, validator);
            return (T)this;
        }

        /// <summary>
        /// Column-backed property that uses the field name as the column key. IsNull maps an empty
        /// column to default(TProperty).
        /// </summary>
        public T AddProperty<TProperty>(string name, DataRow dataRow, string fieldName, bool readOnly, PropertyValidator validator) {
            var propertyInfo = dataRow.GetType().GetProperty(fieldName);

            Func<TProperty> getter = () =>
            {
                return !dataRow.IsNull(fieldName) ? (TProperty)dataRow[fieldName] : default(TProperty);
            };

            Action<TProperty> setter = value =>
            {
                // The validator is called with the column name and the new value before anything
                // is written to the row.
                if (validator != null)
                {
                    validator(fieldName, value);
                }

                if (value != null)
                {
                    dataRow[fieldName] = value;
                }
                else
                {
                    dataRow[fieldName] = DBNull.Value;
                }
            };

            return readOnly ? AddProperty(name, getter) : AddProperty(name, getter, setter);
        }

        /// <summary>
        /// Subscribes the handler and returns this, so it can be chained with the Add* builders.
        /// </summary>
        public T OnPropertyChanged(PropertyValueChangedEventHandler changeHandler) {
            PropertyChanged += changeHandler;
            return (T) this;
        }

        public override IEnumerable<string> GetDynamicMemberNames() {
            return fields.Keys.Concat(properties.Keys).Concat(methods.Keys);
        }

        /// <summary>
        /// Lookup order is properties, then methods, then fields. A method name yields the delegate
        /// itself rather than a call result.
        /// </summary>
        public override bool TryGetMember(GetMemberBinder binder, out object result) {
            if (properties.TryGetValue(binder.Name, out var prop)) {
                result = prop.Getter();
                return true;
            }

            if (methods.TryGetValue(binder.Name, out var m)) {
                result = m.Del;
                return true;
            }

            return fields.TryGetValue(binder.Name, out result);
        }

        public override bool TrySetMember(SetMemberBinder binder, object value) {
            SetMember(binder.Name, value);
            return true;
        }

        /// <summary>
        /// Only entries in the methods store can be invoked. For any other name it returns false
        /// and leaves the failure to the binder. Exceptions thrown by the target arrive wrapped by
        /// DynamicInvoke.
        /// </summary>
        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result) {
            if (methods.TryGetValue(binder.Name, out var m)) {
                result = m.Del.DynamicInvoke(args);
                return true;
            }

            result = null;
            return false;
        }

        /// <summary>
        /// Lists member names only, for example "a,run" for field a and method run.
        /// </summary>
        public override string ToString() {
            return string.Join(",", GetDynamicMemberNames());
        }

        #region IDictionary / IEnumerable

        public object this[string key] {
            get => GetValue(key);
            set => SetValue(key, value);
        }

        /// <summary>
        /// Builds a fresh list on every call, so later changes to the object do not show up in an
        /// earlier result.
        /// </summary>
        public ICollection<string> Keys =>
            fields.Keys.Concat(properties.Keys).Concat(methods.Keys).ToList();

        /// <summary>
        /// Property getters run at the time Values is read, and methods contribute their delegates.
        /// </summary>
        public ICollection<object> Values {
            get {
                var c = new List<object>(fields.Values);
                foreach (var p in properties.Values) {
                    c.Add(p.Getter());
                }

                foreach (var m in methods.Values) {
                    c.Add(m.Del);
                }

                return c;
            }
        }

        /// <summary>
        /// The sum of the three store sizes.
        /// </summary>
        public int Count => fields.Count + properties.Count + methods.Count;

        public bool IsReadOnly => false;

        /// <summary>
        /// Rejects a key that exists in any of the three stores before it writes.
        /// </summary>
        public void Add(string key, object value) {
            if (properties.ContainsKey(key) || methods.ContainsKey(key) || fields.ContainsKey(key)) {
                throw new ArgumentException("The key already exists in the properties or methods dictionary.");
            }

            SetValue(key, value);
        }

        public void Add(KeyValuePair<string, object> item) {
            Add(item.Key, item.Value);
        }

        /// <summary>
        /// Empties all three stores. Event handlers added through PropertyChanged stay attached.
        /// </summary>
        public void Clear() {
            fields.Clear();
            properties.Clear();
            methods.Clear();
        }

        /// <summary>
        /// Properties compare the getter's current value with Equals; a null value matches only a
        /// null item value.
        /// </summary>
        public bool Contains(KeyValuePair<string, object> item) {
            return fields.Contains(item) ||
                   (properties.ContainsKey(item.Key) && object.Equals(properties[item.Key].Getter(), item.Value)) ||
                   (methods.ContainsKey(item.Key) && methods[item.Key].Del.Equals(item.Value));
        }

        public bool ContainsKey(string key) {
            return fields.ContainsKey(key) || properties.ContainsKey(key) || methods.ContainsKey(key);
        }

        /// <summary>
        /// Fields are copied first. Properties and methods are copied only if all of them fit after
        /// the fields.
        /// </summary>
        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) {
            ((IDictionary<string, object>) fields).CopyTo(array, arrayIndex);
            arrayIndex += fields.Count;
            var c = properties.Count + methods.Count;
            if (c > 0 && array.Length - arrayIndex >= c) {
                foreach (var p in properties) {
                    array[arrayIndex++] = new KeyValuePair<string, object>(p.Key, p.Value.Getter());
                }

                foreach (var m in methods) {
                    array[arrayIndex++] = new KeyValuePair<string, object>(m.Key, m.Value.Del);
                }
            }
        }

        /// <summary>
        /// Yields entries lazily in the order fields, properties, methods, calling each property
        /// getter as it is reached.
        /// </summary>
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() {
            foreach (var p in fields)
                yield return p;
            foreach (var p in properties)
                yield return new KeyValuePair<string, object>(p.Key, p.Value.Getter());
            foreach (var p in methods)
                yield return new KeyValuePair<string, object>(p.Key, p.Value.Del);
        }

        /// <summary>
        /// The stores are tried in order, and removal stops at the first store that held the key.
        /// </summary>
        public bool Remove(string key) {
            return fields.Remove(key) || properties.Remove(key) || methods.Remove(key);
        }

        /// <summary>
        /// A matching field key is removed whatever the item's value is. Properties and methods are
        /// removed only if their current value or delegate equals the item's value.
        /// </summary>
        public bool Remove(KeyValuePair<string, object> item) {
            return fields.Remove(item.Key) ||
                   (properties.ContainsKey(item.Key) && object.Equals(properties[item.Key].Getter(), item.Value) &&
                    properties.Remove(item.Key)) ||
                   (methods.ContainsKey(item.Key) && methods[item.Key].Del.Equals(item.Value) &&
                    methods.Remove(item.Key));
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        #endregion
    }
}
