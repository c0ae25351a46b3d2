// Stand-in for Unity's UnityEngine.EventSystems.UIBehaviour: the base of every UI component.
using System;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
	}
}
