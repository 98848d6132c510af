/*
 * Runs single SQL statements against a SQLite file. Execute and Read both go through Run, which
 * opens a new connection for each call, binds the given parameters and disposes the command and
 * connection once the delegate returns, so no connection outlives a call.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;

namespace Zensaro.WorkflowFramework
{
    /// <summary>
    /// Runs one SQL statement, with its values as parameters, on a connection of its own.
    /// </summary>
    internal static class SQLiteHelper
    {
        #region Methods
        internal static int Execute(string connectionString, string sql, params SqliteParameter[] parameters)
        {
            // Returns the count that ExecuteNonQuery reports.
            return Run(connectionString, sql, parameters, command => command.ExecuteNonQuery());
        }

        internal static List<T> Read<T>(string connectionString, string sql, Func<SqliteDataReader, T> readRow, params SqliteParameter[] parameters)
        {
            return Run(connectionString, sql, parameters, command =>
            {
                var rows = new List<T>();
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // The reader is still open while readRow runs, so readRow must copy out
                        // what it needs rather than keep the reader.
                        rows.Add(readRow(reader));
                    }
                }
                return rows;
            });
        }

        private static T Run<T>(string connectionString, string sql, SqliteParameter[] parameters, Func<SqliteCommand, T> run)
        {
            using (var connection = new SqliteConnection(connectionString))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    command.Parameters.AddRange(parameters);
                    return run(command);
                }
            }
        }
        #endregion
    }
}
