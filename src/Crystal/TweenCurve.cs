/*
 * Asset holding the AnimationCurve that Tween evaluates to shape interpolation.
 */
using UnityEngine;

namespace Crystal
{
    [CreateAssetMenu(fileName = "TweenCurve", menuName = "Crystal Framework/Tween Curve")]
    public class TweenCurve : ScriptableObject
    {
        public AnimationCurve Curve;
    }
}
