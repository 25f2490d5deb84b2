using System;
using System.Data;
using System.IO;
using System.Linq;
using Npgsql;
using Xunit;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold.Common;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The test database: a DataLib for it, its reset to Seed.sql, and plain reads for the assertions.
/// </summary>
internal static class Db
{
    internal static readonly string ConnectionString = Environment.GetEnvironmentVariable("VMGOLD_CONNECTION")
        ?? "Host=localhost;Database=vmgold;Username=vmgold;Password=vmgold";

    internal static DataLib Lib(DatabaseType database = DatabaseType.PostgreSQL) => new DataLib(database, ConnectionString);

    internal static void Reset() => Scalar(File.ReadAllText("Seed.sql"));

    /// <summary>The column's values, comma-separated.</summary>
    internal static string Ids(DataTable table, string column) => string.Join(",", table.Rows.Cast<DataRow>().Select(r => r[column]));

    /// <summary>The rows, each comma-separated (dates as yyyy-MM-dd), separated by semicolons.</summary>
    internal static string Rows(DataTable table) => string.Join(";", table.Rows.Cast<DataRow>()
        .Select(r => string.Join(",", r.ItemArray.Select(v => v is DateTime d ? d.ToString("yyyy-MM-dd") : Convert.ToString(v)))));

    /// <summary>Runs the SQL with the values as @p0, @p1, ... and returns the first value.</summary>
    internal static object Scalar(string sql, params object[] values)
    {
        using var connection = new NpgsqlConnection(ConnectionString);
        connection.Open();
        using var command = new NpgsqlCommand(sql, connection);
        for (int i = 0; i < values.Length; i++)
            command.Parameters.AddWithValue("p" + i, values[i]);
        return command.ExecuteScalar();
    }
}
