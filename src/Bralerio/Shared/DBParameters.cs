namespace Bralerio.Shared
{
    using System.Collections.Generic;

    /// <summary>
    /// One named value that a caller hands to a DAL method.
    /// </summary>
    public class DBParameter
    {
        public DBParameter(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }
    }

    /// <summary>
    /// The named values a caller hands to a DAL method, in the order they were added.
    /// </summary>
    public class DBParameters
    {
        private readonly List<DBParameter> items = new List<DBParameter>();

        public int Count
        {
            get { return items.Count; }
        }

        public void Add(string name, object value)
        {
            items.Add(new DBParameter(name, value));
        }

        /// <summary>The parameter of that name, or null when there is none.</summary>
        public DBParameter Item(string name)
        {
            return items.Find(item => item.Name == name);
        }

        public DBParameter Item(int index)
        {
            return items[index];
        }
    }
}
