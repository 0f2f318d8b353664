/*
 * Startup object: it keeps itself alive across scene loads, exposes itself through the static main
 * and canvas fields, then loads the Home scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class LoadControl : MonoBehaviour
{
    public static GameObject canvas;
    public static LoadControl main;
    public Text textLoading;

    // Use this for initialization
    void Start()
    {
        main = this;
        // This must run before LoadScene, or the object would be unloaded with the current scene.
        DontDestroyOnLoad(gameObject);
        canvas = this.gameObject;
        SceneManager.LoadScene("Home");
    }
}
