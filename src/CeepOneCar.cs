/*
 * On start and on each re-enable, hides every car in cars and shows one picked at random, so the
 * list needs at least one entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CeepOneCar : MonoBehaviour {

    public List<Transform> cars;

	// Use this for initialization
	void Start () {
        Init();
    }

    private void OnEnable()
    {
        Init();
    }

    private void Init()
    {
        DisableAllCars();
        // The integer Random.Range leaves out its upper bound, so the index runs from 0 to
        // Count-1.
        cars[Random.Range(0, cars.Count)].gameObject.SetActive(true);
    }

    private void DisableAllCars()
    {
        foreach (var car in cars)
        {
            car.gameObject.SetActive(false);
        }
    }
}
