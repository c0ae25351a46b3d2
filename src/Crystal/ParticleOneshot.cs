using UnityEngine;

namespace Crystal
{
	/// <summary>
	/// Destroys this GameObject once all particle systems in its children have finished. 
	/// </summary>
	public class ParticleOneshot : MonoBehaviour
	{
		#region Private fields

		/// <summary>
		/// Cache reference to all particle systems in the children of this object.
		/// </summary>
		private ParticleSystem[] Particles;
		
		#endregion

        private void Awake()
        {
            // Only children present at Awake are cached; particle systems added later are ignored.
            this.Particles = this.GetComponentsInChildren<ParticleSystem>();
        }

        private void Update()
        {
            // With no particle systems among the children, IsAlive is false on the first Update
            // and the object is destroyed at once.
            if (!this.IsAlive())
            {
                Destroy(this.gameObject);
            }
        }

		#region Public methods

		/// <summary>
		/// Returns false if all underlying particles are no longer alive. 
		/// </summary>
		public bool IsAlive()
		{
			foreach (var p in Particles) {
				// ParticleSystem.IsAlive checks the system and its children, so a looping system
				// keeps the object forever.
				if (p.IsAlive ()) {
					return true;
				}
			}
			return false;
		}

		#endregion
	}
}
