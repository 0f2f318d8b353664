/*
 * Persistent controller that survives scene loads and holds the shared prefabs, sprites, colors,
 * progress and audio. Start makes it the single static instance, loads every level folder from
 * Resources, prepares the stored star string and drives the loading screen together with the
 * static numberLoad counter and LoadFailBaseVideo. The navigation methods record the scene being
 * left in historyScene before loading the next one. Ads are reached through Ads.main, both for the
 * repeating banner and around the loading and home transitions.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Collections;

public class GameController : MonoBehaviour
{

    public enum Process { nomal, OnDialogShare }

    public GameObject linePrefab, lineEndedPrefab, lineShankPrefab,
        pointPrefab, pointCustomPrefab,
        pickPrefab,
        numberPrefab, mapPrefab, multiLineSankPrefab, arrowPrefab,
        levelPrefab,
        stagePrefab,
        popupRate, popupInvitePrefab;

    public Sprite[] number;
    public static GameController main;
    /// <summary>
    /// Set when the controller starts, with integer division (1920 px gives 480); later screen
    /// size changes don't update it.
    /// </summary>
    public static float heightPlay;
    /// <summary>
    /// Static, so it keeps counting across controller instances: it is raised in each Start that
    /// runs before loading has finished and again in LoadFailBaseVideo, and loading completes once
    /// it passes 2.
    /// </summary>
    public static byte numberLoad = 0;
    public int level, stage;
    public Process process;
    public Sprite spriteSpeakerOn, spriteSpeakerOff;
    public Color[] colors;
    public Color[] colorsNode;
    public int stageUnlock, levelUnlock;
    public string starRateStage;
    public string historyScene = string.Empty;
    /// <summary>
    /// Index 0 holds the prefabs of the "Level" folder, and index n holds those of "Level n", for
    /// consecutive n starting at 1.
    /// </summary>
    public List<GameObject[]> Levels=new List<GameObject[]>();
    public AudioSource[] audios;
    public GameObject canvas;
    public static bool loaded;
    public GameObject popup;
    public Sprite[] spriteAds;

    public bool ableInvite;

    // Use this for initialization
    void Start()
    {

        // The instance whose Start runs last wins, so the older controller is destroyed and main
        // points to the new one.
        if (main && main != this)
            Destroy(main.gameObject);

        main = this;
        DontDestroyOnLoad(gameObject);
        heightPlay = Screen.height / 4;

        process = Process.nomal;
        SoundController.volume = AudioListener.volume;
        audios = GetComponents<AudioSource>();

        int i = 1;

        spriteAds = Resources.LoadAll<Sprite>("MyGame");

        GameObject[] stages;

        // This entry is added even when the folder is empty, so Levels is never empty after Start.
        stages = Resources.LoadAll<GameObject>("Level");
        Levels.Add(stages);

        StartCoroutine(ShowBanner());

        // Loads "Level 1", "Level 2" and so on, stopping at the first folder with no prefabs, so a
        // gap in the numbering hides every later folder.
        while (this)
        {
            stages = Resources.LoadAll<GameObject>("Level " + i);
            if (stages != null && stages.Length > 0)
                Levels.Add(stages);
            else break;
            i++;
        }

        if (PlayerPrefs.HasKey("StarRate"))
            starRateStage = PlayerPrefs.GetString("StarRate");
        else
        {
            string temp = string.Empty;
            // Builds a string of 50 characters per level folder: with 3 folders, 149 'l'
            // characters follow a leading '0', giving 150 in all.
            for (i = (Levels.Count * 50) - 1; i > 0; i--)
                temp += "l";
            temp = "0" + temp;
            starRateStage = temp;
            PlayerPrefs.SetString("StarRate", temp);
        }

        // Once an earlier Start has finished loading, the menu canvas shows at once with no
        // loading screen.
        if (loaded)
        {
            canvas.SetActive(true);
        }
        else
        {
            ++numberLoad;

            // From the third start that is still unfinished on, the interstitial is shown and
            // reward videos are loaded right away.
            if (numberLoad > 2)
                LoadIsDone(false);


            StartCoroutine(LoadFailBaseVideo());
        }

        ableInvite = true;
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// When timeOut is true, loading finishes: the loading canvas is destroyed, this canvas is
    /// shown and loaded is set, which changes every later Start. When it is false, this only shows
    /// the interstitial and loads reward videos.
    /// </summary>
    public void LoadIsDone(bool timeOut)
    {
        if (timeOut)
        {
            Destroy(LoadControl.canvas);
            canvas.SetActive(true);

            loaded = true;
        }
        else
        {
            Ads.main.ShowInterstitial();
            Ads.main.LoadAllRewardVideo();
        }
    }

    public void Play()
    {
        // Records the scene being left before switching; the same step comes before each scene
        // change below.
        historyScene = SceneManager.GetActiveScene().name;
        SceneManager.LoadScene("ListLevel");
    }

    public void ShowListStage(int level)
    {
        historyScene = SceneManager.GetActiveScene().name;
        this.level = level;
        SceneManager.LoadScene("ListStage");
    }

    public void StartStage(int stage)
    {
        historyScene = SceneManager.GetActiveScene().name;
        this.stage = stage;
        SceneManager.LoadScene("GamePlay");

    }

    public void OnFinishStage()
    {
    }

    public void GoToHomeMenu()
    {

        if (Ads.main.IsInterstitialIsReady())
        {
            Ads.main.ShowInterstitial();
            Ads.todo = 1;
        }
        else
        {
            historyScene = SceneManager.GetActiveScene().name;
            SceneManager.LoadScene("Home");

        }
    }

    public void PlayButtonSound()
    {
        // Index 0 is the first AudioSource component that GetComponents returned in Start.
        audios[0].Play();
    }

    public void ShopButton()
    {

        historyScene = SceneManager.GetActiveScene().name;
        SceneManager.LoadScene("Shop");
    }

    /// <summary>
    /// Must be run with StartCoroutine; it blocks invites for 300 seconds and then allows them
    /// again.
    /// </summary>
    public IEnumerator DisableInvite()
    {
        ableInvite = false;

        yield return new WaitForSeconds(300);
        ableInvite = true;
    }

    IEnumerator ShowBanner()
    {
        // Asks for the banner again every 3 seconds, for as long as this controller exists.
        while (this)
        {
            yield return new WaitForSeconds(3);
            Ads.main.ShowBanner();
        }
    }

    /// <summary>
    /// Animates the loading text with one, two and three dots in turn, one step every 0.75 seconds,
    /// and then finishes loading through LoadIsDone(true).
    /// </summary>
    IEnumerator LoadFailBaseVideo()
    {
        byte i = 12;
        byte j = 0;

        // When this stored preference holds the one value checked here, the count is raised and
        // the animation runs until numberLoad reaches 3, with no fixed time limit.
        if (PlayerPrefs.HasKey("NoneAds1234444") && PlayerPrefs.GetString("NoneAds1234444") == "noads44441111")
        {
            ++numberLoad;

            while (numberLoad < 3)
            {
                switch (j)
                {
                    case 0:
                        LoadControl.main.textLoading.text = "Loading.";
                        j = 1;
                        break;
                    case 1:
                        LoadControl.main.textLoading.text = "Loading..";
                        j = 2;
                        break;
                    case 2:
                        LoadControl.main.textLoading.text = "Loading...";
                        j = 0;
                        break;
                }

                i--;

                yield return new WaitForSeconds(0.75f);
            }

            LoadIsDone(true);
        }
        else
        {
            // Otherwise 12 steps of 0.75 seconds make a 9 second wait, after which the count is
            // raised and loading finishes only if it now exceeds 2.
            while (i > 0)
            {

                switch (j)
                {
                    case 0:
                        LoadControl.main.textLoading.text = "Loading.";
                        j = 1;
                        break;
                    case 1:
                        LoadControl.main.textLoading.text = "Loading..";
                        j = 2;
                        break;
                    case 2:
                        LoadControl.main.textLoading.text = "Loading...";
                        j = 0;
                        break;
                }

                i--;

                yield return new WaitForSeconds(0.75f);
            }

            ++numberLoad;

            if (numberLoad > 2)
                LoadIsDone(true);
        }
    }

    public void AddHint(int number)
    {
        // Overwrites the stored hint count with number instead of adding to it.
        PlayerPrefs.SetInt("Hint123123", number);
    }

    public static int GetHint()
    {
        // Returns 0 when no hint count has ever been stored.
        if (PlayerPrefs.HasKey("Hint123123"))
            return PlayerPrefs.GetInt("Hint123123");

        return 0;
    }

    public void OnRateBtn()
    {
        // Keeps the new popup in popup so that HomeControl can hide it with the Escape key.
        popup = Instantiate(popupRate, canvas.transform);
    }
}
