using System;
using System.Text;
using MileZa;
using Npgsql;

namespace MileZa.Tests
{
    /// <summary>
    /// A throw-away database on the test server (MILEZA_TEST_PG), made the current account set.
    /// </summary>
    sealed class ShuJuKu : IDisposable
    {
        /// <summary>
        /// This fallback server is used when MILEZA_TEST_PG is not set.
        /// </summary>
        static readonly string server = Environment.GetEnvironmentVariable("MILEZA_TEST_PG")
            ?? "Host=127.0.0.1;Port=54329;Username=postgres;Password=postgres";

        /// <summary>
        /// The "N" format gives 32 lower-case hex digits with no hyphens. With the prefix, the name
        /// is a valid unquoted PostgreSQL identifier that is not folded to another case.
        /// </summary>
        public readonly string Name = "mz_" + Guid.NewGuid().ToString("N");

        public ShuJuKu()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            Exec(server, "CREATE DATABASE " + Name);
            // Every instance overwrites these statics, so the last one built is the database
            // MainClass works on.
            MainClass.connString = new NpgsqlConnectionStringBuilder(server) { Database = Name }.ConnectionString;
            MainClass.serverDatabase = Name;
        }

        public static ShuJuKu ChuShiHua()
        {
            ShuJuKu db = new ShuJuKu();
            MainClass.chuShiHuaZhiDing(db.Name);
            return db;
        }

        public object Scalar(string sql)
        {
            // Queries always target this instance's own database, whichever one is current, so a
            // test can check several at once.
            using (var conn = new NpgsqlConnection(MainClass.lianjie(Name)))
            {
                conn.Open();
                using (var cmd = new NpgsqlCommand(sql, conn))
                    return cmd.ExecuteScalar();
            }
        }

        public void Exec(string sql) { Exec(MainClass.lianjie(Name), sql); }

        static void Exec(string conn, string sql)
        {
            using (var c = new NpgsqlConnection(conn))
            {
                c.Open();
                using (var cmd = new NpgsqlCommand(sql, c))
                    cmd.ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            // Pooled connections stay open after use. Clearing the pools and using FORCE let the
            // DROP succeed even when a connection is still attached.
            NpgsqlConnection.ClearAllPools();
            Exec(server, "DROP DATABASE IF EXISTS " + Name + " WITH (FORCE)");
        }
    }
}
