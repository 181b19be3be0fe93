/*
 * Generates gem requirements for artifact levels. It splits a total gem count across three levels,
 * then across the gem types with the largest available counts. GemUsageAcolyte caches chest gem
 * counts and subtracts every amount it issues, so later levels and artifacts lean toward gems not
 * yet claimed. SyncGems discards that cache so counts are read fresh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;

public class ArtifactRequirementsStrategyStandard : AbstractArtifactRequirementsStrategy {

	/// <summary>
	/// These are the shares of the total gem count for levels 1 and 2. Level 3 receives the
	/// remainder.
	/// </summary>
	public float lvl1GemRatio = 0.2f;
	public float lvl2GemRatio = 0.3f;

	public int gemTypesLvl1Min = 1;
	public int gemTypesLvl1Max = 2;
	public int gemTypesLvl2Min = 2;
	public int gemTypesLvl2Max = 3;
	public int gemTypesLvl3Min = 3;
	public int gemTypesLvl3Max = 4;

	private int lvl1Gems = 0;
	private int lvl2Gems = 0;
	private int lvl3Gems = 0;
	
	/// <summary>
	/// Widens the random range around each proportional share. At 0 the exact proportion is used;
	/// at 1 the range runs from zero up to all the gems still left.
	/// </summary>
	public float gemTypesRandomness;
	
	private ProductRequirements requirementsInProgress;
	
	/// <summary>
	/// These slots hold the four largest available counts and their types, rebuilt by
	/// FindTopGemTypes. A value of -1 marks an unfilled slot.
	/// </summary>
	private int top1GemCount = 0;
	private int top2GemCount = 0;
	private int top3GemCount = 0;
	private int top4GemCount = 0;
	
	private GEM_TYPE top1GemType;
	private GEM_TYPE top2GemType;
	private GEM_TYPE top3GemType;
	private GEM_TYPE top4GemType;
	
	private GemUsageAcolyte gemUsageAcolyte;

	void Start(){
		gemUsageAcolyte = GemUsageAcolyte.Create();
	}

	public override void SyncGems(){
		gemUsageAcolyte.Sync();
	}

	/// <summary>
	/// Levels are generated in order. Each call consumes gems from the usage cache, so levels 2 and
	/// 3 are ranked on what level 1 left.
	/// </summary>
	public override ProductRequirements GenerateRequirements(int gemCount){
		
		requirementsInProgress = new ProductRequirements();
		requirementsInProgress.lvl1 = GenerateLvlRequirements(PRODUCT_LVL.LVL_1, gemCount);
		requirementsInProgress.lvl2 = GenerateLvlRequirements(PRODUCT_LVL.LVL_2, gemCount);
		requirementsInProgress.lvl3 = GenerateLvlRequirements(PRODUCT_LVL.LVL_3, gemCount);
		return requirementsInProgress;
	}
	
	public override ProductRequirements.LvlRequirements GenerateLvlRequirements(PRODUCT_LVL lvl, int gemCount){
		ProductRequirements.LvlRequirements lvlReq = new ProductRequirements.LvlRequirements();
		
		// Both steps run on every call, because the cached counts change after each level is
		// generated.
		DistributeGemsToLvls(gemCount);
		FindTopGemTypes();
		
		int gemTypesMin = 1;
		int gemTypesMax = 4;
		int lvlGems = 10;
		switch(lvl){
		case PRODUCT_LVL.LVL_1:
			gemTypesMin = gemTypesLvl1Min;
			gemTypesMax = gemTypesLvl1Max;
			lvlGems = lvl1Gems;
			break;
		case PRODUCT_LVL.LVL_2:
			gemTypesMin = gemTypesLvl2Min;
			gemTypesMax = gemTypesLvl2Max;
			lvlGems = lvl2Gems;
			break;
		case PRODUCT_LVL.LVL_3:
			gemTypesMin = gemTypesLvl3Min;
			gemTypesMax = gemTypesLvl3Max;
			lvlGems = lvl3Gems;
			break;
		default: Debug.LogWarning("Unknown PRODUCT_LVL!"); break;
		}
		
		GenerateLvl(lvlReq, gemTypesMin, gemTypesMax, lvlGems);
		
		if(lvlReq.counts.Length == 0)
			Debug.Log("zero lvlReq generated");
		
		return lvlReq;
	}
	
	/// <summary>
	/// With 10 gems and the default ratios, level 1 gets round(2) = 2, level 2 gets round(3) = 3,
	/// and level 3 gets the remaining 5. The three levels always sum to gemCount.
	/// </summary>
	private void DistributeGemsToLvls(int gemCount){
		lvl1Gems = Mathf.RoundToInt(gemCount * lvl1GemRatio);
		lvl2Gems = Mathf.RoundToInt(gemCount * lvl2GemRatio);
		lvl3Gems =  gemCount - lvl2Gems - lvl1Gems;
	}
	
	/// <summary>
	/// Every slot starts at -1, so the first eligible type takes slot 1 even if it has zero gems.
	/// The restricted gem is skipped when GemRestricted is set.
	/// </summary>
	private void FindTopGemTypes(){
		top1GemCount = -1;
		top2GemCount = -1;
		top3GemCount = -1;
		top4GemCount = -1;
		
		foreach(GEM_TYPE gemType in Managers.Gems.gemTypes){
			if(!GemRestricted || gemType != RestrictedGem){
				int gemCount = gemUsageAcolyte.GetNumberOfGemsOfType(gemType);
				CheckNewTopGemCount(gemType, gemCount);
			}
		}
	}
	
	/// <summary>
	/// Inserts the count into a descending top-four list by shifting lower slots down. A tie does
	/// not displace an earlier type. For example, with slots 5, 3, -1, -1, a count of 4 produces 5,
	/// 4, 3, -1.
	/// </summary>
	private void CheckNewTopGemCount(GEM_TYPE gemType, int gemCount){
		if(top1GemCount < gemCount){
			top4GemType = top3GemType;
			top4GemCount = top3GemCount;
			
			top3GemType = top2GemType;
			top3GemCount = top2GemCount;
			
			top2GemType = top1GemType;
			top2GemCount = top1GemCount;
			
			top1GemCount = Mathf.Max(0, gemCount);
			top1GemType = gemType;
			return;
		}
		else if(top2GemCount < gemCount){
			top4GemType = top3GemType;
			top4GemCount = top3GemCount;
			
			top3GemType = top2GemType;
			top3GemCount = top2GemCount;
			
			top2GemCount = Mathf.Max(0, gemCount);
			top2GemType = gemType;
			return;
		}
		else if(top3GemCount < gemCount){
			top4GemType = top3GemType;
			top4GemCount = top3GemCount;
			
			top3GemCount = Mathf.Max(0, gemCount);
			top3GemType = gemType;
			return;
		}
		else if(top4GemCount < gemCount){
			top4GemCount = Mathf.Max(0, gemCount);
			top4GemType = gemType;
			return;
		}
	}
	
	/// <summary>
	/// Picks how many top types this level uses, then splits lvlGems among them in rank order. Each
	/// type except the last gets a randomized share, proportional to its count among the chosen
	/// types not yet assigned. The last type takes whatever remains.
	/// </summary>
	private void GenerateLvl(ProductRequirements.LvlRequirements lvlReq, int gemTypesLvlMin, int gemTypesLvlMax, int lvlGems){
		
		int nonZeroTopGemTypesCount = Mathf.Max(1, NonZeroTopGemTypesCount());
		int gemTypesLvl = Mathf.Clamp(UnityEngine.Random.Range(gemTypesLvlMin, gemTypesLvlMax + 1), 1, nonZeroTopGemTypesCount);
		// Holds the summed counts of all gemTypesLvl chosen types, which is the denominator for
		// the first share.
		int top1Top2Sum = SumTopGemCounts(gemTypesLvl);
		
		int lvlTop1GemCount = 0;
		int lvlTop2GemCount = 0;
		int lvlTop3GemCount = 0;
		int lvlTop4GemCount = 0;
		
		if(gemTypesLvl == 1){
			lvlTop1GemCount = lvlGems;
		}
		else{
			int tmpLvlGems = lvlGems;
			// Example: lvlGems 5 and chosen counts 6 and 4 (sum 10) give a center of 5 * 6/10 = 3.
			// With randomness 0, top 1 gets 3 and top 2 gets the remaining 2.
			float tmpLvlTop1GemCount = tmpLvlGems * ((float)top1GemCount / top1Top2Sum);
			lvlTop1GemCount = ComputeGemCount(tmpLvlGems, tmpLvlTop1GemCount, gemTypesRandomness);
		}

		if(gemTypesLvl == 2){
			lvlTop2GemCount = lvlGems - lvlTop1GemCount;
		}
		else if(gemTypesLvl > 2){
			int tmpLvlGems = lvlGems - lvlTop1GemCount;
			float tmpLvlTop2GemCount = tmpLvlGems * ((float)top2GemCount / (top1Top2Sum - top1GemCount));
			lvlTop2GemCount = ComputeGemCount(tmpLvlGems, tmpLvlTop2GemCount, gemTypesRandomness);
		}
		
		if(gemTypesLvl == 3){
			lvlTop3GemCount = lvlGems - lvlTop1GemCount - lvlTop2GemCount;
		}
		else if(gemTypesLvl > 3){
			int tmpLvlGems = lvlGems - lvlTop1GemCount - lvlTop2GemCount;
			float tmpLvlTop3GemCount = tmpLvlGems * ((float)top3GemCount / (top1Top2Sum - top1GemCount - top2GemCount));
			lvlTop3GemCount = ComputeGemCount(tmpLvlGems, tmpLvlTop3GemCount, gemTypesRandomness);
		}
		
		if(gemTypesLvl == 4){
			lvlTop4GemCount = lvlGems - lvlTop1GemCount - lvlTop2GemCount - lvlTop3GemCount;
		}
		
		// Types given no gems are dropped, so a level can list fewer types than gemTypesLvl.
		int nonNullGemTypesCount = 0;
		if(lvlTop1GemCount > 0) nonNullGemTypesCount++;
		if(lvlTop2GemCount > 0) nonNullGemTypesCount++;
		if(lvlTop3GemCount > 0) nonNullGemTypesCount++;
		if(lvlTop4GemCount > 0) nonNullGemTypesCount++;
		
		GEM_TYPE[] tmpGems = new GEM_TYPE[nonNullGemTypesCount];
		int[] tmpGemCounts = new int[nonNullGemTypesCount];
		int gemTypeIndex = 0;
		if(lvlTop1GemCount > 0){
			tmpGems[gemTypeIndex] = top1GemType;
			tmpGemCounts[gemTypeIndex] = lvlTop1GemCount;
			gemTypeIndex++;
		}
		if(lvlTop2GemCount > 0){
			tmpGems[gemTypeIndex] = top2GemType;
			tmpGemCounts[gemTypeIndex] = lvlTop2GemCount;
			gemTypeIndex++;
		}
		if(lvlTop3GemCount > 0){
			tmpGems[gemTypeIndex] = top3GemType;
			tmpGemCounts[gemTypeIndex] = lvlTop3GemCount;
			gemTypeIndex++;
		}
		if(lvlTop4GemCount > 0){
			tmpGems[gemTypeIndex] = top4GemType;
			tmpGemCounts[gemTypeIndex] = lvlTop4GemCount;
			gemTypeIndex++;
		}
		
		lvlReq.gems = new GEM_TYPE[nonNullGemTypesCount];
		lvlReq.counts = new int[nonNullGemTypesCount];
		for(int j = 0; j < nonNullGemTypesCount; j++){
			lvlReq.gems[j] = tmpGems[j];
			lvlReq.counts[j] = tmpGemCounts[j];
			// Each issued amount is subtracted from the cached availability until the next
			// SyncGems.
			gemUsageAcolyte.GemsUsed(lvlReq.gems[j], lvlReq.counts[j]);
		}
	}
	
	private int SumTopGemCounts(int gemTypes){
		int gemCountSum = 0;
		if(gemTypes >= 1) gemCountSum += top1GemCount;
		if(gemTypes >= 2) gemCountSum += top2GemCount;
		if(gemTypes >= 3) gemCountSum += top3GemCount;
		if(gemTypes >= 4) gemCountSum += top4GemCount;
		return gemCountSum;
	}
	
	/// <summary>
	/// Returns a rounded random value between countCenter lowered by randomness and countCenter
	/// moved toward totalGems by randomness. For example, total 10, center 4 and randomness 0.5
	/// give a range of 2 to 7.
	/// </summary>
	private int ComputeGemCount(int totalGems, float countCenter, float randomness){
		float lowFactorLimit = countCenter - countCenter * randomness;
		float upFactorLimit = countCenter + (totalGems - countCenter) * randomness;
		float factor = UnityEngine.Random.Range(lowFactorLimit, upFactorLimit);
		return Mathf.RoundToInt(factor);
	}
	
	private int NonZeroTopGemTypesCount(){
		int count = 0;
		
		if(top1GemCount > 0) count++;
		if(top2GemCount > 0) count++;
		if(top3GemCount > 0) count++;
		if(top4GemCount > 0) count++;
		
		return count;
	}
	
}

/// <summary>
/// Caches available gem counts per type. A type is read from the chest manager on its first
/// request, then only lowered by GemsUsed, floored at 0, until Sync discards the cache.
/// </summary>
public class GemUsageAcolyte{

	private IDictionary<GEM_TYPE, int> gemsCounts;

	private GemUsageAcolyte(){
		Sync();
	}
	
	public static GemUsageAcolyte Create(){
		return new GemUsageAcolyte();
	}

	public void Sync(){
		gemsCounts = new System.Collections.Generic.Dictionary<GEM_TYPE, int>();
	}
	
	public int GetNumberOfGemsOfType(GEM_TYPE type){
		if(!gemsCounts.ContainsKey(type)){
			int count = Managers.Objects.ChestManager.GetNumberOfAllGemsOfType(type);
			gemsCounts.Add(type, count);
		}
		
		return gemsCounts[type];
	}
	
	public void GemsUsed(GEM_TYPE type, int count){
		int numAvGems = GetNumberOfGemsOfType(type);
		gemsCounts[type] = Math.Max(0, numAvGems - count);
	}
}
