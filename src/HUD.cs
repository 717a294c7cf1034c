/*
 * Runs the in-level interface. Start opens the objective panel. Update finds the player, refreshes
 * the health bar and the remaining kill and release counts, and hides the enemy profile after five
 * seconds. It also opens the failed, completed or objective panel when the shared
 * GameConstants.currentGameState changes. Child 0 of this object holds the play controls, and
 * child 1 holds the menu panels, which are picked by GP_Menus value. Button handlers forward to
 * the player's controller. NextLevel, LevelSelection and Home set GameConstants fields before
 * loading the Loading scene.
 */
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using CnControls;


public class HUD : MonoBehaviour {
    public GameObject mapCam;
    public SimpleJoystick joystick;
    public Button superPowerBtn;
    public Button nextLevelBtn;
    public Button showCamBtn;
    public Button weaponSwitchBtn;
    public Text objectiveTxt;
    public Text killCounter;
    public Text releaseCounter;
    public GameObject enemyProfile;

    public GameObject playerProfile;
    public Sprite[] playerProfilePics;
    public Sprite[] enemyProfileProfilePics;
    public GameObject externalArea;

    Slider playerHealthBar;
    Slider playerPowerStatusBar;
    PlayerController mPlayerConroller;
    EnemyAI mEnemyController;
    SoundManager mSoundManager;

    /// <summary>
    /// Seconds since the enemy profile was last shown. showEnemyProfileStatus sets it to 0, and
    /// Update hides the profile once it reaches 5, so starting at 10 keeps the profile hidden until
    /// the first call.
    /// </summary>
    float enemyProfileVisiblityCounter = 10.0f;
    bool isMapCamVisible = true;
    /// <summary>
    /// Set once a fail or complete has been handled, so Update does not start the end sequence
    /// again during the 0.75 s before its panel becomes active.
    /// </summary>
    bool isLevelFailed;
    bool isLevelCompleted;
    public Sprite[] killingCounters;
    public Sprite[] mapCamBtnSprites;
    public GP_Menus currentMeue = GP_Menus.GamePlayHUD;// level failed -> 1, level complete - > 0, pause button -> 2, level objective -> 3
    /// <summary>
    /// The order of these values must match the order of the children under child 1, since each
    /// value is cast to a child index.
    /// </summary>
    public enum GP_Menus //gameplayMenus
    {
        LevelCompleted,
        LevelFaided,
        LevelPaused,
        LevelObjective,
        RateUs,
        GamePlayHUD,
    };
    // Use this for initialization
    void Start() {
        // Time.timeScale is global and outlives scene loads, and the end sequence drops it to 0.5,
        // so it is put back to normal here.
        Time.timeScale = 1.0f;
        currentMeue = GP_Menus.LevelObjective;
        // Needs an object tagged SoundManager in the scene; otherwise the lookup returns null and
        // GetComponent throws.
        mSoundManager = GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundManager>();
        enemyProfileVisiblityCounter = 10.0f;
        externalArea.SetActive(true);
        enemyProfile.SetActive(false);
        // A level that needs no kills hides the whole kill counter panel, and the release check
        // below does the same for escapes.
        if (GameConstants.NoOfKillRequiredPerLevel[GameConstants.currentexpisode, GameConstants.currentLevel] <= 0)
        {
            killCounter.transform.parent.gameObject.SetActive(false);
        }
        if (GameConstants.NoOfReleaseRequiredPerLevel[GameConstants.currentexpisode, GameConstants.currentLevel] <= 0)
        {
            releaseCounter.transform.parent.gameObject.SetActive(false);
        }

        // killingCounters needs one sprite per episode index.
        killCounter.transform.parent.GetComponent<Image>().sprite = killingCounters[GameConstants.currentexpisode];
        // Opens the objective panel and sets the state to LevelObjective; play begins when
        // HideLevelObjective resumes.
        LevelObjective();
        isLevelFailed = false;
        isLevelCompleted = false;
        weaponSwitchBtn.gameObject.SetActive(false);
       
    }

