/*
 * Collects the string keys under which game options are stored and looked up, such as AI level,
 * tutorial and progression, match and game type, pass-and-play, AI players, friend games, campaign
 * and scenario.
 */
namespace Soldedex.data {
	public class TCGameOptions {
		/// <summary>
		/// The string values are the keys that get matched, so changing a value changes which
		/// stored option is read, while renaming a constant does not.
		/// </summary>
		public const string AILevel = "aiLevel";
		public const string IsTutorial = "isTutorial";
		public const string TutorialProgression = "TutorialProgression";
		public const string MatchType = "matchType";
		public const string GameType = "gameType";
		public const string IsPassAndPlay = "isPassAndPlay";
		public const string IsPBM = "isPBM";
		public const string PBM = "PBM";
		public const string Match = "match";
		public const string SceneName = "sceneName";
		public const string Tutorial = "tutorial";
		public const string Default = "";
		public const string AIPlayers = "AIPlayers";
		public const string FriendGame = "FriendGame";
		public const string WaitForPlayers = "waitForPlayers";
		public const string CreatorID = "CreatorID";
		public const string IsCampaign = "isCampaign";
		public const string Scenario = "scenario";
	}
}
