namespace Bralerio.Shared.VMGold.Common
{
    using System;

    public static class DBLibrary
    {
        /// <summary>
        /// The value itself, or for null and DBNull the empty value of the type: "" for text,
        /// the default for a value type, else null.
        /// </summary>
        public static object IsNull(object value, Type type)
        {
            if (value != null && value != DBNull.Value)
                return value;
            if (type == typeof(string))
                return "";
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
    }
}
