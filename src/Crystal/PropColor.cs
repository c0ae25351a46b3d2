/*
 * Cycles the colour of every material copy held by PropMaterial through Colors, blending linearly
 * from each entry to the next over CycleTime seconds and wrapping from the last back to the first.
 * Each Update writes the colour to the main colour, or to ShaderProperty when one is named, then
 * reassigns the array to the renderer.
 */
using System;
using UnityEngine;

namespace Crystal
{
    /// <summary>
    /// Simple prop color that cycles between defined colors.
    /// </summary>
    public class PropColor : PropMaterial
    {
        [SerializeField] private float CycleTime = 2f;
        [SerializeField] private Color[] Colors;
        [SerializeField] private String ShaderProperty;
        private int ShaderId;

        #region Required Variables
        private float Elapsed;
        private int CurrIdx;
        /// <summary>
        /// Wraps after the last entry, e.g. with 3 colours index 2 is followed by 0.
        /// </summary>
        private int NextIdx { get { return (CurrIdx == Colors.Length - 1) ? 0 : CurrIdx + 1; } }

        private bool InvalidSettings;
        #endregion

        #region Behaviour
        protected override void Awake ()
        {
            base.Awake ();
            

            // With fewer than two colours Update does nothing, so the materials keep their
            // original colours.
            if (Colors.Length < 2)
            {
                InvalidSettings = true;
                LogWrap.LogError ("At least 2 colors need to be defined on " + name);
            }

            if (CycleTime <= 0)
            {
                CycleTime = 1;
                LogWrap.LogErrorFormat ("Cycle time is invalid on {0} (less than or equal to zero), it was reset to {1}", name, CycleTime);
            }

            if (!string.IsNullOrEmpty (ShaderProperty))
            {
                ShaderId = Shader.PropertyToID (ShaderProperty);
            }
        }

        void Update ()
        {
            if (!InvalidSettings)
            {
                Elapsed += Time.deltaTime;
                // Example: CycleTime 2 and 3 colours, Elapsed 5.0: 5 % 6 = 5, divided by 2 gives
                // index 2; blend factor (5 % 2) / 2 = 0.5, so halfway from colour 2 to colour 0.
                CurrIdx = (int) ((Elapsed % (CycleTime * Colors.Length)) / CycleTime);

                Color color = Color.Lerp (Colors [CurrIdx], Colors [NextIdx], (Elapsed % CycleTime) / CycleTime);

                for (int j = 0; j < Mats.Length; ++j)
                {
                    if (string.IsNullOrEmpty (ShaderProperty))
                    {
                        Mats [j].color = color;
                    }
                    else
                    {
                        Mats [j].SetColor (ShaderId, color);
                    }
                }

                Rend.materials = Mats;

                if (LogWrap.DbgPropAnim)
                {
                    LogWrap.LogFormat (LogCat.PropAnim, "PropColor: Elapsed {0}, CurrIdx {1}, NextIdx {2}", Elapsed.ToString ("F3"), CurrIdx, NextIdx);
                }
            }
        }
        #endregion
    }
}
