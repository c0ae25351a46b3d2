/*
 * The Versus pre-game screen. On wake it attaches itself to the main canvas, removes the matching
 * menu and fills in both names and antes. A tween later calls AnimateAnte, which counts both antes
 * down to zero and the pot up to its total over about a second, with coin sounds. After a pause,
 * only the master client sends the StartGame RPC with a seed to all players. The game event then
 * runs the exit tweens.
 */
using UnityEngine;
using UnityEngine.UI;

using ExitGames.Client.Photon;

using System.Collections;

// The matched menu is displayed once two players are connected for Versus. It displays information about the upcoming game.
public class MatchedMenu : Photon.PunBehaviour {
    [SerializeField] private Text TxtNameP1;
    [SerializeField] private Text TxtNameP2;
    [SerializeField] private Text TxtAnteP1;
    [SerializeField] private Text TxtAnteP2;
    [SerializeField] private Text TxtPot;
    private int Ante;

    private Versus Vs;

    private Crystal.TweenCollection TwnCol;

    [SerializeField] private AudioClip[] ClpCoin;
    private AudioSource AudCoin;

    private float AnimAnteTime = 1f;
    private float AnteInterval = 0.0333f;

    // Setup
    private void Awake() {
        // Attach to the canvas
        GameObject mainCanvas = GameObject.FindWithTag("MainCanvas");
        transform.SetParent(mainCanvas.transform, false);

        // Destroy the searching menu
        GameObject mnuSearching = GameObject.FindWithTag("MatchingMenu");
        if (mnuSearching != null) {
            Destroy(mnuSearching);
        }

        // Set names
        TxtNameP1.text = SocialManager.GetUsername();
        string[] names = Versus.GetOtherNames();
        if (names.Length > 0 && !string.IsNullOrEmpty(names[0])) {
            TxtNameP2.text = names[0];
        } else {
            // If no opponent name is available, it shows the localized name for a generated user
            // id.
            TxtNameP2.text = SocialManager.GetLocName(SocialManager.GenUserId());
        }

        // Initialize antes
        TxtAnteP1.text = Versus.CurrAnte.ToString();
        TxtAnteP2.text = Versus.CurrAnte.ToString();
        TxtPot.text = "0";
        
        TwnCol = GetComponent<Crystal.TweenCollection>();

        // Initialize versus references
        Vs = GameObject.FindWithTag("Versus").GetComponent<Versus>();

        AudCoin = Crystal.AudioWrap.AddSource(gameObject, AudioBank.Get.GrpUI, 1f);
    }

    private void OnEnable() {
        EventManager.OnGame += Deactivate;
    }

    private void OnDisable() {
        EventManager.OnGame -= Deactivate;
    }

    private void Deactivate() {
        TwnCol.RunTweenOuts();
    }

    // Called from "later" tween on GUI once matched menu appears.
    public void AnimateAnte() {
        StartCoroutine(AnimAnte());
    }

    private IEnumerator AnimAnte() {
        yield return new WaitForSeconds(0.5f);

        float elapsed = 0f;
        while (elapsed < AnimAnteTime) {
            // This interpolates linearly over elapsed time, and the int cast truncates. For
            // example, with CurrAnte 100, CurrPot 200 and elapsed 0.5, both antes show "50" and
            // the pot shows "100".
            string ante = ((int)(Versus.CurrAnte * (1f - (elapsed / AnimAnteTime)))).ToString();
            TxtAnteP1.text = ante;
            TxtAnteP2.text = ante;
            TxtPot.text = ((int)(Versus.CurrPot * elapsed / AnimAnteTime)).ToString();

            Crystal.AudioWrap.PlayOneShot(Crystal.AudCat.Sfx, AudCoin, ClpCoin[Random.Range(0, ClpCoin.Length)]);

            yield return new WaitForSeconds(AnteInterval);
            // Elapsed advances by the nominal interval rather than real time, so the loop takes
            // about 30 steps (1 / 0.0333) however long each wait really lasts.
            elapsed += AnteInterval;
        }

        // These set the exact end values, since the loop stops before elapsed reaches
        // AnimAnteTime.
        TxtAnteP1.text = "0";
        TxtAnteP2.text = "0";
        TxtPot.text = Versus.CurrPot.ToString();

        // Pause for emphasis and then start the game
        yield return new WaitForSeconds(1f);
        // Only the master sends, so one seed is chosen; routing via the server delivers that same
        // seed to every client.
        if (PhotonNetwork.isMasterClient) {
            int seed = Crystal.Util.SeedGet();
            Vs.photonView.RPC("StartGame", PhotonTargets.AllViaServer, seed);
        }
    }

    // Photon events

    public override void OnDisconnectedFromPhoton() {
        Crystal.LogWrap.LogError("Disconnected from Photon");
    }
}
