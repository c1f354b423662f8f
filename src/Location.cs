/*
 * Serializable record of a location's name, images and completed-race counts. The constructor
 * gives the free-ride and knock-out counts the same starting value as the main count, and the map
 * image defaults to null.
 */
using UnityEngine;

[System.Serializable]
public class Location {
	public string name;
	public Sprite image;
	public int raceComplitedCount;
    public int raceFreeComplitedCount;
    public int raceKnockOutComplitedCount;
    public Sprite mapImage;
	public Location(string name, Sprite image, int raceComplitedCount, Sprite mapImage = null)
	{
		this.name = name;
		this.image = image;
		this.raceComplitedCount = raceComplitedCount;
        this.raceFreeComplitedCount = raceComplitedCount;
        this.raceKnockOutComplitedCount = raceComplitedCount;
        this.mapImage = mapImage;
    }
}
