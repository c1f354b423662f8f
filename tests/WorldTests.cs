/*
 * Checks the world pieces of the game scene: the chase and orbit cameras, street props and
 * obstacles, location scenery, zone borders, random looks, mission point and checkpoint ids, and
 * helper objects that write to the log or to disk. The camera helpers read the main camera's
 * transform. Touch input comes from press, release, axis and pinch lines.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests : GameTest
{
	/// <summary>
	/// The Switcher children in location order; location 1 shows the second one, Winter.
	/// </summary>
	static readonly string[] Seasons = { "Summer", "Winter", "Desert" };

	Transform Cam => Find("Main Camera").transform;

	/// <summary>
	/// Measures to the point 2 units above the player's car, which the orbit camera centres on: a
	/// car at (100, 2, 0) gives (100, 4, 0).
	/// </summary>
	float Dist => Vector3.Distance(Cam.position, Find("Player/Car0").transform.position + Vector3.up * 2);

	float Yaw => Cam.eulerAngles.y;

	bool[] Active(string path, string[] names)
	{
		return names.Select(n => Find(path + n).activeSelf).ToArray();
	}

	[Fact]
	public void ChaseCameraGetsSelectedCarsConfig()
	{
		StartRace();
		Assert.Equal(10, Get<RCCCarCamera>("Main Camera").distance);
		Assert.Equal(5, Get<RCCCarCamera>("Main Camera").height);
	}

	[Fact]
	public void OrbitCameraFollowsPlayersCar()
	{
		StartRace();
		Do("place Player/Car0 100 2 0");
		// The camera sits 10 units back along its own rotation from that centre.
		Assert.Equal((Cam.rotation * new Vector3(0, 0, -10) + new Vector3(100, 4, 0)).ToString(), Cam.position.ToString());
	}

	[Fact]
	public void OrbitCameraTurnsWithTouchpadAfterFirstTap()
	{
		StartRace();
		// The first press hands control to the touchpad. Full horizontal axis for 0.1 s turns the
		// yaw by 25 degrees. The +360 and % 360 keep a wrap past 0 from failing the check.
		Do("press 400 300");
		float yaw = Yaw;
		Do("axis HorizontalTouch 1", "wait 0.1");
		Assert.Equal(25, (Yaw - yaw + 360) % 360, 2);
	}

	[Fact]
	public void OrbitCameraZoomsWithPinch()
	{
		StartRace();
		// Pinching in by 40 and back out by 20 settles at a distance of 20.
		Do("pinch -40", "pinch 20");
		Assert.Equal(20, Dist, 3);
	}

	[Fact]
	public void OrbitCameraKeepsDistanceAndPitchInLimits()
	{
		StartRace();
		// Pinch 40 then -20 ends at the same 20 only because the first pinch stops at the near
		// limit. Pinch -200 stops at the far limit of 50. Pitch stops at 80 going down and at 355
		// going up.
		Do("pinch 40", "pinch -20");
		Assert.Equal(20, Dist, 3);
		Do("pinch -200");
		Assert.Equal(50, Dist, 3);
		Do("press 400 300", "axis VerticalTouch -1", "wait 1");
		Assert.Equal(80, Cam.eulerAngles.x, 2);
		Do("axis VerticalTouch 1", "wait 1");
		Assert.Equal(355, Cam.eulerAngles.x, 2);
	}

	[Fact]
	public void OrbitCameraSwingsBackBehindMovingCarAfterFiveSeconds()
	{
		StartRace();
		// Moving the car to z -90 counts as movement. After the touch turn is released, the yaw
		// holds for 4.8 s, and by 6 s it has swung back between 10 degrees and half the turned
		// yaw.
		Do("place Player/Car0 0 2 -90");
		Do("press 400 300", "axis HorizontalTouch 1", "wait 0.4", "axis HorizontalTouch 0", "release 400 300");
		float yaw = Yaw;
		Do("wait 4.8");
		Assert.Equal(yaw, Yaw, 2);
		Do("wait 1.2");
		Assert.InRange(Yaw, 10, yaw / 2);
	}

	[Fact]
	public void OrbitCameraWaitsForStillCarToMove()
	{
		StartRace();
		// With the car still, the yaw holds even past 5 s. It swings back only once the car has
		// velocity.
		Do("press 400 300", "axis HorizontalTouch 1", "wait 0.4", "axis HorizontalTouch 0", "release 400 300");
		float yaw = Yaw;
		Do("wait 5.5");
		Assert.Equal(yaw, Yaw, 2);
		Get<Rigidbody>("Player/Car0").velocity = new Vector3(0, 0, 10);
		Do("wait 6");
		Assert.True(Yaw < yaw / 2);
	}

	[Fact]
	public void CarKnocksStreetPropAwayOnce()
	{
		StartRace();
		// The second collision changes nothing. The prop gets a mass of 30, is made dynamic, moves
		// to layer 0, and its z speed of 20 matches the car's 600 divided by that mass.
		Get<Rigidbody>("Player/Car0").velocity = new Vector3(0, 0, 600);
		Do("collide Player/Car0 Street/Prop0", "collide Player/Car0 Street/Prop0");
		Rigidbody prop = Get<Rigidbody>("Street/Prop0");
		Assert.Equal(30, prop.mass);
		Assert.False(prop.isKinematic);
		Assert.Equal("(0.0, 0.0, 20.0)", prop.velocity.ToString());
		Assert.Equal(0, prop.gameObject.layer);
	}

	[Fact]
	public void CarPushesPropsOwnBodyButNotOtherLayers()
	{
		StartRace();
		Get<Rigidbody>("Player/Car0").velocity = new Vector3(0, 0, 600);
		// The added Rigidbody has mass 1 and receives the full 600. A collision with Ground adds
		// no Rigidbody.
		Find("Street/Prop1").AddComponent<Rigidbody>().isKinematic = true;
		Do("collide Player/Car0 Street/Prop1", "collide Player/Car0 Ground");
		Assert.False(Get<Rigidbody>("Street/Prop1").isKinematic);
		Assert.Equal("(0.0, 0.0, 600.0)", Get<Rigidbody>("Street/Prop1").velocity.ToString());
		Assert.Null(Get<Rigidbody>("Ground"));
	}

	[Fact]
	public void ObstacleTurnsDynamicWhenCarTouchesIt()
	{
		StartRace();
		// A trigger from Ground leaves the obstacle kinematic. The player's car or a bot makes it
		// dynamic, and its box collider is turned off.
		Do("trigger Obstacles/Obstacle0 Ground");
		Assert.True(Get<Rigidbody>("Obstacles/Obstacle0").isKinematic);
		Do("trigger Obstacles/Obstacle0 Player/Car0", "trigger Obstacles/Obstacle2 Race/Bot0");
		Assert.False(Get<Rigidbody>("Obstacles/Obstacle0").isKinematic);
		Assert.False(Get<BoxCollider>("Obstacles/Obstacle0").enabled);
		Assert.False(Get<Rigidbody>("Obstacles/Obstacle2").isKinematic);
	}

	[Fact]
	public void ObstacleOnStillObstacleIsRemoved()
	{
		StartRace();
		// Of two obstacles touching, the entering one is removed and the still one stays.
		Do("trigger Obstacles/Obstacle1 Obstacles/Obstacle2");
		Assert.Null(EngineHost.Find("Obstacles/Obstacle1"));
		Assert.NotNull(EngineHost.Find("Obstacles/Obstacle2"));
	}

	[Fact]
	public void StreetPropsGoBackWhenStreetIsReenabled()
	{
		StartRace();
		// After a hit, a move and a rotation, re-enabling Street puts Prop1 back at its start
		// position with yaw 0.
		Do("collide Player/Car0 Street/Prop1", "place Street/Prop1 0 0 0");
		Find("Street/Prop1").transform.rotation = Quaternion.Euler(0, 90, 0);
		Find("Street").SetActive(false);
		Find("Street").SetActive(true);
		Assert.Equal("(25.0, 0.5, -60.0)", Find("Street/Prop1").transform.position.ToString());
		Assert.Equal(0, Find("Street/Prop1").transform.eulerAngles.y, 3);
	}

	[Fact]
	public void ChosenLocationsSceneryIsShown()
	{
		// Location 1 shows only the Winter scenery, with its sky, ambient colour, light intensity,
		// dirt and water.
		Enter("Career", 0, 1);
		Assert.Equal(new[] { false, true, false }, Active("Switcher/", Seasons));
		Assert.Equal("WinterSky", RenderSettings.skybox.name);
		Assert.Equal("RGBA(0.700, 0.600, 0.600, 1.000)", RenderSettings.ambientSkyColor.ToString());
		Assert.Equal(0.8, Get<Light>("Directional Light").intensity, 3);
		Assert.Equal("WinterDirt", Get<MeshRenderer>("Switcher/Dirt").sharedMaterial.name);
		Assert.Equal("WinterWater", Get<MeshRenderer>("Switcher/Water").sharedMaterial.name);
	}

	[Fact]
	public void OpeningZonesHidesOnlyTheirBorders()
	{
		StartRace();
		// Opening zones 1 and 2 hides only their borders, and Border0 stays.
		Do("call ZoneBorders SetBorderOpen 1", "call ZoneBorders SetBorderOpen 2");
		Assert.Equal(new[] { true, false, false }, Active("ZoneBorders/Border", new[] { "0", "1", "2" }));
	}

	[Fact]
	public void MenuShowsOneRandomCar()
	{
		Do("wait 0.02");
		// A short wait lets the menu pick its car, and exactly one of the three is shown.
		Assert.Single(Active("MenuCars/Car", new[] { "0", "1", "2" }), a => a);
	}

	[Fact]
	public void BotsGetRandomLooksFromTheirLists()
	{
		StartRace();
		// Each pick must come from that bot's own list.
		RandomATV atv = Get<RandomATV>("Race/Bot0");
		Assert.Contains(Get<MeshFilter>("Race/Bot0/Body").sharedMesh, atv.meshs[0].meshs);
		Assert.Contains(Get<MeshRenderer>("Race/Bot0/Body").sharedMaterial, atv.materials[0].materials);
		Assert.Contains(Get<SkinnedMeshRenderer>("Race/Bot1/Rider").sharedMaterial, Get<RandomMotoHero>("Race/Bot1").materials);
	}

	[Fact]
	public void MissionPointsGetTheirIds()
	{
		StartRace();
		for (int i = 0; i < 3; i++)
		{
			// Random points take an id in 0 to 2, while success points take their own index.
			Assert.InRange(Get<GetMissionPoint>("RandomMissions/Point" + i).missionId, 0, 2);
			Assert.Equal(i, Get<GetMissionPoint>("SuccesMissions/Point" + i).missionId);
		}
	}

	[Fact]
	public void CheckpointIdsFollowHierarchyOrder()
	{
		StartRace();
		Transform cps = Find("Missions/Track0/Checkpoints").transform;
		int[] Ids() => Enumerable.Range(0, 4).Select(k => Get<Checkpoint>("Missions/Track0/Checkpoints/Checkpoint" + k).checkpointIndex).ToArray();
		Assert.Equal(new[] { 0, 1, 2, 3 }, Ids());
		// SetParent to the same parent moves the first checkpoint to the end of the hierarchy.
		// SetIds then numbers by position, so the moved checkpoint gets 3 and the others shift
		// down.
		cps.GetChild(0).SetParent(cps);
		Do("call Missions/Track0/Checkpoints SetIds");
		Assert.Equal(new[] { 3, 0, 1, 2 }, Ids());
	}

	[Fact]
	public void TextManagerShowsMessageButNotEmptyText()
	{
		StartRace();
		// An empty ShowText shows nothing, and an empty call after "Hello" leaves the message
		// showing.
		Do("call TextManager ShowText");
		Assert.False(Find("TextManager/TextObject").activeSelf);
		Do("call TextManager ShowText Hello", "call TextManager ShowText");
		Assert.True(Find("TextManager/TextObject").activeSelf);
		Assert.Equal("Hello", Get<Text>("TextManager/TextObject/Text").text);
	}

	[Fact]
	public void ScreenshotIsWrittenUnderAssetsScreenshots()
	{
		StartRace();
		try
		{
			Do("call Screenshoter Screenshot");
			Assert.True(File.Exists("Assets/Screenshots/Screenshot.png"));
		}
		finally
		{
			// The finally block removes the Assets folder even when the assertion fails, so the
			// working directory is left without it.
			if (Directory.Exists("Assets"))
				Directory.Delete("Assets", true);
		}
	}

	[Fact]
	public void ImageSizeIsLogged()
	{
		StartRace();
		// The logo's image size is logged as 0 by 0.
		Do("call GameCanvas/Logo GetIMGSize");
		Assert.Contains("Image W: 0 H: 0", log.ToString());
	}

	[Fact]
	public void WaypointsGizmosDrawTheTrack()
	{
		StartRace();
		Do("call Waypoints OnDrawGizmos");
		string[] lines = log.ToString().Split('\n');
		// Four waypoints give four spheres and four distinct lines, which close the loop. Distinct
		// drops any line drawn more than once, and the green line from (0, 0, -100) to (100, 0, 0)
		// must be among them.
		Assert.Equal(4, lines.Count(l => l.StartsWith("Gizmos.DrawSphere")));
		Assert.Equal(4, lines.Where(l => l.StartsWith("Gizmos.DrawLine")).Distinct().Count());
		Assert.Contains("Gizmos.DrawLine (0.0, 0.0, -100.0) (100.0, 0.0, 0.0) RGBA(0.000, 1.000, 0.000, 1.000)", lines);
	}
}
