/*
 * Connects a UI button to one wizard spell. A click casts the spell if it is unlocked and the
 * player has enough mana. Otherwise it plays a deny sound and shows a localized "notEnoughMana"
 * text. The button is disabled between the cast and recharge events, and the price label and lock
 * image are refreshed once saved data has loaded and, for PARTY_TIME, on each upgrade.
 */
using UnityEngine;

public class SpellButton : MonoBehaviour
{
	
	public UIButton button;
	public Wizard.SPELLS spell;
	
	private int spellPrice = 1;
	
	public int spellPriceLvl1 = 1;
	public int spellPriceLvl2 = 1;
	public int spellPriceLvl3 = 1;
	
	public PackedSprite lockImage;
	public GameObject priceGroup;
	public SpriteText priceText;
	
	void Start()
	{
		// The button calls CastSpell by name through this field, so the private method must keep
		// its name.
		button.scriptWithMethodToInvoke = this;
		button.methodToInvoke = "CastSpell";
		HookSpellStatus();
		HookSpellPrice();
		// The lock state and price depend on saved player data, so they are only refreshed after
		// loading.
		SaveGameManager.instance.CallWhenDoneLoading(LoadingDone);
	}
	
	void LoadingDone()
	{
		RefreshButton();
		RefreshPrice();
	}
	
	void CastSpell()
	{
		if (IsLocked()) {
			return;
		}
		
		// Mana equal to the price is enough. With a price of 3 and 3 mana, the spell is cast and
		// mana drops to 0.
		if (Managers.Player.Mana >= spellPrice)
		{
			Managers.Mana.RemoveMana(spellPrice);
			Managers.Objects.Wizard.CastSpell(spell);
		}
		else
		{
			Managers.Audio.Deny.Play();
			//show floating text
			Transform toBeShow = PoolManager.Pools["Texts"].Spawn(Managers.Prefabs.infoTextBig);
			Languages.Instance.SimpleLocalization(toBeShow.GetComponentInChildren<SpriteText>(),"notEnoughMana");
			
			Vector3 posToShow = this.transform.position;
			// The text appears 2 units below and 1 unit in front of the button.
			toBeShow.position = new Vector3(posToShow.x,posToShow.y-2,posToShow.z-1);
		}
	}
	
	private void HookSpellStatus()
	{
		Managers.Objects.Wizard.AddSpellCastEventListener(this.spell, SpellCast);
		Managers.Objects.Wizard.AddSpellRechargedEventListener(this.spell, SpellRecharged);
	}
	
	private void HookSpellPrice()
	{
		if (spell == Wizard.SPELLS.PARTY_TIME)
		{
			Managers.Player.PartyTime2Upgraded += RefreshPrice;
			Managers.Player.PartyTime3Upgraded += RefreshPrice;
		}
	}
	
	private void RefreshPrice()
	{
		if (spell == Wizard.SPELLS.PARTY_TIME)
		{
			RefreshPartyTimePricePrice();
		}
		else
		{
			spellPrice = spellPriceLvl1;
			priceText.Text = "" + spellPrice;
		}
	}

	/// <summary>
	/// The highest upgrade wins: level 3 over level 2 over level 1, whatever the lower flags say.
	/// </summary>
	private void RefreshPartyTimePricePrice()
	{
		if (Managers.Player.PartyTime3Upgrade)
		{
			spellPrice = spellPriceLvl3;
			priceText.Text = "" + spellPrice;
			return;
		}
		
		if (Managers.Player.PartyTime2Upgrade)
		{
			spellPrice = spellPriceLvl2;
			priceText.Text = "" + spellPrice;
			return;
		}

		spellPrice = spellPriceLvl1;
		priceText.Text = "" + spellPrice;
	}

	private void SpellCast()
	{
		button.controlIsEnabled = false;
	}
	
	private void SpellRecharged()
	{
		button.controlIsEnabled = true;		
	}
	
	private bool IsLocked()
	{
		return !Managers.Player.IsSpellEnabled(this.spell);
	}
	
	/// <summary>
	/// A locked spell hides the price group, shows the lock image and disables the button. An
	/// unlocked spell does the reverse.
	/// </summary>
	public void RefreshButton()
	{
		bool isLocked = IsLocked();
		
		priceGroup.SetActiveRecursively(!isLocked);
		lockImage.gameObject.SetActiveRecursively(isLocked);
		button.controlIsEnabled = !isLocked;
	}
	
}
