/*
 * Runs the whole game flow through one MonoBehaviour that other scripts reach via the static
 * Instance: main menu, level select, level loading with a countdown, crash and win screens, pause,
 * and keyboard driving input. Screens are GameObjects switched on and off, and Update reads which
 * ones are active to decide whether a click opens level select, whether the run timer ticks, and
 * whether keys are passed to Motorcycle_Controller.Instance. Progress is kept in PlayerPrefs:
 * "levelMax" for the highest unlocked level, "best"+n for best times, and "CheckPoint"+n and
 * "CheckPointTime"+n for a respawn point, which LoadLevelCoroutine reads and DeleteCheckpoint
 * clears. Loading, crash slow-motion and music fades run as coroutines, and Time.timeScale is
 * shared state set by pause, crash and load alike. Login, online saves and leaderboards go through
 * Idnet.I.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using ChartboostSDK;

public class MenuManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so callers must not use it before this component has woken; if a second
    /// instance wakes, it replaces the first.
    /// </summary>
    public static MenuManager Instance = null;

    public GameObject _LevelButtonPrefab;
    public GameObject _LevelButtonsContainer;

    public GameObject _MTTitle;
    public GameObject _ATVTitle;

    public GameObject _MainMenu;
    public GameObject _LevelSelect;
    public GameObject _LoadScreen;
    public GameObject _PausedScreen;
    public GameObject _WinScreen;
    public GameObject _CrashedScreen;
    public GameObject _GameScreen1;
    public GameObject _GameScreen2;
    public GameObject _CrashedSubScreen;
    public GameObject _SkipLevel;
    public GameObject _TwoImage;
    public GameObject _LoadingImage;

    public GameObject _LoginPanel;
    public GameObject _BlackListPanel;
    public GameObject _CreditsPanel;
    public GameObject _LogOutButton;
    public GameObject _HighScoresButton;
    public GameObject _FBButton;
    public GameObject _MoreGamesButton;
    public GameObject _FBButton2;
    public GameObject _MoreGamesButton2;
    public GameObject _PleaseWaitText;

    /// <summary>
    /// The current level, starting at 1. It builds the PlayerPrefs keys for checkpoints and best
    /// times and the Resources path "Level"+n, so changing it before DeleteCheckpoint would clear a
    /// different level's keys.
    /// </summary>
    public int _LevelNumber;
    /// <summary>
    /// Filled from PlayerPrefs in LocalSavesButton or from the server value in the online login
    /// flow.
    /// </summary>
    public int _LevelMax;

    /// <summary>
    /// Replaced in Start by _MotoPrefab or _ATVPrefab; this is the prefab LoadLevelCoroutine
    /// spawns.
    /// </summary>
    public GameObject _MotorCyclePrefab;
    public GameObject _MotoPrefab;
    public GameObject _ATVPrefab;
    public GameObject _MotoGhostPrefab;
    public GameObject _ATVGhostPrefab;

    public bool _IsOnGround = true;

    /// <summary>
    /// Guards Crashed so that only one CrashedCoroutine starts per run; LoadLevelCoroutine sets it
    /// back to false.
    /// </summary>
    public bool _Crashed = false;
    /// <summary>
    /// -1 means no restart button is held; 0 or more counts the seconds it has been held, advanced
    /// in Update.
    /// </summary>
    private float _RestartTimer = -1;
    private bool _ShowVideoAd = true;

    /// <summary>
    /// Seconds of the current run. It restarts at 0, or at the saved checkpoint time when a
    /// checkpoint exists.
    /// </summary>
    public float _LevelTimer = 0;
    /// <summary>
    /// Incremented once per crash and reset to 0 by DeleteCheckpoint.
    /// </summary>
    private int _DeathCount = 0;

    private int _moreGamesBadgeCount = -1;
    /// <summary>
    /// Finished adds a world-best line to the win text only when this is not empty.
    /// </summary>
    private string _WorldBestTime = string.Empty;

    /// <summary>
    /// Its integer value indexes _SubTitles, _GameVersions and _NumLevels, and its parity picks the
    /// vehicle in Start.
    /// </summary>
    public GameName _GameName = GameName.ATVBeach;
    private int _DeathCountMax = 5;

    public Text _SubTitleText;

    public Text _TimeLabel;
    public Text _DistanceLabel;
    public Text _LevelLabel;
    public Text _WinLabel;
    public Text _SoundLabel;
    public Text _CrashedLabel;
    public Text _TapToStartLabel;
    public Text _PauseInfoLabel;
    public Text _UserText;
    public Text _UserText2;

    public Image _Overlay;
    public Text _LoadingLabel;
    public ScrollRect _ScrollRect;

    public CameraShake _CameraShake;
    public AudioSource _SFXSource;
    public AudioSource _MusicAudioSource;

    public AudioClip _CountDownClip;
    public AudioClip _CrashedClip;
    public AudioClip _WinClip;
    public AudioClip _ButtonClip;

    /// <summary>
    /// These arrays are indexed by (int)_GameName where they are read, so each must have an entry
    /// for every GameName value used.
    /// </summary>
    public string[] _AdMobBanners;
    public string[] _AdMobInters;
    public string[] _UnityAdIds;
    public PlayButton _PlayButton;
    public string[] _GCNames;
    public string[] _SubTitles;
    public string[] _IDNetIds;
    public int[] _NumLevels;
    public int[] _GameVersions;

    /// <summary>
    /// Looked up after each level spawns. Update tests both before use, because a destroyed Unity
    /// object compares as false.
    /// </summary>
    private Transform _FinishTransform;
    private Transform _PlayerTransform;
	public GameObject _Y8Button;
	public GameObject _IDNetButton;
	/// <summary>
	/// Static, so it lives beyond this instance and lets auto-login run at most once per
	/// application session.
	/// </summary>
	private static bool _HasAutoLoggedIn;
    
    void Awake()
    {
        // Assigned in Awake, which Unity runs before any Start, so other scripts can use Instance
        // from their own Start.
        Instance = this;

        // Online and link buttons start hidden; the login flow shows only the logout button.
        _FBButton.SetActive(false);
        _MoreGamesButton.SetActive(false);
        _FBButton2.SetActive(false);
        _MoreGamesButton2.SetActive(false);
		_Y8Button.SetActive (false);
		_IDNetButton.SetActive (false);
		_LogOutButton.SetActive (false);
		_HighScoresButton.SetActive(false);
        
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void openRequestFailedEvent(string error)
    {
    }


    void contentRequestFailedEvent(string error, string error2)
    {
    }

    void Start()
    {
        // Seeds level 1 as unlocked on first run. Finished and LoadNextLevel compare against
        // GetInt("levelMax"), which would return 0 if the key were missing.
        if (!PlayerPrefs.HasKey("levelMax"))
        {
            PlayerPrefs.SetInt("levelMax", 1);
            PlayerPrefs.Save();
        }

        // Raises music volume toward 0.5 while the menu is showing.
        StartCoroutine(FadeMusic(true));

        // Replaces any inspector value with the PlayButton on this same GameObject, which records
        // runs and plays back the ghost.
        _PlayButton = GetComponent<PlayButton>();

        // Even enum values use the motorcycle title, prefab and ghost, and odd values use the ATV
        // ones; for example a value of 4 picks the motorcycle and 3 picks the ATV.
        if ((int)_GameName % 2 == 0)
        {
            _MTTitle.SetActive(true);
            _ATVTitle.SetActive(false);

            _MotorCyclePrefab = _MotoPrefab;
            _PlayButton.playbackCharacterPrefab = _MotoGhostPrefab.GetComponent<InputVCR>();
        }
        else
        {
            _MTTitle.SetActive(false);
            _ATVTitle.SetActive(true);

            _MotorCyclePrefab = _ATVPrefab;
            _PlayButton.playbackCharacterPrefab = _ATVGhostPrefab.GetComponent<InputVCR>();
        }

        _SubTitleText.text = _SubTitles[(int)_GameName];

        // A version value of 1 hides _TwoImage; any other value shows it.
        if (_GameVersions[(int)_GameName] == 1)
        {
            _TwoImage.SetActive(false);
        }
        else
        {
            _TwoImage.SetActive(true);
        }
    }

    IEnumerator PopulateLevelButtons()
    {
        _PleaseWaitText.SetActive(false);

        // Clears buttons from an earlier visit. Unity destroys objects at the end of the frame, so
        // the short wait below lets the old buttons disappear before new ones are added.
        foreach (Transform child in _LevelButtonsContainer.transform)
        {
            Destroy(child.gameObject);
        }

        yield return new WaitForSeconds(0.1f);

        // One button per level of the current game, numbered from 1; for example a count of 10
        // gives buttons 1 to 10.
        for (int i = 0; i < _NumLevels[(int)_GameName]; i++)
        {
            GameObject levelButton = (GameObject)Instantiate(_LevelButtonPrefab);
            levelButton.transform.SetParent(_LevelButtonsContainer.transform, false);
            levelButton.GetComponent<LevelButtonScript>().SetLevelNumber(i + 1);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // On the main menu, a left click anywhere opens level select.
        if (_MainMenu.activeSelf)
        {
            if (Input.GetMouseButtonDown(0))
            {
                LoadLevelSelect();
            }
        }
        else
        {
            // On the pause screen, Escape resumes through PausePressed.
            if (_PausedScreen.activeSelf && Input.GetKeyDown(KeyCode.Escape))
            {
                PausePressed();
            }

            // The run timer and driving keys only work while the in-game HUD is up and the load
            // screen is gone. Time spent counting down or on crash and pause screens is not
            // counted. Skipped in the frame that Escape resumes, so the same press doesn't pause
            // again.
            else if (!_LoadScreen.activeSelf && _GameScreen2.activeSelf)
            {
                _LevelTimer += Time.deltaTime;

                if (_TimeLabel)
                {
                    // TimeSpan splits the seconds into parts; for example 75.437 s gives Minutes
                    // 1, Seconds 15 and Milliseconds 437, shown as "01:15:43". Minutes wraps after
                    // 59 because TimeSpan.Minutes only holds 0 to 59.
                    System.TimeSpan t = System.TimeSpan.FromSeconds(_LevelTimer);
                    _TimeLabel.text = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Minutes, t.Seconds, t.Milliseconds / 10);
                }

                if (_FinishTransform && _PlayerTransform)
                {
                    // Heights are zeroed so only horizontal distance counts; for example finish
                    // (100,5,0) and player (40,20,0) show "60m".
                    Vector3 posFin = _FinishTransform.position;
                    posFin.y = 0;
                    Vector3 posPla = _PlayerTransform.position;
                    posPla.y = 0;

                    _DistanceLabel.text = "Distance To Finish: " + Mathf.RoundToInt(Vector3.Distance(posFin, posPla)) + "m";
                }

                //Button input on keys
                if (Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.W))
                {
                    AccelerateStop();
                }
                else if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W))
                {
                    AccelerateStart();
                }

                if (Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.S))
                {
                    BrakeStop();
                }
                else if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
                {
                    BrakeStart();
                }

                if (Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.A))
                {
                    LeftStop();
                }
                else if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
                {
                    LeftStart();
                }

                if (Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.D))
                {
                    RightStop();
                }
                else if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
                {
                    RightStart();
                }

                if (Input.GetKeyDown(KeyCode.R))
                {
                    Restart();
                }

                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    PausePressed();
                }
            }

            // Counts while a restart button is held, using scaled time, so it does not advance
            // while timeScale is 0. After more than 1 second it restarts from the course start and
            // returns to -1, so RestartButtonEnd then loads nothing more.
            if (_RestartTimer >= 0)
            {
                _RestartTimer += Time.deltaTime;

                if (_RestartTimer > 1)
                {
                    _RestartTimer = -1;
                    RestartCourse();
                }
            }
        }
    }

    public void LoadMainMenu()
    {
        // Ends the current recording before the player is destroyed.
        _PlayButton.StopRecording();
        _MainMenu.SetActive(true);
        _PausedScreen.SetActive(false);
        _Overlay.gameObject.SetActive(true);
        // Alpha is set just above 0 and cross-faded to 1 over zero seconds, so the overlay is
        // fully opaque at once.
        _Overlay.canvasRenderer.SetAlpha(0.01f);
        _Overlay.CrossFadeAlpha(1.0f, 0.0f, false);

        GameObject oldPlayer = GameObject.FindGameObjectWithTag("Player");
        if (oldPlayer)
        {
            Destroy(oldPlayer);
        }

        // Clears any pause or crash slow-motion left from the run.
        Time.timeScale = 1;

        StartCoroutine(FadeMusic(true));
    }

    public void LoadLevelSelect()
    {
        // Both coroutines start together: one rebuilds the buttons while the other switches the
        // screens.
        StartCoroutine(PopulateLevelButtons());
        StartCoroutine(LoadLevelSelectCoroutine());
    }

    IEnumerator LoadLevelSelectCoroutine()
    {
        // Resets time so the level select is never left paused or slowed.
        Time.timeScale = 1;

        StartCoroutine(FadeMusic(true));

        GameObject oldPlayer = GameObject.FindGameObjectWithTag("Player");
        if (oldPlayer)
        {
            Destroy(oldPlayer);
        }

        _WinScreen.SetActive(false);
        _PausedScreen.SetActive(false);
        _GameScreen1.SetActive(false);
        _GameScreen2.SetActive(false);
        _LoginPanel.SetActive(false);
        _MainMenu.SetActive(false);
        _LevelSelect.SetActive(true);

        yield return null;
    }

    public void Restart()
    {
        // Reloads the same level number, so LoadLevelCoroutine keeps its checkpoint and the player
        // respawns there.
        LoadLevel(_LevelNumber);
    }

    public void RestartButtonStart()
    {
        _RestartTimer = 0;
    }

    /// <summary>
    /// A press shorter than 1 second reloads from the last checkpoint. A longer hold drops the
    /// checkpoint first; if Update already restarted the course (timer -1), nothing more loads.
    /// The timer goes back to -1 so Update stops counting.
    /// </summary>
    public void RestartButtonEnd()
    {
        if (_RestartTimer >= 1)
        {
            RestartCourse();
        }
        else if (_RestartTimer >= 0)
        {
            Restart();
        }

        _RestartTimer = -1;
    }

    public void RestartCourse()
    {
        // Removes the checkpoint first, so the reload spawns at StartPosition with the timer at 0.
        DeleteCheckpoint();
        LoadLevel(_LevelNumber);
    }

    public void PlayAgain()
    {
        LoadLevel(_LevelNumber);
    }

    public void SkipLevel()
    {
        // Shows the default Unity Ads placement (null) and passes the outcome to LoadNextLevel
        // once the ad closes.
        ShowOptions o = new ShowOptions();
        o.resultCallback += WatchAdCallback;
        Advertisement.Show(null, o);
    }

    void WatchAdCallback(ShowResult result)
    {
        // Run code depending on success of ad watch.
        LoadNextLevel(result);
    }

    public void LoadLevel(int levelNumber)
    {
        StartCoroutine(LoadLevelCoroutine(levelNumber));
    }

    IEnumerator LoadLevelCoroutine(int levelNumber)
    {
        // Hides the user name and logout button while a level is played.
        _UserText.gameObject.SetActive(false);
		_LogOutButton.SetActive (false);
        // The string form only stops coroutines started by name, which is how Crashed starts
        // CrashedCoroutine, so a pending crash countdown cannot fire a second Restart.
        StopCoroutine("CrashedCoroutine");

        yield return new WaitForEndOfFrame();

        // Restores normal time so the WaitForSeconds steps below last their real length after a
        // pause or crash slow-motion.
        Time.timeScale = 1;

        _Overlay.gameObject.SetActive(true);
        _Overlay.canvasRenderer.SetAlpha(0.01f);
        _Overlay.CrossFadeAlpha(1.0f, 0.0f, false);

        _LoadingImage.SetActive(true);
        _LoadingLabel.text = "LOADING";

        _LoadScreen.SetActive(true);
        _PausedScreen.SetActive(false);
        _LevelSelect.SetActive(false);
        _CrashedScreen.SetActive(false);
        _GameScreen1.SetActive(false);
        _GameScreen2.SetActive(false);

        // A checkpoint survives only when the same level reloads; switching levels clears the old
        // level's keys while _LevelNumber still names it.
        if (levelNumber != _LevelNumber)
        {
            DeleteCheckpoint();
        }

        _LevelNumber = levelNumber;

        GameObject oldPlayer = GameObject.FindGameObjectWithTag("Player");
        if (oldPlayer)
        {
            Destroy(oldPlayer);
        }

        // The overlay is opaque now, so the old level is torn down and the new one built out of
        // sight.
        yield return new WaitForSeconds(1);

        // Every object tagged "Level" is removed, so only one level exists at a time.
        GameObject[] oldLevels = GameObject.FindGameObjectsWithTag("Level");
        foreach (var old in oldLevels)
        {
            Destroy(old);
        }

        // Loads a prefab named "Level" plus the number, for example "Level3"; a missing prefab
        // leaves level null and Instantiate fails.
        var level = Resources.Load("Level" + levelNumber) as GameObject;

        yield return new WaitForSeconds(1);

        Instantiate(level, Vector3.zero, Quaternion.identity);

        // The level prefab must contain objects named "StartPosition" and "CameraSpline" and one
        // tagged "Finish".
        GameObject startPosition = GameObject.Find("StartPosition");

        GameObject player;

        if (PlayerPrefs.HasKey("CheckPoint" + _LevelNumber))
        {
            // The saved string is the checkpoint object's name. Its collider is turned off so
            // respawning on it does not trigger it again, and the vehicle appears 2 units above
            // it.
            GameObject checkpoint = GameObject.Find(PlayerPrefs.GetString("CheckPoint" + _LevelNumber));
            checkpoint.GetComponent<Collider>().enabled = false;
            checkpoint.GetComponent<CheckPointController>().Activate();

            player = Instantiate(_MotorCyclePrefab, checkpoint.transform.position + new Vector3(0, 2, 0), Quaternion.identity) as GameObject;

            // The run timer resumes from the time saved with the checkpoint, and
            // "CurrentCheckpoint" records which checkpoint is active.
            _LevelTimer = PlayerPrefs.GetFloat("CheckPointTime" + Instance._LevelNumber);
            PlayerPrefs.SetString("CurrentCheckpoint", PlayerPrefs.GetString("CheckPoint" + _LevelNumber));
            PlayerPrefs.Save();
        }
        else
        {
            player = Instantiate(_MotorCyclePrefab, startPosition.transform.position, Quaternion.identity) as GameObject;
            _LevelTimer = 0;

            // Without a checkpoint there is no current one either, so any stale value is removed.
            PlayerPrefs.DeleteKey("CurrentCheckpoint");
        }

        _FinishTransform = GameObject.FindGameObjectWithTag("Finish").transform;
        // Relies on Motorcycle_Controller.Instance already referring to the vehicle just spawned.
        _PlayerTransform = Motorcycle_Controller.Instance.body.transform;

        // Fills the distance label once before Update starts refreshing it.
        if (_FinishTransform && _PlayerTransform)
        {
            Vector3 posFin = _FinishTransform.position;
            posFin.y = 0;
            Vector3 posPla = _PlayerTransform.position;
            posPla.y = 0;

            _DistanceLabel.text = "Distance To Finish: " + Mathf.RoundToInt(Vector3.Distance(posFin, posPla)) + "m";
        }

        _LevelLabel.text = "Level " + _LevelNumber;

        System.TimeSpan t = System.TimeSpan.FromSeconds(_LevelTimer);
        _TimeLabel.text = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Minutes, t.Seconds, t.Milliseconds / 10);

        _Crashed = false;
        CameraController.Instance._CameraSpline = GameObject.Find("CameraSpline").GetComponent<Spline>();

        // The overlay fades out over 3 seconds while the countdown below runs.
        _Overlay.CrossFadeAlpha(0.01f, 3.0f, false);

        CanvasGroup cG = _GameScreen1.GetComponent<CanvasGroup>();
        cG.alpha = 1;

        _Y8Button.SetActive (false);
		_IDNetButton.SetActive (false);

        StartCoroutine(FadeMusic(false));

        _LoadingImage.SetActive(false);

        // The countdown shows 3, 2, 1 and GO about one second apart, with a click on each number
        // and a separate clip on GO. The first HUD appears at "1".
        yield return new WaitForEndOfFrame();
        _LoadingLabel.text = "3";

        yield return new WaitForEndOfFrame();
        _SFXSource.PlayOneShot(_ButtonClip);

        yield return new WaitForSeconds(1);
        _LoadingLabel.text = "2";
        _SFXSource.PlayOneShot(_ButtonClip);

        yield return new WaitForSeconds(1);
        _LoadingLabel.text = "1";
        _SFXSource.PlayOneShot(_ButtonClip);

        _GameScreen1.SetActive(true);

        yield return new WaitForSeconds(1);

        _SFXSource.PlayOneShot(_CountDownClip);
        _LoadingLabel.text = "GO";
        
        _Overlay.gameObject.SetActive(false);

        // The wheels are released only at GO, so the vehicle cannot move during the countdown.
        if (Motorcycle_Controller.Instance != null)
        {
            Motorcycle_Controller.Instance.UnFreezeWheels();
        }

        // Showing _GameScreen2 with the load screen gone is the condition Update uses to start the
        // timer and driving keys.
        _GameScreen2.SetActive(true);
        _LoadScreen.SetActive(false);

        // Recording of this run and ghost playback start at the same moment, so both line up with
        // the timer.
        _PlayButton.StartRecording();
        _PlayButton.StartPlay();

        // Fades the first HUD group from 1 down to 0.3 over about 0.7 s of scaled time.
        float alpha = 1;
        while (alpha > 0.3f)
        {
            cG.alpha = alpha;
            alpha -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    public void Crashed()
    {
        // Crashes are ignored while paused; _Crashed lets only the first crash of a run start the
        // coroutine.
        if (_PausedScreen.activeSelf)
        {
            return;
        }

        if (!_Crashed)
        {
            _Crashed = true;
            // Started by name so that LoadLevelCoroutine can stop it by name.
            StartCoroutine("CrashedCoroutine");
        }
    }

    IEnumerator CrashedCoroutine()
    {
        _DeathCount++;
        
        _CrashedSubScreen.SetActive(false);
        _SkipLevel.SetActive(false);
        _CameraShake.DoShake(0.1f);
        _CrashedLabel.gameObject.SetActive(false);
        _GameScreen1.SetActive(false);
        _GameScreen2.SetActive(false);

        _SFXSource.PlayOneShot(_CrashedClip);

        // Slow motion starts at 0.8 and falls by half of each frame's scaled delta until it drops
        // below 0.3. The steps shrink as time slows, so the fall takes longer than a simple count
        // would suggest.
        Time.timeScale = 0.8f;
        while (Time.timeScale > 0.3f)
        {
            Time.timeScale -= Time.deltaTime * 0.5f;
            yield return new WaitForEndOfFrame();
        }

        _CrashedScreen.SetActive(true);
        _PlayButton.StopRecording();

        _CrashedLabel.gameObject.SetActive(true);
        _CrashedLabel.text = "Restarting from last checkpoint in 3 seconds\n";
        _CrashedLabel.text += "Tap For More";

        float timer = 3;

        // The timer uses unscaled time because timeScale stays slowed. Any key or mouse button, or
        // an active _SkipLevel, stops the countdown and shows the crash options instead.
        while (timer > 0)
        {
            if (_SkipLevel.activeSelf || Input.anyKey)
            {
                timer = 0;
                _CrashedSubScreen.SetActive(true);
                _CrashedLabel.gameObject.SetActive(false);
            }
            else
            {
                // The label rounds the remaining time, so it reads 3, 2 and then 1 while the timer
                // is between 0.5 and 1.5.
                _CrashedLabel.text = "Restarting from last checkpoint in " + Mathf.RoundToInt(timer) + " seconds\n";
                _CrashedLabel.text += "Tap For More";

                timer -= Time.unscaledDeltaTime;

                // Restarting at 0.5 rather than 0 makes the reload come as the label shows 1.
                // Restart keeps the checkpoint, so the player returns to it.
                if (timer <= 0.5f)
                {
                    Restart();
                    yield break;
                }
                else
                {
                    yield return new WaitForEndOfFrame();
                }
            }
        }

        yield return null;
    }

    public void Finished()
    {
        // Finishing the highest unlocked level unlocks the next one. For example, level 4 with
        // levelMax 4 stores 5, while replaying level 2 leaves it unchanged.
        int levelMax = PlayerPrefs.GetInt("levelMax");

        if (_LevelNumber >= levelMax)
        {
            PlayerPrefs.SetInt("levelMax", _LevelNumber + 1);
            PlayerPrefs.Save();
        }

        _GameScreen1.SetActive(false);
        _GameScreen2.SetActive(false);
        _WinScreen.SetActive(true);

        // A finished level drops its checkpoint, so the next attempt starts from the beginning.
        DeleteCheckpoint();

        // A best time is stored the first time a level is finished and afterwards only when the
        // new time is lower.
        if (PlayerPrefs.HasKey("best" + _LevelNumber))
        {
            if (_LevelTimer < PlayerPrefs.GetFloat("best" + _LevelNumber))
            {
                PlayerPrefs.SetFloat("best" + _LevelNumber, _LevelTimer);
                PlayerPrefs.Save();
            }
        }
        else
        {
            PlayerPrefs.SetFloat("best" + _LevelNumber, _LevelTimer);
            PlayerPrefs.Save();
        }

        // Copies the HUD label, so the win text shows the same formatted time the player saw.
        _WinLabel.text = "YOUR TIME: " + _TimeLabel.text;
        if (_WorldBestTime != string.Empty)
        {
            _WinLabel.text += "\nWORLD BEST: " + _WorldBestTime;
        }

        _SFXSource.PlayOneShot(_WinClip);
    }

    public void LoadNextLevelButtonPress()
    {
        // Passes Skipped, so this path always calls LoadNextLevel(false).
        LoadNextLevel(ShowResult.Skipped);
    }

    public void LoadNextLevel(ShowResult showResult)
    {
        if (showResult == ShowResult.Finished)
        {
            LoadNextLevel(true);
        }
        else
        {
            LoadNextLevel(false);
        }
    }

    private void ScorePostedCallback(long l, System.Exception e)
    {
        // Both arguments are ignored; the callback only opens the timed leaderboard for the
        // current level.
        Idnet.I.TimerLeaderboard = true;
        Idnet.I.Leaderboard("Level " + _LevelNumber);
    }
    
    public void LoadNextLevel(bool finished)
    {
        // Clears the checkpoint keys while _LevelNumber still names the level just left.
        DeleteCheckpoint();

        _CrashedScreen.SetActive(false);
        _WinScreen.SetActive(false);

        int levelMax = PlayerPrefs.GetInt("levelMax");

        // Same unlock rule as Finished, so reaching this path without finishing still unlocks the
        // next level.
        if (_LevelNumber >= levelMax)
        {
            PlayerPrefs.SetInt("levelMax", _LevelNumber + 1);
            PlayerPrefs.Save();
        }

        _LevelNumber += 1;

        // Levels 1 to 10 load in turn. Moving past 10 makes the overlay opaque and returns to
        // level select; for example 10 becomes 11 and goes to level select.
        if (_LevelNumber < 11)
        {
            LoadLevel(_LevelNumber);
        }
        else
        {
            _Overlay.gameObject.SetActive(true);
            _Overlay.canvasRenderer.SetAlpha(0.01f);
            _Overlay.CrossFadeAlpha(1.0f, 0.0f, false);

            LoadLevelSelect();
        }
    }

    public void PausePressed()
    {
        // Exactly 1 means running, and that pauses. Any other value, including 0 set here, takes
        // the resume branch and sets it back to 1.
        if (Time.timeScale == 1)
        {
            _PausedScreen.SetActive(true);
            _GameScreen1.SetActive(false);
            _GameScreen2.SetActive(false);
            Time.timeScale = 0;
        }
        else
        {
            _PausedScreen.SetActive(false);
            _GameScreen2.SetActive(true);
            Time.timeScale = 1;
            _GameScreen1.SetActive(true);
        }
    }

    public void OnGround()
    {
        // Only sets the flag; other scripts call these two methods to report ground contact.
        _IsOnGround = true;
    }

    public void OffGround()
    {
        _IsOnGround = false;
    }
    
    public void MoreGamesButton1()
    {
        Application.OpenURL("https://games.example/apps/offroad");
    }

    public void MoreGamesButton2()
    {
        Application.OpenURL("https://games.example/apps/winter");
    }

    public void MoreGamesButton3()
    {
        Application.OpenURL("https://games.example/apps/beach");
    }
    
    public void AccelerateStart()
    {
        // The null check covers the times when no vehicle has spawned, such as in menus or during
        // loading.
        if (Motorcycle_Controller.Instance != null)
        {
            Motorcycle_Controller.Instance.accelerate = true;
        }
    }

    public void AccelerateStop()
    {
        if (Motorcycle_Controller.Instance != null)
        {
            Motorcycle_Controller.Instance.accelerate = false;
        }
    }

    public void BrakeStart()
    {
        if (Motorcycle_Controller.Instance != null)
        {
            Motorcycle_Controller.Instance.brake = true;
        }
    }

    public void BrakeStop()
    {
        if (Motorcycle_Controller.Instance != null)
        {
            Motorcycle_Controller.Instance.brake = false;
        }
    }

    public void LeftStart()
    {
        if (Motorcycle_Controller.Instance != null)
        {
            Motorcycle_Controller.Instance.left = true;
            // Left and right share leftORright, so releasing either one clears it even if the
            // other direction is still held.
            Motorcycle_Controller.Instance.leftORright = true;
        }
    }

    public void LeftStop()
    {
        if (Motorcycle_Controller.Instance != null)
        {
            Motorcycle_Controller.Instance.left = false;
            Motorcycle_Controller.Instance.leftORright = false;
        }
    }

    public void RightStart()
    {
        if (Motorcycle_Controller.Instance != null)
        {
            Motorcycle_Controller.Instance.right = true;
            Motorcycle_Controller.Instance.leftORright = true;
        }
    }

    public void RightStop()
    {
        if (Motorcycle_Controller.Instance != null)
        {
            Motorcycle_Controller.Instance.right = false;
            Motorcycle_Controller.Instance.leftORright = false;
        }
    }

    IEnumerator FadeMusic(bool fadeIn)
    {
        if (fadeIn)
        {
            // Volume changes by the scaled frame time each frame, so a full fade takes about half
            // a second and stops while the game is paused.
            while (_MusicAudioSource.volume < 0.5f)
            {
                _MusicAudioSource.volume += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            while (_MusicAudioSource.volume > 0)
            {
                _MusicAudioSource.volume -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
        }

        yield return null;
    }
    
    public void SoundButton()
    {
        // Mutes or unmutes all audio through AudioListener. Any volume other than exactly 1 counts
        // as off and switches back on.
        if (AudioListener.volume == 1)
        {
            AudioListener.volume = 0;
            _SoundLabel.text = "Sound: Off";
        }
        else
        {
            AudioListener.volume = 1;
            _SoundLabel.text = "Sound: On";
        }
    }

    public void PlayButtonSound()
    {
        _SFXSource.PlayOneShot(_ButtonClip);
    }

    public void LoadPiratePanel()
    {
        
    }
    
    public void AppStoreButton()
    {
        // Opens the Chartboost more-apps page at the default location.
        Chartboost.showMoreApps(CBLocation.Default);
    }

    public void GooglePlayButton()
    {
        Application.OpenURL("https://games.example/apps/quadbike");
    }

    public void FBButton()
    {
        Application.OpenURL("https://social.example/gamestudio");
    }

    public void LoadHighScores()
    {
    }

    private void DeleteCheckpoint()
    {
        // Also resets the death count and removes the saved recording keys, so the checkpoint and
        // ghost data are cleared together.
        _DeathCount = 0;

        PlayerPrefs.DeleteKey("recording distance");
        PlayerPrefs.DeleteKey("recording");
        PlayerPrefs.DeleteKey("currentTime");
        // The keys are built from the current _LevelNumber, so callers must run this before
        // changing it.
        PlayerPrefs.DeleteKey("CheckPoint" + _LevelNumber);
        PlayerPrefs.DeleteKey("CheckPointTime" + _LevelNumber);
        PlayerPrefs.Save();
    }

    public void Y8ButtonPress()
    {
        Idnet.I.Y8LogoClicked();
    }

    public void IDNetButtonPress()
    {
        Idnet.I.IdnetLogoClick();
    }

    private void AutoLoginGUIWindowCode()
    {
        if (_HasAutoLoggedIn)
        {
            return;
        }

        // The flag is set before the request, so a failed auto-login is not retried this session.
        _HasAutoLoggedIn = true;

        Idnet.I.AutoLogin(
            (user, autoLoginException) =>
            {
                if (autoLoginException != null)
                {
                    Debug.Log("Autologin failed," +
                             "probably user not logged-in to https://www.id.net"
                    );
                    return;
                }

                // Updates the user labels only when the call ended with a user logged in.
                if (Idnet.User.LoggedIn())
                {
                    LoggedIn();
                    Debug.Log("Auto login success. Nickname "
                                         + Idnet.User.Current.Nickname
                    );
                }
            }
        );
    }

    public void OnlineSavesButton()
    {
        // Hides the panel while the login flow runs; the callbacks show it again if the user does
        // not end up logged in.
        _LoginPanel.SetActive(false);


        bool carryOn = true;

        // show login screen
        Idnet.I.Login(
            (loginRegisterException) =>
            {
                if (Idnet.User.LoggedIn())
                {
                    LoggedIn();
                    Debug.Log("User logged in: Nickname "
                                         + Idnet.User.Current.Nickname
                    );

                    Idnet.I.CurrentMode = Idnet.GameMode.OnlineSave;
                    LoadLevelSelect();

                    carryOn = false;

                    // Reads the unlocked level from the server. If the read fails, 1 is posted as
                    // the starting value; if it succeeds with an empty key, nothing changes;
                    // otherwise _LevelMax is set and the buttons are rebuilt.
                    Idnet.I.Get<int>("levelMax",
                        (keyValuePair, getException) =>
                        {
                            if (getException != null)
                            {
                                Debug.Log("Get failed for '" + keyValuePair.Key
                                                     + "'probably no data available on " +
                                                     "server with this key"
                                );
                                Idnet.I.Post("levelMax", 1);
                            }
                            else
                            {
                                if (string.IsNullOrEmpty(keyValuePair.Key))
                                {
                                    return;
                                }
                                _LevelMax = keyValuePair.Value;

                                StartCoroutine(PopulateLevelButtons());
                            }
                        }
                    );
                }
                else
                {
                    _LoginPanel.SetActive(true);
                }
            }
        );

        if (!carryOn)
        {
            return;
        }


        // Registration handles the same outcomes as login: on success it sets online-save mode,
        // opens level select and fetches "levelMax".
        Idnet.I.Register(
            (loginRegisterException) =>
            {
                if (Idnet.User.LoggedIn())
                {
                    LoggedIn();
                    Debug.Log("User logged in: Nickname "
                                         + Idnet.User.Current.Nickname
                    );

                    Idnet.I.CurrentMode = Idnet.GameMode.OnlineSave;
                    LoadLevelSelect();

                    Idnet.I.Get<int>("levelMax",
                        (keyValuePair, getException) =>
                        {
                            if (getException != null)
                            {
                                Debug.Log("Get failed for '" + keyValuePair.Key
                                                    + "'probably no data available on " +
                                                    "server with this key"
                                );
                                Idnet.I.Post("levelMax", 1);
                            }
                            else
                            {
                                if (string.IsNullOrEmpty(keyValuePair.Key))
                                {
                                    return;
                                }
                                _LevelMax = keyValuePair.Value;

                                StartCoroutine(PopulateLevelButtons());
                            }
                        }
                    );
                }
                else
                {
                    _LoginPanel.SetActive(true);
                }
            }
        );
    }
    
     private void LoggedIn()
     {
        // Both labels show the same nickname, and the logout button becomes available.
        _UserText.text = "User: " + Idnet.User.Current.Nickname;
        _UserText2.text = "Welcome: " + Idnet.User.Current.Nickname;
        _LogOutButton.SetActive(true);
     }

    public void LocalSavesButton()
    {
        _LogOutButton.SetActive(false);
        // Switches to local saving and takes the unlocked level from PlayerPrefs, seeding 1 when
        // the key is missing.
        Idnet.I.CurrentMode = Idnet.GameMode.LocalSave;

        if (!PlayerPrefs.HasKey("levelMax"))
        {
            PlayerPrefs.SetInt("levelMax", 1);
            PlayerPrefs.Save();
            _LevelMax = 1;
        }
        else
        {
            _LevelMax = PlayerPrefs.GetInt("levelMax");
        }

        LoadLevelSelect();
		_HighScoresButton.SetActive(false);
    }

    public void CreditsButton()
    {
        _CreditsPanel.SetActive(true);
        _LevelSelect.SetActive(false);
    }

    public void BackFromCredits()
    {
        _CreditsPanel.SetActive(false);
        _LevelSelect.SetActive(true);
    }

    public void LogOutButton()
    {
        // After logging out, the login panel returns with the default prompt texts and the logout
        // button is hidden.
        Idnet.I.Logout();
        _LoginPanel.SetActive(true);
        _MainMenu.SetActive(false);
        _LevelSelect.SetActive(false);
        _UserText.text = "Login To\nSave Progress\nOnline";
        _UserText2.text = "Progress Saved\nTo Local\nComputer";
        _LogOutButton.SetActive(false);
    }


    public void HighscoresButton()
    {
        // Opens the timed leaderboard for _LevelNumber, which is the last level loaded.
        Idnet.I.TimerLeaderboard = true;
        Idnet.I.Leaderboard("Level " + _LevelNumber);
    }
}
