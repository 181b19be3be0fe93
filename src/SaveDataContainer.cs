/*
 * Holds the player's persistent progress in memory. This covers per-cave state for caves 1–4 and
 * the bonus indices 101 and 102, plus essences, upgrade flags and unlocked modes. Each per-cave
 * group can be reached through its numbered fields or through paired index-based getters and
 * setters. These accessors share one switch layout: an unknown index logs a warning, a getter
 * returns false or 0, and a setter writes nothing. A static Instance finds the single scene object
 * lazily, and Clear returns every value to its starting state.
 */
using UnityEngine;

/// <summary>
/// Nothing here reads or writes storage. Other code copies values in and out of this object.
/// </summary>
public class SaveDataContainer : MonoBehaviour {
    // --- Siege Data ---

    public int lastCave = 1;

    /// <summary>
    /// Only inCave1 is public, so Unity serializes it and shows it in the Inspector. The other
    /// in-cave and day flags below are private and unserialized, so they start false on every new
    /// instance.
    /// </summary>
    public bool inCave1;
    bool inCave2;
    bool inCave3;
    bool inCave4;
    bool inCave101;
    bool inCave102;

    /// <summary>
    /// Per-cave day flags, read and written through DayInCaveN or IsDayInCave and SetDayInCave.
    /// </summary>
    bool dayInCave1;
    bool dayInCave2;
    bool dayInCave3;
    bool dayInCave4;
    bool dayInCave101;
    bool dayInCave102;

    /// <summary>
    /// Day counters per cave. No method here increments them; they change only by assignment.
    /// </summary>
    public int daysElapsedInCave1;
    public int daysElapsedInCave2;
    public int daysElapsedInCave3;
    public int daysElapsedInCave4;
    public int daysElapsedInCave101;
    public int daysElapsedInCave102;

    /// <summary>
    /// Progress is stored as a float without clamping, so any value written is kept as is.
    /// </summary>
    public float progressInCave1;
    public float progressInCave2;
    public float progressInCave3;
    public float progressInCave4;
    public float progressInCave101;
    public float progressInCave102;

    /// <summary>
    /// Completion flags per cave, returned by CaveFinished and written by SetCaveFinished.
    /// </summary>
    public bool cave1Finished;
    public bool cave2Finished;
    public bool cave3Finished;
    public bool cave4Finished;
    public bool cave101Finished;
    public bool cave102Finished;

    /// <summary>
    /// Recorded day counts per cave. Unknown indices read as 0, which looks the same as an unset
    /// entry.
    /// </summary>
    public int daysToFinishCave1;
    public int daysToFinishCave2;
    public int daysToFinishCave3;
    public int daysToFinishCave4;
    public int daysToFinishCave101;
    public int daysToFinishCave102;

    /// <summary>
    /// There are five star counters, not six. Index 101 maps to expertStarsCaveBonus1, and index
    /// 102 has no counter.
    /// </summary>
    public int expertStarsCave1;
    public int expertStarsCave2;
    public int expertStarsCave3;
    public int expertStarsCave4;
    public int expertStarsCaveBonus1;

    /// <summary>
    /// Essence count, set directly with no bounds check.
    /// </summary>
    public int essences;

    /// <summary>
    /// Tier-2 and tier-3 flags are independent booleans, so a tier-3 flag can be true while its
    /// tier-2 flag is false.
    /// </summary>
    public bool chest2Upgrade;
    public bool chest3Upgrade;
    public bool chef2Upgrade;
    public bool chef3Upgrade;
    public bool food2Upgrade;
    public bool food3Upgrade;
    public bool gnome2Upgrade;
    public bool gnome3Upgrade;
    public bool gremlin2Upgrade;
    public bool gremlin3Upgrade;
    public bool troll2Upgrade;
    public bool troll3Upgrade;
    public bool frog2Upgrade;
    public bool frog3Upgrade;
    public bool whisp2Upgrade;
    public bool whisp3Upgrade;
    public bool foodRack2Upgrade;
    public bool foodRack3Upgrade;
    public bool freezeTime2Upgrade;
    public bool freezeTime3Upgrade;
    public bool mamaCursor2Upgrade;
    public bool partyTime2Upgrade;
    public bool partyTime3Upgrade;
    public bool cavePopulationAUpgrade;
    public bool cavePopulationBUpgrade;

    public bool nightmare;

    public bool mode1Unlocked;
    public bool mode2Unlocked;

