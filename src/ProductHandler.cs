/*
 * Keeps a row of artifact places stocked and reacts to what happens to them. Artifacts come either
 * from artifactGenerator or, when useArtifactGenerator is off, from the "Artifacts" pool, with a
 * servant choosing each prefab. Selling an artifact plays its exit animation, disposes of it and
 * refills the place, reporting the replacement. A swap away from the cave drops income and
 * replaces untouched artifacts. A restricted refill swaps one untouched artifact for another of
 * the same type by restricting the servant and generator for a short window, and each night makes
 * every touched artifact generate income.
 */
using UnityEngine;
using System.Collections;

public class ProductHandler : MonoBehaviour {
	
	public ArtifactPlace[] places;
	
	#region Artifact sold event mechanism stuff
	public delegate void ArtifactSoldHandler(PRODUCT_TYPE soldArtifactType, PRODUCT_LVL soldArtifactLvl, int soldArtifactPrice);
	public event ArtifactSoldHandler ArtifactSoldEvent;
	public delegate void CoinsDroppedHandler(int valueDropped);
	public event CoinsDroppedHandler IncomeDroppedEvent;
	
	public delegate void ArtifactReplacedHandler(PRODUCT_TYPE soldArtifactType, PRODUCT_LVL soldArtifactLvl, int soldArtifactPrice, Artifact newArtifact);
	public event ArtifactReplacedHandler ArtifactReplacedEvent;
	#endregion
	
	/// <summary>
	/// Data of the latest sale, kept until the refill that follows it reports the replacement.
	/// </summary>
	private PRODUCT_TYPE justSoldArtifactType;
	private PRODUCT_LVL justSoldArtifactLvl;
	private int justSoldArtifactPrice;
	private bool artifactJustSold = false;
	
	#region Artifact Finished event mechanism stuff
	public delegate void ArtifactFinishedHandler (ArtifactPlace place, Artifact artifact);
	public event ArtifactFinishedHandler ArtifactFinishedEvent;
	#endregion
	
	private IArtifactServant servant;
	private ArtifactServantInteligent servantInteligent;
	private ArtifactServantRestricting servantRestricting;
	private ArtifactServantRandom servantRandom;
	private IArtifactServant[] allServants;
	
	public AbstractArtifactGenerator artifactGenerator;
	public bool useArtifactGenerator = true;

	private void Start ()
	{
		// The ArtifactServantInteligent instance is the default servant; the typed fields point at
		// the same three objects held in allServants.
		allServants = new IArtifactServant[3];
		allServants[0] = new ArtifactServantInteligent();
		allServants[1] = new ArtifactServantRandom();
		allServants[2] = new ArtifactServantRestricting();
		
		servant = allServants[0];
		servantInteligent = (ArtifactServantInteligent)allServants[0];
		servantRandom = (ArtifactServantRandom)allServants[1];
		servantRestricting = (ArtifactServantRestricting)allServants[2];
		
		// DropIncome is added before Swap, so on a swap away from the cave income is dropped
		// before untouched artifacts are replaced.
		Managers.Objects.CaveGameManager.NightStarted += GenerateIncome;
		Managers.Objects.CaveJewelerySwapManager.Swap += DropIncome;
		Managers.Objects.CaveJewelerySwapManager.Swap += Swap;
		Managers.Objects.QuestManager.QuestStarted += QuestStarted;
		
		foreach (ArtifactPlace place in this.places) {
			place.ArtifactSoldEvent += ArtifactSold;
			place.ArtifactPlaceRestoredEvent += ArtifactRestored;
			place.ArtifactFinishedEvent += TriggerArtifactFinished;
		}
	}
	
	private void TriggerArtifactFinished(ArtifactPlace place, Artifact artifact) {
		if (ArtifactFinishedEvent != null) {
			ArtifactFinishedEvent(place, artifact);
		}
	}
	
	private void QuestStarted(AbstractQuest quest) {
		// From the quest at index 2 onward artifacts come from the generator; nothing here
		// switches back.
		if (Managers.Objects.QuestManager.ActualQuestIndex >= 2) {
			this.useArtifactGenerator = true;
		}
	}
	
