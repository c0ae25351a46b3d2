/*
 * Each frame advances a texture offset by Speed times the frame time, keeps each axis within (-1,
 * 1) using %, and applies it as the main texture offset of every material copy from PropMaterial.
 */
using UnityEngine;

namespace Crystal
{
    /// <summary>
    /// Scrolls an objects texture mapping.
    /// </summary>
    public class PropScroll : PropMaterial
    {
        [SerializeField] private Vector2 Speed;
        private Vector2 Offset;
        
        #region Behaviour
        void Update ()
        {

            Offset += Speed * Time.deltaTime;
            Offset = new Vector2 (Offset.x % 1, Offset.y % 1);

            for (int j = 0; j < Mats.Length; ++j)
            {
                Mats [j].mainTextureOffset = Offset;
            }

            Rend.materials = Mats;

            if (LogWrap.DbgPropAnim) { LogWrap.LogFormat (LogCat.PropAnim, "PropOffset: Offset {0}, Time {1}", Offset.ToString ("F3"), Time.time); }
        }
        #endregion
    }
}
