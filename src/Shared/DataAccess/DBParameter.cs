using System;
using System.Collections;
using System.Collections.Generic;

namespace Bralerio.Shared.DataAccess
{
    /// <summary>
    /// A named value passed to the DAL.
    /// </summary>
    public class DBParameter
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Parameter name</param>
        /// <param name="value">Parameter value</param>
        public DBParameter(string name, object value)
        {
            Name = name;
            Value = value;
        }

        /// <summary>
        /// Parameter name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Parameter value
        /// </summary>
        public object Value { get; set; }
    }

    /// <summary>
    /// A collection of DBParameter, in the order they are added.
    /// </summary>
    public class DBParameters : IEnumerable<DBParameter>
    {
        private List<DBParameter> parameterList = new List<DBParameter>();

        /// <summary>
        /// Adds a parameter.
        /// </summary>
        /// <param name="parameter">Parameter</param>
        public void Add(DBParameter parameter)
        {
            parameterList.Add(parameter);
        }

        /// <summary>
        /// Gets the parameter of the given name.
        /// </summary>
        /// <param name="name">Parameter name</param>
        /// <returns>The parameter, or null when none has that name</returns>
        public DBParameter Item(string name)
        {
            return parameterList.Find(p => p.Name == name);
        }

        /// <summary>
        /// Enumerates the parameters.
        /// </summary>
        public IEnumerator<DBParameter> GetEnumerator()
        {
            return parameterList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
