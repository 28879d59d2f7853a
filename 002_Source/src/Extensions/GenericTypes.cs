namespace Groundwork.Extensions
{
    using Groundwork.Core;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Provides generic reflection and cloning helpers for objects.
    /// </summary>
    public static class GenericTypes
    {
        /// <summary>Determines whether the object's type has a property with the specified name.</summary>
        /// <param name="typeValue">Instance to inspect.</param>
        /// <param name="find">Property name.</param>
        /// <returns><c>true</c> if the property exists; otherwise <c>false</c>.</returns>
        public static bool HasProperty(this object typeValue, string find)
        {
            // A null typeValue throws NullReferenceException from GetType. The lookup is
            // case-sensitive, covers public members only, and throws AmbiguousMatchException when
            // more than one public property has that name.
            if (typeValue.GetType().GetProperty(find) != null)
            {
                return true;
            }
            return false;
        }
        /// <summary>Determines whether the object's type has a method with the specified name.</summary>
        /// <param name="typeValue">Instance to inspect.</param>
        /// <param name="find">Method name.</param>
        /// <returns><c>true</c> if the method exists; otherwise <c>false</c>.</returns>
        public static bool HasMethod(this object typeValue, string find)
        {
            // GetMethod(string) throws AmbiguousMatchException for an overloaded name, so
            // overloaded methods raise an exception rather than returning true.
            if (typeValue.GetType().GetMethod(find) != null)
            {
                return true;
            }
            return false;
        }
        /// <summary>Determines whether the object's type has an event with the specified name.</summary>
        /// <param name="typeValue">Instance to inspect.</param>
        /// <param name="find">Event name.</param>
        /// <returns><c>true</c> if the event exists; otherwise <c>false</c>.</returns>
        public static bool HasEvent(this object typeValue, string find)
        {
            // Only public events are found; the name match is case-sensitive.
            if (typeValue.GetType().GetEvent(find) != null)
            {
                return true;
            }
            return false;
        }
        /// <summary>Determines whether the object's type has a field with the specified name.</summary>
        /// <param name="typeValue">Instance to inspect.</param>
        /// <param name="find">Field name.</param>
        /// <returns><c>true</c> if the field exists; otherwise <c>false</c>.</returns>
        public static bool HasField(this object typeValue, string find)
        {
            // Only public fields are found, so private backing fields report false.
            if (typeValue.GetType().GetField(find) != null)
            {
                return true;
            }
            return false;
        }
        /// <summary>Checks if the object's type includes an attribute of the specified type.</summary>
        /// <typeparam name="T">Attribute type to check for.</typeparam>
        /// <param name="typeValue">Instance whose type is inspected.</param>
        /// <returns><c>true</c> if the attribute is present; otherwise <c>false</c>.</returns>
        /// <remarks>Inherited attributes are included.</remarks>
        public static bool HasAttribute<T>(this object typeValue)
        {
            // inherit=true includes attributes declared on base classes.
            foreach (var attr in typeValue.GetType().GetCustomAttributes(true))
            {
                // Exact type match: an attribute type derived from T does not count.
                if (attr.GetType() == typeof(T))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>Enumerates attributes of the specified type and returns them preserving reverse declaration order.</summary>
        /// <typeparam name="T">Attribute type to collect.</typeparam>
        /// <param name="typeValue">Instance whose type is inspected.</param>
        /// <returns>IList of attributes (descending order of retrieval index).</returns>
        public static IList<T> GetAttributes<T>(this object typeValue)
        {
            // Keys are indexes into customAttributes, unique by construction, so Add never hits a
            // duplicate key.
            SortedList<int, T> attributes = new SortedList<int, T>();
            object[] customAttributes = typeValue.GetType().GetCustomAttributes(true);
            for (var index = 0; index < customAttributes.Length; index++)
            {
                var attr = customAttributes[index];
                if (attr.GetType() == typeof(T))
                {
                    attributes.Add(index, (T)attr);
                }
            }
            // Reverses the retrieval order: matches at indexes 0, 2 and 5 come back as 5, 2, 0.
            var ret = attributes.OrderByDescending(k => k.Key);
            return ret.Select(k => k.Value).ToList<T>();
        }
        /// <summary>Creates a deep clone of the object using binary serialization.</summary>
        /// <typeparam name="T">Target type of the clone.</typeparam>
        /// <param name="item">Instance to clone.</param>
        /// <returns>A new deep copy of item (or default if item is null).</returns>
        /// <remarks>Requires the object and all referenced object graph members to be serializable.</remarks>
        public static T Clone<T>(this object item)
        {
            if (item != null)
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter
                    formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
                {
                    // Every object in the graph must be marked serializable, or Serialize throws
                    // SerializationException.
                    formatter.Serialize(stream, item);
                    // Rewind so Deserialize reads from the first byte written.
                    stream.Seek(0, System.IO.SeekOrigin.Begin);
                    // The cast throws InvalidCastException when T is not compatible with item's
                    // runtime type.
                    T result = (T)formatter.Deserialize(stream);
                    stream.Close();
                    return result;
                }

            }
            // A null item gives default(T): null for reference types, zero for numeric value
            // types.
            return default(T);
        }
    }
}
