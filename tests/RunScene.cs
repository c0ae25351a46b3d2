using System;
using Crystal;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds, as the Main scene and its prefabs would hold them, what an Endless run needs, and starts a run from
/// PlayBuy.ClkPlayBuy. Call Build() after Host.Fresh(); register extra prefabs before Build or Start loads them.
/// </summary>
public static class RunScene
{
	/// <summary>The chunks the level stream picks from (each with Req 0), registered under "Chunks/<name>".</summary>
	public static readonly ChunkRsc[] StreamChunks = { ChunkRsc.Crushers, ChunkRsc.Sliders, ChunkRsc.SpikePit };
	/// <summary>Length along x of each registered chunk (its Endpoint sits at this x).</summary>
	public const float ChunkLength = 10f;

	public static MainCanvas Canvas;          // the main canvas (menus are instanced under it)
	public static AvatarPanel Avatars;        // the avatar carousel (tag AvatarPanel)
	public static LevelStream Stream;         // level stream 0
	public static FoeManager Foes;            // spawns "Props/Foe" (register it) when the player idles
	public static StartingArea Area;          // swaps MainOnly objects for the starting area prefab
	public static GameObject MainOnly;        // a menu-only scene object StartingArea hides on play
	public static Text CoinsText, ShieldsText; // the top bar's Coins and Shields texts
	public static GameObject StartAreaPrefab;  // the starting area prefab (ground on layer 8 from x -10 to 1000); add pickups etc. before Start
	private static readonly System.Collections.Generic.HashSet<Collider> Touching = new System.Collections.Generic.HashSet<Collider>();

	/// <summary>The scene's PlayBuy button (inside the instanced main menu, tag PlayBuy).</summary>
	public static PlayBuy PlayBuy { get { return GameObject.FindWithTag("PlayBuy").GetComponent<PlayBuy>(); } }
	/// <summary>The player (tag Player) once ConfigureAvatar has run, else null.</summary>
	public static Player Player { get { GameObject go = GameObject.FindWithTag("Player"); return go == null ? null : go.GetComponent<Player>(); } }
	/// <summary>The run's Score (inside the game menu instanced on FireGame), else null.</summary>
	public static Score Score { get { return UnityEngine.Object.FindObjectOfType<Score>(); } }

