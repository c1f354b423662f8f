/*
 * Runs a garage carousel for viewing, buying and selecting cars. Every navigation step goes
 * through OnArrowButtonDown: it hides all car objects, moves curItem with wrap-around, shows the
 * chosen car, reads its owned flag and six upgrade levels from PlayerData, then refreshes the buy
 * and upgrade buttons. Viewing an owned car also makes it the selected car, so scrolling past
 * owned cars changes the selection. OnEnable has to run before UpdateText, because it caches the
 * button objects and the cost label that UpdateText writes to.
 */
using UnityEngine;
using UnityEngine.UI;

public class GarageMenu : MonoBehaviour {
	public GameObject[] shopObjects;
	public int curItem;
	public Text engineText;
	public Text breakText;
	public Text tireText;
	public Text bodyText;
	public Text suspensionText;
	public Text turbineText;
	public Slider engineSlider;
	public Slider breakSlider;
	public Slider tireSlider;
	public Slider bodySlider;
	public Slider suspensionSlider;
	public Slider turbineSlider;
	public Button rightButton;
	public Button leftButton;
	public Text goldText;
	public Button startButton;
	public Button UpgradeButton;
	public Button buyButton;

	private GameObject upgradeButtonGO;
	private GameObject buyButtonGO;
    /// <summary>
    /// Owned flag of the car at curItem. GetCurrentItemInfo sets it and UpdateText reads it, so it
    /// is only current after that call.
    /// </summary>
    private bool isBought = false;
    private Text costText;

    private void OnEnable()
    {
        upgradeButtonGO = UpgradeButton.gameObject;
        buyButtonGO = buyButton.gameObject;
        // Passing true also finds the Text on an inactive child, because UpdateText may have
        // hidden the buy button before this runs.
        costText = buyButton.GetComponentInChildren<Text>(true);
        curItem = PlayerData.instance.selectedCarId;
        // A step of 0 redraws the stored car without moving the index.
        OnArrowButtonDown(0);
        
    }

    public void UpdateText()
    {
        UpdateGoldText();
        costText.text = PlayerData.instance.costs[curItem].ToString();
        // An unowned car shows only the buy button, which is enabled when gold covers the cost (a
        // cost of 500 with 500 gold is enough). An owned car shows only the upgrade button.
        if (!isBought)
        {
            buyButtonGO.SetActive(true);
            if (PlayerData.instance.costs[curItem] <= PlayerData.instance.gold)
            {
                buyButton.interactable = true;
            }
            else
            {
                buyButton.interactable = false;
            }
            upgradeButtonGO.SetActive(false);
        }
        else
        {
            buyButtonGO.SetActive(false);
            upgradeButtonGO.SetActive(true);
        }
    }

	public void MoveToLeft(){
		if(gameObject.activeSelf){
			// A left swipe advances to the next car (+1). The activeSelf check stops swipes from
			// moving the carousel while the garage object is switched off.
			OnArrowButtonDown(1);
		}
	}

	public void MoveToRight(){
		if(gameObject.activeSelf){
			OnArrowButtonDown(-1);
		}
	}

	public void OnArrowButtonDown(int i)
	{
		DeactiveShopObjects ();
		if (i == 1) {
			curItem++;
			// Wraps at both ends: with 3 cars, 2 + 1 goes to 0 and 0 - 1 goes to 2.
			if(curItem > shopObjects.Length - 1){
				curItem = 0;
			}
		} else if (i == -1) {
			curItem--;
			if (curItem < 0) {
				curItem = shopObjects.Length - 1;
			}
		} else {
		}
		shopObjects [curItem].SetActive (true);
		GetCurrentItemInfo ();
        UpdateText();
	}

	private void DeactiveShopObjects()
	{
		for (int i = 0; i < shopObjects.Length; i++) {
			shopObjects[i].SetActive(false);
		}
	}

    private void GetCurrentItemInfo()
    {
        isBought = PlayerData.instance.boughts[curItem];
        engineText.text = PlayerData.instance.engineUpgrades[curItem].ToString() + ".00";
        // Each level is shown as text with a fixed .00 suffix and on a slider scaled by a tenth,
        // so level 7 reads 7.00 and sets the slider value to 0.7.
        engineSlider.value = PlayerData.instance.engineUpgrades[curItem] / 10f;
        breakText.text = PlayerData.instance.breakUpgrades[curItem].ToString() + ".00";
        breakSlider.value = PlayerData.instance.breakUpgrades[curItem] / 10f;
        tireText.text = PlayerData.instance.tireUpgrades[curItem].ToString() + ".00";
        tireSlider.value = PlayerData.instance.tireUpgrades[curItem] / 10f;
        bodyText.text = PlayerData.instance.bodyUpgrades[curItem].ToString() + ".00";
        bodySlider.value = PlayerData.instance.bodyUpgrades[curItem] / 10f;
        suspensionText.text = PlayerData.instance.suspensionUpgrades[curItem].ToString() + ".00";
        suspensionSlider.value = PlayerData.instance.suspensionUpgrades[curItem] / 10f;
        turbineText.text = PlayerData.instance.turbineUpgrades[curItem].ToString() + ".00";
        turbineSlider.value = PlayerData.instance.turbineUpgrades[curItem] / 10f;

        // Only an owned car becomes the selected car; an unowned one leaves the previous selection
        // as it was.
        if (isBought)
        {
            PlayerData.instance.selectedCarId = curItem;
        }
    }

    public void OnBuyButtonClick()
    {
        // Depends on UpdateText having disabled the button when gold is short. Marks the car
        // owned, subtracts its cost, saves, then redraws with step 0 so the car shows the upgrade
        // button and becomes the selected car.
        PlayerData.instance.boughts[curItem] = true;
        PlayerData.instance.gold -= PlayerData.instance.costs[curItem];
        PlayerData.instance.SaveData();
        OnArrowButtonDown(0);
    }

    public void UpdateGoldText()
    {
        goldText.text = PlayerData.instance.gold.ToString();
    }
}
