// Stand-in for Microsoft DAO, the Jet database engine's COM library: Windows-only and served by no registry.
// The program holds these three types in its fields and calls none of their members.
namespace DAO
{
	public class DBEngine
	{
	}

	public class Database
	{
	}

	public class Recordset
	{
	}
}
