using System.Collections.Generic;
using UnityEngine;
using GoogleFu;

[System.Serializable()]
public class HamsterData
{
	public	float		runSpeed;
	public	int			maxJump;
	public	float		dashSpeed;
	public	float		dashTime;
	public	float		magnetSize;
	public	string		skin = string.Empty;

	public	HamsterSkillData	skillData;

	public HamsterData()
	{
		runSpeed = 0;
		maxJump = 0;
		dashSpeed = 0;
		dashTime = 0;
		magnetSize = 0;
		skin = string.Empty;

		skillData = new HamsterSkillData();
	}
}

[System.Serializable()]
public class HamsterSkillData
{
	public	HamsterSkillType	type = HamsterSkillType.NONE;
	public	float				skillCD;
	public	float				skillVal;

	public	string				visual = string.Empty;

	public HamsterSkillData()
	{
		type = HamsterSkillType.NONE;
		skillCD = 0;
		skillVal = 0;
		visual = string.Empty;
	}

	/// <summary>
	/// _TYPE must exactly match a HamsterSkillType name. Otherwise Enum.Parse throws.
	/// </summary>
	public HamsterSkillData(GoogleFu.SkillStatsRow rowData)
	{
		type = (HamsterSkillType)System.Enum.Parse(typeof(HamsterSkillType), rowData._TYPE);
		
		skillCD = rowData._CD;
		
		skillVal = rowData._VAL;

		visual = rowData._VISUAL;
	}
}

[System.Serializable()]
public class SideKickData
{
	public	SKSkillType	skillType;
	public	float		skillCD;
	public	TileData	pupData;
	public	string		skin = string.Empty;
	public  string   	skillVal = string.Empty;
}

/// <summary>
/// Run-time game state, built fresh for each run. It is not written through GameSaveManager.
/// </summary>
[System.Serializable()]
public class GameStates {

	public	Mission				currentMission;
	public	string				lifeIcon = "life01";
	public	float				timeBarSize = 1;
	public	float				kataBarSize = 1;
	public	string				seedIcon = "Seed01_01";
	public	string				magnetIcon = "Mag01";
	public	float				dashStartTime = 10;
	// True Stats
	public	PeopleStatsRow[]	peopleStatsRows;

	// Bool Check
	public	bool[]				peopleCollectFlags;

	// Hamster State
	public	HamsterData			hamsterData;

	// Sidekick State
	public	SideKickData		sideKickData;

	// Player States
	public	float				maxTimeLife;		// Max life state time period
	public	float				lifeConsumeSpeed;	// Player - time runOut speed
	public	float				additionalTimeLife;	// Additional time in mission
	public	float				lifePupsMultiple;	// Heath upgrades multiple
	public	int					maxKataEN;			// (Max) Kata Energy
	public	float				additionalKataEN;	// Additional kata in mission
	/// <summary>
	/// The drain rate is measured relative to maxKataEN.
	/// </summary>
	public	float				kataENConsumeSpeed;	// Player - kata runOut speed (Based on maxKataEN)
	public	float				lifePupsValue;
	public	float				smallLifePupsValue;

	// Rush Time
	public	float				magnetTime;			// Magnet upgrades effect time
	public	float				magnetSize;			// Magnet upgrades effect size
	public	bool				magnetAllTime = false;
	public	float				damageMultiple = 1;	// Multiple to Obj damage

	// SideKick
	public	System.Collections.Generic.Dictionary<int, float>	inGamePowupsKataEnList = new System.Collections.Generic.Dictionary<int, float>();
	public	System.Collections.Generic.Dictionary<int, float>	inGamePowupsScoreList = new System.Collections.Generic.Dictionary<int, float>();
	public	System.Collections.Generic.Dictionary<int, int>		inGamePowupsCoinList = new System.Collections.Generic.Dictionary<int, int>();
	public	System.Collections.Generic.Dictionary<int, float>	inGamePowupsValueList = new System.Collections.Generic.Dictionary<int, float>();

	public	bool				needDashStart = false;
	public	bool				needResurrect = false;
	public	float				resurrectTime;
	public	bool				canDashStart;
	public	bool				canResurrect;

	// Powerup
	public	bool				powerupExtend = false;			// Extend Powerup condition satisfy
	/// <summary>
	/// This uses the same bit layout as GameSaveManager's consumable bitmask.
	/// </summary>
	public	int					consStates;						// Consumables state
	public	float				obsDamage;						// Damage to obstacle
	public	float				obsDestroyRate;					// Rate for obs appear to be destroy
	public	bool				switchControl = false;

	public	bool				playBGM = true;
	public	bool				playSFX = true;
}
