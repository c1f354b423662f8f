/*
 * Shows an upgrade's level as a row of markers plus "Stage n/10" text. The first child of each
 * offStages object is its lit marker; Init caches these and must run before SetStage.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradePanel : MonoBehaviour
{
    public GameObject[] offStages;
    GameObject[] onStages;
    public Text stageText;
    public Text costText;
    public int curStage = 1;
    
    public void Init()
    {
        onStages = new GameObject[offStages.Length];
        for (int i = 0; i < onStages.Length; i++)
        {
            onStages[i] = offStages[i].transform.GetChild(0).gameObject;
        }
    }

    /// <summary>
    /// Lights the markers whose index is below stage, so stage 3 lights indexes 0 to 2.
    /// </summary>
    public void SetStage(int stage)
    {
        curStage = stage;
        for (int i = 0; i < offStages.Length; i++)
        {
            onStages[i].SetActive(i < stage);
        }
        stageText.text = "Stage " + curStage.ToString() + "/10";
    }

    public void AddStage()
    {
        
        SetStage(curStage + 1);
    }
    public void SetUpgradeCostText(string cost)
    {
        costText.text = cost;
    }
}
