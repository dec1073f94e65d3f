// Builds the game scene in code, as Unity would load it: everything is made under an inactive root and wired,
// prefabs sit under an inactive holder so they never run, then the root is activated (Awake and OnEnable).
// Screen 1280 × 720 with an orthographic size of 5: 72 pixels a unit, the world's origin at the screen's middle.
using UnityEngine;

public class GameScene
{
	public DancingCatScript cat;
	public BeatTutorialScript tutorial;

	public static GameScene Load()
	{
		var scene = new GameScene();
		var root = new GameObject("Scene");
		root.SetActive(false);
		var prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);

		var camera = Make("Main Camera", root, 0f, 0f, -10f);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>().orthographicSize = 5f;

		var managers = Make("Managers", root);
		managers.AddComponent<AudioManager>();
		managers.AddComponent<BeatsManager>();
		managers.AddComponent<BeatScheduler>();
		managers.AddComponent<AnnouncerController>();
		managers.AddComponent<ScoreManager>();
		managers.AddComponent<TouchModel>();
		managers.AddComponent<LineController>();
		managers.AddComponent<GPGManager>();
		managers.AddComponent<AchievementsModel>();
		managers.AddComponent<AdsModel>();
		var game = managers.AddComponent<GameController>();
		game.pauseMenu = Make("Pause Menu", root);
		game.pauseMenu.SetActive(false);

		var rockBar = Make("Rock Bar", root, -8f, 0f);
		rockBar.transform.localScale = new Vector3(0.5f, 1f, 1f);
		rockBar.AddComponent<RockBarScript>();

		// Bar lines spawn at x 8 and reach the trigger at x -2, and are gone at x -7, three beats later.
		var bar = Make("Beat Bar", root, 0f, 3.75f);
		var beatBar = bar.AddComponent<BeatBarScript>();
		// After the beat bar, so that on each beat the bar reads the square power left before it counts down.
		bar.AddComponent<SquarePowerScript>();
		beatBar.beatBarLineSpawnPoint = Make("Spawn Point", bar, 8f, 0f).transform;
		beatBar.beatTriggerPosition = Make("Trigger Point", bar, -2f, 0f).transform;
		beatBar.lines = Make("Lines", bar);
		beatBar.slidePS = Make("Slide", bar, -2f, 0f).AddComponent<ParticleSystem>();
		var explosion = Make("Explosion", prefabs);
		explosion.AddComponent<DestroySoon>();
		beatBar.explodePS = explosion.AddComponent<ParticleSystem>();
		var pauseButton = Make("Pause Button", root, -8f, 4.5f);
		pauseButton.AddComponent<BoxCollider>();
		beatBar.pauseButton = pauseButton.AddComponent<tk2dButton>();

		var barLine = Make("Beat Bar Line", prefabs);
		var barLineScript = barLine.AddComponent<BeatBarLineScript>();
		barLineScript.lineImage = Sprite("Line", barLine, "BeatBarLineUnlit");
		barLineScript.dotImage = Sprite("Dot", barLine, "_DefaultNone");
		barLineScript.dotImage2 = Sprite("Dot 2", barLine, "_DefaultNone");
		barLineScript.dotImage2.gameObject.SetActive(false);
		barLineScript.lineAcrossImage = Make("Line Across", barLine).AddComponent<tk2dSlicedSprite>();
		barLineScript.lineAcrossImage.gameObject.SetActive(false);
		beatBar.beatBarLinePrefab = barLine;

		// Dots one unit apart around (0, -1.25): column c, row r at screen (460 + 72c, 90 + 72r).
		var dot = Make("Dot", prefabs);
		var dotScript = dot.AddComponent<DotScript>();
		dotScript.boxCollider = dot.AddComponent<BoxCollider>();
		dotScript.boxCollider.size = new Vector3(0.8f, 0.8f, 1f);
		dotScript.dotSprite = Sprite("Dot Image", dot, "DotImageNoneEmpty");
		Make("Grid", root, 0f, -1.25f).AddComponent<GridController>().dotPrefab = dot;

		var catObject = Make("Cat", root, 6.5f, -2f);
		scene.cat = catObject.AddComponent<DancingCatScript>();
		scene.cat.dancingCat = Make("Dancing Cat", catObject);
		Sprite("Body", scene.cat.dancingCat, "CatBody");
		scene.cat.headImage = Sprite("Head", scene.cat.dancingCat, "CatHead");
		scene.cat.badImage = Sprite("Miss", catObject, "CatMiss");
		scene.cat.badImage.gameObject.SetActive(false);

		var doors = Make("Doors", root).AddComponent<DoorScript>();
		doors.leftDoor = Sprite("Left Door", doors.gameObject, "Door", -4.35f, 1f).gameObject;
		doors.rightDoor = Sprite("Right Door", doors.gameObject, "Door", 4.35f, 1f).gameObject;

		// The sample beat moves left from x 3 onto the start marker at 1, then the end marker at -1.
		var tutorialPanel = Make("Tutorial", root, 0f, 2.5f);
		var sample = Make("Tutorial Beat", tutorialPanel, 3f, 0f);
		sample.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 1f);
		scene.tutorial = sample.AddComponent<BeatTutorialScript>();
		scene.tutorial.objectToMove = sample;
		scene.tutorial.startBeatCollider = Marker("Start Marker", tutorialPanel, 1f);
		scene.tutorial.endBeatCollider = Marker("End Marker", tutorialPanel, -1f);
		var text = Make("Tutorial Text", tutorialPanel, 0f, -0.6f);
		scene.tutorial.tutorialText = text.AddComponent<SpriteText>();
		var fade = text.AddComponent<FadeScript>();
		fade.loopFade = true;
		fade.loopFadeDuration = 1f;
		fade.fadeOutAmount = 0.3f;

		root.SetActive(true);
		return scene;
	}

	static GameObject Make(string name, GameObject parent, float x = 0f, float y = 0f, float z = 0f)
	{
		var gameObject = new GameObject(name);
		gameObject.transform.parent = parent.transform;
		gameObject.transform.localPosition = new Vector3(x, y, z);
		return gameObject;
	}

	static tk2dSprite Sprite(string name, GameObject parent, string spriteName, float x = 0f, float y = 0f)
	{
		var sprite = Make(name, parent, x, y).AddComponent<tk2dSprite>();
		sprite.SetSprite(spriteName);
		return sprite;
	}

	static ColliderDelegate Marker(string name, GameObject parent, float x)
	{
		var marker = Make(name, parent, x, 0f);
		var box = marker.AddComponent<BoxCollider>();
		box.size = new Vector3(0.5f, 0.5f, 1f);
		box.isTrigger = true;
		return marker.AddComponent<ColliderDelegate>();
	}
}
