/*
 * Each helper opens its own connection, builds a parameterised command and disposes the connection
 * when done, so no state is shared between calls.
 */
using System.Data;
using System.Data.SqlClient;

// Runs SQL through SqlClient against the SQL Server stand-in, as the site does; args are
// parameter name/value pairs ("@UserId", "u1", ...).
public static class Db
{
    public const string ConnectionString = "Data Source=127.0.0.1,1433;Initial Catalog=BRIBERIX;User ID=briberix;Password=briberix";

    public static int Exec(string sql, params object[] args)
    {
        // Returns the number of rows affected.
        using (var c = Open()) return Command(c, sql, args).ExecuteNonQuery();
    }

    public static object Scalar(string sql, params object[] args)
    {
        // Returns the first column of the first row, or null when the query yields no rows.
        using (var c = Open()) return Command(c, sql, args).ExecuteScalar();
    }

    public static DataTable Table(string sql, params object[] args)
    {
        var t = new DataTable();
        // The adapter fills t while the connection is open, and the filled table remains usable
        // after the connection is disposed.
        using (var c = Open()) new SqlDataAdapter(Command(c, sql, args)).Fill(t);
        return t;
    }

    static SqlConnection Open()
    {
        var c = new SqlConnection(ConnectionString);
        c.Open();
        return c;
    }

    static SqlCommand Command(SqlConnection c, string sql, object[] args)
    {
        var cmd = new SqlCommand(sql, c);
        // Pairs are read two at a time, and a trailing name without a value is ignored.
        // AddWithValue infers each parameter's SQL type from the value's .NET type.
        for (int i = 0; i + 1 < args.Length; i += 2) cmd.Parameters.AddWithValue((string)args[i], args[i + 1]);
        return cmd;
    }
}
