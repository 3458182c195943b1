// Stand-in for the Google Play Games plugin, a sign-in service that is not rebuilt: Authenticate signs the
// local user in at once, and ReportScore remembers the last score and board id sent.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();
		public bool authenticated { get; set; }
		public long? reportedScore;
		public string reportedBoard;

		public ILocalUser localUser => this;
		public static void Activate() => Social.Active = Instance;
		public void Authenticate(Action<bool> callback) => Authenticate(callback, false);
		public void Authenticate(Action<bool> callback, bool silent)
		{
			authenticated = true;
			callback(true);
		}
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			reportedScore = score;
			reportedBoard = board;
			callback(true);
		}
	}

	public class PlayGamesUserProfile
	{
		public PlayGamesUserProfile(string displayName, string playerId, string avatarUrl) { }
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum ResponseStatus { Success = 1, Failed = 0, Error = -1 }
}

namespace GooglePlayGames.BasicApi.SavedGame { }
namespace GooglePlayGames.Native.PInvoke { }
