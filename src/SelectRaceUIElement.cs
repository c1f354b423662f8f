/*
 * Race button that stores its id as PlayerData.selectedRaceId and asks MenuController to load the
 * "game" scene. FillData finds its image, button and text in the hierarchy each time it is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectRaceUIElement : MonoBehaviour
{
    public int id;
    public Image image;
    public Button selectButton;
    public GameObject levelIdTextGO;
    public Text levelIdText;

    void Start()
    {
        // OnEnable runs before Start, so FillData has already found selectButton. The handler
        // reads id at click time, so it uses the id that SelectRaceMenu assigns.
        selectButton.onClick.AddListener(delegate {
            PlayerData.instance.selectedRaceId = id;
            if (MenuController.instance)
                MenuController.instance.LoadScene("game");
        });
    }

    void OnEnable()
    {
        FillData();
    }

    [ContextMenu("FillData")]
    public void FillData()
    {
        image = transform.GetChild(1).GetChild(0).GetComponent<Image>();
        selectButton = GetComponent<Button>();
        levelIdText = GetComponentInChildren<Text>();
        levelIdTextGO = levelIdText.gameObject;
    }
}
