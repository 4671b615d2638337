using UnityEngine;
using UnityEngine.UI;
using Fabric.Answers;
using Fabric.Crashlytics;

public class GameManager : MonoBehaviour
{
    // Turner and Obstacle variables
    #region Turner Variables
    // Object references
    public GameObject firstTurner;
    public GameObject throwable;
    public GameObject activeTurner;
    public GameObject turnerPrefab;
    public GameObject obstaclePrefab;
    public GameObject spikePrefab;
    #endregion Turner Variables

    #region Positioning Variable
    [Space]
    // Positioning values
    public float yMin = 3.2f;
    public float yMax = 6.4f;
    public float extraSpace = 0.05f;

    // Center values, should be the same for every level
    public GameObject cameraHolder;
    public Camera camera;
    public Text scoreText;

    // These values will be set at runtime
    private float xMin;
    private float xMax;
    private float yDist;
    private float xDist;
    #endregion Positioning Variables

    #region Behavior Variables
    [Space]
    // Turner behaviors
    public float minTurnerSpeed;
    public float maxTurnerSpeed;
    public float minTurnerSize;
    public float maxTurnerSize;
    private int maxSpikeCount;

    // Passed to obstacle script as localPosition.y
    [Space]
    public float obstacleDistance;
    #endregion Behavior Variables

    #region Referred Scripts Variables
    // Scripts we'll interact with
    public ScoreManager scoreManager;
    public UIManager uIManager;
    public AdsManager adsManager;
    public ThemeManager themeManager;
    public LocalizationManager localizationManager;
    public GameObject congratsText;
    public string[] congratsVariations;
    #endregion Referred Scripts Variables

    #region Ad Variables
    // Ad variables
    [Space]
    public int showAdsGameFrequency;
    public float showAdsTimeFrequency;
    public int continueScreenOpenThreshold;
    private int lostGameCount;
    private float adTimer;
    #endregion Ad Variables

    private int turnerIndex;
    public bool watchedAdToContinue;
    public bool gamePaused;
    public GameObject gameOverBlocker;
    private CircleCollider2D throwableCollider;
    private Animator throwableAnimator;
    private Throwable throwableScript;

    private void Start()
    {
        // Arrange the congrats texts and set the current theme
        PlayerPrefsManager.SetBoughtBalls(",0");
        PlayerPrefsManager.SetBoughtThemes(",0");
        congratsVariations = localizationManager.congratsVariations;

        camera.backgroundColor = themeManager.backgroundColors[int.Parse(PlayerPrefsManager.GetTheme())];
        SetTheme(int.Parse(PlayerPrefsManager.GetTheme()));
        SetBall(int.Parse(PlayerPrefsManager.GetBall()));
        throwableCollider = throwable.GetComponent<CircleCollider2D>();
        throwableAnimator = throwable.GetComponent<Animator>();
        throwableScript = throwable.GetComponent<Throwable>();
        SetThrowableParent();
    }

