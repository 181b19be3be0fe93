/*
 * Tracks the dragon's combat health. The level sets the maximum, hits lower the current value and
 * update a health bar created on first hit, and reaching zero sends DiedFromKillMessage to the
 * dragon's components. When a fight stops, a recovery timer refills health after recoveryTime
 * seconds unless a new fight cancels it.
 */
using UnityEngine;

public class DragonFightingScript : MonoBehaviour {

    public float healthLvl1 = 10f;
    public float healthLvl2 = 15f;
    public float healthLvl3 = 20f;

    public float AttackSpeed = 1f;

    private float health;
    private float actualHealth;
    private KnightCoordinator knight;

    public Vector3 healthBarOffset = Vector3.zero;
    public GameObject healthBarPrefab;
    private GameObject healthBar;

    private Timer recoveryTimer;

    public float recoveryTime = 3f;

    public float X;

    private void Awake() {
        recoveryTimer = new Timer { Time = recoveryTime, AutoOff = true };
        recoveryTimer.TimeIsUpEvent += Recover;
        recoveryTimer.Active = false;
    }

    private void Update() {
        recoveryTimer.Update(Time.deltaTime);
    }

    /// <summary>
    /// Sets the maximum for the level and refills current health, so a level change also heals.
    /// </summary>
    public void SetActualLevel(DragonLevelScript.DRAGON_LEVEL level) {
        if (level == DragonLevelScript.DRAGON_LEVEL.LEVEL_1) {
            health = healthLvl1;
        }
        if (level == DragonLevelScript.DRAGON_LEVEL.LEVEL_2) {
            health = healthLvl2;
        }
        if (level == DragonLevelScript.DRAGON_LEVEL.LEVEL_3) {
            health = healthLvl3;
        }
        Recover();
    }

    /// <summary>
    /// The bar updates first; at zero or below, e.g. 2 left and a hit of 3, the death message goes
    /// out.
    /// </summary>
    public void GotHit(float damage) {
        actualHealth -= damage;
        ShowHealth();
        if(actualHealth <= 0f) SendMessage("DiedFromKillMessage");
    }

    public void Fight(KnightCoordinator knight) {
        this.knight = knight;
        recoveryTimer.Active = false;
    }

    private void DealDamage() {
        if(knight != null) knight.GetComponent<HeroKillingScript2>().HeroHit();
    }

    public void StopFight() {
        knight = null;
        recoveryTimer.ResetTime();
        recoveryTimer.Active = true;
    }

    private void Recover() {
        actualHealth = health;
    }

    private void ShowHealth() {
        if(healthBar == null) CreateHealthBar();
        // Shows the fraction left, clamped to 0..1: 6 of 15 shows 0.4 and a negative value shows
        // 0.
        healthBar.GetComponent<DragonHealthBarScript>().Show(Mathf.Clamp01(actualHealth/health));
    }

    private void CreateHealthBar() {
        healthBar = (GameObject)Instantiate(healthBarPrefab);
        healthBar.transform.parent = transform;
        healthBar.transform.localPosition = healthBarOffset;
    }
}
