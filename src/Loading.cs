using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Lives in the "loading" scene and starts the scene whose name was stored before the switch.
/// </summary>
public class Loading : MonoBehaviour {
	public Slider loadingSlider;
	AsyncOperation asyncO;
	// Use this for initialization
	void Start () {
		Debug.Log ( PlayerData.instance.loadSceneName );
		asyncO = SceneManager.LoadSceneAsync (PlayerData.instance.loadSceneName);
	}

	// Update is called once per frame
	void Update () {
		// Unity reports progress up to 0.9 while loading, then jumps to 1 on activation.
		loadingSlider.value = asyncO.progress;
	}
}