	/// <summary>Builds the scene and prefabs and runs two frames (Settings.Init runs in MainCanvas.Awake; the carousel loads).</summary>
	public static void Build()
	{
		Touching.Clear();
		new GameObject("MainCamera", typeof(Camera), typeof(AudioListener)).tag = "MainCamera";
		new GameObject("PlayerSpawn").tag = "PlayerSpawn";
		new GameObject("IntroTrack", typeof(Animation)).tag = "IntroTrack";
		new GameObject("EventSystem", typeof(UnityEngine.EventSystems.EventSystem));
		new GameObject("Shop").AddComponent<Shop>().tag = "Shop";
		new GameObject("Stats").AddComponent<Stats>();
		Foes = new GameObject("FoeManager").AddComponent<FoeManager>();
		RegisterAvatarModels();
		EngineHost.Prefab("ObstacleBurst", "VFX/ObstacleBurst", typeof(ParticleSystem));
		RegisterChunks();

		// Top bar: coins and shields.
		GameObject bar = new GameObject("TopBar");
		bar.SetActive(false);
		CoinsText = Scene(bar, "Coins", typeof(RectTransform), typeof(Text), typeof(TweenCollection)).GetComponent<Text>();
		Host.Set(CoinsText.gameObject.AddComponent<Coins>(), "TwnCoinsLink", CoinsText.GetComponent<TweenCollection>());
		ShieldsText = Scene(bar, "Shields", typeof(RectTransform), typeof(Text), typeof(AudioSource), typeof(TweenCollection)).GetComponent<Text>();
		Host.Set(ShieldsText.gameObject.AddComponent<Shields>(), "TwnShieldsLink", ShieldsText.GetComponent<TweenCollection>());

		// Avatar carousel.
		GameObject avatars = new GameObject("AvatarPanel");
		avatars.SetActive(false);
		avatars.tag = "AvatarPanel";
		Avatars = avatars.AddComponent<AvatarPanel>();
		GameObject magnet = EngineHost.Prefab("Magnet");
		Child(magnet, "MidCog");
		Child(magnet, "OuterCog");
		Host.Set(Avatars, "PfbMagnet", magnet);

		// Canvas and its menu prefabs; the main menu holds PlayBuy.
		GameObject canvas = new GameObject("MainCanvas", typeof(RectTransform), typeof(CanvasScaler));
		canvas.SetActive(false);
		canvas.tag = "MainCanvas";
		Canvas = canvas.AddComponent<MainCanvas>();
		Host.Set(Canvas, "PfbMainMenu", MainMenuPrefab());
		Host.Set(Canvas, "PfbModalMsgMenu", ModalPrefab());
		GameObject loading = EngineHost.Prefab("PlayLoad", null, typeof(RectTransform), typeof(TweenCollection));
		Host.Set(loading.AddComponent<PlayLoad>(), "TwnLoad", loading.GetComponent<TweenCollection>());
		Host.Set(Canvas, "PfbLoading", loading.GetComponent<PlayLoad>());
		Host.Set(Canvas, "PfbIntroMenu", EngineHost.Prefab("IntroMenu", null, typeof(RectTransform), typeof(IntroMenu)).GetComponent<IntroMenu>());
		Host.Set(Canvas, "PfbGameMenu", GameMenuPrefab());
		Host.Set(Canvas, "PfbKnockoutMenu", EngineHost.Prefab("KnockoutMenu", null, typeof(RectTransform), typeof(KnockoutMenu)).GetComponent<KnockoutMenu>());

		// Level: stream 0 and the starting area.
		GameObject stream = new GameObject("LevelStream0");
		stream.SetActive(false);
		Stream = stream.AddComponent<LevelStream>();
		ChunkMeta[] metas = new ChunkMeta[StreamChunks.Length];
		for (int i = 0; i < metas.Length; i++) { metas[i] = Meta(StreamChunks[i], 0); }
		Host.Set(Stream, "ChunkRscs", metas);
		Host.Set(Stream, "ChunkDebug", ChunkRsc.ErrorNotSet);
		Host.Set(Stream, "DefaultEndpoint", Vector3.zero);
		MainOnly = new GameObject("MainOnly");
		GameObject area = new GameObject("StartingArea");
		area.SetActive(false);
		Area = area.AddComponent<StartingArea>();
		Host.Set(Area, "MainOnly", new[] { MainOnly });
		StartAreaPrefab = EngineHost.Prefab("PfbStartingArea");
		BoxCollider ground = Child(StartAreaPrefab, "Ground", typeof(BoxCollider)).GetComponent<BoxCollider>();
		ground.gameObject.layer = 8;
		ground.center = new Vector3(495, -0.5f, 0);
		ground.size = new Vector3(1010, 1, 10);
		Host.Set(Area, "PfbStartingArea", StartAreaPrefab);

		bar.SetActive(true);
		canvas.SetActive(true);
		avatars.SetActive(true);
		stream.SetActive(true);
		area.SetActive(true);
		EngineHost.Frames(2);
	}

