/*
 * Spawns pooled characters from buildings, picking each character's type by weighted random
 * choice. Init must run first: it copies the base rates from the current stats rows and creates
 * the capped FIFO pool. Rates grow by each row's RateInc as more buildings release characters, and
 * a unique character's rate drops to zero once one has been released. Caught characters are added
 * to unlockPeople if not yet collected and passed to InGameManager, while removed ones go back to
 * the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class PeopleManager : MonoBehaviour
{
    /// <summary>
    /// Parallel to peopleStatsRows, so a chosen index names the same row.
    /// </summary>
    public int[] peopleRates;
	public Transform peopleHolder;
    public People charPrefab;
    public float groundLevel;
    
    public int preloadAmount = 10;
    public int maxAmount = 10;
    public bool uniquePeopleReleased = false;
    public int buildingCount = 0;
    public Dictionary<string,object> unlockPeople;
    public enum PeopleType { Citizen, Athlete, Hero }

    SpawnPool peoplePool;
	int lastBuildingID = -1;

    public void Init()
    {
        Google2u.PeopleStatsRow[] peopleStats = GameStateManager.Instance.CurrentStates.peopleStatsRows;
        peopleRates = new int[peopleStats.Length];
        
        for (int i=0; i < peopleStats.Length; i++)
        {
            peopleRates[i] = peopleStats[i].Rate;
        }
        
        unlockPeople = new Dictionary<string, object>();
        
        peoplePool = PoolManager.Pools.Create(name, gameObject);
        PrefabPool charPool = new PrefabPool(charPrefab.cachedTransform);
        charPool.preloadAmount = preloadAmount;
        charPool.limitInstances = true;
        // At maxAmount live characters the pool recycles the oldest one.
        charPool.limitAmount = maxAmount;
        charPool.limitFIFO = true;
        peoplePool.CreatePrefabPool(charPool);
    }

    public void Reset()
    {
        peoplePool.DespawnAll();

        uniquePeopleReleased = false;
        buildingCount = 0;
    }

    public void CalculateNewRate()
    {
        Google2u.PeopleStatsRow[] peopleStats = GameStateManager.Instance.CurrentStates.peopleStatsRows;
        
        for (int i=0; i < peopleStats.Length; i++)
        {
            if( peopleStats[i].Unique && uniquePeopleReleased )
            {
                peopleRates[i] = 0;
            }
            else
            {
                // Rates grow linearly with buildings: Rate 10, RateInc 2 and buildingCount 3 give
                // 16.
                peopleRates[i] = peopleStats[i].Rate + peopleStats[i].RateInc * buildingCount ;
            }
        }
    }
    
	public void ReleaseCharacter(Building building)
	{
		// Rates are recomputed only when a different building releases, and before the count
		// rises: the first building skips it, the second recalculates with count 1 and then raises
		// it to 2.
		if(building.tileID != lastBuildingID){
			if(lastBuildingID > -1)
				CalculateNewRate();
			lastBuildingID = building.tileID;
        	buildingCount++;
		}
        int probIdx = GameTools.ChooseWithRates(peopleRates);

		Google2u.PeopleStatsRow peopleRow = GameStateManager.Instance.CurrentStates.peopleStatsRows[probIdx];
        
		// The exit point is chosen by the row's Type and offset by the building position, then
		// held no lower than groundLevel.
		Vector3 exitPoint = building.exitPoints[peopleRow.Type]+building.cachedTransform.position;
		
        exitPoint.y = Mathf.Max(exitPoint.y, groundLevel);

        People newPeople = peoplePool.Spawn(charPrefab.cachedTransform, peopleHolder).GetComponent<People>();
        // The row index is kept so the catch handler can check the matching collect flag.
        newPeople.collectFlagIdx = probIdx;
        newPeople.OnCatched = HandleOnCatchePeople;
        newPeople.OnRemove = HandleOnRemovePeople;
        newPeople.cachedTransform.position = exitPoint;
        
        newPeople.InitCharacter(peopleRow);
        
        if (peopleRow.Unique)
        {
            AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_SPECIAL_CHARACTER);
            uniquePeopleReleased = true;
            // Recomputing at once gives the unique row a zero rate, so it cannot be picked again
            // until Reset.
            CalculateNewRate();
        }
    }
    
    void HandleOnCatchePeople(People target)
    {
        // An ID is recorded only once, and only if that row's collect flag is not already set.
        if (!GameStateManager.Instance.CurrentStates.peopleCollectFlags[target.collectFlagIdx]
			&& !unlockPeople.ContainsKey(target.peopleData.ID))
        {
            unlockPeople.Add(target.peopleData.ID, 1);
        }
        
        InGameManager.Instance.CatchCharater(target);
    }
	
	void HandleOnRemovePeople(People target)
	{
        peoplePool.Despawn(target.cachedTransform);
	}
	
	
}
