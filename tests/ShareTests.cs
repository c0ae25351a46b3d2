using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Crystal;
using Sdcb.SimdCodecs.Gif;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShareTests
{
	private const int Width = 32;
	private const int Height = 24;

	public ShareTests()
	{
		Host.Fresh();
		// NativeShare's statics count shares and keep the last file, URL and MIME type. They are
		// reset so each test starts from zero.
		NativeShare.ShareCount = 0;
		NativeShare.LastFilePath = NativeShare.LastUrl = NativeShare.LastMimeType = null;
	}

	// The knockout camera as the scene holds it: its Camera, the CaptureAnim with its render texture and watermark,
	// and the player's ragdoll to follow.
	private static CaptureAnim KnockoutScene()
	{
		new GameObject("Player").tag = "Player";
		// The Hips body tagged RagdollRoot is the ragdoll the knockout camera follows.
		GameObject ragdoll = new GameObject("Hips", typeof(Rigidbody));
		ragdoll.tag = "RagdollRoot";
		GameObject cam = new GameObject("KnockoutCamera");
		cam.tag = "KnockoutCamera";
		// Built inactive so that CapTex and Watermark are already set when CaptureAnim wakes on
		// activation.
		cam.SetActive(false);
		cam.AddComponent<Camera>().enabled = false;
		CaptureAnim capAnim = cam.AddComponent<CaptureAnim>();
		Host.Set(capAnim, "CapTex", new RenderTexture(Width, Height, 24));
		// A 3x2 watermark, opaque but for its top-right pixel.
		Texture2D mark = new Texture2D(3, 2);
		// i % 3 and i / 3 walk the pixels (0,0), (1,0), (2,0), (0,1) and (1,1); (2,1) is never
		// set.
		for (int i = 0; i < 5; i++) { mark.SetPixel(i % 3, i / 3, Color.white); }
		Host.Set(capAnim, "Watermark", mark);
		cam.AddComponent<KnockoutCamera>();
		cam.SetActive(true);
		return capAnim;
	}

	// A prefab of a menu whose serialized fields point at parts inside it, as the editor holds it.
	private static T Menu<T>(params string[] fields) where T : Component
	{
		GameObject root = EngineHost.Prefab(typeof(T).Name, null, typeof(RectTransform));
		T menu = root.AddComponent<T>();
		foreach (string field in fields)
		{
			// The field's type is read by reflection. Transform-typed fields get the part's
			// transform, and every other field gets a new component of that type on the part.
			Type type = typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FieldType;
			GameObject part = EngineHost.Prefab(field, null, typeof(RectTransform));
			part.transform.SetParent(root.transform);
			// A TweenCollection part gets a CanvasGroup and a LocText part gets a Text before the
			// field's own component is added, so the part carries both.
			if (type == typeof(TweenCollection)) { part.AddComponent<CanvasGroup>(); }
			if (type == typeof(LocText)) { part.AddComponent<Text>(); }
			Host.Set(menu, field, typeof(Transform).IsAssignableFrom(type) ? part.transform : part.AddComponent(type));
		}
		return menu;
	}

	// The Main scene's canvas with the menus these jobs open, and the managers that hear them.
	private static void MainScene()
	{
		new GameObject("MainCamera", typeof(Camera)).tag = "MainCamera";
		GameObject go = new GameObject("MainCanvas", typeof(RectTransform));
		go.tag = "MainCanvas";
		// Kept inactive while the prefab fields are set, so MainCanvas wakes with all of them
		// assigned.
		go.SetActive(false);
		go.AddComponent<CanvasScaler>();
		MainCanvas canvas = go.AddComponent<MainCanvas>();
		Host.Set(canvas, "PfbMainMenu", Menu<MainMenu>("TfmTitle", "ImgMode", "LocMode"));
		Host.Set(canvas, "PfbModalMsgMenu", Menu<ModalMsgMenu>("ScbBody", "TxtTitle", "TxtBody"));
		Host.Set(canvas, "PfbShareMenu", Menu<ShareMenu>("CapPreview", "TweenCol", "SldRender", "SldUpload", "TxtWait", "BtnShare",
			"TwnShare", "TwnUpload", "TwnGiphy"));
		Host.Set(canvas, "PfbFanoutMenu", Menu<FanoutMenu>("BtnRecord", "TglShield", "TwnFanout"));
		Host.Set(canvas, "PfbRecordMenu", Menu<RecordMenu>("TglRecord", "TglFaceCam", "BtnEveryplay", "TxtRecording"));
		go.SetActive(true);
		new GameObject("Stats").AddComponent<Stats>();
		new GameObject("Permit").AddComponent<Permit>();
		new GameObject("EveryplayManager").AddComponent<EveryplayManager>();
	}

	private static void RunUntil(Func<bool> done)
	{
		Stopwatch clock = Stopwatch.StartNew();
		// Up to 30 s of wall clock, running one frame and a 1 ms sleep per pass. The final assert
		// fails the test if time ran out before done became true.
		while (!done() && clock.Elapsed.TotalSeconds < 30)
		{
			EngineHost.Frame();
			Thread.Sleep(1);
		}
		Assert.True(done());
	}

	private static T Shown<T>() where T : Component
	{
		return GameObject.FindWithTag("MainCanvas").GetComponentInChildren<T>();
	}

	private static T Part<T>(Component menu, string field)
	{
		return (T)Host.Get(menu, field);
	}

	// Knockout, then at game over (the capture still running) the game-over menu's share button, until the menu is
	// ready to share.
	private static ShareMenu SharedKnockout(out CaptureAnim capAnim)
	{
		capAnim = KnockoutScene();
		bool over = false;
		// The knockout starts the capture, and waiting for game over lets it run as it would in
		// play.
		EventManager.OnGameOver += () => over = true;
		EventManager.FireKnockout();
		RunUntil(() => over);
		MainScene();
		EventManager.FireShare();
		ShareMenu menu = Shown<ShareMenu>();
		// The hidden wait text marks the GIF as rendered.
		RunUntil(() => !Part<Text>(menu, "TxtWait").gameObject.activeSelf);
		return menu;
	}

	[Theory]
	[InlineData(1, 50)]
	[InlineData(0, 100)]
	public void AKnockoutCapturesThirtyWatermarkedFramesAtTheDetailLevelsQuality(int highDetail, int quality)
	{
		// Settings.Init reads the saved detail choice, which sets the capture quality: 1 gives 50,
		// 0 gives 100. The capture then ends by itself with 30 frames.
		PlayerPrefs.SetInt("ffc30000", highDetail);
		Settings.Init();
		CaptureAnim capAnim = KnockoutScene();
		EventManager.FireKnockout();
		Assert.True(capAnim.IsCapturing);
		RunUntil(() => !capAnim.IsCapturing);

		Assert.Equal(quality, Host.Get(capAnim, "Quality"));
		Assert.Equal(30, capAnim.Textures.Length);
		foreach (Texture2D frame in capAnim.Textures)
		{
			Color32[] px = frame.GetPixels32();
			Assert.Equal(Width * Height, px.Length);
			Assert.Equal(new Color32(255, 255, 255, 255), px[0]);
			// Pixels run row by row from the bottom. px[0] is watermark pixel (0,0), white.
			// px[Width + 2], index 34, is (2,1), the unset watermark pixel, which shows the black
			// render. The last pixel, top right, is black.
			Assert.Equal(new Color32(0, 0, 0, 255), px[Width + 2]);
			Assert.Equal(new Color32(0, 0, 0, 255), px[px.Length - 1]);
		}
		Assert.Empty(EngineHost.Exceptions);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ATeleportOrRestartStopsTheCaptureAndClearsItsFrames(bool restart)
	{
		CaptureAnim capAnim = KnockoutScene();
		EventManager.FireKnockout();
		// After 30 frames the capture is still running and frame 1 is filled.
		EngineHost.Frames(30);
		Assert.True(capAnim.IsCapturing);
		Assert.NotNull(capAnim.Textures[1]);

		if (restart) { EventManager.FireRestart(); }
		else { EventManager.FireTeleport(); }
		// 120 frames after a teleport or restart, the capture has stopped and its frames are gone.
		EngineHost.Frames(120);

		Assert.False(capAnim.IsCapturing);
		Assert.Null(capAnim.Textures);
		// With no frames left, saving renders nothing and ends.
		capAnim.SaveToGif();
		EngineHost.Frame();
		Assert.False(capAnim.IsRendering);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TheShareMenuSavesTheKnockoutAsAThirtyFrameGif()
	{
		CaptureAnim capAnim;
		ShareMenu menu = SharedKnockout(out capAnim);

		// The GIF is saved as OopsImg.gif under persistentDataPath.
		string path = Path.Combine(Application.persistentDataPath, "OopsImg.gif");
		Assert.Equal(path, capAnim.FilePath);
		// The render slider is full, and the preview shows one of the captured frames.
		Assert.Equal(1f, Part<Slider>(menu, "SldRender").value);
		Assert.Contains(Part<RawImage>(menu, "CapPreview").texture, capAnim.Textures);
		byte[] gif = File.ReadAllBytes(path);
		GifInfo info = GifDecoder.ReadInfo(gif);
		Assert.Equal(30, info.FrameCount);
		// The first frame shows for the capture's first interval (0.2 s), the others for its interval (0.1 s).
		Assert.Equal(new[] { 20 }.Concat(Enumerable.Repeat(10, 29)), GifDelays(gif));
		Assert.Equal(Width, info.Width);
		Assert.Equal(Height, info.Height);
		Assert.Equal(0, info.LoopCount);
		// Unity's row 0 is the bottom: the watermark sits in the GIF's bottom-left corner, the rest is the blank render.
		byte[] rgba = GifDecoder.Decode(gif).Rgba;
		// (Height − 1) × Width × 4 = 23 × 32 × 4 = 2944, the red byte of the bottom-left pixel;
		// rgba[0] is the red byte of the top-left one.
		Assert.Equal(255, rgba[(Height - 1) * Width * 4]);
		Assert.Equal(0, rgba[0]);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void OnAndroidShareHandsTheGifToTheShareSheetAndCountsTheShare()
	{
		Application.platform = RuntimePlatform.Android;
		CaptureAnim capAnim;
		ShareMenu menu = SharedKnockout(out capAnim);

		// On Android, sharing hands the GIF file to the share sheet with the image/gif type, and
		// the share is counted in Stats and saved under KeyGame.StatShare.
		menu.ClkShare();

		Assert.Equal(1, NativeShare.ShareCount);
		Assert.Equal(capAnim.FilePath, NativeShare.LastFilePath);
		Assert.Equal("image/gif", NativeShare.LastMimeType);
		Assert.Equal(1, Stats.TotalShare);
		Assert.Equal(1, Crypto.DecryptInt32(PlayerPrefs.GetString(KeyGame.StatShare)));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ElsewhereShareUploadsTheGifAndSharesItsGiphyLink()
	{
		CaptureAnim capAnim;
		ShareMenu menu = SharedKnockout(out capAnim);
		// The server answers 200 with a body whose data id forms the link. The share button stays
		// disabled until the upload ends.
		using (GiphyServer server = new GiphyServer(200, "{\"data\":{\"id\":\"kO30fR\"},\"meta\":{\"status\":200}}"))
		{
			menu.ClkShare();
			Assert.False(Part<Button>(menu, "BtnShare").interactable);
			RunUntil(() => !Giphy.IsUploading && Part<Button>(menu, "BtnShare").interactable);

			Assert.Single(server.Requests);
			Assert.StartsWith("POST /v1/gifs\n", server.Requests[0]);
			// The server keeps the body as Latin1 text, so the file read the same way must appear
			// in it byte for byte.
			Assert.Contains(Encoding.Latin1.GetString(File.ReadAllBytes(capAnim.FilePath)), server.Requests[0]);
			Assert.Contains("oopstacles,ixberex", server.Requests[0]);
			Assert.Equal("https://giphy.com/gifs/kO30fR", Giphy.Link);
			Assert.Equal("https://giphy.com/gifs/kO30fR", NativeShare.LastUrl);
			// The link is shared as a URL, not as a file.
			Assert.Null(NativeShare.LastFilePath);
			Assert.Equal(1, Stats.TotalShare);

			// A second share reuses the link without uploading again.
			menu.ClkShare();
			EngineHost.Frame();
			Assert.Single(server.Requests);
			Assert.Equal(2, NativeShare.ShareCount);
			Assert.Equal(2, Crypto.DecryptInt32(PlayerPrefs.GetString(KeyGame.StatShare)));
		}
		Assert.Empty(EngineHost.Exceptions);
	}

	/// <summary>
	/// A 500 with an error message and a 200 with an empty body both count as a failed upload.
	/// Either way the error modal shows Err and ErrOcc, and nothing is linked, shared, counted or
	/// saved.
	/// </summary>
	[Theory]
	[InlineData(500, "{\"meta\":{\"status\":500,\"msg\":\"Internal Server Error\"}}")]
	[InlineData(200, "")]
	public void AFailedUploadShowsTheErrorAndSharesNothing(int status, string answer)
	{
		CaptureAnim capAnim;
		ShareMenu menu = SharedKnockout(out capAnim);
		using (GiphyServer server = new GiphyServer(status, answer))
		{
			menu.ClkShare();
			RunUntil(() => !Giphy.IsUploading && Part<Button>(menu, "BtnShare").interactable);
			Assert.Single(server.Requests);
		}

		// Picks the single modal that has no WhatsNewMenu component.
		ModalMsgMenu modal = GameObject.FindWithTag("MainCanvas").GetComponentsInChildren<ModalMsgMenu>().Single(m => !m.GetComponent<WhatsNewMenu>());
		Assert.Equal(Loc.Get("Err"), Part<Text>(modal, "TxtTitle").text);
		Assert.Equal(Loc.Get("ErrOcc"), Part<Text>(modal, "TxtBody").text);
		Assert.Null(Giphy.Link);
		Assert.Equal(0, NativeShare.ShareCount);
		Assert.Equal(0, Stats.TotalShare);
		Assert.False(PlayerPrefs.HasKey(KeyGame.StatShare));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Theory]
	[InlineData(RuntimePlatform.Android, false, false)]
	[InlineData(RuntimePlatform.Android, true, true)]
	[InlineData(RuntimePlatform.LinuxEditor, true, false)]
	public void RecordOpensTheRecordMenuWithRecordingUnsupportedAndAsksForTheFaceCamera(RuntimePlatform platform, bool grant, bool permitted)
	{
		// Recording is unsupported, so the record controls stay disabled on every platform. Camera
		// and microphone permissions end up granted only on Android with ArmGrant(true); the
		// editor platform leaves both false.
		Application.platform = platform;
		NoodlePermissionGranter.ArmGrant(grant);
		MainScene();
		EventManager.FireFanout();
		EngineHost.Frame();
		FanoutMenu fanout = Shown<FanoutMenu>();
		Assert.False(Part<Button>(fanout, "BtnRecord").interactable);

		fanout.ClkRecord();
		EngineHost.Frame();

		RecordMenu menu = Shown<RecordMenu>();
		Assert.False(Part<Toggle>(menu, "TglRecord").interactable);
		Assert.False(Part<Toggle>(menu, "TglFaceCam").interactable);
		Assert.False(Part<Button>(menu, "BtnEveryplay").interactable);
		Assert.Equal(Loc.Get("RecordOff"), Part<LocText>(menu, "TxtRecording").GetComponent<Text>().text);
		Assert.False(EveryplayManager.Record);
		Assert.Equal(permitted, Permit.Camera);
		Assert.Equal(permitted, Permit.RecordAudio);
		Assert.Empty(EngineHost.Exceptions);
	}

	// Walks a GIF's blocks: each image's delay in hundredths of a second, from the graphic control extension before it.
	private static List<int> GifDelays(byte[] gif)
	{
		List<int> delays = new List<int>();
		// 13 is the 6-byte header plus the 7-byte logical screen descriptor. Bit 0x80 of byte 10
		// flags a global colour table of 3 << (n + 1) bytes, where n is the byte's low 3 bits; for
		// example n = 7 gives 768 bytes.
		int pos = 13 + ((gif[10] & 0x80) != 0 ? 3 << ((gif[10] & 7) + 1) : 0);
		int delay = -1;
		// 0x3B is the trailer that ends the stream.
		while (gif[pos] != 0x3B)
		{
			if (gif[pos] == 0x21)
			{
				// 0x21 opens an extension, and the label 0xF9 marks a graphic control extension,
				// whose delay is little-endian at pos + 4 and pos + 5; bytes 0x14 0x00 give 20,
				// that is 0.2 s. Adding 2 skips the introducer and label, leaving the sub-blocks
				// for the loop below.
				if (gif[pos + 1] == 0xF9) { delay = gif[pos + 4] | gif[pos + 5] << 8; }
				pos += 2;
			}
			else
			{
				Assert.Equal(0x2C, gif[pos]);
				// 0x2C opens an image descriptor: 10 bytes plus the LZW minimum code size make 11.
				// Its packed byte at pos + 9 may add a local colour table, sized as in the header.
				// The image takes the delay of the last control extension, or −1 if none came
				// before it.
				pos += 11 + ((gif[pos + 9] & 0x80) != 0 ? 3 << ((gif[pos + 9] & 7) + 1) : 0);
				delays.Add(delay);
			}
			// Sub-blocks are skipped by their length bytes up to the zero terminator, and then
			// past it.
			while (gif[pos] != 0) { pos += gif[pos] + 1; }
			pos++;
		}
		return delays;
	}

	// The upload server: answers every request with the given status and body, and keeps what it was sent.
	private sealed class GiphyServer : IDisposable
	{
		private readonly HttpListener Listener = new HttpListener();
		public readonly List<string> Requests = new List<string>();

		public GiphyServer(int status, string answer)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			WWW.LocalPort = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Listener.Prefixes.Add("http://127.0.0.1:" + WWW.LocalPort + "/");
			Listener.Start();
			// Serving runs on a background task, so the test thread keeps stepping frames.
			Task.Run(() => Serve(status, Encoding.UTF8.GetBytes(answer)));
		}

		private void Serve(int status, byte[] answer)
		{
			while (true)
			{
				HttpListenerContext ctx;
				// GetContext throws once Dispose closes the listener, which ends the loop.
				try { ctx = Listener.GetContext(); }
				catch (Exception) { return; }
				using (MemoryStream body = new MemoryStream())
				{
					ctx.Request.InputStream.CopyTo(body);
					// Latin1 maps each byte to one character, so binary GIF data survives in the
					// string. The lock is there because this runs on the server task while the
					// test reads the list.
					lock (Requests) { Requests.Add(ctx.Request.HttpMethod + " " + ctx.Request.Url.AbsolutePath + "\n" + Encoding.Latin1.GetString(body.ToArray())); }
				}
				ctx.Response.StatusCode = status;
				// The length is set before the body is written, so the response goes out with a
				// fixed size.
				ctx.Response.ContentLength64 = answer.Length;
				ctx.Response.OutputStream.Write(answer, 0, answer.Length);
				ctx.Response.Close();
			}
		}

		public void Dispose()
		{
			Listener.Close();
			// Setting the port back to 0 undoes what the constructor published.
			WWW.LocalPort = 0;
		}
	}
}
