/*
 * Plays races in the game scene. StartRace or Enter loads a race from the menu. Checkpoint
 * triggers fired for the player's car or for a bot then move the race on, and plain waits let
 * timers and countdowns run. The assertions read GameCanvas texts, active objects, PlayerData, and
 * the console log, where the rate prompt and interstitials are written. The tests cover Career,
 * SingleRide and KnockOut rules, mission timers, resets, restarts and the first-race tutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaceTests : GameTest
{
	const string Close = "click GameCanvas/Tutorial/TutorialPanel/CloseButton";

	/// <summary>
	/// Fires the given track-0 checkpoints, in order, against Race/Bot{bot} instead of the player's
	/// car.
	/// </summary>
	void Bot(int bot, params int[] checkpoints)
	{
		foreach (int k in checkpoints)
			Do("trigger Missions/Track0/Checkpoints/Checkpoint" + k + " Race/Bot" + bot);
	}

	string Text(string path)
	{
		return Get<Text>("GameCanvas/" + path).text;
	}

	bool Shown(string path)
	{
		return Find("GameCanvas/" + path).activeSelf;
	}

	/// <summary>
	/// Career race 1 needs one completed race to be open, and it carries a 20 s mission timer.
	/// </summary>
	void Race1()
	{
		PlayerData.instance.locations[0].raceComplitedCount = 1;
		StartRace("Career", 1);
	}

	void Win(int track = 0)
	{
		Pass(track, 0, 1, 2, 3, 0, 1);
	}

	[Fact]
	public void RaceStartPlacesUpgradedCarAndBotsThenCountsDown()
	{
		// Car 1 at engine level 5 gives a torque of 45223 and a mass of 1490. The countdown holds
		// at 3 until the tutorial closes, and 1.5 s later it reads 2 while the bodies are still
		// kinematic. After 3 s more the bodies are free, race time is 1, and the reset button
		// shows.
		PlayerData.instance.selectedCarId = 1;
		PlayerData.instance.engineUpgrades[1] = 5;
		Enter();
		Assert.Equal("3", Text("StartTimer/StartTimerText"));
		Do(Close, "wait 1.5");
		GameObject car = Find("Player/Car1");
		Rigidbody bot = Get<Rigidbody>("Race/Bot5");
		Assert.False(Find("Player/Car0").activeSelf);
		Assert.Equal(45223, car.GetComponent<RCCCarControllerV2>().engineTorque, 1);
		Assert.Equal(1490, car.GetComponent<Rigidbody>().mass, 1);
		Assert.Equal("(0.0, 2.0, -100.0)", car.transform.position.ToString());
		Assert.Equal(car.transform, Get<RCCCameraOrbit>("Main Camera").target);
		Assert.Equal("(-4.0, 2.0, -108.0)", Find("Race/Bot0").transform.position.ToString());
		Assert.Equal(6, MissionManager.GetActiveBotsCount());
		Assert.Equal("2", Text("StartTimer/StartTimerText"));
		Assert.True(car.GetComponent<Rigidbody>().isKinematic && bot.isKinematic);
		Assert.False(Shown("ResetButton"));
		Do("wait 3");
		Assert.False(Shown("StartTimer"));
		Assert.False(car.GetComponent<Rigidbody>().isKinematic || bot.isKinematic);
		Assert.Equal("1", Text("TimerText"));
		Assert.Equal("1/2", Text("LapText"));
		Assert.True(Shown("ResetButton"));
	}

	[Fact]
	public void SingleRideRunsAloneAgainstItsTimeBudget()
	{
		// SingleRide has no bots. One second in, the timer shows 289 left. An immediate win then
		// shows a final time of 1 and a reward of 110, and it counts a free-ride completion.
		StartRace("SingleRide");
		Do("wait 1");
		Assert.Equal(0, MissionManager.GetActiveBotsCount());
		Assert.Equal("289", Text("TimerText"));
		Win();
		Assert.True(Shown("WinMenu"));
		Assert.Equal("1", Text("WinMenu/FinalTimeText"));
		Assert.Equal("110", Text("WinMenu/RewardText"));
		Assert.Equal(1, PlayerData.instance.locations[0].raceFreeComplitedCount);
	}

	[Fact]
	public void SingleRideOverItsTimeIsLost()
	{
		StartRace("SingleRide");
		// After 291 s, the same checkpoints end the race past its budget, so the result is a loss
		// with no gold.
		Do("wait 291");
		Win();
		Assert.True(Shown("LoseMenu"));
		Assert.False(Shown("WinMenu"));
		Assert.Equal(0, PlayerData.instance.gold);
	}

	[Fact]
	public void CheckpointsCountOnceALapAndPlaceFollowsTheLead()
	{
		StartRace();
		// Bot 0 passes 0, 1 and 2. The player's repeated checkpoint 0 counts once, so the lap
		// stays 1/2 and the player is second after the 0.5 s place update. Passing 2 moves the
		// player to lap 2/2 and first place.
		Bot(0, 0, 1, 2);
		Pass(0, 0, 0, 1);
		Assert.Equal("1/2", Text("LapText"));
		Do("wait 0.5");
		Assert.Equal("2", Text("PlaceText"));
		Pass(0, 2);
		Assert.Equal("2/2", Text("LapText"));
		Do("wait 0.5");
		Assert.Equal("1", Text("PlaceText"));
	}

	[Fact]
	public void BotPlaceCountsPointsThenDistance()
	{
		StartRace();
		// Bot 0 leads after checkpoints 0 and 1. Bot 1 has passed nothing, so it ranks third,
		// behind bot 0 and the player.
		Bot(0, 0, 1);
		RaceController race = Get<RaceController>("Race");
		Assert.Equal(1, race.CalculatePlaceForBot(0));
		Assert.Equal(3, race.CalculatePlaceForBot(1));
	}

	[Fact]
	public void ResetPutsTheCarAtTheLastCheckpointFacingTheNext()
	{
		// Before any checkpoint, reset returns the car to the start facing yaw 45. After
		// checkpoint 0, it goes to (100, 2, 0) facing 315. The car stays kinematic briefly and is
		// free again within 0.6 s.
		StartRace();
		Transform car = Find("Player/Car0").transform;
		Do("click GameCanvas/ResetButton");
		Assert.Equal("(0.0, 2.0, -100.0)", car.position.ToString());
		Assert.Equal(45, car.eulerAngles.y, 1);
		Pass(0, 0);
		Do("click GameCanvas/ResetButton");
		Assert.Equal("(100.0, 2.0, 0.0)", car.position.ToString());
		Assert.Equal("(0.0, 315.0, 0.0)", car.eulerAngles.ToString());
		Assert.True(car.GetComponent<Rigidbody>().isKinematic);
		Do("wait 0.6");
		Assert.False(car.GetComponent<Rigidbody>().isKinematic);
	}

	[Fact]
	public void CareerWinPaysUnlocksAndLeadsToTheNextRace()
	{
		// Race 1's trackId is changed before Next, so the next race runs on track 2, starting at
		// (800, 2, -100). That win pays 140, bringing the gold to 110 + 140 = 250. The first win
		// gives no rate prompt. The last step returns to the menu scene.
		StartRace();
		Win();
		Assert.True(Shown("WinMenu"));
		Assert.Equal("110", Text("WinMenu/RewardText"));
		Assert.Equal("1", Text("WinMenu/FinalPlaceText"));
		Assert.Equal(110, PlayerData.instance.gold);
		Assert.Equal(1, PlayerData.instance.locations[0].raceComplitedCount);
		Assert.DoesNotContain("RateUs: prompt", log.ToString());
		Get<RaceController>("Race").races[1].trackId = 2;
		Do("click GameCanvas/WinMenu/NextButton");
		Assert.False(Shown("WinMenu"));
		Assert.Equal("R 1 - T 2", Text("DebugMissionText"));
		Assert.Equal(1, PlayerData.instance.selectedRaceId);
		Assert.Equal("(800.0, 2.0, -100.0)", Find("Player/Car0").transform.position.ToString());
		Do("wait 3.5");
		Win(2);
		Assert.Equal("140", Text("WinMenu/RewardText"));
		Assert.Equal(250, PlayerData.instance.gold);
		Do("click GameCanvas/WinMenu/NextButton");
		Assert.Equal("R 2 - T 2", Text("DebugMissionText"));
		Do("call GameCanvas OnMenuButtonClick", "wait 0.5");
		Assert.Null(EngineHost.Find("GameCanvas"));
		Assert.True(Find("Canvas/StartMenu").activeSelf);
	}

	[Fact]
	public void RatePromptComesOnTheThirdWin()
	{
		// Starting from one earlier win, the first win here makes two with no prompt, and the win
		// after the restart makes three and logs the prompt.
		PlayerData.instance.countWinRace = 1;
		StartRace();
		Win();
		Assert.DoesNotContain("RateUs: prompt", log.ToString());
		Do("click GameCanvas/WinMenu/RestartButton", "wait 3.5");
		Win();
		Assert.Contains("RateUs: prompt", log.ToString());
		Assert.Equal(3, PlayerData.instance.countWinRace);
	}

	[Fact]
	public void FourthPlaceInCareerLosesAndRestarts()
	{
		StartRace();
		// Each bot passes seven checkpoints, one more than the player's six, so the player
		// finishes fourth. In Career that loses and pays nothing. Restart resets the lap and the
		// car's position.
		for (int b = 0; b < 3; b++)
			Bot(b, 0, 1, 2, 3, 0, 1, 2);
		Win();
		Assert.True(Shown("LoseMenu"));
		Assert.False(Shown("WinMenu"));
		Assert.Equal(0, PlayerData.instance.gold);
		Do("click GameCanvas/LoseMenu/RestartButton");
		Assert.False(Shown("LoseMenu"));
		Assert.Equal("1/2", Text("LapText"));
		Assert.Equal("(0.0, 2.0, -100.0)", Find("Player/Car0").transform.position.ToString());
	}

	[Fact]
	public void RestartRunsTheRaceTimeFromZero()
	{
		// A timer reading of 289 after the restart matches a fresh race one second in, so the
		// earlier 5 s are not carried over.
		StartRace("SingleRide");
		Do("wait 5");
		Win();
		Do("click GameCanvas/WinMenu/RestartButton", "wait 4.5");
		Assert.Equal("289", Text("TimerText"));
	}

	[Fact]
	public void KnockOutDropsABotAtEachPlayerLap()
	{
		// KnockOut runs three laps against three bots, with Bot3 parked. From behind the start the
		// player is fourth, counting only the active bots. Each lap the player completes removes
		// one bot: 3, then 2, then 1.
		StartRace("KnockOut");
		Assert.Equal("1/3", Text("LapText"));
		Assert.Equal(3, MissionManager.GetActiveBotsCount());
		Assert.False(Find("Race/Bot3").activeSelf);
		// Behind every bot's start, the parked bots don't count.
		Do("place Player/Car0 0 2 -130", "wait 0.5");
		Assert.Equal("4", Text("PlaceText"));
		Pass(0, 0, 1, 2);
		Assert.Equal("2/3", Text("LapText"));
		Assert.Equal(2, MissionManager.GetActiveBotsCount());
		Pass(0, 3, 0, 1);
		Assert.Equal(1, MissionManager.GetActiveBotsCount());
	}

	[Fact]
	public void KnockOutPlayerInLastPlaceLoses()
	{
		// The loss comes only when the third bot completes the lap and the player is behind all of
		// them.
		StartRace("KnockOut");
		Bot(0, 0, 1, 2);
		Bot(1, 0, 1, 2);
		Assert.False(Shown("LoseMenu"));
		Bot(2, 0, 1, 2);
		Assert.True(Shown("LoseMenu"));
	}

	// The tester's lap end with the player behind all three bots: the loss ends the race.
	[Fact]
	public void KnockOutLapEndedInLastPlaceStopsTheRace()
	{
		StartRace("KnockOut");
		for (int b = 0; b < 3; b++)
			Bot(b, 0, 1);
		// CompliteCurrentMission is called directly to end the lap, and the lap text stays 1/3.
		Do("call Missions CompliteCurrentMission");
		Assert.True(Shown("LoseMenu"));
		Assert.Equal("1/3", Text("LapText"));
	}

	[Fact]
	public void KnockOutRestartBringsBackThreeBotsAndThreeLaps()
	{
		StartRace("KnockOut");
		// One player lap drops a bot. Restart must restore three bots and lap 1/3.
		Pass(0, 0, 1, 2);
		Do("click GameCanvas/RestartButton");
		Assert.Equal(3, MissionManager.GetActiveBotsCount());
		Assert.Equal("1/3", Text("LapText"));
	}

	// Bot0 (racer 1) is the only bot behind the player when the lap ends.
	[Fact]
	public void KnockOutCanDropTheFirstBot()
	{
		StartRace("KnockOut");
		// Bots 1 and 2 finish the lap before the player, leaving Bot0 last, so Bot0 is the one
		// dropped.
		Bot(1, 0, 1, 2);
		Bot(2, 0, 1, 2);
		Pass(0, 0, 1, 2);
		Assert.False(Find("Race/Bot0").activeSelf);
		Assert.Equal(2, MissionManager.GetActiveBotsCount());
	}

	[Fact]
	public void MissionTimerCountsDownThenLosesTheTrack()
	{
		// The 20 s mission timer counts down by whole seconds. The race is not lost at 19.4 s but
		// is lost by 19.6 s, with the track-lost text.
		Race1();
		Assert.True(Shown("InGameTimer"));
		Assert.Equal("0:20", Text("InGameTimer/Timer/Text"));
		Do("wait 1");
		Assert.Equal("0:19", Text("InGameTimer/Timer/Text"));
		Do("wait 18.4");
		Assert.False(Shown("LoseMenu"));
		Do("wait 0.2");
		Assert.True(Shown("LoseMenu"));
		Assert.Equal("You have lost the track", Text("LoseMenu/LoseText"));
	}

	[Fact]
	public void TimerShowsMinutesAndSeconds()
	{
		StartRace();
		// The first mission is given a 125 s timer, and the restart applies it: 125 s shows as
		// 2:05.
		Mission mission = Get<MissionManager>("Missions").missions[0].multiMission[0];
		mission.isNeedTimer = true;
		mission.timerDuration = 125;
		Do("click GameCanvas/RestartButton");
		Assert.Equal("2:05", Text("InGameTimer/Timer/Text"));
	}

	// One interstitial per loss after a restart: a single lose handler.
	[Fact]
	public void RestartedRaceIsLostOnTimeOnce()
	{
		// mark cuts the log at the restart, so only interstitials from the second time loss are
		// counted. There must be exactly one.
		Race1();
		Do("wait 20", "click GameCanvas/LoseMenu/RestartButton");
		int mark = log.ToString().Length;
		Do("wait 24");
		Assert.True(Shown("LoseMenu"));
		string after = log.ToString().Substring(mark);
		Assert.Single(after.Split('\n'), l => l.Trim() == "MIBEVO_Show: interstitial");
	}

	[Fact]
	public void EachWinPaysItsOwnReward()
	{
		// Race 1 on track 1 pays 140 each time, so two wins make 280.
		Race1();
		Win(1);
		Do("click GameCanvas/WinMenu/RestartButton", "wait 3.5");
		Win(1);
		Assert.Equal("140", Text("WinMenu/RewardText"));
		Assert.Equal(280, PlayerData.instance.gold);
	}

	[Fact]
	public void TutorialHoldsTheFirstRaceOnly()
	{
		// In the first race, the tutorial freezes time, so the countdown is still 3 after 5 s.
		// Closing it resumes time. A second entry after going back to the menu shows no tutorial.
		Enter();
		Do("wait 5");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shown("Tutorial/TutorialPanel"));
		Assert.Equal("3", Text("StartTimer/StartTimerText"));
		Do(Close, "wait 1.2");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("2", Text("StartTimer/StartTimerText"));
		Do("call GameCanvas OnMenuButtonClick", "wait 0.5");
		Enter();
		Assert.False(Shown("Tutorial/TutorialPanel"));
		Assert.Equal(1f, Time.timeScale);
	}
}
