// Stand-in for the Facebook SDK (plain, for running the scripts off-device): only its namespace is used.
namespace Facebook
{
    internal static class FB { }
}
