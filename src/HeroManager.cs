/*
 * Sends hero waves into the level during the day. In normal mode Update counts down a time drawn
 * from the config chosen by the current quest index, then spawns a random number of heroes. In
 * survival mode a Timer fires waves whose size grows each time. The first instance becomes the
 * singleton and initializes, later ones destroy their objects, and the component stays disabled
 * until DayStarted. Heroes are instantiated under random respawn points and found again by
 * searching SpawnPoints, which is how the night and scare calls reach them.
 */
using System.Collections;
using UnityEngine;

public class HeroManager : MonoBehaviour
{
    public delegate void HeroKilledHandler(AbstractHeroCoordinator hero);

    public bool survivalMode = false;


    [System.Serializable]
    public class HeroManagerConfig
    {
        public int spawnHeroTimeMin = 15;
        public int spawnHeroTimeMax = 25;

        public int heroesNumberMin = 1;
        public int heroesNumberMax = 3;

        public float GetSpawningTime()
        {
            // The int overload of Random.Range excludes its upper bound, so 15 and 25 yield a
            // whole number of seconds from 15 to 24, which is then adjusted by difficulty.
            float time = Random.Range(spawnHeroTimeMin, spawnHeroTimeMax);
            return Managers.Objects.Difficulty.GetHeroSpawnTime(time);
        }

        public int GetHeroesCount()
        {
            // The +1 makes the maximum reachable, giving 1 to 3 heroes before the difficulty
            // adjustment.
            int heroesCount = Random.Range(heroesNumberMin, heroesNumberMax + 1);
            return Managers.Objects.Difficulty.GetHeroWaveSize(heroesCount);
        }
    }


    private HeroRespawnPoint[] respawnPoints;
    private float timeToSpawnHero;
    private bool spawning;

    private Timer survivalWaveTimer;
    [HideInInspector] public float currentSurvivalHeroCount;

    public float barbarianSpawnProbability = 0.05f;

    public int startDayToAutoSpawn = 3;

    public HeroManagerConfig[] configs;

    //to decide whether to remove heroes for sure (night should not destroy heroes just started to run)
    private bool forcedlyRemoveAllHeroes;


    public int survivalWaveDelay = 5;
    public int survivalWave1HeroesCount = 1;
    public float survivalWaveHeroesCountAdd = 1.5f;

    public bool eveningStopsBandits = true;



