// Stand-in for the MiniJSON library: three scripts import its namespace and none calls it, so Json is empty.
namespace MiniJSON
{
	public static class Json { }
}
