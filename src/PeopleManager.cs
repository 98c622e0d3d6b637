/*
 * Spawns pooled characters from buildings, picking each character's stats row by weighted chance.
 * Init must run first to build the rate table and the FIFO-limited pool. Rates grow with the
 * number of distinct buildings seen, and unique rows drop to zero once a unique character is
 * released. Catch and remove callbacks record first-time catches and return characters to the
 * pool.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;
using GoogleFu;

public class PeopleManager : MonoBehaviour
{
	public enum PeopleType
	{
		Citizen,
		Athlete,
		Hero
	}
	
	public int[] peopleRates;
	public Transform peopleHolder;
	public People charPrefab;
	public float groundLevel;
	public bool uniquePeopleReleased = false;
	public int buildingCount = 0;
	public List<string> unlockPeople;
	SpawnPool peoplePool;

	public int preloadAmount = 10;
	public int maxAmount = 10;
	int lastBuildingID = -1;

	public void Init()
	{
		PeopleStatsRow[] peopleDatas = GameStateManager.Instance.CurrentStates.peopleStatsRows;
		peopleRates = new int[peopleDatas.Length];
		for(int i = 0; i < peopleDatas.Length; i++)
		{
			peopleRates[i] = peopleDatas[i]._RATE;
		}
		unlockPeople = new List<string>();
		peoplePool = PoolManager.Pools.Create(this.name, this.gameObject);

		PrefabPool pool = new PrefabPool(charPrefab.cachedTransform);
		pool.preloadAmount = preloadAmount;
		pool.limitInstances = true;
		pool.limitAmount = maxAmount;
		pool.limitFIFO = true;
		peoplePool.CreatePrefabPool(pool);
	}
	
	public void Reset()
	{
		peoplePool.DespawnAll();
		uniquePeopleReleased = false;
		buildingCount = 0;
	}
	
	public void CalculateNewRate()
	{
		PeopleStatsRow[] peopleDatas = GameStateManager.Instance.CurrentStates.peopleStatsRows;
		for(int i = 0; i < peopleDatas.Length; i++)
		{
			if(peopleDatas[i]._UNIQUE && uniquePeopleReleased)
			{
				peopleRates[i] = 0;
			}
			else
			{
				// Base rate plus the increment per building; with rate 10, increment 2 and
				// buildingCount 3 this gives 16.
				peopleRates[i] = peopleDatas[i]._RATE + peopleDatas[i]._RATEINC*buildingCount;
			}
		}
	}
	
	public void ReleaseCharacter(Building building)
	{
		if(building.tileID != lastBuildingID)
		{
			// Rates are recalculated before the count increments, so they trail by one building:
			// at the second building they use a count of 1.
			if(lastBuildingID > -1)
			{
				CalculateNewRate();
			}
			lastBuildingID = building.tileID;
			buildingCount++;
		}

		int rateIdx = GameTools.ChooseWithRates(peopleRates);
		PeopleStatsRow peopleData = GameStateManager.Instance.CurrentStates.peopleStatsRows[rateIdx];
		// The row's _TYPE picks which exit point of the building to use, and the start height is
		// clamped to no lower than groundLevel.
		Vector3 startPoint = building.exitPoints[peopleData._TYPE] + building.cachedTransform.position;
		startPoint.y = Mathf.Max(startPoint.y, groundLevel);

		People p = peoplePool.Spawn(charPrefab.cachedTransform, peopleHolder).GetComponent<People>();
		// The row index doubles as the index into the state's collect flags checked on catch.
		p.collectFlagIdx = rateIdx;
		p.OnCatched = HandleOnCatchPeople;
		p.OnRemove = HandleOnRemovePeople;
		p.cachedTransform.position = startPoint;
		p.InitCharacter(peopleData);

		if(peopleData._UNIQUE)
		{
			AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_SPECIAL_CHARACTER);
			uniquePeopleReleased = true;
			CalculateNewRate();
		}
	}

	void HandleOnCatchPeople(People target)
	{
		//first time catch people
		if(!GameStateManager.Instance.CurrentStates.peopleCollectFlags[target.collectFlagIdx] && !unlockPeople.Contains(target.peopleData._ID))
		{
			unlockPeople.Add(target.peopleData._ID);
		}
		InGameManager.Instance.CatchCharacter(target);
	}

	void HandleOnRemovePeople(People target)
	{
		peoplePool.Despawn(target.cachedTransform);
	}
}
