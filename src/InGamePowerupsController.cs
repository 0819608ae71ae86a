/*
 * Spawns a timed shower of pooled power-up pickups at random points inside a box collider, and
 * picks random power-up types from a rate table. InitController must run before MakeItRain,
 * because it creates the pool that ProduceRaindrop spawns from. MakeItRain starts a coroutine that
 * spawns a batch of drops on each tick until the given time has passed, then invokes the optional
 * callback. GetCoinSprite separately maps a coin amount to one of six sprite names by threshold.
 */
using UnityEngine;
using System.Collections;

public class InGamePowerupsController : MonoBehaviour
{
    public PowerUps raindropPrefab;
    public TileData raindropData;
    public BoxCollider2D raindropBox;
    public Transform raindropBoxTrans;

    PathologicalGames.SpawnPool raindropPool;

    private bool isRaining;
	
	/// <summary>
	/// Thresholds are upper-exclusive: 4 gives COIN_1, 5 gives COIN_2, 99 gives COIN_5, and 100 or
	/// more gives COIN_6; zero and negative values fall into COIN_1.
	/// </summary>
	public static string GetCoinSprite(int val)
	{
		if(val < 5)
			return "COIN_1";
		if(val < 10)
			return "COIN_2";
		if(val < 20)
			return "COIN_3";
		if(val < 50)
			return "COIN_4";
		if(val < 100)
			return "COIN_5";
		return "COIN_6";
	}

	
	public void InitController(){
        CreateRaindropPool();
	}

	/// <summary>
	/// The weight array runs parallel to the table rows, so the index returned by ChooseWithRates
	/// names the same row; that row's Type string must match a PowerUpsType member name exactly, or
	/// Enum.Parse throws.
	/// </summary>
	public PowerUps.PowerUpsType PickRandomPowerUps(){
		int[] randProbs = new int[Google2u.RandomPupsStats.Instance.Rows.Count];
		for (int i=0; i < Google2u.RandomPupsStats.Instance.Rows.Count; i++){
			randProbs[i] = Google2u.RandomPupsStats.Instance.Rows[i].Rate;
		}
		int probIdx = GameTools.ChooseWithRates(randProbs);
		string type = Google2u.RandomPupsStats.Instance.Rows[probIdx].Type;
		return (PowerUps.PowerUpsType) System.Enum.Parse(typeof(PowerUps.PowerUpsType),type);
	}

    public void CreateRaindropPool()
    {
        // The pool takes this GameObject's name, and the single prefab pool limits instances with
        // FIFO, so once the cap is reached the oldest spawned drop is recycled instead of the
        // spawn being refused.
        raindropPool = PathologicalGames.PoolManager.Pools.Create(name, gameObject);
        PathologicalGames.PrefabPool itemPool = new PathologicalGames.PrefabPool(raindropPrefab.cachedTransform);
		itemPool.limitInstances = true;
		itemPool.limitFIFO = true;
        raindropPool.CreatePrefabPool(itemPool);
    }

    public void MakeItRain(float time, PowerUps.PowerUpsType rainType, GameDelegate.VoidDelegate callback = null)
    {
        // The drop count of 20 and the 0.2 s tick are fixed here; the time argument only sets how
        // long the shower lasts.
        StartCoroutine(ProduceRaindrop(time,20,0.2f, callback));
    }
    IEnumerator ProduceRaindrop(float time, int raindropVal,float interval, GameDelegate.VoidDelegate callback)
    {
        float t = 0f;
        // t is normalised progress that rises by interval/time per tick, so the loop runs about
        // time/interval ticks, for example 10 ticks for 2 s at 0.2 s.
        float rate = 1/time;
        // Drops per tick, so that raindropVal drops are spread over the whole time, e.g. 20 drops
        // over 2 s at 0.2 s gives 20/(2/0.2) = 2. The int cast truncates, so it is held at 1 when
        // there are more ticks than drops.
        int intervalQty = Mathf.Max(1, (int)(raindropVal / (time/interval)));
        Vector3 raindropPos = Vector3.zero;

        while (t < 1f)
        {
            t+= interval * rate;
            for(int i=0; i< intervalQty; i++)
            {
                // Picks a point in the collider's local space: a value in [0, size) minus half the
                // size centres it on the collider, and the offset shifts it; TransformPoint below
                // converts it to world space.
                raindropPos.x = Random.Range(0.0f,raindropBox.size.x)-raindropBox.size.x/2+raindropBox.offset.x;
                raindropPos.y = Random.Range(0.0f,raindropBox.size.y)-raindropBox.size.y/2+raindropBox.offset.y;
                PowerUps newRaindrop = raindropPool.Spawn(raindropPrefab.cachedTransform).GetComponent<PowerUps>();
                // The spawned object may lack a PowerUps component, in which case the drop is left
                // unconfigured.
                if (newRaindrop != null)
                {
                    newRaindrop.speed = 1f;
                    newRaindrop.pathScale = Random.Range(10f, 15f);
                    newRaindrop.loop = false;
					newRaindrop.pinpong = false;
                    newRaindrop.SetTileWithFixedPosition(raindropData, raindropBoxTrans.TransformPoint(raindropPos));
                }
                
            }
            // The wait comes after spawning, so the first batch appears at once and the callback
            // fires one interval after the last batch.
            yield return new WaitForSeconds(interval);
        }
        if(callback != null)
            callback();
    }
}
