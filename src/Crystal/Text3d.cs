/*
 * Set writes to the assigned Text only when one is assigned, and Deactivate destroys the whole
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Crystal
{
    public class Text3d : MonoBehaviour
    {
        [SerializeField] private Text TxtBody;

        public void Deactivate()
        {
            Destroy(gameObject);
        }

        public void Set(string text)
        {
            if (TxtBody != null)
            {
                TxtBody.text = text;
            }
        }
    }
}