    /// <summary>
    /// The getter repairs the field as well as reading it. For example, lastCave set to 0 in the
    /// Inspector is rewritten to 1 and 1 is returned. The setter ignores 0 and negative values, so
    /// assigning -3 keeps the previous cave.
    /// </summary>
    public int LastCave {
        get {
            // ensure min 1
            if (lastCave < 1) {
                lastCave = 1;
            }

            return lastCave;
        }
        set {
            // accept only positive values
            if (value > 0) {
                lastCave = value;
            }
        }
    }

    #region in cave bools

    /// <summary>
    /// Plain wrappers over the private flags, used by the index switch below and by Clear.
    /// </summary>
    public bool InCave1 {
        get {
            return inCave1;
        }
        set {
            inCave1 = value;
        }
    }

    public bool InCave2 {
        get {
            return inCave2;
        }
        set {
            inCave2 = value;
        }
    }

    public bool InCave3 {
        get {
            return inCave3;
        }
        set {
            inCave3 = value;
        }
    }

    public bool InCave4 {
        get {
            return inCave4;
        }
        set {
            inCave4 = value;
        }
    }

    public bool InCave101 {
        get {
            return inCave101;
        }
        set {
            inCave101 = value;
        }
    }

    public bool InCave102 {
        get {
            return inCave102;
        }
        set {
            inCave102 = value;
        }
    }

    /// <summary>
    /// Valid indices are 1, 2, 3, 4, 101 and 102. Any other index logs a warning and returns false,
    /// which callers cannot tell apart from a cave the player is not in.
    /// </summary>
    public bool IsInCave(int index) {
        switch (index) {
            case 1:
                return InCave1;
            case 2:
                return InCave2;
            case 3:
                return InCave3;
            case 4:
                return InCave4;
            case 101:
                return InCave101;
            case 102:
                return InCave102;
            default:
                Debug.LogWarning("Unknown cave index: " + index);
                return false;
        }
    }

    /// <summary>
    /// An unknown index only logs a warning, and no flag changes.
    /// </summary>
    public void SetInCave(int index, bool value) {
        switch (index) {
            case 1:
                InCave1 = value;
                break;
            case 2:
                InCave2 = value;
                break;
            case 3:
                InCave3 = value;
                break;
            case 4:
                InCave4 = value;
                break;
            case 101:
                InCave101 = value;
                break;
            case 102:
                InCave102 = value;
                break;
            default:
                Debug.LogWarning("Unknown cave index: " + index);
                break;
        }
    }

    #endregion in cave bools

    #region day bools

    public bool DayInCave1 {
        get {
            return dayInCave1;
        }
        set {
            dayInCave1 = value;
        }
    }

    public bool DayInCave2 {
        get {
            return dayInCave2;
        }
        set {
            dayInCave2 = value;
        }
    }

    public bool DayInCave3 {
        get {
            return dayInCave3;
        }
        set {
            dayInCave3 = value;
        }
    }

    public bool DayInCave4 {
        get {
            return dayInCave4;
        }
        set {
            dayInCave4 = value;
        }
    }

    public bool DayInCave101 {
        get {
            return dayInCave101;
        }
        set {
            dayInCave101 = value;
        }
    }

    public bool DayInCave102 {
        get {
            return dayInCave102;
        }
        set {
            dayInCave102 = value;
        }
    }

    /// <summary>
    /// Same index set as IsInCave. An unknown index returns false after a warning.
    /// </summary>
    public bool IsDayInCave(int index) {
        switch (index) {
            case 1:
                return DayInCave1;
            case 2:
                return DayInCave2;
            case 3:
                return DayInCave3;
            case 4:
                return DayInCave4;
            case 101:
                return DayInCave101;
            case 102:
                return DayInCave102;
            default:
                Debug.LogWarning("Unknown index " + index);
                return false;
        }
    }

    /// <summary>
    /// Writes through the DayInCaveN properties. For example, index 5 only logs and writes nothing.
    /// </summary>
    public void SetDayInCave(int index, bool value) {
        switch (index) {
            case 1:
                DayInCave1 = value;
                break;
            case 2:
                DayInCave2 = value;
                break;
            case 3:
                DayInCave3 = value;
                break;
            case 4:
                DayInCave4 = value;
                break;
            case 101:
                DayInCave101 = value;
                break;
            case 102:
                DayInCave102 = value;
                break;
            default:
                Debug.LogWarning("Unknown cave index: " + index);
                break;
        }
    }

    #endregion day bools

    #region days elapsed in

    /// <summary>
    /// Returns the raw counter. An unknown index returns 0, the same as a cave with no days yet.
    /// </summary>
    public int DaysElapsedInCave(int index) {
        switch (index) {
            case 1:
                return daysElapsedInCave1;
            case 2:
                return daysElapsedInCave2;
            case 3:
                return daysElapsedInCave3;
            case 4:
                return daysElapsedInCave4;
            case 101:
                return daysElapsedInCave101;
            case 102:
                return daysElapsedInCave102;
            default:
                Debug.LogWarning("Unknown index " + index);
                return 0;
        }
    }

