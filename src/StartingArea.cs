/*
 * On play, hides every MainOnly object and creates the starting-area prefab under this object. On
 * restart, destroys that instance and shows the MainOnly objects again.
 */
using UnityEngine;

public class StartingArea : MonoBehaviour
{
	[SerializeField] private GameObject[] MainOnly;
    [SerializeField] private GameObject PfbStartingArea;
    
    /// <summary>
    /// Holds only the latest instance, and restart destroys whichever one this refers to.
    /// </summary>
    private GameObject ObjStartingArea;

	private void OnEnable()
	{
		EventManager.OnPlay += OnPlay;
		EventManager.OnRestart += OnRestart;
	}

	private void OnDisable()
	{
		EventManager.OnPlay -= OnPlay;
		EventManager.OnRestart -= OnRestart;
	}

	private void OnPlay()
	{
		SetMainOnly(false);
		SetStartingArea(true);
	}

	private void OnRestart()
	{
		SetStartingArea(false);
		SetMainOnly(true);
	}
	
	private void SetMainOnly(bool active)
	{
		foreach (GameObject i in MainOnly)
		{
			i.SetActive(active);
		}
	}
    
    private void SetStartingArea(bool load)
	{
	    if (load)
	    {
	        // The position passed to Instantiate is in world space, so the area sits at the world
	        // origin, not at this transform.
	        ObjStartingArea = Instantiate(PfbStartingArea, Vector3.zero, Quaternion.identity, transform);
	    }
	    else
	    {
	        Destroy(ObjStartingArea);
	    }
	}
}
