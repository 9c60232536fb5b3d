// Stand-in for the Google Play Games plugin: activation is printed; the leaderboard itself is the engine stand-in's Social.
using UnityEngine;

namespace GooglePlayGames {
	public class PlayGamesPlatform {
		public static void Activate() {
			Debug.Log("[PlayGamesPlatform] Activate");
		}
	}
}
