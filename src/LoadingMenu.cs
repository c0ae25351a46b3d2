using UnityEngine.SceneManagement;

using UnityEngine;
using UnityEngine.UI;


public class LoadingMenu : MonoBehaviour {
    [SerializeField] private string LoadLevel = "Main";
    private bool Loading = false;
    
    // Just load settings and then hang out until the tweens finish
    private void Start() {
        // Settings must be ready before the next scene loads.
        Settings.Init();
    }

    // Let's Go! This is called when one of the tween events is hit
    public void Load() {
        // Guards against several tween events starting the scene load more than once.
        if (!Loading) {
            Loading = true;
            SceneManager.LoadSceneAsync(LoadLevel);
        }
    }
}
