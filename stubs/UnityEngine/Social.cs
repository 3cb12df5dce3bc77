// Stand-in for the Unity engine (UnityEngine, UnityEngine.SocialPlatforms): the online service, offline in this PC demo build ("not signed in"). Not Unity's code; only what Super Grav calls.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		IUserProfile[] friends { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; set; }
		bool completed { get; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		sealed class OfflineUser : ILocalUser
		{
			public string userName { get { return ""; } }
			public bool authenticated { get { return false; } }
			public IUserProfile[] friends { get { return new IUserProfile[0]; } }
			public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
		}

		static readonly ILocalUser user = new OfflineUser();

		public static ILocalUser localUser { get { return user; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(false); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { if (callback != null) callback(false); }
		public static void LoadAchievements(Action<IAchievement[]> callback) { if (callback != null) callback(new IAchievement[0]); }
	}
}
