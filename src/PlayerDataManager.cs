/*
 * Reads player rank stats and applies experience gains, carrying surplus experience through as
 * many rank-ups as the defined ranks allow, then saves the resulting rank and experience.
 */
using UnityEngine;
using System;
using GoogleFu;

public class PlayerDataManager : MonoBehaviour {
	
	public PlayerRankStats playerRankStats;
	
	private string GetPlayerRankID(int rank)
	{
		// Rank 7 becomes RANK_0007, matching the stats row IDs.
		return "RANK_" + rank.ToString("0000");
	}

	public bool IsPlayerRankDefined(int rank)
	{
		string rowID = GetPlayerRankID(rank);
		return System.Enum.IsDefined(typeof(PlayerRankStats.rowIds), rowID);
	}
	
	public PlayerRankStatsRow GetRankStatsRow()
	{
		int rank = GameSaveManager.CurrentRank;
		if(IsPlayerRankDefined(rank))
		{
			return playerRankStats.GetRow(GetPlayerRankID(rank));
		}
		return null;
	}

	public PlayerRankStatsRow GetRankStatsRow(int rank)
	{
		if(IsPlayerRankDefined(rank))
		{
			return playerRankStats.GetRow(GetPlayerRankID(rank));
		}
		return null;
	}

	public int AddExp(int expVal)
	{
		
		// get current level & rank
		int currentExp = GameSaveManager.CurrentExp;
		int playerRank = GameSaveManager.CurrentRank;
		int maxExp = GetRankStatsRow(playerRank)._EXP;
		int levelUpCounter = 0;
		// is this add make player level up or not
		if(currentExp + expVal > maxExp && IsPlayerRankDefined(playerRank+1))
		{
			int overWhelm = (currentExp + expVal - maxExp);

			// Example: rank 1 needs 100, exp 90 plus gain 250 leaves surplus 240; rank 2 needs
			// 150, leaving 90; rank 3 needs 200, so it stops at rank 3 with 90 exp and returns 2.
			while(IsPlayerRankDefined(playerRank+1))
			{
				levelUpCounter++;
				// increase playerRank because exp overWhelmed next level
				playerRank++;	

				// get next maxExp
				maxExp = GetRankStatsRow(playerRank)._EXP;
				
				// is overwhelm enough next level or not
				if(overWhelm < maxExp)
				{
					break;
				}
				else
				{
					overWhelm -= maxExp;
				}
			}
			currentExp = overWhelm;
			FlurryManager.LogPlayerLevel(playerRank);
			GameSaveManager.CurrentRank = playerRank;
		}
		else
		{
			currentExp += expVal;
		}
		GameSaveManager.CurrentExp = currentExp;
		GamePrepareManager.Instance.MenuUIController.UpdateExp(playerRank,currentExp,maxExp);
		return levelUpCounter;
	}
}
