// Stand-in for the Google Play Games plug-in: its BasicApi namespace, which the scripts import and
// do not use. A namespace needs a type to exist in a compiled library, so it holds one empty class.
namespace GooglePlayGames.BasicApi
{
    internal static class Namespace { }
}