	private void Swap (bool toCave) {
		if (!toCave) {
			if (useArtifactGenerator && artifactGenerator != null) {
				artifactGenerator.SyncGems();
			}
			
			RefillUnusedPlaces();
		}
	}

	private void RefillUnusedPlaces() {
		EmptyUnusedPlaces();
		FillEmptyPlaces();
	}
	
	/// <summary>
	/// Only operational places holding an artifact nobody has worked on are cleared, and touched
	/// artifacts stay. Pooled artifacts are reparented to the pool group before being despawned.
	/// </summary>
	private void EmptyUnusedPlaces() {
		foreach (ArtifactPlace place in places) {
			if (place.Operational && !place.Empty && place.ArtifactScript.IsUntouched()) {
				GameObject artifact = place.Artifact;
				place.Artifact = null;
				if (useArtifactGenerator) {
					artifactGenerator.DestroyArtifact(artifact.GetComponent<Artifact>());
				} else {
					artifact.transform.parent = PoolManager.Pools["Artifacts"].group;
					PoolManager.Pools["Artifacts"].Despawn(artifact.transform);
				}
			}
		}
	}
	
	private void FillEmptyPlaces() {
		if (useArtifactGenerator) {
			StartCoroutine(FillEmptyPlacesGeneratorCoroutine());
		} else {
			StartCoroutine(FillEmptyPlacesManualCoroutine());
		}
	}
	
	/// <summary>
	/// Visits every place, and FillArtifactPlaceCoroutine skips places that are not operational or
	/// are already filled. The 0.05 s step staggers the spawns.
	/// </summary>
	private IEnumerator FillEmptyPlacesGeneratorCoroutine() {
		foreach (ArtifactPlace place in places) {
			FillArtifactPlace(place);
			yield return new WaitForSeconds(0.05f);
		}
	}
	
	/// <summary>
	/// Counts the empty places first so the last one can be filled differently.
	/// </summary>
	private IEnumerator FillEmptyPlacesManualCoroutine() {
		int emptyPlaces = 0;
		foreach (ArtifactPlace place in places) {
			if (place.Operational && place.Empty) {
				emptyPlaces++;
			}
		}
		
		if (emptyPlaces == 0) {
			yield break;
		}
		
		foreach (ArtifactPlace place in places) {
			if (place.Operational && place.Empty) {
				// Every empty place but the last gets a random prefab and the last gets an
				// intelligent pick: with three empty places that is random, random, intelligent.
				this.servant = emptyPlaces == 1 ? (IArtifactServant)servantInteligent : servantRandom;
				FillArtifactPlace(place);
				emptyPlaces--;
				yield return new WaitForSeconds(0.05f);
			}
		}
	}
	
	private void FillArtifactPlace(ArtifactPlace place) {
		FillArtifactPlace(place, 0);
	}
	
	private void FillArtifactPlace(ArtifactPlace place, float delay) {
		StartCoroutine(FillArtifactPlaceCoroutine(place, delay));
	}

	/// <summary>
	/// The place is checked before the delay, not after it. If a sale preceded this fill, the
	/// replacement event carries the sold artifact's data together with the new artifact. The flag
	/// is cleared either way, so only the first refill after a sale reports it.
	/// </summary>
	private IEnumerator FillArtifactPlaceCoroutine(ArtifactPlace place, float delay) {
		if (place.Operational && place.Empty) {
			yield return new WaitForSeconds(delay);
			GameObject artifactGO;
			if (useArtifactGenerator) {
				artifactGO = artifactGenerator.GenerateArtifact().gameObject;
			} else {
				artifactGO = PoolManager.Pools["Artifacts"].Spawn(GetNextArtifactPrefab()).gameObject;
			}
			yield return 0;
			place.Artifact = artifactGO;
			if (artifactJustSold && ArtifactReplacedEvent != null) {
				ArtifactReplacedEvent(justSoldArtifactType, justSoldArtifactLvl, justSoldArtifactPrice, artifactGO.GetComponent<Artifact>());
			}
			artifactJustSold = false;
		}
	}

