using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Crystal
{
    /// <summary>
    /// Demonstrates tracking input scroll distances at different units and different quantities with time-scaled values.
    /// </summary>
    public class XInputDemo : XInputMono
    {
        private Text TxtOutput;
        private StringBuilder Output = new StringBuilder(1000);
        private float AccumPctAvg = 0;
        private float AccumPxlAvg = 0;
        private float AccumScaledDelta = 0;
        private float AccumRawDelta = 0;

        /// <summary>
        /// Pixel values are shown as whole numbers ("F0"), screen fractions with three decimals
        /// ("F3").
        /// </summary>
        private string PxlAcc = "F0";
        private string PctAcc = "F3";

        protected override void Awake()
        {
            base.Awake();
            TxtOutput = GetComponent<Text>();
        }

        protected override void Update()
        {
            // Must run before the reads below, so the deltas come from this frame's average
            // positions and not last frame's.
            base.Update();

            AccumPctAvg += this.GetDeltaPctAvgMag();       //Accumulated velocities in percent of screen dimensions
            AccumPxlAvg += this.GetDeltaPxlAvgMag();       //Accumulated velocities in pixels
            AccumScaledDelta += this.GetDeltaScaledAvg().magnitude; //Accumulated time-scaled velocity with magnitude
            AccumRawDelta += this.GetDeltaRaw();        //Accumulated un-timescaled velocity with magnitude

            // Clearing the length reuses the builder's buffer instead of allocating a new one
            // every frame.
            Output.Length = 0;
            Output.AppendLine("Time elapsed " + Time.time);
            Output.AppendFormat("Screen resolution {0}x{1}, DPI {2}\n", Screen.width, Screen.height, Screen.dpi);
            Output.AppendLine("Positions in pixels: " + this.ListToString(XInput.GetHeldPositionsPxl(), PxlAcc));
            Output.AppendLine("Positions in screen percent: " + this.ListToString(XInput.GetHeldPositionsPct(), PctAcc));
            Output.AppendLine("Pixel velocity = " + this.GetDeltaPxlAvgMag().ToString(PctAcc));
            Output.AppendLine("Normalised velocity = " + this.GetDeltaPctAvgMag().ToString(PctAcc));
            Output.AppendLine();
            Output.AppendLine("Accumulated screen traversal:");
            Output.AppendLine("  In Pct (XInput) = " + AccumPctAvg.ToString(PctAcc));
            Output.AppendLine("  In Pxl (XInput) = " + AccumPxlAvg.ToString(PctAcc));
            Output.AppendLine("  In Pct (Time-scaled delta) = " + AccumScaledDelta.ToString(PctAcc));
            Output.AppendLine("  In Pct (Raw delta) = " + AccumRawDelta.ToString(PctAcc));

            TxtOutput.text = Output.ToString();     //Show text on the screen
        }

        /// <summary>
        /// Method for resetting the accumulated values for demo purposes
        /// </summary>
        public void Reset()
        {
            AccumRawDelta = AccumScaledDelta = AccumPctAvg = AccumPxlAvg = 0;
        }

        /// <summary>
        /// Helper function to turn a list of Vectors into a string of Vectors
        /// </summary>
        /// <param name="vectors">List of Vectors</param>
        /// <param name="accuracy">Formatting for the Vector strings</param>
        string ListToString(List<Vector2> vectors, string accuracy)
        {
            // An empty list gives an empty string.
            return string.Join(", ", System.Array.ConvertAll(vectors.ToArray(), x => x.ToString(accuracy)));
        }

        /// <summary>
        /// Yields the un-timescaled and therefore multi-touch jittering motion magnitude.
        /// This value is an average of each touch input if multitouch is enabled.
        /// </summary>
        float GetDeltaRaw()
        {
            float delta = 0;
            if (XInput.IsTouch())
            {
                if (Input.touchCount > 0)
                {
                    foreach (Touch touch in Input.touches)
                    { 
                        // A touch with zero deltaTime is skipped but still counts in the divisor
                        // below: one touch moving 0.02 plus one skipped touch gives 0.01.
                        if (touch.deltaTime != 0)
                            delta += XInput.ToScreenPct(touch.deltaPosition).magnitude;
                    }
                    delta = Input.touchCount != 0 ? delta / Input.touchCount : 0;
                }
            }
            else
            {
                // The mouse branch returns the axis magnitude without ToScreenPct, so its unit
                // differs from the touch branch.
                delta = new Vector2(Input.GetAxis(XInput.MouseX), Input.GetAxis(XInput.MouseY)).magnitude;
            }
            return delta;
        }

        /// <summary>
        /// Yields a (possibly) list of delta Vectors scaled by the current delta time (with multiple touches support).
        /// </summary>
        List<Vector2> GetDeltaScaled()
        {
            List<Vector2> ret = new List<Vector2>();
            if (XInput.IsTouch())
            {
                foreach (Touch touch in Input.touches)
                {
                    // Skipping zero deltaTime avoids dividing by zero on the next line.
                    if (touch.deltaTime != 0)
                        ret.Add(XInput.ToScreenPct(touch.deltaPosition * Time.deltaTime / touch.deltaTime));
                }
            }
            else
            {
                ret.Add(new Vector2(Input.GetAxis(XInput.MouseX), Input.GetAxis(XInput.MouseY)));
            }
            return ret;
        }

        /// <summary>
        /// Yields an averaged delta Vector scaled by the current delta time (with multiple touches support).
        /// </summary>
        Vector2 GetDeltaScaledAvg()
        {
            return Util.GetAvg(GetDeltaScaled());
        }

    }
}
