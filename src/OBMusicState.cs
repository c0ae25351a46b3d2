/*
 * Shows the music queue's running flag, track ID, percussion flag and chunk index in a UI Text on
 * this object, refreshed every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class OBMusicState : MonoBehaviour
{
    [SerializeField] private OBMusicQueue Music;
    private Text TxtState;

    void Awake()
    {
        TxtState = GetComponent<Text>();
    }

    void Update()
    {
        TxtState.text = string.Format("Music playing = {0}\nCurrent track ID = {1}\nPercussion = {2}\nChunk = {3}",
            Music.Running, Music.CurrentTrackId, Music.AddPerc, Music.Chunk);
    }
}
