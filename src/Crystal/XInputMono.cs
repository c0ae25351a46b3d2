using System.Linq;
using UnityEngine;

namespace Crystal
{
    /// <summary>
    /// Encapsulates access to the information gathered from XInput static class
    /// </summary>
    public class XInputMono : MonoBehaviour
    {
        /// <summary>
        /// Holds this frame's and the previous frame's average position, so subclasses get a
        /// per-frame movement delta.
        /// </summary>
        private int CurrInputCount = 0;
        private int PrevInputCount = 0;
        private Vector2 CurrPosPxlAvg = Vector2.zero;
        private Vector2 PrevPosPxlAvg = Vector2.zero;

        protected virtual void Awake()
        {
            if (XInput.IsTouch())
            {
                CurrInputCount = Input.touchCount;
                CurrPosPxlAvg = XInput.GetHeldPositionsPxlAvg();
            }
            else
            {
                // The mouse is always counted as exactly one input.
                CurrInputCount = 1;
                CurrPosPxlAvg = XInput.GetHeldPositionsPxlAvg();
            }
        }

        protected virtual void Update()
        {
            if (XInput.IsTouch())
            {
                // When the finger count changes the average jumps, so Prev is reset to the new
                // average and the delta is zero this frame: one finger at x=100 joined by one at
                // x=300 would otherwise report 100 px.
                if (Input.touchCount != PrevInputCount)     // Any change in count cause to reposition
                {
                    PrevInputCount = Input.touchCount;
                    PrevPosPxlAvg = XInput.GetHeldPositionsPxlAvg();
                }
                else
                {
                    // Prev must take last frame's Curr before Curr is overwritten below.
                    PrevInputCount = CurrInputCount;
                    PrevPosPxlAvg = CurrPosPxlAvg;
                }
                CurrInputCount = Input.touchCount;
                CurrPosPxlAvg = XInput.GetHeldPositionsPxlAvg();
            }
            else //Mouse
            {
                PrevInputCount = CurrInputCount = 1;
                PrevPosPxlAvg = CurrPosPxlAvg;
                CurrPosPxlAvg = XInput.GetHeldPositionsPxlAvg();
            }
        }

        /// <summary>
        /// Yields average delta of input locations
        /// </summary>
        protected Vector2 GetDeltaPxlAvg()
        {
            return CurrPosPxlAvg - PrevPosPxlAvg;
        }

        /// <summary>
        /// Yields average delta of input locations
        /// </summary>
        protected float GetDeltaPxlAvgMag()
        {
            return GetDeltaPxlAvg().magnitude;
        }

        /// <summary>
        /// Yields the velocity of input in pixels length
        /// </summary>
        protected float GetPxlVel()
        {
            return GetDeltaPxlAvgMag();
        }

        /// <summary>
        /// Yields average delta of input locations normalized to screen percentage
        /// </summary>
        protected Vector2 GetDeltaPctAvg()
        {
            // Equal to ToScreenPct of the pixel delta, since the conversion is a per-axis
            // division.
            return XInput.ToScreenPct(CurrPosPxlAvg) - XInput.ToScreenPct(PrevPosPxlAvg);
        }

        /// <summary>
        /// Yields average delta of input locations normalized to screen percentage
        /// </summary>
        protected float GetDeltaPctAvgMag()
        {
            return GetDeltaPctAvg().magnitude;
        }

        /// <summary>
        /// Yields the velocity of input in screen percentage values.
        /// </summary>
        protected float GetPctVel()
        {
            return GetDeltaPctAvgMag();
        }
    }
}
