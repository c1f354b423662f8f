// The "menu" scene as its scene file holds it. Paths used by the play script and tests:
// Canvas/StartMenu/{StartButton,GarageButton,SteeringButton}
// Canvas/SelectSteeringMenu/{Accelerometer,Wheel,Arrows,BackButton}
// Canvas/SelectLocationMenu/{SingleRide,Career,KnockOut,Location0..2,BackButton}
// Canvas/RaceMenu0..2/{Races/Race0..2,BackButton}
// Canvas/GarageMenu/{LeftButton,RightButton,BuyButton,UpgradeButton,StartButton,EarnButton,BackButton,GoldText,EngineText..TurbineText}
// Canvas/UpgradesMenu/{GoldText,EarnButton,BackButton}, Canvas/UpgradesMenu/<P>{Tab,Upgrade,CostText,ParamText,Panel/StageText}
//   for <P> = Engine, Break, Tire, Body, Suspension, Turbine
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static SceneKit;

public static class MenuScene
{
	/// <summary>
	/// Parameter names in the order used for the garage's texts and sliders and the upgrade tabs;
	/// index i means the same parameter everywhere, and "Break" is spelled as the fields are.
	/// </summary>
	static readonly string[] Params = { "Engine", "Break", "Tire", "Body", "Suspension", "Turbine" };

	/// <summary>
	/// Every menu's back button has the same name, so paths such as Canvas/GarageMenu/BackButton
	/// stay uniform.
	/// </summary>
	static Button Back(GameObject menu, UnityAction onClick)
	{
		return Button("BackButton", menu, onClick);
	}