	/// <summary>The knockout camera, Revive and the game-over menu with its incentive prefab, as the Main scene holds them.</summary>
	public static void AddGameOver()
	{
		GameObject cam = new GameObject("KnockoutCamera");
		cam.tag = "KnockoutCamera";
		cam.SetActive(false);
		cam.AddComponent<Camera>().enabled = false;
		Host.Set(cam.AddComponent<CaptureAnim>(), "CapTex", new RenderTexture(8, 8, 24));
		cam.AddComponent<KnockoutCamera>();
		cam.SetActive(true);
		new GameObject("Revive").AddComponent<Revive>();

		GameObject incentive = EngineHost.Prefab("Incentive", null, typeof(RectTransform), typeof(TweenCollection));
		Child(incentive, "TxtIncentive", typeof(RectTransform), typeof(Text), typeof(TweenCollection), typeof(LocText));
		GameObject button = Child(incentive, "BtnIncentive", typeof(RectTransform), typeof(Image), typeof(Button));
		Image img = Child(button, "ImgIncentive", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
		Host.Set(img.gameObject.AddComponent<IncentiveImg>(), "Img", img);
		GameObject over = EngineHost.Prefab("GameOverMenu", null, typeof(RectTransform), typeof(CanvasGroup));
		GameOverMenu gm = over.AddComponent<GameOverMenu>();
		Host.Set(gm, "PnlMiddle", Child(over, "PnlMiddle", typeof(RectTransform)));
		Host.Set(gm, "PfbIncentive", incentive);
		Host.Set(gm, "ImgAchievements", Child(over, "ImgAchievements", typeof(RectTransform), typeof(Image)).GetComponent<Image>());
		Host.Set(gm, "ImgLeaderboards", Child(over, "ImgLeaderboards", typeof(RectTransform), typeof(Image)).GetComponent<Image>());
		Host.Set(Canvas, "PfbGameOverMenu", gm);
	}

	/// <summary>Starts a run as the player does: ClkPlayBuy, then frames until FireGame has run (the intro on a first play).</summary>
	public static void Start()
	{
		bool game = false;
		EventManager.OnGame += () => game = true;
		PlayBuy.ClkPlayBuy();
		for (int i = 0; i < 600 && !game; i++) { EngineHost.Frame(); }
		EngineHost.Frames(2);
	}

	/// <summary>Runs frames, delivering OnTriggerEnter to each trigger collider the player's collider comes to overlap, as the physics engine would.</summary>
	public static void Run(int frames, float dt = 1f / 60f)
	{
		for (int i = 0; i < frames; i++)
		{
			EngineHost.Frame(dt);
			Contacts();
		}
	}

	/// <summary>Delivers OnTriggerEnter to every script on each trigger collider the player's collider newly overlaps.</summary>
	public static void Contacts()
	{
		Player p = Player;
		CapsuleCollider body = p == null ? null : p.GetComponent<CapsuleCollider>();
		if (body == null || !body.enabled) { return; }
		Vector3 mid = body.transform.TransformPoint(body.center);
		Bounds b = new Bounds(mid, new Vector3(2 * body.radius, body.height, 2 * body.radius));
		foreach (Collider c in UnityEngine.Object.FindObjectsOfType<Collider>())
		{
			if (!c.isTrigger || !c.enabled) { continue; }
			Bounds t = c.bounds;
			bool overlap = t.min.x <= b.max.x && t.max.x >= b.min.x && t.min.y <= b.max.y && t.max.y >= b.min.y && t.min.z <= b.max.z && t.max.z >= b.min.z;
			if (!overlap) { Touching.Remove(c); continue; }
			if (!Touching.Add(c)) { continue; }
			foreach (MonoBehaviour mb in c.GetComponents<MonoBehaviour>()) { EngineHost.Send(mb, "OnTriggerEnter", body); }
		}
	}

	/// <summary>Holds one finger (running) or none: a touch on a touch platform, the left mouse button in the editor.</summary>
	public static void Touch(bool held)
	{
		Input.SetMouseButton(0, held);
		Input.SetTouches(held ? new[] { new Touch { fingerId = 0, phase = TouchPhase.Stationary, position = new Vector2(10, 10) } } : new Touch[0]);
	}

	/// <summary>A level-stream entry as the inspector holds it.</summary>
	public static ChunkMeta Meta(ChunkRsc rsc, int req)
	{
		ChunkMeta m = new ChunkMeta();
		Host.Set(m, "Rsc", rsc);
		Host.Set(m, "Req", req);
		return m;
	}

	/// <summary>Registers a chunk prefab "Chunks/<rsc>": a Chunk with its Endpoint ChunkLength along x and a LoadTrigger for stream 0 at its middle.</summary>
	public static GameObject RegisterChunk(ChunkRsc rsc)
	{
		GameObject chunk = EngineHost.Prefab(rsc.ToString(), ResourceNames.Get(rsc));
		Chunk c = chunk.AddComponent<Chunk>();
		Host.Set(c, "RscMesh", rsc);
		Transform end = Child(chunk, "Endpoint").transform;
		end.localPosition = new Vector3(ChunkLength, 0, 0);
		c.Endpoint = end;
		GameObject load = Child(chunk, "LoadTrigger", typeof(BoxCollider), typeof(LoadTrigger));
		load.GetComponent<BoxCollider>().isTrigger = true;
		load.transform.localPosition = new Vector3(ChunkLength / 2, 0, 0);
		return chunk;
	}

	/// <summary>A pickup prefab registered under "Pickups/<rsc>" (a Pickup with its collider), as a scene's spawners load it.</summary>
	public static Pickup RegisterPickup(PickupRsc rsc)
	{
		GameObject go = EngineHost.Prefab(rsc.ToString(), ResourceNames.Get(rsc), typeof(SphereCollider));
		go.GetComponent<SphereCollider>().isTrigger = true;
		Pickup p = go.AddComponent<Pickup>();
		Host.Set(p, "RscMesh", rsc);
		Host.Set(p, "CollectTime", 0.5f);
		Host.Set(p, "CollectCurve", Linear());
		return p;
	}

	/// <summary>A linear 0..1 TweenCurve asset, as the game's curve assets are linked in the inspector.</summary>
	public static TweenCurve Linear()
	{
		TweenCurve c = ScriptableObject.CreateInstance<TweenCurve>();
		c.Curve = new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1));
		return c;
	}

	/// <summary>A child of a prefab, made as a prefab part so it runs nothing until the prefab is instantiated.</summary>
	public static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject go = EngineHost.Prefab(name, null, components);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	// A scene object under an inactive parent, so its fields are set before it wakes.
	private static GameObject Scene(GameObject parent, string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		foreach (Type t in components) { if (t != typeof(RectTransform)) { go.AddComponent(t); } }
		return go;
	}

	private static void RegisterChunks()
	{
		foreach (ChunkRsc rsc in StreamChunks) { RegisterChunk(rsc); }
	}

	// Every avatar's model: an Animator root with the ragdoll rig (Robo01Hub001 > Robo01Head) and a skinned mesh.
	private static void RegisterAvatarModels()
	{
		GameObject model = EngineHost.Prefab("Model", null, typeof(Animator));
		model.layer = Layers.Player;
		GameObject hub = Child(model, "Robo01Hub001", typeof(Rigidbody), typeof(BoxCollider), typeof(SkinnedMeshRenderer));
		hub.tag = "RagdollRoot";
		Child(hub, "Robo01Head");
		foreach (AvatarRsc rsc in Enum.GetValues(typeof(AvatarRsc))) { EngineHost.RegisterResource(ResourceNames.GetModel(rsc), model); }
	}

	private static MainMenu MainMenuPrefab()
	{
		GameObject menu = EngineHost.Prefab("MainMenu", null, typeof(RectTransform), typeof(Image));
		MainMenu mm = menu.AddComponent<MainMenu>();
		Host.Set(mm, "TfmTitle", menu.transform);
		Host.Set(mm, "ImgMode", menu.GetComponent<Image>());
		GameObject mode = Child(menu, "TxtMode", typeof(RectTransform), typeof(Text), typeof(LocText));
		Host.Set(mm, "LocMode", mode.GetComponent<LocText>());
		GameObject play = Child(menu, "PlayBuy", typeof(RectTransform), typeof(Button), typeof(Image));
		play.tag = "PlayBuy";
		PlayBuy pb = play.AddComponent<PlayBuy>();
		Host.Set(pb, "PnlMainMenu", mm);
		Host.Set(pb, "PnlAvatars", Avatars);
		Host.Set(pb, "ImgPlay", play.GetComponent<Image>());
		GameObject buy = Child(play, "TxtBuy", typeof(RectTransform), typeof(Text));
		Host.Set(pb, "TxtBuy", buy.GetComponent<Text>());
		return mm;
	}

	private static ModalMsgMenu ModalPrefab()
	{
		GameObject modal = EngineHost.Prefab("ModalMsgMenu", null, typeof(RectTransform), typeof(Text));
		ModalMsgMenu m = modal.AddComponent<ModalMsgMenu>();
		Host.Set(m, "TxtTitle", modal.GetComponent<Text>());
		GameObject body = Child(modal, "TxtBody", typeof(RectTransform), typeof(Text));
		Host.Set(m, "TxtBody", body.GetComponent<Text>());
		return m;
	}

	// The in-game menu: pause and scream panels, and the Score with its high score row and best-score marker.
	private static GameMenu GameMenuPrefab()
	{
		GameObject menu = EngineHost.Prefab("GameMenu", null, typeof(RectTransform), typeof(AudioSource));
		GameMenu gm = menu.AddComponent<GameMenu>();
		Host.Set(gm, "EvtBack", new UnityEvent());
		Host.Set(gm, "AudPause", menu.GetComponent<AudioSource>());
		GameObject pause = Child(menu, "PnlPause", typeof(RectTransform));
		Host.Set(gm, "PnlPause", pause);
		GameObject scream = Child(menu, "PnlScream", typeof(RectTransform), typeof(Slider));
		Host.Set(gm, "PnlScream", scream);
		Host.Set(gm, "SldScream", scream.GetComponent<Slider>());

		GameObject score = Child(menu, "Score", typeof(RectTransform), typeof(Text), typeof(LayoutElement), typeof(TweenCollection));
		GameObject high = Child(menu, "TxtHighScore", typeof(RectTransform), typeof(Text), typeof(LayoutElement), typeof(LocText));
		GameObject marker = EngineHost.Prefab("Score3d");
		GameObject markerText = Child(marker, "TxtScore", typeof(RectTransform), typeof(Text));
		Host.Set(marker.AddComponent<Score3d>(), "TxtScore", markerText.GetComponent<Text>());
		Score s = score.AddComponent<Score>();
		Host.Set(s, "TxtHighScore", high.GetComponent<Text>());
		Host.Set(s, "LocHighScore", high.GetComponent<LocText>());
		Host.Set(high.GetComponent<LocText>(), "Key", "HighScore");
		Host.Set(s, "TopLeftTween", score.GetComponent<TweenCollection>());
		Host.Set(s, "PfbScore3d", marker.GetComponent<Score3d>());
		return gm;
	}
}
