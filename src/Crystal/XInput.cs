using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Crystal
{
    /// <summary>
    /// Utility class for accomodating multiple touch input and mouse input in the same program
    /// </summary>
    public static class XInput
    {
        /// <summary>
        /// These are the corresponding mouse buttons to use for XInput
        /// </summary>
        public const int LMB = 0;
        public const int RMB = 1;
        public const int MMB = 2;

        /// <summary>
        /// Touch or standalone input used
        /// </summary>
        public static bool IsTouch()
        {
            // Only iOS, Android and Tizen use touch; every other platform, touch-capable or not,
            // takes the mouse paths.
            return (Application.platform == RuntimePlatform.IPhonePlayer) || (Application.platform == RuntimePlatform.Android) ||
               (Application.platform == RuntimePlatform.TizenPlayer);
        }

        /// <summary>
        /// Mouse input used
        /// </summary>
        public static bool IsStandalone()
        {
            return Util.IsStandalone();
        }

        /// <summary>
        /// Pressure-sensitive screen supported?
        /// </summary>
        public static bool IsPressure()
        {
            return Input.touchPressureSupported;
        }

        /// <summary>
        /// Utility for converting screen coordinates in pixels to normalised coordinates in percentage of screen
        /// </summary>
        /// <param name="pxlCoords">Coordinates in pixels</param>
        public static Vector2 ToScreenPct(Vector2 pxlCoords)
        {
            // The result is a fraction of the screen, not 0–100: (540, 960) on a 1080x1920 screen
            // gives (0.5, 0.5).
            return new Vector2(pxlCoords.x / Screen.width, pxlCoords.y / Screen.height);
        }

        /// <summary>
        /// Converts the list of Vector2 from pixel coordinates to a list of Vector2 in normalised screen percent coordinates 
        /// </summary>
        /// <param name="pxlCoords">List of Vectors in pixel coordinates</param>
        public static List<Vector2> ToScreenPct(List<Vector2> pxlCoords)
        {
            // Capacity is preset and output order matches input order.
            List<Vector2> list = new List<Vector2>(pxlCoords.Count);
            foreach (Vector2 pxl in pxlCoords)
                list.Add(ToScreenPct(pxl));
            return list;
        }

        /// <summary>
        /// Yields the number of inputs being held (mouse or touch)
        /// </summary>
        public static int HeldCount()
        {
            // Touch gives any number of fingers; mouse gives 0 to 3, one per held button.
            int count = 0;
            if (IsTouch())
                count = Input.touchCount;
            else
            {
                if (Input.GetMouseButton(LMB))
                    count++;
                if (Input.GetMouseButton(RMB))
                    count++;
                if (Input.GetMouseButton(MMB))
                    count++;
            }
            return count;
        }

        /// <summary>
        /// Yields the number of inputs that began (down) this frame (mouse or touch)
        /// </summary>
        public static int DownCount()
        {
            int count = 0;
            if (IsTouch())
            {
                foreach (Touch touch in Input.touches)
                {
                    if (touch.phase == TouchPhase.Began)
                        count++;
                }
            }
            else
            {
                if (Input.GetMouseButtonDown(LMB))
                    count++;
                if (Input.GetMouseButtonDown(RMB))
                    count++;
                if (Input.GetMouseButtonDown(MMB))
                    count++;
            }
            return count;
        }

        /// <summary>
        /// Yields the number of inputs that ended (up) this frame (mouse or touch)
        /// </summary>
        public static int UpCount()
        {
            int count = 0;
            if (IsTouch())
            {
                foreach (Touch touch in Input.touches)
                {
                    // Canceled touches count as released so that a touch the system drops is still
                    // reported once as up.
                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                        count++;
                }
            }
            else
            {
                if (Input.GetMouseButtonUp(LMB))
                    count++;
                if (Input.GetMouseButtonUp(RMB))
                    count++;
                if (Input.GetMouseButtonUp(MMB))
                    count++;
            }
            return count;
        }

        /// <summary>
        /// Yields true if there's any input being held (mouse or touch)
        /// </summary>
        public static bool IsHeld()
        {
            return HeldCount() > 0;
        }

        /// <summary>
        /// Yields true if there's any input began (down) this frame (mouse or touch)
        /// </summary>
        public static bool IsDown()
        {
            return DownCount() > 0;
        }

        /// <summary>
        /// Yields true if there's any input ended (up) this frame (mouse or touch)
        /// </summary>
        public static bool IsUp()
        {
            return UpCount() > 0;
        }

        /// <summary>
        /// Is there at least one input being held (mouse or touch) AND is it moving?
        /// </summary>
        public static bool IsMoving()
        {
            bool ret = false;
            if (IsTouch())
            {
                foreach (Touch touch in Input.touches)
                {
                    // Returns at the first touch that moved; a touch with zero deltaTime never
                    // counts as moving.
                    if (touch.deltaPosition.magnitude != 0 && touch.deltaTime != 0)
                        return true;
                }
            }
            else
            {
                // The mouse branch checks no buttons: any pointer motion or scroll counts as
                // moving.
                ret = Input.GetAxis(XInput.MouseX) != 0 || Input.GetAxis(XInput.MouseY) != 0 || Input.GetAxis(XInput.MouseScroll) != 0;
            }
            return ret;
        }

        /// <summary>
        /// These must match axis names set up in the project's input settings; Input.GetAxis throws
        /// for an unknown name.
        /// </summary>
        public static string MouseScroll = "Mouse ScrollWheel";  //Input axis for the scroll wheel for standalone
        public static string MouseX = "Mouse X";                //Input axis for horizontal mouse movement
        public static string MouseY = "Mouse Y";                //Input axis for vertical mouse movement

        /// <summary>
        /// Returns true if a Unity GUI element is selected in the scene
        /// </summary>
        public static bool IsGuiSelected()
        {
            // Needs an active EventSystem; with none, EventSystem.current is null and this throws.
            return EventSystem.current.currentSelectedGameObject != null;
        }

        /// <summary>
        /// Is any input (mouse or touch) over a Unity GUI element?
        /// </summary>
        public static bool IsGuiOver()
        {
            bool ret = false;
            if (IsTouch())
            {
                foreach (Touch touch in Input.touches)
                {
                    // Each touch is checked by its fingerId; the parameterless call below checks
                    // the mouse pointer.
                    if (EventSystem.current.IsPointerOverGameObject(touch.fingerId))
                        return true;
                }
            }
            else
            {
                ret = EventSystem.current.IsPointerOverGameObject();
            }
            return ret;
        }

        #region Retrievals

        /// <summary>
        /// Yields the list of input screen positions held (mouse or touch) in pixel coordinates
        /// </summary>
        public static List<Vector2> GetHeldPositionsPxl()
        {
            // Touch gives one entry per touch, possibly none; mouse always gives exactly one
            // entry, even with no button held.
            List<Vector2> list = new List<Vector2>();
            if (IsTouch())
            {
                foreach (Touch touch in Input.touches)
                    list.Add(touch.position);
            }
            else
                list.Add(Input.mousePosition);
            return list;
        }

        /// <summary>
        /// Yields the list input screen positions held (mouse or touch) in average pixel dimensions
        /// </summary>
        public static Vector2 GetHeldPositionsPxlAvg()
        {
            return Util.GetAvg(GetHeldPositionsPxl());
        }

        /// <summary>
        /// Yields the list of input screen positions held (mouse or touch) in normalised screen percentage dimensions
        /// </summary>
        public static List<Vector2> GetHeldPositionsPct()
        {
            return ToScreenPct(GetHeldPositionsPxl());
        }

        /// <summary>
        /// Yields the input screen positions held (mouse or touch) in average normalised screen percentage dimensions
        /// </summary>
        public static Vector2 GetHeldPositionsPctAvg()
        {
            return Util.GetAvg(GetHeldPositionsPct());
        }

        /// <summary>
        /// Yields the list of confirmed initial tap positions (down) this frame in pixel coordinates
        /// </summary>
        public static List<Vector2> GetDownPositionsPxl()
        {
            List<Vector2> list = new List<Vector2>();
            if (IsTouch())
            {
                foreach (Touch touch in Input.touches)
                {
                    if (touch.phase == TouchPhase.Began)
                        list.Add(touch.position);
                }
            }
            else if(IsDown())
                list.Add(Input.mousePosition);
            return list;
        }

        /// <summary>
        /// Yields the list of confirmed initial tap positions (down) this frame in average pixel dimensions
        /// </summary>
        public static Vector2 GetDownPositionsPxlAvg()
        {
            return Util.GetAvg(GetDownPositionsPxl());
        }

        /// <summary>
        /// Yields the list of confirmed initial tap positions (down) this frame in percentage of the screen dimensions
        /// </summary>
        public static List<Vector2> GetDownPositionsPct()
        {
            return ToScreenPct(GetDownPositionsPxl());
        }

        /// <summary>
        /// Yields the list of confirmed initial tap positions (down) this frame in average percentage of the screen dimensions
        /// </summary>
        public static Vector2 GetDownPositionsPctAvg()
        {
            return Util.GetAvg(GetDownPositionsPct());
        }

        /// <summary>
        /// Yields the list of confirmed last known tap positions (up) this frame in pixel coordinates
        /// </summary>
        public static List<Vector2> GetUpPositionsPxl()
        {
            List<Vector2> list = new List<Vector2>();
            if (IsTouch())
            {
                foreach (Touch touch in Input.touches)
                {
                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                        list.Add(touch.position);
                }
            }
            else if(IsUp())
                list.Add(Input.mousePosition);
            return list;
        }

        /// <summary>
        /// Yields the list of confirmed last known tap positions (up) this frame in average pixel dimensions
        /// </summary>
        public static Vector2 GetUpPositionsPxlAvg()
        {
            return Util.GetAvg(GetUpPositionsPxl());
        }

        /// <summary>
        /// Yields the list of confirmed last known tap positions (up) this frame in percentage of the screen dimensions
        /// </summary>
        public static List<Vector2> GetUpPositionsPct()
        {
            return ToScreenPct(GetUpPositionsPxl());
        }

        /// <summary>
        /// Yields the list of confirmed last known tap positions (up) this frame in average percentage of the screen dimensions
        /// </summary>
        public static Vector2 GetUpPositionsPctAvg()
        {
            return Util.GetAvg(GetUpPositionsPct());
        }

        /// <summary>
        /// Yields the list of touch input pressures or 1 for mouse
        /// </summary>
        public static List<float> GetPressures()
        {
            List<float> list = new List<float>();
            // Touch without pressure support also gives the single 1, whatever the number of
            // touches; with support and no touches the list is empty.
            if (IsTouch() && IsPressure())
            {
                foreach (Touch touch in Input.touches)
                    list.Add(touch.pressure);
            }
            else
            {
                list.Add(1);
            }
            return list;
        }

        /// <summary>
        /// Yields the average of the input pressures or 1 for mouse
        /// </summary>
        public static float GetPressuresAvg()
        {
            return Util.GetAvg(GetPressures());
        }

        /// <summary>
        /// Yields the highest input pressure or 1 for mouse
        /// </summary>
        public static float GetPressuresMax()
        {
            return Util.GetMax(GetPressures());
        }

        /// <summary>
        /// Yields the maximum possible input pressure or 1 when pressure is not available
        /// </summary>
        public static float GetPressureMaxPossible()
        {
            float ret = 1;
            // Takes the first touch's maximum for all touches; the count check avoids indexing an
            // empty array.
            if (IsTouch() && IsPressure() && Input.touchCount > 0)
                ret = Input.touches[0].maximumPossiblePressure;
            return ret;
        }

        #endregion
    }
}
