// Temporary passthrough until TSql.cs exists.
namespace SqlServer;

static class TSqlTemp
{
    public static List<string> Translate(string tsql) => new List<string> { tsql };
}
