/*
 * Holds the player's progress and persists it through PlayerPrefs: gold, points and level,
 * steering choice, selected car, race and location, per-car upgrade levels and ownership, and
 * per-location completed-race counts. Awake first builds the fixed tables, then keeps the first
 * object as a singleton that survives scene loads and loads saved values into it, while later
 * copies destroy themselves. LoadData reads the saved keys when the "GoldCurrent" key exists and
 * otherwise falls back to defaults. SaveData writes every field back under the same key names, so
 * the two methods must change together. Menus read and change fields through instance and call
 * SaveData after edits.
 */
using UnityEngine;

public class PlayerData : MonoBehaviour
{

    /// <summary>
    /// Backing field for instance; Awake assigns the object that survives here.
    /// </summary>
    private static PlayerData _instance;

    public static PlayerData instance
    {
        get
        {
            if (_instance == null)
                _instance = new PlayerData();

            return _instance;
        }
        set { _instance = value; }
    }

    public string loadSceneName = string.Empty;
    public int gold;

    public int steeringType = 2;

    public int playerLevel = 1;
    public bool tutorialShow = false;

    public int selectedCarId = 0;

    #region CAR_UPGRADES
    /// <summary>
    /// Each upgrade array holds one level per car, 19 slots indexed by car id. Initialize sets
    /// every level to 1, and the upgrade menu raises them to at most 10.
    /// </summary>
    [HideInInspector]
    public int[] engineUpgrades;
    [HideInInspector]
    public int[] breakUpgrades;
    [HideInInspector]
    public int[] tireUpgrades;
    [HideInInspector]
    public int[] bodyUpgrades;
    [HideInInspector]
    public int[] suspensionUpgrades;
    [HideInInspector]
    public int[] turbineUpgrades;
    /// <summary>
    /// Ownership per car id; Initialize marks only car 0 as owned.
    /// </summary>
    [HideInInspector]
    public bool[] boughts;
    /// <summary>
    /// startEngine and costs also hold one entry per car id, 19 each, and are rebuilt in Awake
    /// rather than loaded.
    /// </summary>
    [HideInInspector]
    public int[] startEngine;
    [HideInInspector]
    public int[] costs;

    #endregion


    public enum RaceType
    {
        SINGLE_RIDE,
        CAREER,
        KNOCK_OUT_RACE
    }
    public int countWinRace;

    public int playerPoint = 0;
    /// <summary>
    /// Ascending point thresholds read by CalculateLevel; each threshold the player has reached
    /// adds one level.
    /// </summary>
    [HideInInspector]
    public int[] pointsToLevelUp;
    [HideInInspector]
    public int countLevels = 30;
    /// <summary>
    /// Points needed for each extra level once the last threshold in pointsToLevelUp is passed.
    /// </summary>
    int pointToUpAfterMaxLevel = 300;

    public int selectedRaceId = 0;

    public RaceType currentRaceType;

    public const int BOT_AMOUNT_IN_KNOCK_RACE = 3;

    [Header("Location")]
    public Sprite[] locationImageSprites;
    public Location[] locations;
    public int selectedLocation = 0;

    /// <summary>
    /// Editor command that rebuilds the three locations from locationImageSprites, so that array
    /// needs at least three sprites. LoadData and SaveData walk whatever locations array is
    /// present.
    /// </summary>
    [ContextMenu("SetLocations")]
    public void SetLocations()
    {
        locations = new Location[]
        {
            new Location("BRITAIN COLUMBIA", locationImageSprites[0], 0, null),
            new Location("ALASKA", locationImageSprites[1], 0, null),
            new Location("TEXAS", locationImageSprites[2], 0, null)
        };
    }

