/*
 * Draws random upgrade options from a pool built from editor toggles and the state of
 * Managers.Player. RefreshSubjectMatter clears the pool and rebuilds it.
 * ChooseAndRemoveRandomSubjectMatter then draws entries without replacement, returning NONE once
 * the pool is empty. An option enters the pool only when its toggle is on, its upgrade is not yet
 * owned, its prerequisite holds and the player has its feature enabled. Start must run before
 * either call.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * This class holds easily configurable subject matter upgrades. It uses a random chooser
 * to select upgrades that will be shown on new available upgrades on market.
 */


public class SubjectMatter : MonoBehaviour {

    //ENUM HOLDING POSSIBLE SUBJECT MATTERS
    public enum SUBJECT_MATTER
    {
        /// <summary>
        /// Returned only when the pool is empty; RefreshSubjectMatter never adds it.
        /// </summary>
        NONE,
        CHEST_B,
        CHEST_C,
        CHEF_B,
        CHEF_C,
        FOOD_B,
        FOOD_C,
        TROLL_B,
        TROLL_C,
        IMP_B,
        IMP_C,
        GNOME_B,
        GNOME_C,
        FROG_B,
        FROG_C,
        WHISP_B,
        WHISP_C,
        FOODRACK_B,
        FOODRACK_C,
        MAMA_CURSOR_B,
        FREEZE_TIME_B,
        FREEZE_TIME_C,
        PARTY_TIME_B,
        PARTY_TIME_C,
        CAVE_POPULATION_A,
        CAVE_POPULATION_B
    }

    //ATTRIBUTES TO CONFIGURE IN EDITOR
    public bool chestB;
    /// <summary>
    /// Each toggle gates exactly one SUBJECT_MATTER value in RefreshSubjectMatter; with the toggle
    /// off, that option stays out of the pool whatever the player's state.
    /// </summary>
    public bool chestC;
    public bool chefB;
    public bool chefC;
    public bool foodB;
    public bool foodC;
    public bool trollB;
    public bool trollC;
    public bool impB;
    public bool impC;
    public bool gnomeB;
    public bool gnomeC;
    public bool frogB;
    public bool frogC;
    public bool whispB;
    public bool whispC;
    public bool foodRackB;
    public bool foodRackC;
    public bool mamaCursorB;
    public bool freezeTimeB;
    public bool freezeTimeC;
    public bool partyTimeB;
    public bool partyTimeC;
    public bool cavePopulationA;
    public bool cavePopulationB;

    //REMAINING ATTRIBUTES
    List<SUBJECT_MATTER> possibleMatter;

    /*
     * Crea la lista possibleMatter
     */
    void Start () {
        // The pool is created only here, so calling RefreshSubjectMatter before Start throws on
        // the null list at Clear.
        possibleMatter = new List<SUBJECT_MATTER>();
    }


