/*
 * Holds game-wide enums and constants: game modes, languages, control and player states, layers,
 * setting options, and fixed values such as level asset paths and starting coins.
 */
using UnityEngine;

public static class GameGlobal {

	public enum GameMode : int
	{
		Normal = 0,
		Bonus = 1,
		Kata = 2,
	}
	
	public enum Language : int
	{
		EN = 0,
		ZH_CN = 1,
		ZH_TW = 2
	}
	
	public enum ControlState : int{
		NONE = 0,
		JUMP = 1,
		SLIDE = 2
	}
	
	/// <summary>
	/// Each value is a distinct power of two, so states can be combined as bit flags; for example,
	/// JUMP | FALLING is 10.
	/// </summary>
	public enum PlayerState : int{
		RUN      = 1,
		JUMP     = 2,
		SLIDE    = 4,
		FALLING  = 8,
		LANDING  = 16,
		HIT      = 32, 
		EXPIRE   = 64,
		REVIVE   = 128,
		TUNNELING   = 256,
		KATA   = 512,
	}
	
	public enum KataPlayerState : int{
		MOVE = 1,
		HOOK = 2,
		BLOCKED = 4,
		TRANS = 8
	}
	
	public enum GameLayer : int{
		NONE = 0,
		/// <summary>
		/// NONE is 0 and the other values start at 8, the first index Unity leaves for user-defined
		/// layers.
		/// </summary>
		Player = 8,
		Ground = 9,
		Blocks = 10,
		Obstacles = 11,
		Powerups = 12,
		Region = 13,
		PlayerChecker = 14,
		Magnetic = 15,
		Hook = 16,
		People = 17,
		Foot = 18,
		PlayerBody = 19,
		UI = 20
	}
	public enum SettingOption : int
	{
		Music = 0,
		SFX = 1,
		ControlSwitch = 2,
		FBLogout = 3,
		Crdits = 4,
		Notification = 5,
		Opening = 6,
		Languages = 7,
		FBLogin = 8,
	}
	
	public enum InGameButtonID : int{
		LEFT = 0,
		RIGHT = 1
	}

	public static int PLAYER_Z_ORDER = 0;

	public static string LEVEL_LIST_ASSET_NAME = "levelList";
	/// <summary>
	/// Used as a numeric format string, it pads to four digits, so 7 gives 0007.
	/// </summary>
	public static string LEVEL_ASSET_NAME_FORMAT = "0000";
	public static string LEVEL_ASSET_FILE_FORMAT = ".asset";
	public static string LEVEL_EDIT_FOLDER_PATH = "Assets/GameData/Level/";
	public static string LEVEL_FOLDER_PATH = "LevelData/";

	public static string Version = "1.0.1";
	public static string VersionCode = "16";

	public static int MAX_GAME_TIME_LIFE = 300; // second

	public static int START_COINS = 3000;
}
