/*
 * On Start, logs the size, lossy scale and Util.Vol result of each BoxCollider and SphereCollider
 * found on this object and its children, gathering the lines in one LogWrap and writing them out
 * together at the end.
 */
using UnityEngine;

namespace Crystal
{
	/// <summary>
	/// Both RequireComponent attributes make Unity add the two collider types, so each search below
	/// finds at least the ones on this object.
	/// </summary>
	[RequireComponent (typeof (BoxCollider))]
	[RequireComponent (typeof (SphereCollider))]
	public class DebugVol : MonoBehaviour
	{
		void Start ()
		{
			TestVol ();
		}

		private void TestVol ()
		{
			LogWrap log = new LogWrap (LogCat.Crystal);
			log.AppendLineFormat ("TestVol () on {0}:", name);

			BoxCollider [] boxes = GetComponentsInChildren <BoxCollider> ();
			foreach (BoxCollider box in boxes)
			{
				log.AppendLineFormat (" Box collider size = {0:F3}, lossy scale = {1:F3}, vol = {2:F3}", box.size, box.transform.lossyScale, Util.Vol (box));
			}

			SphereCollider [] spheres = GetComponentsInChildren <SphereCollider> ();
			foreach (SphereCollider sphere in spheres)
			{
				log.AppendLineFormat (" Sphere collider radius = {0:F3}, lossy scale = {1:F3}, vol = {2:F3}", sphere.radius, sphere.transform.lossyScale, Util.Vol (sphere));
			}

			log.Output ();
		}
	}
}