    /// <summary>
    /// Stores any int, including negatives, for a known index.
    /// </summary>
    public void SetDaysElapsedInCave(int index, int value) {
        switch (index) {
            case 1:
                daysElapsedInCave1 = value;
                break;
            case 2:
                daysElapsedInCave2 = value;
                break;
            case 3:
                daysElapsedInCave3 = value;
                break;
            case 4:
                daysElapsedInCave4 = value;
                break;
            case 101:
                daysElapsedInCave101 = value;
                break;
            case 102:
                daysElapsedInCave102 = value;
                break;
            default:
                Debug.LogWarning("Unknown cave index: " + index);
                break;
        }
    }

    #endregion days elapsed in

    #region progress in cave

    /// <summary>
    /// An unknown index returns 0, which reads as no progress.
    /// </summary>
    public float ProgressInCave(int index) {
        switch (index) {
            case 1:
                return progressInCave1;
            case 2:
                return progressInCave2;
            case 3:
                return progressInCave3;
            case 4:
                return progressInCave4;
            case 101:
                return progressInCave101;
            case 102:
                return progressInCave102;
            default:
                Debug.LogWarning("Unknown index " + index);
                return 0;
        }
    }

    /// <summary>
    /// No range check, so values outside any expected range are stored unchanged.
    /// </summary>
    public void SetProgressInCave(int index, float value) {
        switch (index) {
            case 1:
                progressInCave1 = value;
                break;
            case 2:
                progressInCave2 = value;
                break;
            case 3:
                progressInCave3 = value;
                break;
            case 4:
                progressInCave4 = value;
                break;
            case 101:
                progressInCave101 = value;
                break;
            case 102:
                progressInCave102 = value;
                break;
            default:
                Debug.LogWarning("Unknown cave index: " + index);
                break;
        }
    }

    #endregion progress in cave

    #region cave finisheds

    /// <summary>
    /// Reports completion for the six known indices. Others log and return false.
    /// </summary>
    public bool CaveFinished(int index) {
        switch (index) {
            case 1:
                return cave1Finished;
            case 2:
                return cave2Finished;
            case 3:
                return cave3Finished;
            case 4:
                return cave4Finished;
            case 101:
                return cave101Finished;
            case 102:
                return cave102Finished;
            default:
                Debug.LogWarning("Unknown index " + index);
                return false;
        }
    }

    /// <summary>
    /// Writes the completion flag for a known index. Others only log.
    /// </summary>
    public void SetCaveFinished(int index, bool value) {
        switch (index) {
            case 1:
                cave1Finished = value;
                break;
            case 2:
                cave2Finished = value;
                break;
            case 3:
                cave3Finished = value;
                break;
            case 4:
                cave4Finished = value;
                break;
            case 101:
                cave101Finished = value;
                break;
            case 102:
                cave102Finished = value;
                break;
            default:
                Debug.LogWarning("Unknown cave index: " + index);
                break;
        }
    }

    #endregion cave finisheds

    #region days to finish cave

    /// <summary>
    /// An unknown index returns 0 after a warning.
    /// </summary>
    public int DaysToFinishCave(int index) {
        switch (index) {
            case 1:
                return daysToFinishCave1;
            case 2:
                return daysToFinishCave2;
            case 3:
                return daysToFinishCave3;
            case 4:
                return daysToFinishCave4;
            case 101:
                return daysToFinishCave101;
            case 102:
                return daysToFinishCave102;
            default:
                Debug.LogWarning("Unknown index " + index);
                return 0;
        }
    }

    /// <summary>
    /// Stores the day count for a known index without validation.
    /// </summary>
    public void SetDaysToFinishCave(int index, int value) {
        switch (index) {
            case 1:
                daysToFinishCave1 = value;
                break;
            case 2:
                daysToFinishCave2 = value;
                break;
            case 3:
                daysToFinishCave3 = value;
                break;
            case 4:
                daysToFinishCave4 = value;
                break;
            case 101:
                daysToFinishCave101 = value;
                break;
            case 102:
                daysToFinishCave102 = value;
                break;
            default:
                Debug.LogWarning("Unknown cave index: " + index);
                break;
        }
    }

    #endregion days to finish cave

    #region number of expert stars per cave

