/*
 * Drives the garage upgrade screen for the car at garage.curItem. It prices each of six upgrade
 * kinds from that car's level in PlayerData, shows costs, buttons, sliders and a stage panel, and
 * on purchase takes gold, raises the level and saves. Index 0 to 5 stands for engine, break, tire,
 * body, suspension and turbine in upgradeButtons, backlights, upgradePanels, sliders and
 * paramTexts alike, so these arrays must share one order. Awake caches the panels and button
 * objects, OnEnable selects the first kind and refreshes, and every purchase ends with a refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradesMenu : MonoBehaviour
{
    public GarageMenu garage;
    public Text goldText;
    /// <summary>
    /// Last computed price per upgrade kind. UpdateText sets these and OnUpgradeButtonClick charges
    /// them, so a purchase costs the price last shown.
    /// </summary>
    private int costEngine;
    private int costBreak;
    private int costTire;
    private int costBody;
    private int costSuspension;
    private int costTurbine;

    public Text engineCostText;
    public Text breakCostText;
    public Text tireCostText;
    public Text bodyCostText;
    public Text suspensionCostText;
    public Text turbineCostText;

    public Button engineButton;
    public Button breakButton;
    public Button tireButton;
    public Button bodyButton;
    public Button suspensionButton;
    public Button turbineButton;

    public Button[] upgradeButtons;
    GameObject[] upgradeButtonGOs;

    public GameObject[] backlights;

    public GameObject[] upgradePanels;
    /// <summary>
    /// UpgradePanel components taken from upgradePanels in Awake.
    /// </summary>
    UpgradePanel[] paneles;
    public Slider[] sliders;
    public Text[] paramTexts;

    /// <summary>
    /// Price is startCost + (level - 1) * upgradeStep, so level 1 costs 30 and level 9 costs 110.
    /// </summary>
    int startCost = 30;
    int upgradeStep = 10;

    /// <summary>
    /// Each panel's Init runs here so its markers are cached before SetPanelStage calls SetStage.
    /// </summary>
    private void Awake()
    {
        paneles = new UpgradePanel[upgradePanels.Length];
        for (int i = 0; i < paneles.Length; i++)
        {
            paneles[i] = upgradePanels[i].GetComponent<UpgradePanel>();
            paneles[i].Init();
        }
        upgradeButtonGOs = new GameObject[upgradeButtons.Length];
        for (int i = 0; i < upgradeButtonGOs.Length; i++)
        {
            upgradeButtonGOs[i] = upgradeButtons[i].gameObject;
        }
    }

    private void Start()
    {
    }

    /// <summary>
    /// Opens on the first upgrade kind and refreshes prices; garage.curItem must already point at
    /// the car to show.
    /// </summary>
    void OnEnable()
    {
        OnSwitchButtonClick(0);
        UpdateText();
    }

    public void UpdateGoldText()
    {
        goldText.text = PlayerData.instance.gold.ToString();
    }

    /// <summary>
    /// Recomputes all six prices from the current car's levels. For each kind below level 10, it
    /// shows the price and enables the button only when gold covers it. For example, engine level 4
    /// costs 30 + 3*10 = 60, so with 55 gold the button shows but can't be pressed.
    /// </summary>
    public void UpdateText()
    {
        UpdateGoldText();

        costEngine = startCost + (PlayerData.instance.engineUpgrades[garage.curItem] - 1) * upgradeStep;
        costBreak = startCost + (PlayerData.instance.breakUpgrades[garage.curItem] - 1) * upgradeStep;
        costTire = startCost + (PlayerData.instance.tireUpgrades[garage.curItem] - 1) * upgradeStep;
        costBody = startCost + (PlayerData.instance.bodyUpgrades[garage.curItem] - 1) * upgradeStep;
        costSuspension = startCost + (PlayerData.instance.suspensionUpgrades[garage.curItem] - 1) * upgradeStep;
        costTurbine = startCost + (PlayerData.instance.turbineUpgrades[garage.curItem] - 1) * upgradeStep;


        if (PlayerData.instance.engineUpgrades[garage.curItem] < 10)
        {
            engineCostText.text = costEngine.ToString();
            upgradeButtonGOs[0].SetActive(true);
            upgradeButtons[0].interactable = PlayerData.instance.gold >= costEngine;
        }
        else
        {
            // At level 10 the price text is replaced and the button object is hidden.
            engineCostText.text = "COMPLITE";
            upgradeButtonGOs[0].SetActive(false);
        }

        if (PlayerData.instance.breakUpgrades[garage.curItem] < 10)
        {
            breakCostText.text = costBreak.ToString();
            upgradeButtonGOs[1].SetActive(true);
            upgradeButtons[1].interactable = PlayerData.instance.gold >= costBreak;
        }
        else
        {
            breakCostText.text = "COMPLITE";
            upgradeButtonGOs[1].SetActive(false);
        }
        if (PlayerData.instance.tireUpgrades[garage.curItem] < 10)
        {
            tireCostText.text = costTire.ToString();
            upgradeButtonGOs[2].SetActive(true);
            upgradeButtons[2].interactable = PlayerData.instance.gold >= costTire;
        }
        else
        {
            tireCostText.text = "COMPLITE";
            upgradeButtonGOs[2].SetActive(false);
        }
        if (PlayerData.instance.bodyUpgrades[garage.curItem] < 10)
        {
            bodyCostText.text = costBody.ToString();
            upgradeButtonGOs[3].SetActive(true);
            upgradeButtons[3].interactable = PlayerData.instance.gold >= costBody;
        }
        else
        {
            bodyCostText.text = "COMPLITE";
            upgradeButtonGOs[3].SetActive(false);
        }
        if (PlayerData.instance.suspensionUpgrades[garage.curItem] < 10)
        {
            suspensionCostText.text = costSuspension.ToString();
            upgradeButtonGOs[4].SetActive(true);
            upgradeButtons[4].interactable = PlayerData.instance.gold >= costSuspension;
        }
        else
        {
            suspensionCostText.text = "COMPLITE";
            upgradeButtonGOs[4].SetActive(false);
        }
        if (PlayerData.instance.turbineUpgrades[garage.curItem] < 10)
        {
            turbineCostText.text = costTurbine.ToString();
            upgradeButtonGOs[5].SetActive(true);
            upgradeButtons[5].interactable = PlayerData.instance.gold >= costTurbine;
        }
        else
        {
            turbineCostText.text = "COMPLITE";
            upgradeButtonGOs[5].SetActive(false);
        }

        SetSliders();
    }

    /// <summary>
    /// Checks the level cap and gold again instead of relying on button state. An unknown id buys
    /// nothing but still refreshes. Afterwards the panel for id is updated and all texts refresh to
    /// show the new gold and prices.
    /// </summary>
    public void OnUpgradeButtonClick(int id)
    {
        switch (id)
        {
            case 0:
                if (PlayerData.instance.engineUpgrades[garage.curItem] < 10 && PlayerData.instance.gold >= costEngine)
                {
                    PlayerData.instance.gold -= costEngine;
                    PlayerData.instance.engineUpgrades[garage.curItem]++;
                    // Saves after each purchase so the new gold and level are stored together.
                    PlayerData.instance.SaveData();
                }
                break;
            case 1:
                if (PlayerData.instance.breakUpgrades[garage.curItem] < 10 && PlayerData.instance.gold >= costBreak)
                {
                    PlayerData.instance.gold -= costBreak;
                    PlayerData.instance.breakUpgrades[garage.curItem]++;
                    PlayerData.instance.SaveData();
                }
                break;
            case 2:
                if (PlayerData.instance.tireUpgrades[garage.curItem] < 10 && PlayerData.instance.gold >= costTire)
                {
                    PlayerData.instance.gold -= costTire;
                    PlayerData.instance.tireUpgrades[garage.curItem]++;
                    PlayerData.instance.SaveData();
                }
                break;
            case 3:
                if (PlayerData.instance.bodyUpgrades[garage.curItem] < 10 && PlayerData.instance.gold >= costBody)
                {
                    PlayerData.instance.gold -= costBody;
                    PlayerData.instance.bodyUpgrades[garage.curItem]++;
                    PlayerData.instance.SaveData();
                }
                break;
            case 4:
                if (PlayerData.instance.suspensionUpgrades[garage.curItem] < 10 && PlayerData.instance.gold >= costSuspension)
                {
                    PlayerData.instance.gold -= costSuspension;
                    PlayerData.instance.suspensionUpgrades[garage.curItem]++;
                    PlayerData.instance.SaveData();
                }
                break;
            case 5:
                if (PlayerData.instance.turbineUpgrades[garage.curItem] < 10 && PlayerData.instance.gold >= costTurbine)
                {
                    PlayerData.instance.gold -= costTurbine;
                    PlayerData.instance.turbineUpgrades[garage.curItem]++;
                    PlayerData.instance.SaveData();
                }
                break;
            default:
                break;
        }

        SetPanelStage(id);

        UpdateText();
    }


    /// <summary>
    /// Shows the level of upgrade kind id, from 0 to 5, on its own panel; other ids change nothing.
    /// </summary>
    private void SetPanelStage(int id)
    {
        switch (id)
        {
            case 0:
                paneles[id].SetStage(PlayerData.instance.engineUpgrades[garage.curItem]);
                break;
            case 1:
                paneles[id].SetStage(PlayerData.instance.breakUpgrades[garage.curItem]);
                break;
            case 2:
                paneles[id].SetStage(PlayerData.instance.tireUpgrades[garage.curItem]);
                break;
            case 3:
                paneles[id].SetStage(PlayerData.instance.bodyUpgrades[garage.curItem]);
                break;
            case 4:
                paneles[id].SetStage(PlayerData.instance.suspensionUpgrades[garage.curItem]);
                break;
            case 5:
                paneles[id].SetStage(PlayerData.instance.turbineUpgrades[garage.curItem]);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Shows the backlight and panel for id and hides the rest. The loop runs over backlights but
    /// also indexes upgradePanels, so that array needs at least as many entries.
    /// </summary>
    public void OnSwitchButtonClick(int id)
    {
        for (int i = 0; i < backlights.Length; i++)
        {
            if (id == i)
            {
                SetActiveParamPanels(i, true);
            }
            else
            {
                SetActiveParamPanels(i, false);
            }
        }

        SetPanelStage(id);
    }
    void SetActiveParamPanels(int id, bool isActive)
    {
        backlights[id].SetActive(isActive);
        upgradePanels[id].SetActive(isActive);
    }
    /// <summary>
    /// The sliders show all six levels at once, not only the selected kind.
    /// </summary>
    void SetSliders()
    {
        SetSlider(0, PlayerData.instance.engineUpgrades[garage.curItem]);
        SetSlider(1, PlayerData.instance.breakUpgrades[garage.curItem]);
        SetSlider(2, PlayerData.instance.tireUpgrades[garage.curItem]);
        SetSlider(3, PlayerData.instance.bodyUpgrades[garage.curItem]);
        SetSlider(4, PlayerData.instance.suspensionUpgrades[garage.curItem]);
        SetSlider(5, PlayerData.instance.turbineUpgrades[garage.curItem]);
    }

    /// <summary>
    /// Maps a level to a 0 to 1 slider fill: level 5 gives 0.5 and the text "5.00", and level 10
    /// gives 1 and "10.00".
    /// </summary>
    void SetSlider(int id, float value)
    {
        paramTexts[id].text = value.ToString() + ".00";
        sliders[id].value = value / 10f;
    }
}