    private void Update()
    {
        adTimer += Time.deltaTime;

        // Most common way of opening quit dialog
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            uIManager.Open(uIManager.quitDialog);
        }
    }

    public void StartGame()
    {
        scoreText.enabled = true;
        watchedAdToContinue = false;

        uIManager.Close(uIManager.mainScreen);
        uIManager.HideButton(uIManager.settingsButton);
        uIManager.ShowButton(uIManager.pauseButton);

        cameraHolder.GetComponent<Animator>().SetTrigger("Start");
        firstTurner.GetComponent<Turner>().turningSpeed = 150;
        throwableScript.isDeactivated = false;
        throwableScript.velocityStore = Vector2.zero;
        turnerIndex = 0;

        // For those who may get error of "throwables staying static which still can hit targets" due to getting some scripts disabled - for unknown reason - at runtime
        if (!throwableCollider.enabled || !throwableAnimator.enabled || !throwableScript.enabled)
        {
            FailSafe();
        }

        if (PlayerPrefsManager.GetSound() != "off")
        {
            uIManager.GetComponent<AudioSource>().PlayOneShot(uIManager.openDialog);
        }

        // Make the first call to objecy spawn mechanism
        SpawnTurner();
    }

    // Actual place where objects are spawned
    public void SpawnTurner()
    {
        // Set positions based on a random size
        float randomSize = Random.Range(minTurnerSize, maxTurnerSize);

        // The spawn band spans half the orthographic size either side of the camera, shrunk by the
        // scaled collider radius and extraSpace so a turner of this size stays inside it. With
        // orthographicSize 5, radius 1, randomSize 1.1 and extraSpace 0.05, xMin is camera x minus
        // 1.35.
        xMin = cameraHolder.transform.position.x - Camera.main.orthographicSize / 2 + turnerPrefab.GetComponent<CircleCollider2D>().radius * randomSize + extraSpace;
        xMax = cameraHolder.transform.position.x + Camera.main.orthographicSize / 2 - turnerPrefab.GetComponent<CircleCollider2D>().radius * randomSize - extraSpace;
        yDist = Random.Range(yMin, yMax);
        xDist = Random.Range(xMin, xMax);

        // xDist is drawn as a distance, then mirrored with -xDist..xDist around world zero, so a
        // negative xDist from a small camera x only flips the range. The new turner always sits
        // yMin..yMax above the active one.
        GameObject newTurner = Instantiate(turnerPrefab, new Vector2(Random.Range(-xDist, xDist), activeTurner.transform.position.y + yDist), Quaternion.identity);
        SetTurnerSprite(int.Parse(PlayerPrefsManager.GetTheme()), newTurner.GetComponent<Turner>());
        Turner turnerProperties = newTurner.GetComponent<Turner>();

        // Assign indexes cumulatively, making it possible to controlling the dificulty in part parameter basis
        turnerIndex++;
        turnerProperties.index = turnerIndex;
        turnerProperties.turningSpeed = Random.Range(minTurnerSpeed, maxTurnerSpeed);
        // The visual is scaled by 0.535 per size unit while the collider radius takes randomSize
        // directly, so changing either sprite art or collider base radius means retuning this
        // factor.
        newTurner.transform.Find("Visual").localScale = Vector3.one * randomSize * 0.535f;
        newTurner.GetComponent<CircleCollider2D>().radius = randomSize;
        SetTurningDirection(turnerProperties);

        // Spikes start from the eighth spawned turner and rotating obstacles from the fifth;
        // turnerIndex resets to 0 in StartGame, so each run ramps up the same way.
        if (turnerIndex >= 8)
        {
            SetSpikes(randomSize, newTurner);
        }

        // Let's determine whether the turner will have a rotating obstacle
        if (turnerIndex >= 5 && Random.Range(0f, 100f) <= 80f)
        {
            GameObject obstacle = Instantiate(obstaclePrefab, newTurner.transform.position, Quaternion.identity);

            // To make obstacle host exactly on turner's circumferrence
            obstacle.transform.Find("Obstacle").localPosition = new Vector3(0, newTurner.GetComponent<CircleCollider2D>().radius + obstacleDistance, 0);
            SetObstacleSprite(int.Parse(PlayerPrefsManager.GetTheme()), obstacle.GetComponent<Obstacle>());

            // So that turner can store its hosted obstacle(s)
            turnerProperties.obstacles.Add(obstacle);
        }
    }

    // Actual place that the plauer goes over an empty turner
    public void NextTurner()
    {
        SpawnTurner();

        // ...and the camera's view will be moved upwards
        cameraHolder.GetComponent<CameraController>().MoveCamera(activeTurner);
    }

    // Triggered by a failed throw
    public void GameOver()
    {
        // The continue offer appears only once per run, only past the threshold and only when a
        // rewarded ad is ready; otherwise the run ends normally.
        if (turnerIndex >= continueScreenOpenThreshold && adsManager.rewardedLoaded && !watchedAdToContinue)
        {
            uIManager.Open(uIManager.continueScreen);
        }
        else
        {
            // Players who removed ads skip the interstitial entirely, but ShowGameOverScreen still
            // counts the lost game.
            if (PlayerPrefsManager.GetAds() != "REMOVED")
            {
                ShowInterstitialAd();
            }

            ShowGameOverScreen();
        }
    }

    #region Pause Actions
    // Stop the throwable while the game is paused and restore its stored velocity afterwards
    public void PauseGame()
    {
        throwable.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        gamePaused = true;
    }

    public void UnpauseGame()
    {
        // Restores the velocity the throwable stored before the pause, so PauseGame must not clear
        // velocityStore.
        throwable.GetComponent<Rigidbody2D>().velocity = throwableScript.velocityStore;
        gamePaused = false;
    }
    #endregion Pause Actions

    #region Continue Actions
    // Reset all necessary parts to the default state, making it invisible to user from where the game had continued
    public void Continue()
    {
        // Set first so a second failure in the same run goes straight to game over.
        watchedAdToContinue = true;

        uIManager.HideButton(uIManager.settingsButton);
        uIManager.ShowButton(uIManager.pauseButton);

        throwable.SetActive(true);

        // For those who may get error of "throwables staying static which still can hit targets" due to getting some scripts disabled - for unknown reason - at runtime
        if (!throwableCollider.enabled || !throwableAnimator.enabled || !throwableScript.enabled)
        {
            FailSafe();
        }

        // The ball is reattached to the turner it was last on instead of the first one, so the run
        // continues from the same height.
        throwable.transform.parent = activeTurner.transform;
        throwableScript.originTurner = activeTurner;
        gameOverBlocker.SetActive(false);
        throwable.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        // Resetting the trigger before setting it clears a stale Continue, so only this one fires.
        throwable.GetComponent<Animator>().ResetTrigger("Continue");
        throwable.GetComponent<Animator>().SetTrigger("Continue");
        throwableScript.Align();
        throwableScript.isDeactivated = false;
    }
    #endregion Continue Actions

    #region Ad Actions
    // If plauer is being bored from watching ads for losing each time - or - if it's time we need showing an ad, do show it - if ad is supposed to be loaded
    public void ShowInterstitialAd()
    {
        // An ad shows after enough lost games or enough elapsed time, whichever comes first; both
        // counters reset only when an ad actually shows, so a missing ad leaves them counting up.
        if (lostGameCount >= showAdsGameFrequency || adTimer >= showAdsTimeFrequency)
        {
            if (adsManager.interstitialLoaded)
            {
                adsManager.ShowInterstitial();
                lostGameCount = 0;
                adTimer = 0;
            }
        }
    }
    #endregion Ad Actions

    // Fun part
    #region GameOver Actions
    public void ShowGameOverScreen()
    {
        // Logged before the score is compared with the highscore; the score itself is reset later
        // in ResetGame.
        Answers.LogLevelEnd("mainLevel", scoreManager.GetScore());

        lostGameCount++;

        uIManager.Open(uIManager.gameOverScreen);
        uIManager.HideButton(uIManager.settingsButton);
        uIManager.HideButton(uIManager.pauseButton);

        // Also save highscore here
        if (scoreManager.GetScore() > PlayerPrefsManager.GetHighscore())
        {
            PlayerPrefsManager.SetHighscore(scoreManager.GetScore());
        }
        // The label reads the stored value after the possible save, so it always shows the best
        // including this run.
        uIManager.gameOverScreen.transform.Find("BestScore").GetComponent<Text>().text = PlayerPrefsManager.GetHighscore().ToString();
    }
    #endregion Fun part

    #region UI Button Actions
    public void ResetGame()
    {
        // Delete non-first Turner(s)
        Turner[] turners = FindObjectsOfType<Turner>();

        foreach (var turner in turners)
        {
            if (turner.gameObject != firstTurner)
            {
                Destroy(turner.gameObject);
            }
        }

        // Delete Turner's hosted Obstacle(s)
        Obstacle[] obstacles = FindObjectsOfType<Obstacle>();

        foreach (var obstacle in obstacles)
        {
            Destroy(obstacle.gameObject);
        }

        // Reset throwable and its position in the new round
        throwable.SetActive(true);

        // For those who may get error of "throwables staying static which still can hit targets" due to getting some scripts disabled - for unknown reason - at runtime
        if (!throwableCollider.enabled || !throwableAnimator.enabled || !throwableScript.enabled)
        {
            FailSafe();
        }

        // Must run after the failsafe so Align works on a fully enabled throwable, and before
        // ResetCamera, which uses activeTurner set there.
        SetThrowableParent();

        scoreManager.SetScore(0);
        cameraHolder.GetComponent<CameraController>().ResetCamera(activeTurner);
    }

    /*
     * bool guards: Decide whether to play a sound or not (on user's preference)
     * Clean game world when move to main screen,
     * Play a cheerful music again after return main screen
     * and show main screen. Also set the Turner to its original speed
     */
    public void ResetToMainScreen(bool playOpenSound)
    {
        // Determine which screen we will go from
        if (uIManager.pauseScreen.activeInHierarchy)
        {
            uIManager.Close(uIManager.pauseScreen);
        }
        else if (uIManager.gameOverScreen.activeInHierarchy)
        {
            uIManager.Close(uIManager.gameOverScreen);
            uIManager.ShowButton(uIManager.settingsButton);
        }

        if (PlayerPrefsManager.GetSound() != "off")
        {
            if (playOpenSound)
            {
                uIManager.GetComponent<AudioSource>().PlayOneShot(uIManager.openDialog);
            }
            else
            {
                uIManager.GetComponent<AudioSource>().PlayOneShot(uIManager.closeDialog);
            }
        }

        uIManager.Open(uIManager.mainScreen);
        uIManager.HideButton(uIManager.pauseButton);
        uIManager.ShowButton(uIManager.settingsButton);
        ResetGame();
        // Idle speed for the main menu; StartGame raises it to 150.
        firstTurner.GetComponent<Turner>().turningSpeed = 30;
        cameraHolder.GetComponent<Animator>().SetTrigger("Reset");
    }
    #endregion UI Button Actions

    private void SetThrowableParent()
    {
        throwable.transform.parent = firstTurner.transform;
        throwableScript.originTurner = firstTurner;
        throwable.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        throwableScript.Align();
        activeTurner = firstTurner;
    }

    #region Turner Hosted Obstacle Related Properties
    // Attach some clock-wise/counter-clockwise rotation information to Turner
    private void SetTurningDirection(Turner turner)
    {
        float chance = Random.Range(0f, 100f);

        if (chance <= 50)
        {
            turner.turningDirection = -1;
        }
        else
        {
            turner.turningDirection = 1;
        }
    }

    private void SetSpikes(float turnerSize, GameObject newTurner)
    {
        // Small turners get no spikes, medium at most one, large up to three; Random.Range with
        // int bounds excludes the upper bound, hence the +1.
        if (turnerSize < 1)
        {
            maxSpikeCount = 0;
        }
        else if (turnerSize < 1.2f)
        {
            maxSpikeCount = 1;
        }
        else
        {
            maxSpikeCount = 3;
        }

        int randomSpikeCount = Random.Range(0, maxSpikeCount + 1);

        Vector2 turnerPosition = new Vector2(newTurner.transform.position.x, newTurner.transform.position.y);

        for (int i = 0; i < randomSpikeCount; i++)
        {
            // A random point near the centre only gives a direction; the spike is then pushed onto
            // the circle edge and rotated to face outward.
            GameObject newSpike = Instantiate(spikePrefab, turnerPosition + Random.insideUnitCircle, Quaternion.identity);
            SetSpikeSprite(int.Parse(PlayerPrefsManager.GetTheme()), newSpike.GetComponent<Spike>());
            Vector3 newSpikeDirection = (newSpike.transform.position - newTurner.transform.position).normalized;
            float angle = Mathf.Atan2(newSpikeDirection.y, newSpikeDirection.x) * Mathf.Rad2Deg;
            newSpike.transform.rotation = Quaternion.Euler(0f, 0f, angle);

            newSpike.transform.position = newTurner.transform.position + newSpikeDirection.normalized * newTurner.GetComponent<CircleCollider2D>().radius;
            newSpike.transform.parent = newTurner.transform;
        }
    }
    #endregion Turner Hosted Obstacle Related Properties

    /// <summary>
    /// Re-enables the three throwable components and reports each occurrence to Crashlytics so the
    /// frequency can be tracked.
    /// </summary>
    public void FailSafe()
    {
        Crashlytics.RecordCustomException("FailSafe", "throwable components got disabled", "GameManager");
        throwableCollider.enabled = true;
        throwableAnimator.enabled = true;
        throwableScript.enabled = true;
    }

    #region Theme Actions
    public void ShowCongratsText()
    {
        int rand = Random.Range(0, congratsVariations.Length);
        congratsText.GetComponent<Text>().text = congratsVariations[rand];
        congratsText.GetComponent<Animator>().SetTrigger("ShowCongrats");
    }

    public void SetTheme(int index)
    {
        // Every theme index must be valid in backgroundColors, obstacleSprites and spikeSprites,
        // and must have a case in SetTurnerSprite, or the arrays throw.
        camera.backgroundColor = themeManager.backgroundColors[index];
        Turner[] turners = FindObjectsOfType<Turner>();

        foreach (var turner in turners)
        {
            SetTurnerSprite(index, turner);
        }

        Obstacle[] obstacles = FindObjectsOfType<Obstacle>();

        foreach (var obstacle in obstacles)
        {
            SetObstacleSprite(index, obstacle);
        }

        Spike[] spikes = FindObjectsOfType<Spike>();

        foreach (var spike in spikes)
        {
            SetSpikeSprite(index, spike);
        }
    }

    private void SetTurnerSprite(int index, Turner turner)
    {
        // Only indexes 0 to 4 have turner sprites; any other index leaves the existing sprite
        // unchanged.
        switch (index)
        {
            case 0:
                turner.transform.Find("Visual").GetComponent<SpriteRenderer>().sprite = themeManager.turnerTheme0[Random.Range(0, themeManager.turnerTheme0.Length)];
                break;
            case 1:
                turner.transform.Find("Visual").GetComponent<SpriteRenderer>().sprite = themeManager.turnerTheme1[Random.Range(0, themeManager.turnerTheme1.Length)];
                break;
            case 2:
                turner.transform.Find("Visual").GetComponent<SpriteRenderer>().sprite = themeManager.turnerTheme2[Random.Range(0, themeManager.turnerTheme2.Length)];
                break;
            case 3:
                turner.transform.Find("Visual").GetComponent<SpriteRenderer>().sprite = themeManager.turnerTheme3[Random.Range(0, themeManager.turnerTheme3.Length)];
                break;
            case 4:
                turner.transform.Find("Visual").GetComponent<SpriteRenderer>().sprite = themeManager.turnerTheme4[Random.Range(0, themeManager.turnerTheme4.Length)];
                break;
        }
    }

    private void SetObstacleSprite(int index, Obstacle obstacle)
    {
        obstacle.transform.Find("Obstacle/Visual").GetComponent<SpriteRenderer>().sprite = themeManager.obstacleSprites[index];
    }

    private void SetSpikeSprite(int index, Spike spike)
    {
        spike.transform.Find("Visual").GetComponent<SpriteRenderer>().sprite = themeManager.spikeSprites[index];
    }
    #endregion Theme Actions

    #region Change Ball Actions
    public void SetBall(int index)
    {
        throwable.transform.Find("Visual").GetComponent<SpriteRenderer>().sprite = themeManager.throwables[index];
    }
    #endregion Change Ball Actions
}
