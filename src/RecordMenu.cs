/*
 * Recording options menu. Start disables controls that the platform does not support and sets each
 * toggle from the stored setting. It may also ask for camera permission. OnPermit then chains a
 * microphone request and unlocks the face-cam toggle once both permissions are granted.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecordMenu : BackMenu
{
    [SerializeField]
    private Toggle TglRecord;
    [SerializeField]
    private Toggle TglFaceCam;
    [SerializeField]
    private Button BtnEveryplay;
    [SerializeField]
    private Crystal.LocText TxtRecording;

    private void OnEnable()
    {
        EventManager.OnPermit += OnPermit;
    }

    private void OnDisable()
    {
        EventManager.OnPermit -= OnPermit;
    }

    private void Start()
    {
        if (!EveryplayManager.IsRecSupported())
        {
            TglRecord.interactable = false;
        }

        if (!EveryplayManager.IsCamSupported())
        {
            TglFaceCam.interactable = false;
        }

        if (!EveryplayManager.IsSupported())
        {
            BtnEveryplay.interactable = false;
        }

        // The toggles are inverted: an enabled option shows as off. ClkRecord and ClkFaceCam keep
        // this by storing the negation of isOn.
        if (EveryplayManager.Record)
        {
            TglRecord.isOn = false;
        }

        if (EveryplayManager.FaceCam)
        {
            TglFaceCam.isOn = false;
        }

        RefreshRecordingText();

        // Camera permission is asked for only when face-cam is not yet supported, permission is
        // required, and the camera has not been granted.
        if (!EveryplayManager.IsCamSupported() && Permit.IsRequired() && !Permit.Camera)
        {
            Permit.Request(Permission.CAMERA);
        }
    }

    public void ClkRecord()
    {
        EveryplayManager.Record = !TglRecord.isOn;
        RefreshRecordingText();
    }

    public void ClkFaceCam()
    {
        EveryplayManager.SetFaceCam(!TglFaceCam.isOn);
    }

    public void ClkEveryplay()
    {
        EveryplayManager.ShowHomepage();
    }

    private void RefreshRecordingText()
    {
        TxtRecording.SetKey(EveryplayManager.Record ? "RecordOn" : "RecordOff");
    }

    /// <summary>
    /// Trace: when the camera is granted but audio is not, RECORD_AUDIO is requested. The next
    /// event finds both granted and enables the toggle. If audio is denied, the event's Perm is
    /// RECORD_AUDIO, so nothing more is asked.
    /// </summary>
    private void OnPermit(PermitEventArgs e)
    {
        if (Permit.Camera && Permit.RecordAudio && EveryplayManager.IsCamSupported())
        {
            TglFaceCam.interactable = true;
        }
        else if (e.Perm == Permission.CAMERA)
        {
            Permit.Request(Permission.RECORD_AUDIO);
        }
    }
}
