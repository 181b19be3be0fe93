/*
 * Chooses an artifact prefab from the current quest's artifact set that matches the gems the
 * player owns. Each owned gem type is mapped to one of twelve artifact tags and counted in an
 * ArtifactTagCounter, and the three most frequent tags are taken. ChoosePlayersGems keeps one, two
 * or three of those tags by comparing their counts with the top count. ChooseArtifacts keeps the
 * prefabs whose tags all lie in that set, and GetProperArtifact picks one of them uniformly at
 * random.
 */
using UnityEngine;

public class ArtifactServantInteligent : IArtifactServant {
	
	private float GemAcceptanceRatio = 0.5f; // minimum ratio to have second or third artifact key gem then choosen.
	private int GemAcceptanceMin = 4; // minimum amount of keys to accept second or third artifact key gem
	
	public bool CanOfferArtifact() {
		return Managers.Objects.QuestManager.GetActualArtifactSet().artifactPrefabs.Length > 0;
	}
	
	public Transform GetProperArtifact() {
		// The pipeline runs inside out: gems from ChestManager, tag counts, top three tags,
		// accepted tags, matching prefabs. Random.Range with ints excludes the upper bound, so
		// every index is equally likely. Indexing the result needs a non-empty artifact set, which
		// CanOfferArtifact reports.
		Transform[] artifacts = ChooseArtifacts(Managers.Objects.QuestManager.GetActualArtifactSet().artifactPrefabs, ChoosePlayersGems( GetPlayersGemTagHolders( Managers.Objects.ChestManager.GetAllGemsByType())));
		int r = Random.Range( 0, artifacts.Length);
		return artifacts[r];
	}
	
	private ArtifactTagHolder[] GetPlayersGemTagHolders(GEM_TYPE[] gemTypes) {
		ArtifactTagCounter tagCounter = new ArtifactTagCounter();
		foreach(GEM_TYPE gemType in gemTypes) {
			tagCounter.IncreaseArtifactTagCount(GetArtifactTagFromGemType(gemType));
		}
		return tagCounter.GetThreeTopArtifactHolders();
	}
	
	private ARTIFACT_TAG[] ChoosePlayersGems(ArtifactTagHolder[] playersGems) {
		// A tag is accepted with at least GemAcceptanceMin gems and at least GemAcceptanceRatio of
		// the top count. For counts 8, 5, 2 the second has 5 ≥ 4 and 0.625 ≥ 0.5 but the third has
		// only 2, so two tags are returned. For counts 3, 2, 1 the top tag fails the minimum, so
		// all three are returned. A top count of 0 gives non-finite ratios, but the top tag then
		// fails the minimum, so all three are returned.
		int topGemCount = playersGems[0].Count;
		int secondGemCount = playersGems[1].Count;
		int thirdGemCount = playersGems[2].Count;
		
		float topGemRatio = 1;
		float secondGemRatio = (float)secondGemCount/(float)topGemCount;
		float thirdGemRatio = (float)thirdGemCount/(float)topGemCount;

		bool acceptTop = (topGemCount >= GemAcceptanceMin && topGemRatio >= GemAcceptanceRatio);
		bool acceptSecond = (secondGemCount >= GemAcceptanceMin && secondGemRatio >= GemAcceptanceRatio);
		bool acceptThird = (thirdGemCount >= GemAcceptanceMin && thirdGemRatio >= GemAcceptanceRatio);

		if(!acceptTop || acceptThird) {
			return new ARTIFACT_TAG[3] {playersGems[0].Tag,playersGems[1].Tag,playersGems[2].Tag};
		} else if(acceptSecond) {
			return new ARTIFACT_TAG[2] {playersGems[0].Tag,playersGems[1].Tag};
		}else {			
			return new ARTIFACT_TAG[1] {playersGems[0].Tag};
		}
	}
	