    void Update() {
        // The player may appear after this HUD starts, so the player is looked up by the name
        // Player each frame, and the rest of Update is skipped until one is found;
        // setPlayerController sets it directly instead.
        if (mPlayerConroller == null) {
            GameObject player = GameObject.Find("Player");
            if (player != null) {
                mPlayerConroller = player.GetComponent<PlayerController>();
                setPlayerStatus();
            }
            return;
        }
        playerHealthBar.value = mPlayerConroller.currentHealth;
        // Shows required minus escaped; for example, 5 required and 2 escaped shows 3.
        releaseCounter.text = (GameConstants.NoOfReleaseRequiredPerLevel[GameConstants.currentexpisode, GameConstants.currentLevel] - GameConstants.PrisonerSuccessfullyEscaped) +  "";
        // Police and prisoner deaths both count: 10 required with 3 police and 4 prisoners dead
        // shows 3.
        killCounter.text = (GameConstants.NoOfKillRequiredPerLevel[GameConstants.currentexpisode, GameConstants.currentLevel] - (GameConstants.EnemyPoliceDiedCounter + GameConstants.EnemyPrisonerDiedCounter)) + "";
        if (enemyProfileVisiblityCounter >= 5.0f) {
            enemyProfile.SetActive(false);
        }
        // Time.deltaTime follows timeScale, so at 0.5 the five-second limit takes 10 real seconds.
        enemyProfileVisiblityCounter += Time.deltaTime;

        // The state is set outside this method. A branch runs only when its panel is not yet
        // active, and the fail and complete branches also need their flag because those panels
        // open after a delay.
        if (GameConstants.currentGameState == GameConstants.GameState.LevelFailed && !transform.GetChild(1).GetChild((int)GP_Menus.LevelFaided).gameObject.activeSelf && !isLevelFailed)  //levelFail
        {
            isLevelFailed = true;
            LevelFailed();
        }
        else if (GameConstants.currentGameState == GameConstants.GameState.LevelCompleted && !transform.GetChild(1).GetChild((int)GP_Menus.LevelCompleted).gameObject.activeSelf && !isLevelCompleted) //levelComplete Show
        {
            isLevelCompleted = true;
            LevelComplete();
        }
        else if (GameConstants.currentGameState == GameConstants.GameState.LevelObjective && !transform.GetChild(1).GetChild((int)GP_Menus.LevelObjective).gameObject.activeSelf)// levelObjective Show
        {
            // No flag is needed here because LevelObjective activates its panel at once, so this
            // check fails from the next frame.
            LevelObjective();
        }
    }
    /// <summary>
    /// Expects playerProfile children in the order picture, health slider, power slider. The health
    /// bar's maximum is the player's health at the moment of lookup, and the power bar's maximum of
    /// 5 matches the refill length in ResetSuperPowerOption.
    /// </summary>
    private void setPlayerStatus() {
        playerProfile.transform.GetChild(0).GetComponent<Image>().sprite = playerProfilePics[0];
        playerHealthBar = playerProfile.transform.GetChild(1).GetComponent<Slider>();
        playerPowerStatusBar = playerProfile.transform.GetChild(2).GetComponent<Slider>();
        playerHealthBar.value = playerHealthBar.maxValue = mPlayerConroller.currentHealth;
        playerPowerStatusBar.value = playerPowerStatusBar.maxValue = 5;
    }
    public void  showWeaponSwitchButton() {
        weaponSwitchBtn.gameObject.SetActive(true);
    }
    public void  setPlayerController(Transform pPlayer) {
        mPlayerConroller = pPlayer.GetComponent<PlayerController>();
        setPlayerStatus();
    }

    public void PlayerJump() {
        mPlayerConroller.Jumping();
    }
    public void PlayerDying() {
        mPlayerConroller.Died();
    }
    /// <summary>
    /// Chooses the armed or unarmed attack from isWeaponExist on the player.
    /// </summary>
    public void PlayerAttack() {
        if (mPlayerConroller.isWeaponExist) {
          
            mPlayerConroller.AttackWithArmed();
        }
        else {
            mPlayerConroller.Attack();
        }
    }
    public void PlayerComboAttack() {
        // The button stays disabled until ResetSuperPowerOption has refilled the power bar.
        superPowerBtn.interactable = false;
        if (mPlayerConroller.isWeaponExist) {
            mPlayerConroller.SuperAttack02();
        } else {
            mPlayerConroller.SuperAttack01();
        }
        StartCoroutine(ResetSuperPowerOption());
    }
    public void PlayerSwitchWeapon() {
        mPlayerConroller.ShowNextWeapon(true);
    }
    public void PlayerGotHit() {
        // Always applies 10 damage.
        mPlayerConroller.GotHit(10);
    }
    public void Defend() {
        mPlayerConroller.Defend();
    }
    public void DefendReleased() {
        mPlayerConroller.DefendReleased();
    }
    public void Restart() {
        // Loads build index 0 directly, unlike the other scene changes, which go through Loading.
        SceneManager.LoadScene(0);
    }