    /// <summary>
    /// The tables are built before the singleton check because LoadData calls CalculateLevel, which
    /// reads pointsToLevelUp.
    /// </summary>
    private void Awake()
    {
        SetPointsToLevelUp();
        SetStartEngine();
        SetCosts();
        if (instance == null)
        {
            // Keeps this object across scene loads so every menu and race scene uses the same
            // data.
            DontDestroyOnLoad(gameObject);
            instance = this;
            LoadData();

        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Resets all per-car arrays to 19 entries at level 1 with only car 0 owned. LoadData calls it
    /// first so the arrays exist before saved values overwrite them.
    /// </summary>
    private void Initialize()
    {
        engineUpgrades = new int[19];
        breakUpgrades = new int[19];
        tireUpgrades = new int[19];
        bodyUpgrades = new int[19];
        suspensionUpgrades = new int[19];
        turbineUpgrades = new int[19];
        boughts = new bool[19];
        

        for (int i = 0; i < 19; i++)
        {
            boughts[i] = false;
            if (i == 0)
                boughts[i] = true;

            engineUpgrades[i] = 1;
            breakUpgrades[i] = 1;
            tireUpgrades[i] = 1;
            bodyUpgrades[i] = 1;
            suspensionUpgrades[i] = 1;
            turbineUpgrades[i] = 1;
        }
        countWinRace = 0;
        tutorialShow = false;
    }

    /// <summary>
    /// Adds k to gold, where a negative k subtracts, and saves at once so each change reaches
    /// PlayerPrefs.
    /// </summary>
    public void AddGold(int k)
    {
        gold += k;
        SaveData();
    }

    /// <summary>
    /// "GoldCurrent" marks an earlier save: SaveData always writes it, so its absence means a first
    /// run or cleared data.
    /// </summary>
    public void LoadData()
    {
        Debug.Log("Load data");
        if (!PlayerPrefs.HasKey("GoldCurrent"))
        {
            LoadDefault();
        }
        else
        {
            Initialize();
            gold = PlayerPrefs.GetInt("GoldCurrent");
            steeringType = PlayerPrefs.GetInt("SteeringType");
            playerPoint = PlayerPrefs.GetInt("playerPoint");
            // The level is recomputed from the stored points rather than saved itself.
            CalculateLevel();
            selectedCarId = PlayerPrefs.GetInt("SelectedCarId");
            countWinRace = PlayerPrefs.GetInt("countWinRace");
            for (int i = 0; i < 19; i++)
            {
                boughts[i] = PlayerPrefs.GetInt("boughts" + i) == 1;
                // Saved upgrade levels replace the 1s set by Initialize; a key that is missing
                // reads as 0.
                engineUpgrades[i] = PlayerPrefs.GetInt("engine" + i);
                breakUpgrades[i] = PlayerPrefs.GetInt("break" + i);
                tireUpgrades[i] = PlayerPrefs.GetInt("tire" + i);
                bodyUpgrades[i] = PlayerPrefs.GetInt("body" + i);
                suspensionUpgrades[i] = PlayerPrefs.GetInt("suspension" + i);
                turbineUpgrades[i] = PlayerPrefs.GetInt("turbine" + i);
            }
            selectedRaceId = PlayerPrefs.GetInt("selectedRaceId");
            tutorialShow = PlayerPrefs.GetInt("tutorialShow") == 1;

            // Career, free and knock-out counts are read per location.
            for (int i = 0; i < locations.Length; i++)
            {
                locations[i].raceComplitedCount = PlayerPrefs.GetInt("locations" + i + "raceComplitedCount");
                locations[i].raceFreeComplitedCount = PlayerPrefs.GetInt("locations" + i + "raceFreeComplitedCount");
                locations[i].raceKnockOutComplitedCount = PlayerPrefs.GetInt("locations" + i + "raceKnockOutComplitedCount");
            }
            selectedLocation = PlayerPrefs.GetInt("selectedLocation");
        }
    }

    /// <summary>
    /// Zeroes every location's counts. In debug builds it also grants 10,000,000 gold and marks
    /// countLevels (30) career and free races as done per location, while knock-out counts stay
    /// zero. Gold is otherwise left as it was.
    /// </summary>
    void LoadDefault()
    {
        for (int i = 0; i < locations.Length; i++)
        {
            locations[i].raceComplitedCount = 0;
            locations[i].raceFreeComplitedCount = 0;
            locations[i].raceKnockOutComplitedCount = 0;
        }

        if (Debug.isDebugBuild)
        {
            gold = 10000000;
            for (int i = 0; i < locations.Length; i++)
            {
                locations[i].raceComplitedCount = countLevels;
                locations[i].raceFreeComplitedCount = countLevels;
            }
        }

        selectedCarId = 0;
        selectedRaceId = 0;
        Initialize();
    }

    /// <summary>
    /// Keys must match those read in LoadData. The arrays must already hold 19 entries, so this
    /// works only after LoadData or Initialize has run.
    /// </summary>
    public void SaveData()
    {
        PlayerPrefs.SetInt("SteeringType", steeringType);
        PlayerPrefs.SetInt("GoldCurrent", gold);
        PlayerPrefs.SetInt("SelectedCarId", selectedCarId);
        PlayerPrefs.SetInt("countWinRace", countWinRace);
        PlayerPrefs.SetInt("playerPoint", playerPoint);

        for (int i = 0; i < 19; i++)
        {
            PlayerPrefs.SetInt("boughts" + i, boughts[i] ? 1 : 0);
            PlayerPrefs.SetInt("engine" + i, engineUpgrades[i]);
            PlayerPrefs.SetInt("break" + i, breakUpgrades[i]);
            PlayerPrefs.SetInt("tire" + i, tireUpgrades[i]);
            PlayerPrefs.SetInt("body" + i, bodyUpgrades[i]);
            PlayerPrefs.SetInt("suspension" + i, suspensionUpgrades[i]);
            PlayerPrefs.SetInt("turbine" + i, turbineUpgrades[i]);
        }

        PlayerPrefs.SetInt("selectedRaceId", selectedRaceId);

        PlayerPrefs.SetInt("tutorialShow", tutorialShow ? 1 : 0);
        for (int i = 0; i < locations.Length; i++)
        {
            PlayerPrefs.SetInt("locations" + i + "raceComplitedCount", locations[i].raceComplitedCount);
            PlayerPrefs.SetInt("locations" + i + "raceFreeComplitedCount", locations[i].raceFreeComplitedCount);
            PlayerPrefs.SetInt("locations" + i + "raceKnockOutComplitedCount", locations[i].raceKnockOutComplitedCount);
        }
        PlayerPrefs.SetInt("selectedLocation", selectedLocation);

        // Writes the pending PlayerPrefs changes to disk.
        PlayerPrefs.Save();
    }

    private void OnApplicationQuit()
    {
        // On quit the tutorial flag is stored as false, so tutorialShow loads as false on the next
        // start.
        SetTutorialShownAndSave(false);
        SaveData();
    }

    /// <summary>
    /// Stores the flag, then saves all data, which includes the flag.
    /// </summary>
    public void SetTutorialShownAndSave(bool isSet)
    {
        tutorialShow = isSet;
        PlayerPrefs.SetInt("tutorialShow", tutorialShow ? 1 : 0);
        SaveData();
    }

    /// <summary>
    /// Editor command that deletes every PlayerPrefs key, resets gold and points, and restores
    /// defaults. With 0 points the level comes out as 1, because the first threshold is 0.
    /// </summary>
    [ContextMenu("Clear")]
    public void ClearData()
    {
        PlayerPrefs.DeleteAll();
        gold = 0;
        playerPoint = 0;
        CalculateLevel();
        LoadDefault();

    }

    /// <summary>
    /// One entry per car id, in the same order as the upgrade arrays.
    /// </summary>
    private void SetStartEngine()
    {
        startEngine = new int[]
        {
            40000,
			41000,
			42000,
			43000,
			44000,
			45000,
			46000,
			47000,
			48000,
			49000,
			50000,
            41000,
            41000,
            41000,
            41000,
            3400,
            3500,
            3600,
            3500,
        };
    }

    /// <summary>
    /// One entry per car id, in the same order as boughts.
    /// </summary>
    private void SetCosts()
    {
        costs = new int[]
        {
            0,
            800,
            1450,
            2350,
            3150,
            4250,
            5450,
            7000,
            19999999,
            19999999,
            19999999,
            19999999,
            19999999,
            19999999,
            19999999,
            19999999,
            19999999,
            19999999,
            19999999
        };
    }

    private void SetPointsToLevelUp()
    {
        pointsToLevelUp = new int[]
        {
            0,100,250,400,700,1000
        };
    }

    /// <summary>
    /// Counts the thresholds reached, then beyond the last one adds a level per 300 points. For
    /// example, 450 points passes 0, 100, 250 and 400, giving level 4. With 1650 points all six
    /// thresholds are passed, giving 6, and (1650-1000)/300 = 2 more makes level 8.
    /// </summary>
    public void CalculateLevel()
    {
        playerLevel = 0;
        for (int i = 0; i < pointsToLevelUp.Length; i++)
        {
            if (playerPoint >= pointsToLevelUp[i])
                playerLevel++;
        }

        // Reached only when every threshold is passed, because the loop counts at most the array
        // length.
        if(playerLevel>=pointsToLevelUp.Length)
        {
            int cutPoints = playerPoint - pointsToLevelUp[pointsToLevelUp.Length-1];
            int lvlUpdCountAfterFinale = cutPoints / pointToUpAfterMaxLevel;

            playerLevel += lvlUpdCountAfterFinale;
        }
    }

}
