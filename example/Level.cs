// The example host: it does Unity's part for the level scene and no more. It builds the scene in code, runs
// frames on the engine stand-in's clock and passes on the commands read from standard input.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Builds the level scene and runs the commands that stand for the player's input.</summary>
public static class Level
{
	static showphotos photos;

	/// <summary>
	/// Load runs before the first command, so every command meets a built scene. Reading stops at
	/// end of input, where ReadLine gives null.
	/// </summary>
	static void Main()
	{
		Load();
		for (string line; (line = Console.ReadLine()) != null;) Do(line);
	}

	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		var o = new GameObject(name);
		o.transform.parent = parent?.transform;
		o.SetActive(active);
		return o;
	}

	static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	static AudioSource Source(GameObject on, string clip)
	{
		var source = on.AddComponent<AudioSource>();
		source.clip = new AudioClip { name = clip };
		return source;
	}

	/// <summary>
	/// The order fixes which clip each index passed to SoundManager plays: with ("race end",
	/// "crash"), index 0 is race end and index 1 is crash.
	/// </summary>
	static AudioClip[] Clips(params string[] names)
	{
		return names.Select(n => new AudioClip { name = n }).ToArray();
	}

	/// <summary>Builds the scene as Unity would load it, with every field wired, and runs its first frame.</summary>
	public static void Load()
	{
		// SoundManager and AdManager carry DontDestroy. The scene-load test expects only these two
		// objects to remain after GoHome.
		var sound = Add<SoundManager>("SoundManager");
		sound.gameObject.AddComponent<DontDestroy>();
		sound.bgmSource = Source(sound.gameObject, "music");
		sound.bikeSource = Source(sound.gameObject, "bike engine");
		sound.source1 = sound.gameObject.AddComponent<AudioSource>();
		sound.source3 = sound.gameObject.AddComponent<AudioSource>();
		sound.source1Clips = Clips("race end", "crash");
		sound.source3Clips = Clips("voice");
		Add<AdManager>("AdManager").gameObject.AddComponent<DontDestroy>();
		var effects = Add<GameEffectsControler>("GameEffectsControler");
		// Effect prefabs come from GameObject.Asset, which keeps them out of Engine.objects, so
		// only their clones, named like "Confetti(Clone)", appear in the scene.
		effects.particleSystems = new[] { GameObject.Asset("Confetti") };
		effects.EndParticleEffects = new[] { GameObject.Asset("Firework1"), GameObject.Asset("Firework2"), GameObject.Asset("Firework3") };
		var coins = Add<CoinsStatus>("CoinsStatus");
		coins.coinsText = coins.gameObject.AddComponent<Text>();
		Add<PlayerPrefManager>("PlayerPrefManager");
		Add<loading>("loading");
		Add<capture>("capture");
		photos = Add<showphotos>("showphotos");
		photos.Image[0] = Add<Image>("Photo", photos.gameObject);

		// The result page starts inactive. Its texts, frames and button are parented to it, so
		// they stay hidden and unwoken until it is opened.
		var result = Add<MultiPlayerFinish>("MultiPlayerFinish", null, false);
		var page = result.gameObject;
		result.storePageRef = Add<StorePage_BM>("StorePage_BM", null, false);
		result.PlayerText = Add<Text>("PlayerText", page);
		result.OpponentText = Add<Text>("OpponentText", page);
		result.CoinsText = Add<Text>("CoinsText", page);
		result.YourName = Add<Text>("YourName", page);
		result.OpponentName = Add<Text>("OpponentName", page);
		result.Player = Add<Image>("Player", Obj("PlayerFrame", page));
		result.Opponent = Add<Image>("Opponent", Obj("OpponentFrame", page));
		result.Prize = Obj("Prize", page, false);
		Add<Text>("PrizeText", result.Prize);
		result.RematchButton = Add<Button>("RematchButton", page);
		// Two blank sprites; the multiplayer test expects the opponent to show AllPics[1].
		result.AllPics = new[] { 0, 1 }.Select(i => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0, 0))).ToArray();

		var game = Add<GameController>("GameController");
		game.levelFailRef = Add<Levelfail>("Levelfail");
		game.pauseScriptRef = Add<Pause_BikeMaster>("Pause_BikeMaster");
		game.skipLvlRef = Add<SkipLevel_BM>("SkipLevel_BM");
		game.ShareLevelUnlockRef = Add<oneTimeShare>("oneTimeShare");
		game.multiPlayerFinishRef = result;
		game._resumepage = Add<ResumePage>("ResumePage", null, false);
		game._levelfailpage = Add<LevelFail_BikeMaster>("LevelFail_BikeMaster", null, false);
		game.lvlCompleteScriptRef = Add<LevelComplte_BikeMaster>("LevelComplte_BikeMaster", null, false);
		var complete = game.lvlCompleteScriptRef.gameObject;
		game.summaryTxts = new[] { Add<Text>("LevelScore", complete), Add<Text>("CashReward", complete), Add<Text>("TotalScore", complete) };
		game.GameOver = Obj("GameOver", null, false);
		game.LoadingPage = Obj("LoadingPage");
		// One frame wakes every active component and then sends Start to each, so Awake has run
		// everywhere before any Start.
		Engine.Run(Engine.FrameTime);
	}

	/// <summary>The first scene object of that name.</summary>
	public static GameObject Find(string name)
	{
		// Throws rather than returning null, so a wrong name in a command ends as a "can't do"
		// line from Do.
		return Engine.objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object named " + name);
	}

	/// <summary>Runs one command; one that can't be read prints why.</summary>
	public static void Do(string line)
	{
		// Runs of spaces are skipped. An empty line gives no words, so word[0] throws, and the
		// catch reports it.
		var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (word[0])
			{
				case "set":
					int dot = word[1].LastIndexOf('.');
					// Split at the last dot, "SelectWorld_BM.selectedWorld" gives type
					// SelectWorld_BM and field selectedWorld. SetValue with null reaches only
					// static fields, and ChangeType turns "3" into an int or "true" into a bool.
					var field = typeof(GameController).Assembly.GetType(word[1][..dot]).GetField(word[1][(dot + 1)..]);
					field.SetValue(null, Convert.ChangeType(word[2], field.FieldType));
					break;
				case "fail":
					GameController.NotifyLevelFail();
					break;
				case "finish":
					GameController.NotifyLevelComplete(new Vector3(float.Parse(word[1]), float.Parse(word[2]), float.Parse(word[3])));
					break;
				case "click":
					// SendMessage throws when no component on the object has the method, so a
					// misspelt method is reported rather than ignored.
					Find(word[1]).SendMessage(word[2]);
					break;
				case "coins" when word[1] == "add":
					PlayerPrefManager.ADDCOINS(int.Parse(word[2]));
					break;
				case "coins" when word[1] == "pay":
					Console.WriteLine(PlayerPrefManager.CHECK_AND_DEDUCTCOINS(int.Parse(word[2])));
					break;
				case "snap":
					// The loaded image becomes the screen. Only the coroutine's first step runs
					// now; the rest waits for frames that a wait command runs.
					Engine.screen = new Texture2D(1, 1);
					Engine.screen.LoadImage(File.ReadAllBytes(word[1]));
					capture.Mee.StartCoroutine(capture.Mee.Capturedata1());
					break;
				case "look":
					// The override sprite wins when set. The sprite's texture stands in as the
					// screen only while ReadPixels copies its rect, and then the old screen is
					// restored.
					var sprite = photos.Image[0].overrideSprite ?? photos.Image[0].sprite;
					var shown = new Texture2D((int)sprite.rect.width, (int)sprite.rect.height);
					var screen = Engine.screen;
					Engine.screen = sprite.texture;
					shown.ReadPixels(sprite.rect, 0, 0);
					Engine.screen = screen;
					File.WriteAllBytes(word[1], shown.EncodeToPNG());
					break;
				case "wait":
					// Seconds become whole frames of 0.02: wait 1.4 runs 70 frames, and wait 0.01
					// gives 0.5, which Math.Round takes to 0 frames.
					Engine.Run(float.Parse(word[1]));
					break;
				case "show":
					foreach (var o in Engine.objects.Where(o => o.activeInHierarchy))
					{
						var text = o.GetComponent<Text>();
						Console.WriteLine(o.name + " " + o.transform.position + (text ? " \"" + text.text + "\"" : ""));
					}
					foreach (var saved in Engine.prefs.OrderBy(p => p.Key)) Console.WriteLine(saved.Key + " = " + saved.Value);
					break;
				default:
					throw new FormatException("unknown command");
			}
		}
		catch (Exception e)
		{
			// Methods reached by reflection wrap their exceptions, so the inner exception's
			// message is shown when there is one.
			Console.WriteLine("can't do '" + line + "': " + (e.InnerException ?? e).Message);
		}
	}
}