    public void changeMapCameraStatus()  //onClick
    {
        mSoundManager.PlaySound(0);
        // Sprite 0 marks the map as shown, and sprite 1 marks it as hidden.
        isMapCamVisible = !isMapCamVisible;
        if (isMapCamVisible) {
            showCamBtn.transform.GetComponent<Image>().sprite = mapCamBtnSprites[0];
        } else {
            showCamBtn.transform.GetComponent<Image>().sprite = mapCamBtnSprites[1];
        }
        mapCam.SetActive(isMapCamVisible);
    }
    IEnumerator HideMapCamFromHUD() {
        // After 4 seconds of scaled time, the map camera hides and its toggle button appears.
        yield return new WaitForSeconds(4.0f);
        mapCam.SetActive(false);
        showCamBtn.gameObject.SetActive(true);
    }
    IEnumerator ResetSuperPowerOption() {
        playerPowerStatusBar.value = 0;
        // Steps by 0.1 every 0.1 s up to just under 5, about 5 seconds in all. Float sums stop
        // near 4.9, so the bar is set to exactly 5 afterwards, before the button is enabled again.
        for (float i = 0.1f; i < 5; i += 0.1f) {

            playerPowerStatusBar.value = i;
            yield return new WaitForSeconds(0.1f);
        }
        playerPowerStatusBar.value = 5;
        superPowerBtn.interactable = true;
    }
    /// <summary>
    /// Fills the enemy profile in the same child layout as the player's. The hitting power bar has
    /// a fixed maximum of 50, and resetting the counter keeps the profile visible for 5 seconds.
    /// </summary>
    public void showEnemyProfileStatus(int pCurrentHealth, int pTotalHealth, int pHittingPower,int pPictureID) {
        enemyProfileVisiblityCounter = 0.0f;
        enemyProfile.transform.GetChild(0).GetComponent<Image>().sprite = enemyProfileProfilePics[pPictureID];
        enemyProfile.transform.GetChild(1).GetComponent<Slider>().maxValue = pTotalHealth;
        enemyProfile.transform.GetChild(1).GetComponent<Slider>().value = pCurrentHealth;
        enemyProfile.transform.GetChild(2).GetComponent<Slider>().maxValue = 50;
        enemyProfile.transform.GetChild(2).GetComponent<Slider>().value = pHittingPower;
        enemyProfile.SetActive(true);
    }
    public void RestartLevel() //OnClick
    {
        // Leaves GameConstants unchanged before loading Loading.
        SceneManager.LoadSceneAsync("Loading");
    }
    public void NextLevel() //OnClick
    {
        GameConstants.isLevelSelection = true;
        // LevelComplete disables the Next button on the last level, so this increment stays within
        // the 15 levels.
        GameConstants.currentLevel++;
        SceneManager.LoadSceneAsync("Loading");
    }
    public void LevelSelection() {
        GameConstants.isLevelSelection = true;
        // Unlike Home, this also sets isLevelSelection.
        GameConstants.currentScene = "MainMenu";
        SceneManager.LoadSceneAsync("Loading");
    }
    public void Home() //OnClick
    {
        GameConstants.currentScene = "MainMenu";
        SceneManager.LoadSceneAsync("Loading");
    }
    public void ResumeLevel() //OnClick
    {
        mSoundManager.PlaySound(0);
        mSoundManager.PlayMusic(1);
        // Hides the menu container and the open panel, returns the state to GamePlay, and brings
        // back the controls and map camera.
        transform.GetChild(1).gameObject.SetActive(false);
        transform.GetChild(1).GetChild((int)currentMeue).gameObject.SetActive(false);
        GameConstants.currentGameState = GameConstants.GameState.GamePlay;
        currentMeue = GP_Menus.GamePlayHUD;
        transform.GetChild(0).gameObject.SetActive(true);
        mapCam.gameObject.SetActive(true);
    }
    public void PauseLevel()  //onClick
    {
        ConsoliGSSUtills.showAd(3);

        mSoundManager.PlaySound(0);
        mSoundManager.PlayMusic(4);
        // Time.timeScale is left as it is; pausing hides the controls and sets the state and
        // panel.
        transform.GetChild(0).gameObject.SetActive(false);
        mapCam.gameObject.SetActive(false);
        GameConstants.currentGameState = GameConstants.GameState.LevelPaused;
        currentMeue = GP_Menus.LevelPaused;
        transform.GetChild(1).gameObject.SetActive(true);
        transform.GetChild(1).GetChild((int)currentMeue).gameObject.SetActive(true);
    }
    public void LevelComplete() {
        isLevelCompleted = true;
        ConsoliGSSUtills.showAd(2);
        // Runs at half speed for the end delay. showLevelEndDelay waits 0.75 s of scaled time,
        // which is 1.5 real seconds, and then restores a time scale of 1.
        Time.timeScale = 0.5f;

        // Episodes have 15 levels (0 to 14); finishing the last one disables Next instead of
        // unlocking past the end. Replaying an earlier level keeps the higher unlock stored.
        if ((GameConstants.currentLevel + 1) >= 15) {
            nextLevelBtn.interactable = false;
        }
        else if ((GameConstants.currentLevel + 1) > PlayerPrefs.GetInt("unlockedLevel_ep" + GameConstants.currentexpisode)) {
            GameConstants.unlockedLevel = GameConstants.currentLevel + 1;
            PlayerPrefs.SetInt("unlockedLevel_ep" + GameConstants.currentexpisode, GameConstants.unlockedLevel);
            PlayerPrefs.Save();
        }
        transform.GetChild(0).gameObject.SetActive(false);
        mapCam.gameObject.SetActive(false);
        GameConstants.currentGameState = GameConstants.GameState.LevelCompleted;
        currentMeue = GP_Menus.LevelCompleted;
        // The panel opens only after the delay coroutine has run.
        StartCoroutine(showLevelEndDelay());
    }