	/// <summary>
	/// Falls back to the first servant in allServants order that can offer one, and returns null
	/// with a warning when none can.
	/// </summary>
	private Transform GetNextArtifactPrefab () {
		if (servant.CanOfferArtifact()) {
			return servant.GetProperArtifact();
		} else {
			Debug.Log("Primary ArtifactServant could not offer an artifact.");
			foreach (IArtifactServant artifactServant in allServants) {
				if (artifactServant.CanOfferArtifact()) {
					return artifactServant.GetProperArtifact();
				}
			}
			
			Debug.LogWarning("No ArtifactServant could not offer an artifact!");
			return null;
		}
	}
	
	private void ArtifactSold (ArtifactPlace place, Artifact artifact) {
		StartCoroutine(ArtifactSoldCoroutine(place, artifact));
	}
	
	/// <summary>
	/// The sale data is stored and announced at once, before the animation. The artifact is
	/// disposed of only after the bubbleDown clip has played, and the place is refilled 0.1 s
	/// later.
	/// </summary>
	private IEnumerator ArtifactSoldCoroutine(ArtifactPlace place, Artifact artifact) {
		justSoldArtifactType = artifact.type;
		justSoldArtifactLvl = artifact.ActualLvl;
		justSoldArtifactPrice = artifact.Price;
		artifactJustSold = true;
		
		if (ArtifactSoldEvent != null) {
			ArtifactSoldEvent(justSoldArtifactType, justSoldArtifactLvl, justSoldArtifactPrice);
		}
		
		float animationLength = artifact.animation["bubbleDown"].length;
		artifact.animation.Play("bubbleDown");
		Managers.Objects.Achievements.JewelsForged++;
		
		yield return new WaitForSeconds(animationLength);
		
		if (useArtifactGenerator) {
			artifactGenerator.DestroyArtifact(artifact);
		} else {
			artifact.transform.parent = PoolManager.Pools["Artifacts"].group;
			PoolManager.Pools["Artifacts"].Despawn(artifact.transform);
		}
		
		yield return new WaitForSeconds(0.1f);
		
		FillArtifactPlace(place);
	}
	
	private void ArtifactRestored (ArtifactPlace place) {
		FillArtifactPlace(place);
	}
	
	#region Income stuff
	
	/// <summary>
	/// Runs when night starts; untouched artifacts earn nothing.
	/// </summary>
	private void GenerateIncome () {
		foreach (ArtifactPlace place in this.places) {
			Artifact artifact = place.ArtifactScript;
			if (artifact != null && !artifact.IsUntouched()) {
				artifact.GenerateIncome();
			}
		}
	}
	
	/// <summary>
	/// Only swaps away from the cave collect coins, and the total, even 0, is reported once.
	/// </summary>
	private void DropIncome (bool toCave) {
		if (toCave) {
			return;
		}
		
		int coinsDropped = 0;
		foreach (ArtifactPlace place in this.places) {
			Artifact artifact = place.ArtifactScript;
			if (artifact != null && !artifact.IsUntouched()) {
				coinsDropped += artifact.DropIncomeCoins();
			}
		}
		
		if (IncomeDroppedEvent != null) {
			IncomeDroppedEvent(coinsDropped);
		}
	}
	
	#endregion
	
	#region Refilling restricted stuff
	
	public bool CanRefillPlaceRestricted(ArtifactPlace place) {
		if (useArtifactGenerator) {
			return CanRefillPlaceRestrictedGenerator(place);
		} else {
			return CanRefillPlaceRestrictedManual(place);
		}
	}
	
	/// <summary>
	/// The generator is unrestricted again after this check. An empty place is checked against
	/// BOTTLE.
	/// </summary>
	private bool CanRefillPlaceRestrictedGenerator(ArtifactPlace place) {
		// For a filled place, the question is whether another artifact of that same type can be
		// offered.
		bool canOffer;
		if (place.ArtifactScript != null) {
			artifactGenerator.TypeRestricted = true;
			artifactGenerator.RestrictedType = place.ArtifactScript.type;
			canOffer = artifactGenerator.CanOfferArtifact();
		} else {
			artifactGenerator.TypeRestricted = true;
			artifactGenerator.RestrictedType = PRODUCT_TYPE.BOTTLE;
			canOffer = artifactGenerator.CanOfferArtifact();
		}
		artifactGenerator.TypeRestricted = false;
		return canOffer;
	}
	
