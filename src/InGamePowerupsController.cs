/*
 * Spawns a timed shower of pooled raindrop tiles at random points inside a box collider, and picks
 * weighted-random power-up types from a stats table. InitController must run first, because it
 * creates the SpawnPool that the coroutine spawns from. MakeItRain starts ProduceRaindrop, which
 * spawns a batch of tiles at each interval and invokes the callback once the shower ends.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

[RequireComponent(typeof(InGamePowerUpSoundController))]
public class InGamePowerupsController : MonoBehaviour {

	public PowerUps raindropPrefab;

	public TileData raindropData;

	public BoxCollider2D raindropBox;

	public Transform raindropBoxTrans;
	SpawnPool raindropPool;
	bool isRaining = false;

	/// <summary>
	/// Thresholds are exclusive upper bounds: 4 gives COIN_1, 7 gives COIN_2, 99 gives COIN_5, and
	/// 100 or more gives COIN_6; negatives fall into COIN_1.
	/// </summary>
	public static string GetCoinSprite(int val)
	{
		if (val < 5)
		{
			return "COIN_1";
		}
		else if(val < 10)
		{
			return "COIN_2";
		}
		else if(val < 20)
		{
			return "COIN_3";
		}
		else if(val < 50)
		{
			return "COIN_4";
		}
		else if(val < 100)
		{
			return "COIN_5";
		}
		else
		{
			return "COIN_6";
		}
	}
	// Use this for initialization
	public void InitController ()
	{
		CreateRaindropPool ();
	}
	
	public PowerUps.PowerUpsType PickRandomPowerUps()
	{
		int[] rates = new int[GoogleFu.RandomPupsStats.Instance.Rows.Count];
		for(int i = 0; i < GoogleFu.RandomPupsStats.Instance.Rows.Count; i++)
		{
			rates[i] = GoogleFu.RandomPupsStats.Instance.Rows[i]._RATE;
		}
		int idx = GameTools.ChooseWithRates(rates);
		string type = GoogleFu.RandomPupsStats.Instance.Rows[idx]._TYPE;
		// The chosen row's _TYPE text must exactly match a PowerUpsType name, otherwise Enum.Parse
		// throws.
		return (PowerUps.PowerUpsType)System.Enum.Parse(typeof(PowerUps.PowerUpsType), type);
	}

	public void CreateRaindropPool()
	{
		raindropPool = PoolManager.Pools.Create(this.name, this.gameObject);
		
		PrefabPool pool = new PrefabPool(raindropPrefab.cachedTransform);
		pool.limitInstances = true;
		pool.limitFIFO = true;
		raindropPool.CreatePrefabPool(pool);
	}

	public void MakeItRain(float time, PowerUps.PowerUpsType rainType, GameDelegate.VoidDelegate callback)
	{
		StartCoroutine(ProduceRaindrop(time, 20, 0.2f, callback));
	}
	
	IEnumerator ProduceRaindrop(float time, int raindropVal, float interval, GameDelegate.VoidDelegate callback)
	{
		float t = 0;
		float rate = 1.0f/time;
		// Each tick spawns raindropVal divided by the tick count, truncated: over 2 seconds at 0.2
		// s there are 10 ticks of 2 drops each; past 4 seconds the share falls below 1 and
		// truncates to 0.
		int intervalQty = (int)(raindropVal/(time/interval));

		Vector3 raindropPos = Vector3.zero;
		
		// Progress advances by one interval per pass, as the loop waits one interval per pass, so
		// the shower makes time/interval ticks.
		while(t<1.0)
		{
			t+= interval * rate;

			for(int i = 0; i < intervalQty; i++)
			{
				// The random offset is taken in the box's local space, so with size.x 4 and
				// center.x 1 it lies in [-1, 3); TransformPoint below turns it into a world
				// position.
				raindropPos.x = Random.Range(0, raindropBox.size.x) - raindropBox.size.x/2 + raindropBox.center.x;
				raindropPos.y = Random.Range(0, raindropBox.size.y) - raindropBox.size.y/2 + raindropBox.center.y;
				
				// get a raindrop tile
				PowerUps tempTile = raindropPool.Spawn(raindropPrefab.cachedTransform).GetComponent<PowerUps>();
				
				// initialize the raindrop tile
				if(tempTile != null)
				{
					tempTile.speed = 1.0f;
					tempTile.pathScale = Random.Range(10f, 15f);
					tempTile.loop = false;
					tempTile.pinpong = false;
					tempTile.SetTileWithFixedPosition(raindropData, raindropBoxTrans.TransformPoint(raindropPos));
				}		
				
			}
			yield return new WaitForSeconds(interval);
		}

		if(callback != null)
		{
			callback();
		}
	}

}
