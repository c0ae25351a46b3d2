/*
 * Asset describing one avatar: display name, theme, controllers for normal, intro and prize use, a
 * lock, info text and one link per platform. GetLink picks the link for the running platform.
 */
using System.Xml.Serialization;
using UnityEngine;

[CreateAssetMenu(fileName = "AvatarDef", menuName = "Obstacles/Avatar Definition")]
public class AvatarDef : ScriptableObject
{
    public string Name;
    public ThemeRsc Theme;
    public ControllerRsc Controller = ControllerRsc.Robot;
    public ControllerRsc IntroController = ControllerRsc.RobotIntro;
    public ControllerRsc PrizeController = ControllerRsc.RobotPrize;
    public AvatarLock Lock;
    public string Info;

    [TextArea]          // The string will be displayed in a multi-line text box in the inspector
    public string LinkAos;
    [TextArea]
    public string LinkAmos;
    [TextArea]
    public string LinkAxos;
    [TextArea]
    public string LinkIos;
    [TextArea]
    public string LinkTos;

    //---------------------------------------
    public string GetLink()
    {
        // Android chooses among three links, checking Settings.Amazon first and then
        // Settings.Xiaomi. Desktop players and editors reuse LinkIos. Any platform not listed
        // falls to default and returns the string.Empty this starts with.
        string Out = string.Empty;

        switch (Application.platform)
        {
            case RuntimePlatform.Android:                                
                if (Settings.Amazon){ Out = LinkAmos; }
                else if (Settings.Xiaomi) { Out = LinkAxos; }
                else { Out = LinkAos; }
                break;

            case RuntimePlatform.IPhonePlayer:
                Out = LinkIos;
                break;

            case RuntimePlatform.TizenPlayer:
                Out = LinkTos;
                break;

            case RuntimePlatform.LinuxPlayer:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.LinuxEditor:
            case RuntimePlatform.WindowsEditor:
                Out = LinkIos;
                break;

            default:
                break;
        }

        return Out;
    }
}
