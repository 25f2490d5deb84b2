using System;

using Bralerio.Shared.VMGold.Common;

namespace Bralerio.Shared.DataAccess
{
    /// <summary>
    /// Data library: which database the DAL works against and how to reach it.
    /// </summary>
    public class DataLib
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="database">Database type</param>
        /// <param name="connectionString">Connection string of the database</param>
        public DataLib(DatabaseType database, string connectionString)
        {
            Database = database;
            ConnectionString = connectionString;
        }

        /// <summary>
        /// Database type
        /// </summary>
        public DatabaseType Database { get; set; }

        /// <summary>
        /// Connection string of the database
        /// </summary>
        public string ConnectionString { get; set; }
    }
}