    public void LevelFailed() {
        isLevelFailed = true;
        ConsoliGSSUtills.showAd(2);
        Time.timeScale = 0.5f;
        transform.GetChild(0).gameObject.SetActive(false);
        mapCam.gameObject.SetActive(false);
        GameConstants.currentGameState = GameConstants.GameState.LevelFailed;
        currentMeue = GP_Menus.LevelFaided;
        StartCoroutine(showLevelEndDelay());
    }
    public void LevelObjective() {
        mSoundManager.PlayMusic(4);
        // Calls the joystick's pointer-up handler with no event data before the controls are
        // hidden.
        joystick.OnPointerUp(null);
        transform.GetChild(0).gameObject.SetActive(false);
        mapCam.gameObject.SetActive(false);
        GameConstants.currentGameState = GameConstants.GameState.LevelObjective;
        currentMeue = GP_Menus.LevelObjective;
        // objectiveTexts is indexed by episode and level, like the kill and release tables.
        objectiveTxt.text = GameConstants.objectiveTexts[GameConstants.currentexpisode, GameConstants.currentLevel];
        transform.GetChild(1).gameObject.SetActive(true);
        transform.GetChild(1).GetChild((int)currentMeue).gameObject.SetActive(true);
    }
    public void HideLevelObjective() {
        // Closing the objective uses the same path as resuming from pause.
        ResumeLevel();
    }
    void ShowRateUs() {
        transform.GetChild(1).GetChild((int)GP_Menus.RateUs).gameObject.SetActive(true);
    }
    public void HideRateUs() {
        mSoundManager.PlaySound(0);
        transform.GetChild(1).GetChild((int)GP_Menus.RateUs).gameObject.SetActive(false);
    }

    public void RateUs() {
        mSoundManager.PlaySound(0);
        Application.OpenURL("market://details?id=com.example.escapegame");
    }
    IEnumerator showLevelEndDelay() {
        yield return new WaitForSeconds(0.75f);
        transform.GetChild(1).gameObject.SetActive(true);
        // Opens the panel that LevelComplete or LevelFailed chose through currentMeue.
        transform.GetChild(1).GetChild((int)currentMeue).gameObject.SetActive(true);
        joystick.OnPointerUp(null);
        Time.timeScale = 1.0f;
        if (currentMeue == GP_Menus.LevelFaided) {
            mSoundManager.PlayMusic(2);
        } else if (currentMeue == GP_Menus.LevelCompleted) {
            mSoundManager.PlayMusic(3);
        }

        // The rate prompt shows only once, after completing level index 2 in any episode; the
        // stored RateUS flag stops it from showing again.
        if (GameConstants.currentLevel == 2 && PlayerPrefs.GetInt("RateUS", 0) == 0 && currentMeue == GP_Menus.LevelCompleted) {
            PlayerPrefs.SetInt("RateUS", 1);
            PlayerPrefs.Save();
            ShowRateUs();
        }
    }
}
