/*
 * Loads a mesh prefab for the active avatar's theme and instantiates it as a child. When the
 * themed prefab is missing, it falls back to the Default variant. Subclasses set RscBase before
 * calling base.Awake, since Awake loads at once.
 */
using Crystal;
using UnityEngine;

public class ThemedAsset : MonoBehaviour
{
	protected string RscBase;
	private ThemeRsc RscTheme;

	private string RscString
	{
		get { return RscBase + RscTheme.ToString(); }
	}

	public GameObject ThemedMesh { get; protected set; }
	
	protected virtual void Awake()
	{
		LoadMesh();
	}

	private void LoadMesh()
	{
		if (string.IsNullOrEmpty(RscBase))
		{
			LogWrap.LogError("Invalid resource string on " + name);
		}
		else
		{
			var pfb = GetPrefab();
			ThemedMesh = Instantiate(pfb, transform.position, transform.rotation);
			// SetParent keeps the world pose given at instantiation.
			ThemedMesh.transform.SetParent(transform);
		}
	}
	
	private GameObject GetPrefab()
	{
		GameObject pfb = null;
		
		RscTheme = Avatars.GetActiveDefinition().Theme;
		
		if (RscTheme == ThemeRsc.Default)
		{
			pfb = Util.LoadResourceGO(RscString);
		}
		else
		{
			// For example, RscBase "Props/P" with theme T tries "Props/PT". If that is absent it
			// loads "Props/PDefault" and records Default as the theme.
			pfb = Resources.Load<GameObject>(RscString);  // avoid logging error on invalid asset, which will load default instead
		
			if (pfb == null)
			{
				RscTheme = ThemeRsc.Default;
				pfb = Util.LoadResourceGO(RscBase + "Default");
			}
		}

		return pfb;
	}
}