    /**
     * Rellena la lista possibleMatter
     */
    public void RefreshSubjectMatter()
    {

        // The pool is rebuilt from scratch, so options drawn earlier whose upgrade is still not
        // owned come back on the next refresh.
        possibleMatter.Clear();



        // B tiers pass true as their prerequisite, while each C tier needs its B upgrade already
        // owned. For example, chestC is skipped while Chest2Upgrade is false, even with its toggle
        // on.
        AddSubjectMatter(chestB, Managers.Player.Chest2Upgrade,         true,                           SUBJECT_MATTER.CHEST_B,                     Managers.Player.ChestEnabled);
        AddSubjectMatter(chestC, Managers.Player.Chest3Upgrade,         Managers.Player.Chest2Upgrade,  SUBJECT_MATTER.CHEST_C,                     Managers.Player.ChestEnabled);
        AddSubjectMatter(chefB, Managers.Player.Chef2Upgrade,           true,                           SUBJECT_MATTER.CHEF_B,                      Managers.Player.ChefEnabled);
        AddSubjectMatter(chefC, Managers.Player.Chef3Upgrade,           Managers.Player.Chef2Upgrade,   SUBJECT_MATTER.CHEF_C,                      Managers.Player.ChefEnabled);
        // Food options pass true for player enablement, so only the toggles and owned upgrades
        // gate them.
        AddSubjectMatter(foodB, Managers.Player.Food2Upgrade,           true,                           SUBJECT_MATTER.FOOD_B,       true);
        AddSubjectMatter(foodC, Managers.Player.Food3Upgrade,           Managers.Player.Food2Upgrade,   SUBJECT_MATTER.FOOD_C,       true);
        AddSubjectMatter(trollB, Managers.Player.Troll2Upgrade,         true,                           SUBJECT_MATTER.TROLL_B,                     Managers.Player.TrollEnabled);
        AddSubjectMatter(trollC, Managers.Player.Troll3Upgrade,         Managers.Player.Troll2Upgrade,  SUBJECT_MATTER.TROLL_C,                     Managers.Player.TrollEnabled);
        // IMP entries are gated by the player's Gnome upgrades and GnomeEnabled, and the GNOME
        // entries below are gated by the Gremlin upgrades and GremlinEnabled.
        AddSubjectMatter(impB, Managers.Player.Gnome2Upgrade,           true,                           SUBJECT_MATTER.IMP_B,                       Managers.Player.GnomeEnabled);
        AddSubjectMatter(impC, Managers.Player.Gnome3Upgrade,           Managers.Player.Gnome2Upgrade,  SUBJECT_MATTER.IMP_C,                       Managers.Player.GnomeEnabled);
        AddSubjectMatter(gnomeB, Managers.Player.Gremlin2Upgrade,       true,                           SUBJECT_MATTER.GNOME_B,                     Managers.Player.GremlinEnabled);
        AddSubjectMatter(gnomeC, Managers.Player.Gremlin3Upgrade,       Managers.Player.Gremlin2Upgrade,SUBJECT_MATTER.GNOME_C,                     Managers.Player.GremlinEnabled);
        AddSubjectMatter(frogB, Managers.Player.Frog2Upgrade,           true,                           SUBJECT_MATTER.FROG_B,                      Managers.Player.FrogEnabled);
        AddSubjectMatter(frogC, Managers.Player.Frog3Upgrade,           Managers.Player.Frog2Upgrade,   SUBJECT_MATTER.FROG_C,                      Managers.Player.FrogEnabled);
        AddSubjectMatter(whispB, Managers.Player.Whisp2Upgrade,         true,                           SUBJECT_MATTER.WHISP_B,                     Managers.Player.WhispEnabled);
        AddSubjectMatter(whispC, Managers.Player.Whisp3Upgrade,         Managers.Player.Whisp2Upgrade,  SUBJECT_MATTER.WHISP_C,                     Managers.Player.WhispEnabled);
        AddSubjectMatter(foodRackB, Managers.Player.FoodRack2Upgrade,   true,                           SUBJECT_MATTER.FOODRACK_B,                  Managers.Player.FoodRackEnabled);
        AddSubjectMatter(foodRackC, Managers.Player.FoodRack3Upgrade,   Managers.Player.FoodRack2Upgrade,SUBJECT_MATTER.FOODRACK_C,                  Managers.Player.FoodRackEnabled);
        // Only a B tier is offered here; the enum has no C value for it.
        AddSubjectMatter(mamaCursorB, Managers.Player.MamaCursor2Upgrade,  true,                        SUBJECT_MATTER.MAMA_CURSOR_B,                Managers.Player.SpellMamaCursorEnabled);
        AddSubjectMatter(freezeTimeB, Managers.Player.FreezeTime2Upgrade,  true,                        SUBJECT_MATTER.FREEZE_TIME_B,                Managers.Player.SpellFreezeTimeEnabled);
        AddSubjectMatter(freezeTimeC, Managers.Player.FreezeTime3Upgrade, Managers.Player.FreezeTime2Upgrade, SUBJECT_MATTER.FREEZE_TIME_C,             Managers.Player.SpellFreezeTimeEnabled);
        AddSubjectMatter(partyTimeB, Managers.Player.PartyTime2Upgrade, true,                           SUBJECT_MATTER.PARTY_TIME_B,                Managers.Player.SpellPartyTimeEnabled);
        AddSubjectMatter(partyTimeC, Managers.Player.PartyTime3Upgrade, Managers.Player.PartyTime2Upgrade,SUBJECT_MATTER.PARTY_TIME_C,               Managers.Player.SpellPartyTimeEnabled);
        // Cave population uses tiers A then B, where B needs A owned and neither needs an enable
        // flag.
        AddSubjectMatter(cavePopulationA, Managers.Player.CavePopulationAUpgrade, true,                     SUBJECT_MATTER.CAVE_POPULATION_A,               true);
        AddSubjectMatter(cavePopulationB, Managers.Player.CavePopulationBUpgrade, Managers.Player.CavePopulationAUpgrade, SUBJECT_MATTER.CAVE_POPULATION_B,          true);
    }

    /// <summary>
    /// Adds the option only when all four conditions are true. For example, trollC with its toggle
    /// on, Troll3Upgrade false, Troll2Upgrade true and TrollEnabled true is added; if Troll3Upgrade
    /// is true it is skipped. Each value is passed once per refresh after the Clear, so the pool
    /// never holds duplicates.
    /// </summary>
    private void AddSubjectMatter(bool enabled, bool exists, bool prerrequisite, SUBJECT_MATTER matter, bool playerEnabledIt)
    {
        if (enabled && !exists && prerrequisite && playerEnabledIt)
        {
            possibleMatter.Add(matter);
        }
    }

    /**
     * Elige un elemento al azar de dentro de la lista
     */
    public SUBJECT_MATTER ChooseAndRemoveRandomSubjectMatter()
    {

        // An empty pool, whether never refreshed or fully drawn, returns NONE here because
        // indexing an empty list would throw.
        if (possibleMatter.Count == 0)
        {
            return SUBJECT_MATTER.NONE;
        }

        // The integer Random.Range excludes its upper bound, so with three entries idx is 0, 1 or
        // 2.
        int idx = UnityEngine.Random.Range(0, possibleMatter.Count);
        // Since the pool has no duplicates, Remove drops exactly the drawn entry, and later calls
        // cannot return it again until the next refresh.
        SUBJECT_MATTER mat = possibleMatter[idx];
        //Quitamos el tema 
        possibleMatter.Remove(mat);
        return mat;
    }

}
