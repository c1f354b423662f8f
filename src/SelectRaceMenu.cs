/*
 * Shows the race picker for PlayerData's selected location and race type. It sets the map image
 * and opens race buttons up to the number of races completed in that mode. The buttons are the
 * container's children, cached in Awake and refreshed on every OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectRaceMenu : MonoBehaviour
{
    public Image mapImage;
    public Transform selectRaceButtonsContainer;
    private SelectRaceUIElement[] elements;
    public Sprite unlockLevelImage;
    public Sprite lockLevelImage;

    void Awake()
    {
        elements = new SelectRaceUIElement[selectRaceButtonsContainer.childCount];
        for (int i = 0; i < selectRaceButtonsContainer.childCount; i++)
        {
            // Every child of the container must carry a SelectRaceUIElement.
            elements[i] = selectRaceButtonsContainer.GetChild(i).GetComponent<SelectRaceUIElement>();
        }
    }

	void OnEnable ()
    {
        UpdateInfo();
	}
	
    private void UpdateInfo()
    {
        mapImage.sprite = PlayerData.instance.locations[PlayerData.instance.selectedLocation].mapImage;

        // Stays at -1 when the race type matches no case, which keeps every button locked.
        int raceCount = -1;
        switch (PlayerData.instance.currentRaceType)
        {
            case PlayerData.RaceType.CAREER:
                raceCount = PlayerData.instance.locations[PlayerData.instance.selectedLocation].raceComplitedCount;
                break;
            case PlayerData.RaceType.SINGLE_RIDE:
                raceCount = PlayerData.instance.locations[PlayerData.instance.selectedLocation].raceFreeComplitedCount;
                break;
            case PlayerData.RaceType.KNOCK_OUT_RACE:
                raceCount = PlayerData.instance.locations[PlayerData.instance.selectedLocation].raceKnockOutComplitedCount;
                break;
        }
        // Button i opens when i <= the completed count, so with 2 races done, buttons 0 to 2 are
        // open: the finished ones and the next one. Each element's id is set here from its order,
        // and its click handler reads that id.
        for (int i = 0; i < elements.Length; i++)
        {
            elements[i].id = i;
            if (i <= raceCount)
            {
                // An open button turns the image under its second child white and hides its third
                // child.
                elements[i].transform.GetChild(1).GetChild(0).GetComponent<Image>().color = Color.white;
                elements[i].transform.GetChild(2).gameObject.SetActive(false);
                elements[i].GetComponent<Button>().interactable = true;
            }
            else
            {
                // Each opening locks again what the race type and location now leave closed.
                elements[i].GetComponent<Button>().interactable = false;
                elements[i].transform.GetChild(2).gameObject.SetActive(true);
            }
        }

    }
}