	public static void Build()
	{
		PlayerData data = Add<PlayerData>("PlayerData");
		// Three location sprites are in place before SetLocations runs.
		data.locationImageSprites = new[] { new Sprite(), new Sprite(), new Sprite() };
		data.SetLocations();

		GameObject cam = Obj("Main Camera").At(0, 2, -8);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();

		GameObject canvas = Obj("Canvas");
		MenuController mc = canvas.AddComponent<MenuController>();
		// Array position is the menu index: 0 StartMenu, 1 SelectLocationMenu, 3
		// SelectSteeringMenu, 4 GarageMenu, 5 UpgradesMenu, and 2, 6 and 7 are RaceMenu0 to
		// RaceMenu2. Only index 0 starts active.
		string[] names = { "StartMenu", "SelectLocationMenu", "RaceMenu0", "SelectSteeringMenu", "GarageMenu", "UpgradesMenu", "RaceMenu1", "RaceMenu2" };
		GameObject[] menus = new GameObject[names.Length];
		for (int i = 0; i < menus.Length; i++)
			menus[i] = Obj(names[i], canvas, i == 0);
		mc.menus = menus;
		mc.StartMenu = menus[0];
		mc.levelsMenu = menus[1];
		mc.SelectSteeringMenu = menus[3];
		mc.rewardSpinGO = Obj("RewardSpin", canvas, false);
		mc.loadingScreenGO = Obj("LoadingScreen", canvas, false);

		mc.StartMenuButton = Button("StartButton", menus[0], mc.OnStartMenuButtonClick);
		Button("GarageButton", menus[0], mc.ShowGarageMenu);
		Button("SteeringButton", menus[0], mc.ShowChooseSteeringMenu);

		ChooseSteering steering = menus[3].AddComponent<ChooseSteering>();
		steering.selectImage = new Sprite();
		steering.notSelectImage = new Sprite();
		string[] steerings = { "Accelerometer", "Wheel", "Arrows" };
		steering.steeringsSelectedImages = new Image[steerings.Length];
		for (int i = 0; i < steerings.Length; i++)
		{
			string type = steerings[i];
			// The type is copied per iteration so each lambda keeps its own steering name rather
			// than the loop's last value. A click calls SetSteeringType, then
			// ShowSelectLocationMenu, in the order the listeners were added.
			Button b = Button(type, menus[3], () => mc.SetSteeringType(type));
			b.onClick.AddListener(mc.ShowSelectLocationMenu);
			// The Image that the Button builder adds is what ChooseSteering marks as selected.
			steering.steeringsSelectedImages[i] = b.GetComponent<Image>();
		}
		Back(menus[3], mc.ShowStartMenu);

		// Pairs of button name and race-type value: i steps by 2, so i = 2 makes the "Career"
		// button call SetRaceType("CAREER").
		string[] raceTypes = { "SingleRide", "SINGLE_RIDE", "Career", "CAREER", "KnockOut", "KNOCK_OUT_RACE" };
		for (int i = 0; i < raceTypes.Length; i += 2)
		{
			string type = raceTypes[i + 1];
			Button(raceTypes[i], menus[1], () => mc.SetRaceType(type));
		}
		SelectLocationMenu locationMenu = menus[1].AddComponent<SelectLocationMenu>();
		locationMenu.elements = new SelectLocationUIElement[3];
		for (int i = 0; i < 3; i++)
		{
			// Location buttons get no click listener here; SelectLocationUIElement receives the
			// button as selectButton.
			Button b = Button("Location" + i, menus[1]);
			SelectLocationUIElement e = b.gameObject.AddComponent<SelectLocationUIElement>();
			e.selectButton = b;
			e.nameText = Label("Name", b.gameObject);
			e.locationImage = Add<Image>("Image", b.gameObject);
			e.lockImageGO = Obj("Lock", b.gameObject);
			locationMenu.elements[i] = e;
		}
		Back(menus[1], mc.ShowStartMenu);

		// Indices 2, 6 and 7 are RaceMenu0, RaceMenu1 and RaceMenu2; all three are built alike.
		GameObject[] raceMenus = { menus[2], menus[6], menus[7] };
		foreach (GameObject m in raceMenus)
		{
			SelectRaceMenu raceMenu = m.AddComponent<SelectRaceMenu>();
			raceMenu.mapImage = Add<Image>("Map", m);
			raceMenu.unlockLevelImage = new Sprite();
			raceMenu.lockLevelImage = new Sprite();
			GameObject races = Obj("Races", m);
			raceMenu.selectRaceButtonsContainer = races.transform;
			for (int r = 0; r < 3; r++)
			{
				// Each race button carries a SelectRaceUIElement, a label of "1" to "3", a gray
				// Icon/Image and a Lock child, all under the Races container that SelectRaceMenu
				// reads.
				GameObject b = Button("Race" + r, races).gameObject;
				b.AddComponent<SelectRaceUIElement>();
				Label("Text", b, (r + 1).ToString());
				Add<Image>("Image", Obj("Icon", b)).color = Color.gray;
				Obj("Lock", b);
			}
			// Backing out of a race menu returns to location selection, not to the start menu.
			Back(m, mc.ShowSelectLocationMenu);
		}

		GameObject g = menus[4];
		GarageMenu garage = mc.garageMenu = g.AddComponent<GarageMenu>();
		// Shop is a root object outside the canvas, and its three cars start hidden.
		GameObject shop = Obj("Shop");
		garage.shopObjects = new GameObject[3];
		for (int i = 0; i < garage.shopObjects.Length; i++)
			garage.shopObjects[i] = Obj("Car" + i, shop, false);
		// Texts and sliders are built in Params order, then assigned to the named GarageMenu
		// fields by index.
		Text[] texts = new Text[6];
		Slider[] sliders = new Slider[6];
		for (int i = 0; i < 6; i++)
		{
			texts[i] = Label(Params[i] + "Text", g);
			sliders[i] = Slider(Params[i] + "Slider", g);
		}
		garage.engineText = texts[0];
		garage.breakText = texts[1];
		garage.tireText = texts[2];
		garage.bodyText = texts[3];
		garage.suspensionText = texts[4];
		garage.turbineText = texts[5];
		garage.engineSlider = sliders[0];
		garage.breakSlider = sliders[1];
		garage.tireSlider = sliders[2];
		garage.bodySlider = sliders[3];
		garage.suspensionSlider = sliders[4];
		garage.turbineSlider = sliders[5];
		garage.goldText = Label("GoldText", g);
		// The arrows step through cars with -1 and +1.
		garage.leftButton = Button("LeftButton", g, () => garage.OnArrowButtonDown(-1));
		garage.rightButton = Button("RightButton", g, () => garage.OnArrowButtonDown(1));
		// The buy button starts with the label "0".
		garage.buyButton = Button("BuyButton", g, garage.OnBuyButtonClick, "0");
		garage.UpgradeButton = Button("UpgradeButton", g, mc.ShowUpgradesMenu);
		garage.startButton = Button("StartButton", g, mc.ShowSelectLocationMenu);
		// Kept so it can join EarnButtons with the upgrades menu's earn button.
		GameObject earnGarage = Button("EarnButton", g, mc.OnEarnButtonClick).gameObject;
		Back(g, mc.ShowStartMenu);

		GameObject u = menus[5];
		UpgradesMenu upgrades = mc.upgradeMenu = u.AddComponent<UpgradesMenu>();
		upgrades.garage = garage;
		upgrades.goldText = Label("GoldText", u);
		upgrades.upgradeButtons = new Button[6];
		upgrades.backlights = new GameObject[6];
		upgrades.upgradePanels = new GameObject[6];
		upgrades.sliders = new Slider[6];
		upgrades.paramTexts = new Text[6];
		Text[] costs = new Text[6];
		for (int i = 0; i < 6; i++)
		{
			// Copies of the loop values, so the tab and upgrade lambdas call with their own
			// parameter index.
			int id = i;
			string n = Params[i];
			Button(n + "Tab", u, () => upgrades.OnSwitchButtonClick(id));
			upgrades.backlights[i] = Obj(n + "Backlight", u);
			upgrades.sliders[i] = Slider(n + "Slider", u);
			upgrades.paramTexts[i] = Label(n + "ParamText", u);
			costs[i] = Label(n + "CostText", u);
			upgrades.upgradeButtons[i] = Button(n + "Upgrade", u, () => upgrades.OnUpgradeButtonClick(id));
			UpgradePanel panel = Add<UpgradePanel>(n + "Panel", u);
			upgrades.upgradePanels[i] = panel.gameObject;
			panel.offStages = new GameObject[10];
			// Each panel gets ten Stage children, each with an "On" child; offStages holds the
			// Stage objects themselves.
			for (int s = 0; s < 10; s++)
				Obj("On", panel.offStages[s] = Obj("Stage" + s, panel.gameObject));
			panel.stageText = Label("StageText", panel.gameObject);
			// The same Text object serves as both the panel's costText and the UpgradesMenu cost
			// field for that parameter.
			panel.costText = costs[i];
		}
		upgrades.engineCostText = costs[0];
		upgrades.breakCostText = costs[1];
		upgrades.tireCostText = costs[2];
		upgrades.bodyCostText = costs[3];
		upgrades.suspensionCostText = costs[4];
		upgrades.turbineCostText = costs[5];
		upgrades.engineButton = upgrades.upgradeButtons[0];
		upgrades.breakButton = upgrades.upgradeButtons[1];
		upgrades.tireButton = upgrades.upgradeButtons[2];
		upgrades.bodyButton = upgrades.upgradeButtons[3];
		upgrades.suspensionButton = upgrades.upgradeButtons[4];
		upgrades.turbineButton = upgrades.upgradeButtons[5];
		// Both earn buttons, the garage's first and the upgrades menu's second, call
		// OnEarnButtonClick.
		mc.EarnButtons = new[] { earnGarage, Button("EarnButton", u, mc.OnEarnButtonClick).gameObject };
		Back(u, mc.ShowGarageMenu);

		// MenuCars holds three car transforms as a List, in index order.
		CeepOneCar cars = Add<CeepOneCar>("MenuCars");
		cars.cars = new List<Transform>();
		for (int i = 0; i < 3; i++)
			cars.cars.Add(Obj("Car" + i, cars.gameObject).transform);
	}
}