	/// <summary>
	/// For a filled place, the restricting servant answers for that type. For an empty place, the
	/// answer is true when the current artifact set holds at least two different types: prefabs of
	/// types A, A, B return true at B, while A, A, A return false.
	/// </summary>
	private bool CanRefillPlaceRestrictedManual(ArtifactPlace place) {
		if (place.ArtifactScript != null) {
			servantRestricting.RestrictedType = place.ArtifactScript.type;
			return servantRestricting.CanOfferArtifact();
		} else {
			PRODUCT_TYPE first = PRODUCT_TYPE.BOTTLE;
			bool isFirst = true;
			foreach (Transform artifact in Managers.Objects.QuestManager.GetActualArtifactSet().artifactPrefabs) {
				if (isFirst) {
					first = artifact.GetComponent<Artifact>().type;
					isFirst = false;
				} else {
					if (!artifact.GetComponent<Artifact>().type.Equals(first)) {
						return true;
					}
				}
			}
			
			return false;
		}
	}
	
	public void RefillPlaceRestricted(ArtifactPlace place) {
		StartCoroutine(RefillPlaceRestrictedCoroutine(place));
	}
	
	/// <summary>
	/// Only an untouched artifact in an operational place is swapped. Servant and generator are
	/// both restricted to its type, so the refill brings the same type. The 0.1 s wait keeps the
	/// restriction in place while the fill coroutine, started with no delay, picks its artifact,
	/// and then the defaults are restored.
	/// </summary>
	private IEnumerator RefillPlaceRestrictedCoroutine(ArtifactPlace place) {
		if (place.Operational && !place.Empty && place.ArtifactScript.IsUntouched()) {
			servantRestricting.RestrictedType = place.ArtifactScript.type;
			servant = servantRestricting;
			artifactGenerator.TypeRestricted = true;
			artifactGenerator.RestrictedType = place.ArtifactScript.type;
			
			EmptyUnusedPlace(place);
			FillArtifactPlace(place);
			yield return new WaitForSeconds(0.1f);
			
			servant = servantInteligent;
			artifactGenerator.TypeRestricted = false;
		}
	}
	
	/// <summary>
	/// Expects a filled place; unlike EmptyUnusedPlaces, it does not check.
	/// </summary>
	private void EmptyUnusedPlace(ArtifactPlace place) {
		GameObject artifact = place.Artifact;
		place.Artifact = null;
		if (useArtifactGenerator) {
			artifactGenerator.DestroyArtifact(artifact.GetComponent<Artifact>());
		} else {
			artifact.transform.parent = PoolManager.Pools["Artifacts"].group;
			PoolManager.Pools["Artifacts"].Despawn(artifact.transform);
		}
	}
	
	#endregion
	
	/// <summary>
	/// Returns the first finished artifact at the given level found among the places, or null.
	/// </summary>
	public Artifact GetFinishedArtifact (PRODUCT_LVL lvl) {
		foreach (ArtifactPlace place in this.places) {
		
			Artifact artifact = place.ArtifactScript;
			if (artifact != null && artifact.Finished && artifact.ActualLvl == lvl) {
				return artifact;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Sets the generator's gem restriction; UnrestrictGem clears the flag but leaves RestrictedGem
	/// as it was.
	/// </summary>
	public void RestrictGem(GEM_TYPE restrictedGem) {
		artifactGenerator.GemRestricted = true;
		artifactGenerator.RestrictedGem = restrictedGem;
	}

	public void UnrestrictGem() {
		artifactGenerator.GemRestricted = false;
	}
	
	/// <summary>
	/// Asks each placed artifact to give back the gems paid into it.
	/// </summary>
	public void ReturnUsedGemsIntoChests() {
		foreach (ArtifactPlace place in places) {
			Artifact artifact = place.ArtifactScript;
			if (artifact != null) {
				artifact.ReturnUsedGemsToChests();
			}
		}
	}
}
