/*
 * Shows the mega coin reward, computed once on wake, as a plus sign before Coins.Mult times
 * Coins.Mega.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Crystal
{
    public class MegaCoinText : Text3d
    {
        //*********************************
        // Setup and Takedown
        //*********************************
        void Awake()
        {
            Set("+" + (Coins.Mult * Coins.Mega));
        }
    }
}
