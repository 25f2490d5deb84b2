using System;
using System.Data;

using Npgsql;

namespace Bralerio.Shared.DataAccess
{
    /// <summary>
    /// Database helpers shared by the business classes and the DAL classes.
    /// </summary>
    public static class DBLibrary
    {
        /// <summary>
        /// Replaces a null or DBNull value with the empty value of the type.
        /// </summary>
        /// <param name="value">Value read from the database</param>
        /// <param name="type">Type of the value</param>
        /// <returns>The value, or the type's empty value (1 Jan 1900 for DateTime)</returns>
        public static object IsNull(object value, Type type)
        {
            if (value != null && value != DBNull.Value)
                return value;
            if (type == typeof(DateTime))
                return new DateTime(1900, 1, 1);
            if (type == typeof(string))
                return "";
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        /// <summary>
        /// Runs the SQL and returns its rows.
        /// </summary>
        internal static DataTable GetDataTable(DataLib dataLib, string sql, params DBParameter[] parameters)
        {
            return Run(dataLib, null, sql, parameters, command =>
            {
                DataTable table = new DataTable();
                new NpgsqlDataAdapter(command).Fill(table);
                return table;
            });
        }

        /// <summary>
        /// Runs the SQL and returns its rows as the first table of a DataSet.
        /// </summary>
        internal static DataSet GetDataSet(DataLib dataLib, string sql, params DBParameter[] parameters)
        {
            DataSet dataSet = new DataSet();
            dataSet.Tables.Add(GetDataTable(dataLib, sql, parameters));
            return dataSet;
        }

        /// <summary>
        /// Runs the SQL, in the transaction when one is given, and returns the rows affected.
        /// </summary>
        internal static int ExecuteNonQuery(DataLib dataLib, IDbTransaction transaction, string sql, params DBParameter[] parameters)
        {
            return Run(dataLib, transaction, sql, parameters, command => command.ExecuteNonQuery());
        }

        /// <summary>
        /// Runs the SQL, in the transaction when one is given, and returns the first column of the first row.
        /// </summary>
        internal static object ExecuteScalar(DataLib dataLib, IDbTransaction transaction, string sql, params DBParameter[] parameters)
        {
            return Run(dataLib, transaction, sql, parameters, command => command.ExecuteScalar());
        }

        /// <summary>
        /// Runs the work in a new transaction, committed when the work returns.
        /// </summary>
        internal static T RunInTransaction<T>(DataLib dataLib, Func<IDbTransaction, T> work)
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(dataLib.ConnectionString))
            {
                connection.Open();
                using (NpgsqlTransaction transaction = connection.BeginTransaction())
                {
                    T result = work(transaction);
                    transaction.Commit();
                    return result;
                }
            }
        }

        /// <summary>
        /// Builds the command on the transaction's connection, or on a connection of its own, and runs the action.
        /// </summary>
        private static T Run<T>(DataLib dataLib, IDbTransaction transaction, string sql, DBParameter[] parameters, Func<NpgsqlCommand, T> action)
        {
            NpgsqlConnection connection = transaction == null
                ? new NpgsqlConnection(dataLib.ConnectionString) : (NpgsqlConnection)transaction.Connection;
            try
            {
                if (transaction == null)
                    connection.Open();
                using (NpgsqlCommand command = new NpgsqlCommand(sql, connection, (NpgsqlTransaction)transaction))
                {
                    foreach (DBParameter parameter in parameters)
                        command.Parameters.AddWithValue(parameter.Name, parameter.Value ?? DBNull.Value);
                    return action(command);
                }
            }
            finally
            {
                if (transaction == null)
                    connection.Dispose();
            }
        }
    }
}
