/*
 * Each time the panel is enabled, the image whose index equals the stored steering type gets the
 * selected sprite and every other image gets the unselected one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseSteering : MonoBehaviour {
	public Image[] steeringsSelectedImages;
	public Sprite selectImage;
	public Sprite notSelectImage;

	void OnEnable(){
		for (int i = 0; i < steeringsSelectedImages.Length; i++) {
            steeringsSelectedImages[i].sprite = i == PlayerData.instance.steeringType ? selectImage : notSelectImage;
		}
	}
}
