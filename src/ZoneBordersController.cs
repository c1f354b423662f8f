/*
 * Keeps one open flag per border. Opening a border marks it and refreshes all borders, hiding the
 * opened ones and showing the rest.
 */
using UnityEngine;

public class ZoneBordersController : MonoBehaviour {
	public GameObject[] borders;
	private bool[] isOpen;

	void Awake()
	{
		isOpen = new bool[borders.Length];
	}

	void Start () {
	
	}
	
	public void OpenBorders()
	{
		for(int i = 0; i < borders.Length; i++){
			borders[i].SetActive(!isOpen[i]);
		}
	}

	public void SetBorderOpen(int id)
	{
		isOpen[id] = true;
		OpenBorders();
	}
}