    private void Start()
    {
        if (instance == null)
        {
            instance = this;
            instance.Init();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private static HeroManager instance = null;


    public event HeroKilledHandler HeroKilledEvent;


    public static HeroManager GetInstance()
    {
        return instance;
    }

    private void Init()
    {
        respawnPoints = Managers.Objects.SpawnPoints.GetComponentsInChildren<HeroRespawnPoint>();
        Managers.Objects.QuestManager.QuestStarted += RefreshConfig;
        Managers.Gui.clock.StopHeroes += StopHeroes;

        if (survivalMode)
        {
            // The survival count is raised to at least the first wave size, and the timer stays
            // inactive until DayStarted turns it on.
            if (currentSurvivalHeroCount < survivalWave1HeroesCount) currentSurvivalHeroCount = survivalWave1HeroesCount;
            survivalWaveTimer = new Timer();
            survivalWaveTimer.Time = survivalWaveDelay;
            survivalWaveTimer.AutoOff = true;
            survivalWaveTimer.TimeIsUpEvent += SendSurivalWave;
            survivalWaveTimer.Active = false;
        }
        else
        {
            timeToSpawnHero = GetActualConfig().GetSpawningTime();
        }
        enabled = false; //component enabled when day starts
    }

    private void RefreshConfig(AbstractQuest quest)
    {
        if (!survivalMode)
            timeToSpawnHero = GetActualConfig().GetSpawningTime();
    } 

    private void StopHeroes()
    {
        // Only disables Update; spawning stays set, so the next DayStarted resumes spawning.
        if (eveningStopsBandits)
            enabled = false;
    }

    private void Update()
    {
        if (!spawning) return;

        if (survivalMode)
        {
            survivalWaveTimer.Update(Time.deltaTime);
            return;
        }

        timeToSpawnHero -= Time.deltaTime;
        if (timeToSpawnHero <= 0)
        {
            HeroManagerConfig actualConfig = GetActualConfig();
            // The next wait is drawn before spawning, from the config of the quest active at that
            // moment.
            timeToSpawnHero = actualConfig.GetSpawningTime();
            SpawnHeroes(actualConfig.GetHeroesCount());
        }
    }

    private void SendSurivalWave()
    {
        // Wave size is rounded from a growing float. Starting at 1 with 1.5 added each time, and
        // with difficulty leaving that unchanged, waves are 1, then 2 (2.5 rounds to even), then
        // 4.
        SpawnHeroes(Mathf.RoundToInt(currentSurvivalHeroCount));
        currentSurvivalHeroCount += Managers.Objects.Difficulty.GetSurvivaltHeroWaveSizeAdd(survivalWaveHeroesCountAdd);
        
    } 

    public void SpawnHeroes(int number)
    {
        for (int i = 0; i < number; i++)
        {
            HeroRespawnPoint point = GetRandomHeroRespawnPoint();
            var hero = (GameObject) Instantiate(GetRandomHeroPrefab());
            hero.transform.parent = point.transform;
            hero.transform.localPosition = Vector3.zero;

            // Each hero starts its mission one frame after being created and placed at the point's
            // origin.
            StartCoroutine(SendOnMissionCoroutine(hero.GetComponent<AbstractHeroCoordinator>(), point));
        }

        if (number > 0)
        {
            Managers.Audio.HeroWave.Play();
        }
    }

    private GameObject GetRandomHeroPrefab()
    {
        float randomNumber = Random.value;
        // The barbarian chance comes first and the rest is split evenly. With 0.05, values below
        // 0.05 give a barbarian, below about 0.367 a thief, below about 0.683 a mage, and the rest
        // a knight.
        float nonBarbarianPart = 1 - barbarianSpawnProbability;
        float thiefLimit = barbarianSpawnProbability + nonBarbarianPart/3;
        float mageLimit = barbarianSpawnProbability + nonBarbarianPart * 2/3;

        if (randomNumber < barbarianSpawnProbability)
        {
            return Managers.Prefabs.barbarianPrefab;
        }
        else if (randomNumber < thiefLimit)
        {
            return Managers.Prefabs.thiefPrefab;
        }
        else if (randomNumber < mageLimit)
        {
            return Managers.Prefabs.magePrefab;
        }
        else return Managers.Prefabs.knightPrefab;
    }

    private IEnumerator SendOnMissionCoroutine(AbstractHeroCoordinator hero, HeroRespawnPoint point)
    {
        yield return 0;
        hero.GoOnMission(point.startingWaypoints);
    }

    private HeroRespawnPoint GetRandomHeroRespawnPoint()
    {
        // The int overload excludes the upper bound, so any point can be chosen; with no points,
        // index 0 is out of range and this throws.
        int index = Random.Range(0, respawnPoints.Length);
        return respawnPoints[index];
    }

    public void NightStarted()
    {
        enabled = false;
        RemoveHeroes();
        // The coroutine has already yielded when this flag is set, so ten seconds later it sees
        // the flag and destroys heroes that have not left. ScareHeroes leaves the flag as it is,
        // so scared heroes only run away.
        forcedlyRemoveAllHeroes = true;
    }

    public void ScareHeroes()
    {
        RemoveHeroes();
    }

    private void RemoveHeroes()
    {
        StartCoroutine(RemoveHeroesCoroutine());
    }

    private IEnumerator RemoveHeroesCoroutine()
    {
        foreach (AbstractHeroCoordinator hero in GetAllHeroes())
        {
            hero.RunAway();
        }

        yield return new WaitForSeconds(10);
        if (forcedlyRemoveAllHeroes)
        {
            ForcedlyRemoveAllHeroes();
            forcedlyRemoveAllHeroes = false;
        }
    }

    public void DayStarted()
    {
        enabled = true;
        if (survivalMode)
        {
            spawning = true;
            survivalWaveTimer.Active = true;
        }
        else if (Managers.Gui.dayCounter.Day >= startDayToAutoSpawn)
        {
            spawning = true;
        }

        // If day begins before the ten-second removal, leftover heroes are destroyed now and the
        // flag is cleared so the pending coroutine does nothing.
        if (forcedlyRemoveAllHeroes)
        {
            ForcedlyRemoveAllHeroes();
            forcedlyRemoveAllHeroes = false;
        }
    }

    private void ForcedlyRemoveAllHeroes()
    {
        foreach (AbstractHeroCoordinator hero in GetAllHeroes())
        {
            Destroy(hero.gameObject);
        }
    }

    public AbstractHeroCoordinator[] GetAllHeroes()
    {
        return Managers.Objects.SpawnPoints.GetComponentsInChildren<AbstractHeroCoordinator>();
    }

    public void TriggerHeroKilled(AbstractHeroCoordinator hero)
    {
        if (HeroKilledEvent != null)
        {
            HeroKilledEvent(hero);
        }
    }

    private HeroManagerConfig GetActualConfig()
    {
        int index = Managers.Objects.QuestManager.ActualQuestIndex;
        // Quest indices past the last config reuse the last one, and negative ones use the first.
        return configs[Mathf.Clamp(index, 0, configs.Length - 1)];
    }
}
