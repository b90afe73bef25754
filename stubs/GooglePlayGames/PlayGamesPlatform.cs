// Stand-in for Google Play Games. Activate would make it the Social platform; here Social is
// always the stand-in in UnityEngine/Social.cs, so it has nothing to do.
namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static bool DebugLogEnabled;

		public static void Activate() { }
	}
}