	private ARTIFACT_TAG GetArtifactTagFromGemType(GEM_TYPE type){
		// Each numbered gem comes in three variants (A, B, C) that share one tag. Any other value
		// logs a warning and counts as GEM_1.
		switch (type){
		case GEM_TYPE.GEM_1A:
		case GEM_TYPE.GEM_1B:
		case GEM_TYPE.GEM_1C:
			return ARTIFACT_TAG.GEM_1;
		case GEM_TYPE.GEM_2A:
		case GEM_TYPE.GEM_2B:
		case GEM_TYPE.GEM_2C:
			return ARTIFACT_TAG.GEM_2;
		case GEM_TYPE.GEM_3A:
		case GEM_TYPE.GEM_3B:
		case GEM_TYPE.GEM_3C:
			return ARTIFACT_TAG.GEM_3;
		case GEM_TYPE.GEM_4A:
		case GEM_TYPE.GEM_4B:
		case GEM_TYPE.GEM_4C:
			return ARTIFACT_TAG.GEM_4;
		case GEM_TYPE.GEM_5A:
		case GEM_TYPE.GEM_5B:
		case GEM_TYPE.GEM_5C:
			return ARTIFACT_TAG.GEM_5;
		case GEM_TYPE.GEM_6A:
		case GEM_TYPE.GEM_6B:
		case GEM_TYPE.GEM_6C:
			return ARTIFACT_TAG.GEM_6;
		case GEM_TYPE.GEM_7A:
		case GEM_TYPE.GEM_7B:
		case GEM_TYPE.GEM_7C:
			return ARTIFACT_TAG.GEM_7;
		case GEM_TYPE.GEM_8A:
		case GEM_TYPE.GEM_8B:
		case GEM_TYPE.GEM_8C:
			return ARTIFACT_TAG.GEM_8;
		case GEM_TYPE.GEM_9A:
		case GEM_TYPE.GEM_9B:
		case GEM_TYPE.GEM_9C:
			return ARTIFACT_TAG.GEM_9;
		case GEM_TYPE.GEM_10A:
		case GEM_TYPE.GEM_10B:
		case GEM_TYPE.GEM_10C:
			return ARTIFACT_TAG.GEM_10;
		case GEM_TYPE.GEM_11A:
		case GEM_TYPE.GEM_11B:
		case GEM_TYPE.GEM_11C:
			return ARTIFACT_TAG.GEM_11;
		case GEM_TYPE.GEM_12A:
		case GEM_TYPE.GEM_12B:
		case GEM_TYPE.GEM_12C:
			return ARTIFACT_TAG.GEM_12;
		default:
			Debug.LogWarning("Unknown GEM_TYPE: " + type);
			return ARTIFACT_TAG.GEM_1;
		}
	}
	
	/// <summary>
	/// A prefab survives only if every one of its tags is among the chosen tags, so a prefab with
	/// no tags always survives. When nothing survives, the whole available set is returned, so the
	/// selection never shrinks to empty.
	/// </summary>
	private Transform[] ChooseArtifacts(Transform[] availableArtifacts, ARTIFACT_TAG[] chosenPlayersGems){
	    Transform[] choosenArtifacts = new Transform[availableArtifacts.Length];
	    int choosenArtifactIndex = 0;
		int NumberOfChoosenArtifacts = 0;
		foreach(Transform t in availableArtifacts){
			if(IsArtifactAccepted(t.GetComponent<Artifact>(), chosenPlayersGems)) {
				choosenArtifacts[choosenArtifactIndex] = t;
				NumberOfChoosenArtifacts +=1;
			} else {
				choosenArtifacts[choosenArtifactIndex] = null;
			}
			choosenArtifactIndex++;
		}
		
		if(NumberOfChoosenArtifacts == 0){
			return availableArtifacts;
		}
		return RemoveNulls(choosenArtifacts,NumberOfChoosenArtifacts);
	}
	
	/// <summary>
	/// Compacts the array in its original order. newCount must equal the number of non-null
	/// entries, or the copy overruns or leaves trailing nulls.
	/// </summary>
	private Transform[] RemoveNulls(Transform[] array, int newCount) {
		Transform[] newArray = new Transform[newCount];
		int index = 0;
		foreach(Transform element in array){
			if(element != null) {
				newArray[index] = element;
				index++;
			}
		}
		return newArray;
	}
	
