/*
 * Drives the menu scene with scripted input lines and checks what the player sees and what reaches
 * PlayerData and PlayerPrefs. Small helpers turn scene paths into answers: which menus are active,
 * which race buttons are open or locked, which garage car is shown, a Text's string, and how many
 * upgrade pips are lit. Tests that need a particular save set PlayerData.instance fields in memory
 * before clicking. Several then call Relaunch, so only what was written to the prefs file can come
 * back.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Garage opens the garage from the start menu. Next steps one car to the right and wraps from
	/// the last car back to car 0, as the browsing test shows.
	/// </summary>
	const string Garage = "click Canvas/StartMenu/GarageButton", Next = "click Canvas/GarageMenu/RightButton";
	const string Upgrades = "click Canvas/GarageMenu/UpgradeButton";

	/// <summary>
	/// Joins the names of the active entries of MenuController.instance.menus, in list order, with
	/// commas. A single name therefore proves that exactly one menu is open.
	/// </summary>
	string Shown()
	{
		return string.Join(",", MenuController.instance.menus.Where(m => m.activeSelf).Select(m => m.name));
	}

	/// <summary>
	/// Reads races+0 to races+2. By default it takes each Button's interactable flag; with locks
	/// set it takes whether each child Lock object is active. For example,
	/// "Canvas/RaceMenu1/Races/Race" reads Race0, Race1 and Race2.
	/// </summary>
	bool[] Open(string races, bool locks = false)
	{
		return Enumerable.Range(0, 3).Select(i => locks ? Find(races + i + "/Lock").activeSelf : Get<Button>(races + i).interactable).ToArray();
	}

	/// <summary>
	/// Single throws unless exactly one of Shop/Car0 to Car2 is active, so every call also asserts
	/// that the garage shows one car.
	/// </summary>
	int ShownCar()
	{
		return Enumerable.Range(0, 3).Single(i => Find("Shop/Car" + i).activeSelf);
	}

	string Txt(string path)
	{
		return Get<Text>("Canvas/" + path).text;
	}

	/// <summary>
	/// Counts the active On markers over Stage0 to Stage9 of a panel, so the result lies between 0
	/// and 10. "Engine" reads Canvas/UpgradesMenu/EnginePanel.
	/// </summary>
	int Lit(string param)
	{
		return Enumerable.Range(0, 10).Count(i => Find("Canvas/UpgradesMenu/" + param + "Panel/Stage" + i + "/On").activeSelf);
	}

	[Fact]
	public void FirstLaunchChoosesSteeringThenLaterLaunchGoesToLevels()
	{
		// The first-launch defaults are car 0 owned, car 1 not owned, no gold and
		// turbineUpgrades[18] at 1. After a steering pick and a relaunch, Start skips the steering
		// menu, so the pick must have been saved.
		PlayerData d = PlayerData.instance;
		Assert.Equal(new[] { true, false }, d.boughts.Take(2));
		Assert.Equal(0, d.gold);
		Assert.Equal(1, d.turbineUpgrades[18]);
		Do("click Canvas/StartMenu/StartButton");
		Assert.Equal("SelectSteeringMenu", Shown());
		Do("click Canvas/SelectSteeringMenu/Wheel");
		Relaunch();
		Do("click Canvas/StartMenu/StartButton");
		Assert.Equal("SelectLocationMenu", Shown());
	}

	[Fact]
	public void SteeringChoiceIsSavedAndHighlighted()
	{
		// Each pick saves its own SteeringType: Wheel 1, Arrows 2, Accelerometer 0. The last pick
		// saves 0, and after the relaunch only the first image carries selectImage.
		string[] names = { "Wheel", "Arrows", "Accelerometer" };
		int[] types = { 1, 2, 0 };
		for (int i = 0; i < 3; i++)
		{
			Do("click Canvas/StartMenu/SteeringButton", "click Canvas/SelectSteeringMenu/" + names[i], "click Canvas/SelectLocationMenu/BackButton");
			Assert.Equal(types[i], PlayerPrefs.GetInt("SteeringType"));
		}
		Relaunch();
		Do("click Canvas/StartMenu/SteeringButton");
		ChooseSteering s = Get<ChooseSteering>("Canvas/SelectSteeringMenu");
		Assert.Equal(new[] { s.selectImage, s.notSelectImage, s.notSelectImage }, s.steeringsSelectedImages.Select(m => m.sprite));
	}

	[Fact]
	public void MenusShowOneAtATime()
	{
		Do("click Canvas/StartMenu/SteeringButton");
		Assert.Equal("SelectSteeringMenu", Shown());
		Do("click Canvas/SelectSteeringMenu/BackButton", Garage);
		Assert.Equal("GarageMenu", Shown());
		Do(Upgrades);
		Assert.Equal("UpgradesMenu", Shown());
		Do("click Canvas/UpgradesMenu/BackButton", "click Canvas/GarageMenu/StartButton");
		Assert.Equal("SelectLocationMenu", Shown());
		Do("click Canvas/SelectLocationMenu/Location2");
		Assert.Equal("RaceMenu2", Shown());
		Do("click Canvas/RaceMenu2/BackButton", "click Canvas/SelectLocationMenu/BackButton");
		Assert.Equal("StartMenu", Shown());
	}

	[Fact]
	public void RaceMenuOpensRacesUpToOnePastCompleted()
	{
		// With one Career race completed at location 1, races 0 and 1 are interactable and race 2
		// is not. The locks are the reverse, so only Race2's Lock shows.
		PlayerData.instance.locations[1].raceComplitedCount = 1;
		OpenRaces("Career", 1);
		Assert.Equal("ALASKA", Txt("SelectLocationMenu/Location1/Name"));
		Assert.Equal("RaceMenu1", Shown());
		Assert.Equal(new[] { true, true, false }, Open("Canvas/RaceMenu1/Races/Race"));
		Assert.Equal(new[] { false, false, true }, Open("Canvas/RaceMenu1/Races/Race", true));
	}

	// Locks follow the race type picked last, also after another type's races were shown.
	[Fact]
	public void RaceLocksFollowRaceTypeChangedInSession()
	{
		// In Career, one completed race opens races 0 and 1. With nothing completed in SingleRide,
		// only race 0 is unlocked. Going back to Career must bring the Career pattern back.
		PlayerData.instance.locations[0].raceComplitedCount = 1;
		OpenRaces("Career", 0);
		Do("click Canvas/RaceMenu0/BackButton", "click Canvas/SelectLocationMenu/SingleRide", "click Canvas/SelectLocationMenu/Location0");
		Assert.Equal(new[] { false, true, true }, Open("Canvas/RaceMenu0/Races/Race", true));
		Do("click Canvas/RaceMenu0/BackButton", "click Canvas/SelectLocationMenu/Career", "click Canvas/SelectLocationMenu/Location0");
		Assert.Equal(new[] { true, true, false }, Open("Canvas/RaceMenu0/Races/Race"));
	}

	[Fact]
	public void PickedRaceIsStoredAndLoadingBringsGame()
	{
		// Two completed races open Race2. Clicking it stores id 2 and shows Loading, and half a
		// second later GameCanvas exists.
		PlayerData.instance.locations[0].raceComplitedCount = 2;
		OpenRaces("Career", 0);
		Do("click Canvas/RaceMenu0/Races/Race2");
		Assert.Equal(2, PlayerData.instance.selectedRaceId);
		Find("Loading");
		Do("wait 0.5");
		Find("GameCanvas");
	}

	// A level button in the game (no menu) stores its race and loads the game anew.
	[Fact]
	public void LevelButtonInGameLoadsItsRace()
	{
		Enter();
		// ShowWinMenu is called directly, so the Level1 button is reached without finishing a
		// race.
		Do("call GameCanvas ShowWinMenu", "click GameCanvas/WinMenu/Levels/Level1", "wait 0.5");
		Assert.Equal(1, PlayerData.instance.selectedRaceId);
		Assert.False(Find("GameCanvas/WinMenu").activeSelf);
	}

	[Fact]
	public void LoadingSliderRisesUntilNamedSceneComes()
	{
		Enter();
		// OnMenuButtonClick starts the load back to the menu. The slider is sampled 0.04 s apart
		// to prove it rises, and 0.2 s later Loading is gone and the start menu exists.
		Do("call GameCanvas OnMenuButtonClick", "wait 0.04");
		Slider slider = Get<Slider>("Loading/LoadingSlider");
		float before = slider.value;
		Do("wait 0.04");
		Assert.True(slider.value > before);
		Do("wait 0.2");
		Assert.Null(EngineHost.Find("Loading"));
		Find("Canvas/StartMenu");
	}

	[Fact]
	public void GarageBrowsesCarsAndSelectsOwnedOne()
	{
		// Car 2 is marked owned so that Next can select it. A press at x 400 released at x 300 is
		// a 100 px left swipe, which shows car 1. Car 1 is not owned, so selectedCarId stays 0.
		// LeftButton from car 0 wraps to car 2, and the right swipe from 300 to 400 steps back to
		// car 1.
		PlayerData.instance.boughts[2] = true;
		Do(Garage);
		Assert.Equal("1.00", Txt("GarageMenu/EngineText"));
		Assert.Equal(0.1f, Get<Slider>("Canvas/GarageMenu/TurbineSlider").value);
		Do("press 400 300", "release 300 300");
		Assert.Equal(1, ShownCar());
		Assert.Equal(0, PlayerData.instance.selectedCarId);
		Do(Next);
		Assert.Equal(2, PlayerData.instance.selectedCarId);
		Do(Next);
		Assert.Equal(0, ShownCar());
		Do("click Canvas/GarageMenu/LeftButton", "press 300 300", "release 400 300");
		Assert.Equal(1, ShownCar());
	}

	// Swipes of 50 px or less, and swipes outside the garage, move nothing.
	[Fact]
	public void ShortOrOffGarageSwipesAreIgnored()
	{
		// The first swipe happens on the start menu, so Car1 stays hidden. In the garage, the 50
		// px swipe from 400 to 350 leaves car 0.
		Do("press 400 300", "release 300 300");
		Assert.False(Find("Shop/Car1").activeSelf);
		Do(Garage, "press 400 300", "release 350 300");
		Assert.Equal(0, ShownCar());
	}

	[Fact]
	public void BuyingCarSpendsGoldAndSaves()
	{
		// Car 1's price is 800, so 800 gold buys it exactly and leaves 0. Both the boughts1 flag
		// and GoldCurrent are already in PlayerPrefs, and the buy button gives way to the upgrade
		// button.
		PlayerData.instance.gold = 800;
		Do(Garage, Next, "click Canvas/GarageMenu/BuyButton");
		Assert.Equal(1, PlayerPrefs.GetInt("boughts1"));
		Assert.Equal(0, PlayerPrefs.GetInt("GoldCurrent"));
		Assert.Equal("0", Txt("GarageMenu/GoldText"));
		Assert.False(Find("Canvas/GarageMenu/BuyButton").activeSelf);
		Assert.True(Find("Canvas/GarageMenu/UpgradeButton").activeSelf);
	}

	[Fact]
	public void BuyButtonDisabledWhenGoldShort()
	{
		// One gold short of the price, the button still shows 800 but cannot be pressed.
		PlayerData.instance.gold = 799;
		Do(Garage, Next);
		Assert.Equal("800", Txt("GarageMenu/BuyButton/Text"));
		Assert.False(Get<Button>("Canvas/GarageMenu/BuyButton").interactable);
	}

	// Fixed: reopening the garage on an owned car (buy button hidden) threw in UpdateText.
	[Fact]
	public void GarageReopensOnOwnedCar()
	{
		// The garage is left and reopened, then stepped to car 1. Reading the price text proves
		// the menu was rebuilt without throwing.
		Do(Garage, "click Canvas/GarageMenu/BackButton", Garage, Next);
		Assert.Equal("800", Txt("GarageMenu/BuyButton/Text"));
	}

	[Fact]
	public void UpgradeBuysLevelShowsPipsAndSaves()
	{
		// Engine level 1 to 2 costs 30 (100 becomes 70 gold). Afterwards the next cost reads 40,
		// the parameter reads 2.00 and two pips are lit. TireTab then swaps the visible panel from
		// engine to tire.
		PlayerData.instance.gold = 100;
		Do(Garage, Upgrades, "click Canvas/UpgradesMenu/EngineUpgrade");
		Assert.Equal(70, PlayerPrefs.GetInt("GoldCurrent"));
		Assert.Equal(2, PlayerPrefs.GetInt("engine0"));
		Assert.Equal("40", Txt("UpgradesMenu/EngineCostText"));
		Assert.Equal("2.00", Txt("UpgradesMenu/EngineParamText"));
		Assert.Equal("Stage 2/10", Txt("UpgradesMenu/EnginePanel/StageText"));
		Assert.Equal(2, Lit("Engine"));
		Do("click Canvas/UpgradesMenu/TireTab");
		Assert.Equal(new[] { false, true }, new[] { "Engine", "Tire" }.Select(p => Find("Canvas/UpgradesMenu/" + p + "Panel").activeSelf));
	}

	// Level 10 is the cap; without the gold for it an upgrade is neither offered nor bought.
	[Fact]
	public void UpgradeStopsAtLevelTenAndNeedsGold()
	{
		// Break level 9 to 10 costs 110 (139 becomes 29). At level 10 the cost reads COMPLITE, the
		// button is hidden and all ten pips are lit. With 29 gold, the level-2 engine cost of 30
		// is not affordable: the button is disabled and a direct handler call buys nothing. Even
		// with 1000 gold, index 1 leaves the break level at 10 and spends nothing.
		PlayerData.instance.gold = 139;
		PlayerData.instance.breakUpgrades[0] = 9;
		Do(Garage, Upgrades, "click Canvas/UpgradesMenu/BreakTab", "click Canvas/UpgradesMenu/BreakUpgrade");
		Assert.Equal(29, PlayerData.instance.gold);
		Assert.Equal("COMPLITE", Txt("UpgradesMenu/BreakCostText"));
		Assert.False(Find("Canvas/UpgradesMenu/BreakUpgrade").activeSelf);
		Assert.Equal(10, Lit("Break"));
		Assert.False(Get<Button>("Canvas/UpgradesMenu/EngineUpgrade").interactable);
		Do("call Canvas/UpgradesMenu OnUpgradeButtonClick 0");
		Assert.Equal(1, PlayerData.instance.engineUpgrades[0]);
		PlayerData.instance.gold = 1000;
		Do("call Canvas/UpgradesMenu OnUpgradeButtonClick 1");
		Assert.Equal(new[] { 10, 1000 }, new[] { PlayerData.instance.breakUpgrades[0], PlayerData.instance.gold });
	}

	[Fact]
	public void UpgradeGoesToGarageCar()
	{
		// The upgrade goes to car 1, the car shown in the garage, so engine0 stays 1 and engine1
		// becomes 2. The garage's engine text follows on return. 30 gold is exactly the cost.
		PlayerData.instance.boughts[1] = true;
		PlayerData.instance.gold = 30;
		Do(Garage, Next, Upgrades, "click Canvas/UpgradesMenu/EngineUpgrade", "click Canvas/UpgradesMenu/BackButton");
		Assert.Equal(new[] { 1, 2 }, new[] { PlayerPrefs.GetInt("engine0"), PlayerPrefs.GetInt("engine1") });
		Assert.Equal("2.00", Txt("GarageMenu/EngineText"));
	}

	[Fact]
	public void WatchedAdGivesFortyUnlessRewardSpinShows()
	{
		// An earned ad shows 40 gold. With RewardSpin active, a second click adds nothing.
		Do("wait 0.1", Garage, "click Canvas/GarageMenu/EarnButton");
		Assert.Equal("40", Txt("GarageMenu/GoldText"));
		Find("Canvas/RewardSpin").SetActive(true);
		Do("click Canvas/GarageMenu/EarnButton");
		Assert.Equal(40, PlayerData.instance.gold);
	}

	[Fact]
	public void EarnButtonsFollowAdAvailabilityEverySecond()
	{
		// Availability is polled about once a second. After a second with ads unavailable, both
		// earn buttons are hidden. After another second with ads available, the upgrades earn
		// button is back.
		Do("wait 0.1");
		MIBEVO_Show.IncentivizedAvailable = false;
		Do("wait 1");
		bool[] hidden = { Find("Canvas/GarageMenu/EarnButton").activeSelf, Find("Canvas/UpgradesMenu/EarnButton").activeSelf };
		MIBEVO_Show.IncentivizedAvailable = true;
		Do("wait 1");
		Assert.Equal(new[] { false, false }, hidden);
		Assert.True(Find("Canvas/UpgradesMenu/EarnButton").activeSelf);
	}

	// Fixed: the menu of an earlier visit paid the reward too.
	[Fact]
	public void AdAfterTripToGamePaysOnce()
	{
		Enter();
		// Gold of 40 rather than 80 shows that the reward is paid once, even though the menu scene
		// has been loaded twice.
		Do("call GameCanvas OnMenuButtonClick", "wait 0.5", Garage, "click Canvas/GarageMenu/EarnButton");
		Assert.Equal(40, PlayerData.instance.gold);
	}

	[Fact]
	public void ProgressIsReadAtNextLaunch()
	{
		// Gold 1000 minus 800 for car 1 minus 30 for its engine upgrade leaves 170. Points 1600
		// come back as level 8, and Accelerometer saves steering type 0. The completed counts were
		// only set in memory, so one of the clicked actions must have written them. d is read
		// again because Relaunch replaces PlayerData.instance.
		PlayerData d = PlayerData.instance;
		d.gold = 1000;
		d.playerPoint = 1600;
		d.locations[1].raceComplitedCount = 2;
		d.locations[2].raceFreeComplitedCount = 1;
		Do(Garage, Next, "click Canvas/GarageMenu/BuyButton", Upgrades, "click Canvas/UpgradesMenu/EngineUpgrade",
			"click Canvas/UpgradesMenu/BackButton", "click Canvas/GarageMenu/BackButton",
			"click Canvas/StartMenu/SteeringButton", "click Canvas/SelectSteeringMenu/Accelerometer");
		Relaunch();
		d = PlayerData.instance;
		Assert.Equal(new[] { 170, 1, 2, 0, 8, 2, 1 }, new[] { d.gold, d.selectedCarId, d.engineUpgrades[1], d.steeringType,
			d.playerLevel, d.locations[1].raceComplitedCount, d.locations[2].raceFreeComplitedCount });
		Assert.True(d.boughts[1]);
	}

	// Thresholds 0,100,250,400,700,1000 count cumulatively, then one level per 300 points.
	[Fact]
	public void LevelComesFromPoints()
	{
		// Tracing the thresholds: 999 is past 700 but short of 1000, giving level 5. 1000 gives 6,
		// 1299 stays at 6, 1300 adds one step of 300, and 1600 gives 8.
		PlayerData d = PlayerData.instance;
		int[] points = { 0, 99, 100, 250, 999, 1000, 1299, 1300, 1600 };
		Assert.Equal(new[] { 1, 1, 2, 3, 5, 6, 6, 7, 8 }, points.Select(p => { d.playerPoint = p; d.CalculateLevel(); return d.playerLevel; }));
	}

	[Fact]
	public void KnockOutProgressIsReadAtNextLaunch()
	{
		// The in-memory KnockOut count is saved on the way to the KnockOut race menu, so race 1 is
		// still open after the relaunch.
		PlayerData.instance.locations[0].raceKnockOutComplitedCount = 1;
		OpenRaces("KnockOut", 0);
		Relaunch();
		OpenRaces("KnockOut", 0);
		Assert.Equal(new[] { true, true, false }, Open("Canvas/RaceMenu0/Races/Race"));
	}

	[Fact]
	public void ClearWipesTheSave()
	{
		// ClearData after a purchase removes the ownership and the gold. The next Start asks for
		// steering again, so the steering choice is cleared as well.
		PlayerData.instance.gold = 1000;
		Do(Garage, Next, "click Canvas/GarageMenu/BuyButton", "call PlayerData ClearData");
		Relaunch();
		Assert.False(PlayerData.instance.boughts[1]);
		Assert.Equal(0, PlayerData.instance.gold);
		Do("click Canvas/StartMenu/StartButton");
		Assert.Equal("SelectSteeringMenu", Shown());
	}
}
