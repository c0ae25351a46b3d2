using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the player's intro animation, runs the device wriggle track, then fires the game started event.
/// </summary>
public class PlayerIntro : MonoBehaviour
{
    public static bool Played { get; private set; }

    private Animator Anim;

    private int HashIntro;

    private bool IsIntro
    {
        get
        {
            return Anim.GetCurrentAnimatorStateInfo(0).shortNameHash == HashIntro;
        }
    }

    private void Awake()
    {
        // Set in Awake, so Played is true as soon as any intro object exists, not when the intro
        // finishes.
        Played = true;

        Anim = GetComponent<Animator>();
        // Root motion lets the intro animation move the player; PlayerMovement's Awake sets it
        // back to false, so component order matters.
        Anim.applyRootMotion = true;

        HashIntro = Animator.StringToHash("Intro");
    }

    private void OnEnable()
    {
        EventManager.OnGame += Deactivate;
    }

    private void OnDisable()
    {
        EventManager.OnGame -= Deactivate;
    }

    private void Deactivate()
    {
        // Destroying this component ends the intro if the game starts early, stopping the
        // coroutine before it fires the game event a second time.
        StopAllCoroutines();

        Destroy(this);
    }

    /// <summary>
    /// Starts the device wriggle and the player wriggle, waits for the wriggle animation to finish, then runs the player forward
    /// for a short, hardcoded stretch before notifying gameplay scripts.
    /// </summary>
    private IEnumerator Start()
    {
        //move to PlayerSpawn
        transform.position = GameObject.FindWithTag("PlayerSpawn").transform.position;

        //wriggle player
        Anim.SetTrigger(HashIntro);
        // Waits a frame so the trigger has reached the animator state before IsIntro is checked.
        yield return null;

        //wriggle device and start intro track
        GameObject.FindWithTag("IntroTrack").GetComponent<Animation>().Play();

        //wait for intro track to at least start running
        yield return new WaitForSeconds(1.0f);

        //wait for wriggle to finish and Idle to begin
        while (IsIntro)
        {
            yield return null;
        }

        //start hardcoded autorun
        float elapsed = 0f;
        // The autorun snaps to ground height and faces +X, then moves 3 units per second for 1.5
        // s, about 4.5 units.
        transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
        transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        float runSpeed = 3.0f;
        while (elapsed < 1.5f)
        {
            transform.position += new Vector3(Time.deltaTime * runSpeed, 0f, 0f);

            elapsed += Time.deltaTime;

            yield return null;
        }

        // The game-start event leads to Deactivate, which destroys this component.
        EventManager.FireGame();
    }

    /// <summary>
    /// Start intro track, allowing the wriggle audio to be syncronized.
    /// </summary>
    public void IntroTrack()
    {
        GameObject.FindWithTag("IntroTrack").GetComponent<Animation>().Play();
    }
}