	private bool IsArtifactAccepted(Artifact artifact, ARTIFACT_TAG[] chosenPlayersGems){
		foreach(ARTIFACT_TAG artifactTag in artifact.tags){
			if(!ContainsTag(artifactTag, chosenPlayersGems)){
				return false;
			}
		}
		return true; 
	}
	
	private bool ContainsTag (ARTIFACT_TAG tag, ARTIFACT_TAG[] tags) {
		foreach(ARTIFACT_TAG each in tags){
			if(each.Equals(tag)) {
				return true;
			}
		}
		return false;
	}

	private class ArtifactTagHolder{
		private ARTIFACT_TAG tag;
		private int count;
		
		private ArtifactTagHolder() {}

		public ARTIFACT_TAG Tag{
			get {	return tag; }
		}

		public int Count  {
			get{ return count; }
			set {count = value; }
		}
		
		public static ArtifactTagHolder FromTag(ARTIFACT_TAG tag) {
			ArtifactTagHolder a = new ArtifactTagHolder();
			a.tag = tag;
			a.count = 0;
			return a;
		}
	}
	/// <summary>
	/// Holds one holder per tag, GEM_1 to GEM_12 in order, each starting at count 0.
	/// </summary>
	private class ArtifactTagCounter{

		private ArtifactTagHolder[] holders;
		
		public ArtifactTagCounter() {
			holders = new ArtifactTagHolder[12];
			holders[0]= ArtifactTagHolder.FromTag(ARTIFACT_TAG.GEM_1);
			holders[1]= ArtifactTagHolder.FromTag(ARTIFACT_TAG.GEM_2);
			holders[2]= ArtifactTagHolder.FromTag(ARTIFACT_TAG.GEM_3);
			holders[3]= ArtifactTagHolder.FromTag(ARTIFACT_TAG.GEM_4);
			holders[4]= ArtifactTagHolder.FromTag(ARTIFACT_TAG.GEM_5);
			holders[5]= ArtifactTagHolder.FromTag(ARTIFACT_TAG.GEM_6);
			holders[6]= ArtifactTagHolder.FromTag(ARTIFACT_TAG.GEM_7);
			holders[7]= ArtifactTagHolder.FromTag(ARTIFACT_TAG.GEM_8);
			holders[8]= ArtifactTagHolder.FromTag(ARTIFACT_TAG.GEM_9);
			holders[9]= ArtifactTagHolder.FromTag(ARTIFACT_TAG.GEM_10);
			holders[10]= ArtifactTagHolder.FromTag(ARTIFACT_TAG.GEM_11);
			holders[11]= ArtifactTagHolder.FromTag(ARTIFACT_TAG.GEM_12);
		}
		
		public void IncreaseArtifactTagCount(ARTIFACT_TAG tag) {
			for(int i=0; i < holders.Length; i++) {
				if(holders[i].Tag.Equals(tag)) {
					holders[i].Count++;
				}
			}
		}
		
		
		/// <summary>
		/// Finds the top holder and sets its count to −1 so the next search skips it, then does the
		/// same for the second. Both counts are restored before returning, so the counter is left
		/// unchanged. With all counts at 0 the result is GEM_1, GEM_2, GEM_3.
		/// </summary>
		public ArtifactTagHolder[] GetThreeTopArtifactHolders(){
			ArtifactTagHolder top = GetTopArtifactHolder();
			int oldCount1 = top.Count;
			top.Count = -1;
			ArtifactTagHolder second = GetTopArtifactHolder();
			int oldCount2 = second.Count;
			second.Count = -1;
			ArtifactTagHolder third = GetTopArtifactHolder();
			top.Count = oldCount1;
			second.Count = oldCount2;
			return new ArtifactTagHolder[]{top, second, third};
		}
		
		private ArtifactTagHolder GetTopArtifactHolder() {
			ArtifactTagHolder top = holders[0];
			for(int i = 1; i < holders.Length; i++) {
				// The comparison is strict, so on a tie the holder with the lower index (the
				// lower-numbered tag) wins.
				if(holders[i].Count > top.Count){
					top = holders[i];
				}
			}
			return top;
		}
	}

}
