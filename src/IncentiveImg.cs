/*
 * Swaps the incentive icon by IncentImg value, choosing among three sprites assigned in the
 * inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using Crystal;

/// <summary>
/// Incentive image for animating
/// </summary>
public class IncentiveImg : MonoBehaviour
{
    [SerializeField] Image Img;
    [SerializeField] Sprite SprCoin;
    [SerializeField] Sprite SprGift;
    [SerializeField] Sprite SprVideo;

    public void Set(IncentImg incentImg)
    {
        switch (incentImg)
        {
            case IncentImg.Coin:
                Img.sprite = SprCoin;
                break;

            case IncentImg.Gift:
                Img.sprite = SprGift;
                break;

            case IncentImg.Video:
                Img.sprite = SprVideo;
                break;

            // Values without a case log an error and leave the current sprite unchanged.
            default:
                LogWrap.LogError("Unhandled incentive image type " + incentImg.ToString());
                break;
        }
    }
}