    /// <summary>
    /// Index 101 reads expertStarsCaveBonus1. Index 102 has no case, so it logs "Unknown index 102"
    /// and returns 0.
    /// </summary>
    public int ExpertStarsCave(int index) {
        switch (index) {
            case 1:
                return expertStarsCave1;
            case 2:
                return expertStarsCave2;
            case 3:
                return expertStarsCave3;
            case 4:
                return expertStarsCave4;
            case 101:
                return expertStarsCaveBonus1;
            default:
                Debug.LogWarning("Unknown index " + index);
                return 0;
        }
    }

    /// <summary>
    /// As in the getter, index 101 writes the bonus counter and index 102 only logs a warning.
    /// </summary>
    public void SetExpertStarsCave(int index, int value) {
        switch (index) {
            case 1:
                expertStarsCave1 = value;
                break;
            case 2:
                expertStarsCave2 = value;
                break;
            case 3:
                expertStarsCave3 = value;
                break;
            case 4:
                expertStarsCave4 = value;
                break;
            case 101:
                expertStarsCaveBonus1 = value;
                break;
            default:
                Debug.LogWarning("Unknown cave index: " + index);
                break;
        }
    }

    #endregion number of expert stars per cave

    #region misc

    /// <summary>
    /// Resets all per-cave fields, essences, upgrades, nightmare and modes to false or 0. lastCave
    /// goes back to 1. Assigning LastCave = 1 passes the setter's positive check. The private flags
    /// are reset through their properties.
    /// </summary>
    public void Clear() {
        LastCave = 1;

        InCave1 = false;
        InCave2 = false;
        InCave3 = false;
        InCave4 = false;
        InCave101 = false;
        InCave102 = false;

        DayInCave1 = false;
        DayInCave2 = false;
        DayInCave3 = false;
        DayInCave4 = false;
        DayInCave101 = false;
        DayInCave102 = false;

        daysElapsedInCave1 = 0;
        daysElapsedInCave2 = 0;
        daysElapsedInCave3 = 0;
        daysElapsedInCave4 = 0;
        daysElapsedInCave101 = 0;
        daysElapsedInCave102 = 0;

        progressInCave1 = 0;
        progressInCave2 = 0;
        progressInCave3 = 0;
        progressInCave4 = 0;
        progressInCave101 = 0;
        progressInCave102 = 0;

        cave1Finished = false;
        cave2Finished = false;
        cave3Finished = false;
        cave4Finished = false;
        cave101Finished = false;
        cave102Finished = false;

        daysToFinishCave1 = 0;
        daysToFinishCave2 = 0;
        daysToFinishCave3 = 0;
        daysToFinishCave4 = 0;
        daysToFinishCave101 = 0;
        daysToFinishCave102 = 0;

        expertStarsCave1 = 0;
        expertStarsCave2 = 0;
        expertStarsCave3 = 0;
        expertStarsCave4 = 0;
        expertStarsCaveBonus1 = 0;

        essences = 0;

        chest2Upgrade = false;
        chest3Upgrade = false;
        chef2Upgrade = false;
        chef3Upgrade = false;
        food2Upgrade = false;
        food3Upgrade = false;
        gnome2Upgrade = false;
        gnome3Upgrade = false;
        gremlin2Upgrade = false;
        gremlin3Upgrade = false;
        troll2Upgrade = false;
        troll3Upgrade = false;
        frog2Upgrade = false;
        frog3Upgrade = false;
        whisp2Upgrade = false;
        whisp3Upgrade = false;
        foodRack2Upgrade = false;
        foodRack3Upgrade = false;
        freezeTime2Upgrade = false;
        freezeTime3Upgrade = false;
        mamaCursor2Upgrade = false;
        partyTime2Upgrade = false;
        partyTime3Upgrade = false;
        cavePopulationAUpgrade = false;
        cavePopulationBUpgrade = false;

        nightmare = false;

        mode1Unlocked = false;
        mode2Unlocked = false;
    }

    #endregion misc

    /// <summary>
    /// Caches the scene object across accesses. Because the field is static, the cache is shared by
    /// every caller.
    /// </summary>
    private static SaveDataContainer instance = null;
    /// <summary>
    /// Looks up the scene object on first use, or again after the cached object is destroyed, since
    /// Unity's null comparison treats destroyed objects as null. If none exists, it logs an error
    /// and returns null, and the next access searches again. With several objects present,
    /// FindObjectOfType returns just one of them.
    /// </summary>
    public static SaveDataContainer Instance {
        get {
            if (instance == null) {
                instance = FindObjectOfType(typeof(SaveDataContainer)) as SaveDataContainer;
                if (instance == null) {
                    Debug.LogError("Could not locate a SaveDataContainer object. You have to have exactly one SaveDataContainer in the scene.");
                }
            }
            return instance;
        }
    }
}
