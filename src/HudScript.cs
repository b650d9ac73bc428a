/*
 * Runs the in-level HUD of a Unity game. It shows a mission screen at start, then runs a countdown
 * text and a draining timer bar once the player continues, and it updates cash, health and time
 * from pickup and hit callbacks. A level ends through gameOver or lvlComplete. gameOver is reached
 * on player death, on timer expiry or from PlayerScript.OnGameOver. Both paths freeze the player,
 * play a sound, run a camera effect under a changed Time.timeScale, log analytics and open
 * levelFailComplete. State shared with the wider game passes through static Constants fields and
 * through PreferenceManager for saved cash, XP and unlocked levels. The revive, retry, next and
 * menu buttons may show an interstitial first, then restart the countdown or load a scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
  

public class HudScript : MonoBehaviour {
	
	
	/// <summary>
	/// Wait_Blinker switches this renderer off and on after a revive so the player flickers.
	/// </summary>
	public SkinnedMeshRenderer person_body_mesh;// Person Body
	private bool reviveloadflag = false;
	
	/// <summary>
	/// Starting seconds for both the countdown and the bar; the bar's rate is 1/timeToComplete, so
	/// with 60 it loses a sixtieth of its width per second.
	/// </summary>
	public int timeToComplete=60;
	/// <summary>
	/// Set by onMissionContinuePressed; OnPausePressed does nothing until then, and OnResumePressed
	/// only reshows hudItems once it is set.
	/// </summary>
	public bool missionStarted=false;
	public static event System.Action OnRefillBtnPressed;
	
	public GameObject PropPositions;
	
	public AudioSource FollowMe;
	public GameObject cameraEffect,cameraEffect2;
	public tk2dCamera hudCamera;
	public tk2dClippedSprite TimerSprite;
	public TextMesh timerText;
	public AudioSource playerWin;
	public AudioSource playerLoose;
	public AudioSource BGMusic;
	public GameObject KickButton,SuperMove;
	public tk2dUIProgressBar healthBar;
	public GameObject timepanel;
	public GameObject player;
	public TextMesh txtCash;
	public TextMesh txtCoin;
	public TextMesh txtLvl;
	public TextMesh txtEnemyCount,txtEscapeCount;
	public TextMesh missionDetail,missionDetail1;
	public GameObject HealthBar,PowerBar;
	public tk2dSprite hBarSprite;
	public GameObject levelFailComplete;
	public GameObject hudItems;
	public GameObject gameItems;
	public GameObject pausePanel;
	
	private float currentPower;
	public AudioSource plusBtnSound;
	public StickManSpawnManager spawnManager;
	private int collectedCash = 0;
	
	public AnimateTweenUsingPositionArray RateUs;
	
	public AnimateTweenUsingPositionArray LevelUp;
	public AnimateTweenUsingPositionArray MissionScreen;
	public AnimateTweenUsingPositionArray EquipPanel;
	
	public TextMesh levelUpScreenVal;
	public AudioSource levelUpSound;
		
	public bool GameCompleteEarned=false;

	public GameObject fistbutton;
	
	/// <summary>
	/// Set through setLevelOver by both end-of-level routines.
	/// </summary>
	private bool levelOver = false;
	
	public GameObject GunBuuton;

	/// <summary>
	/// Kept so gameOver can stop the countdown and OnRevivePressed can restart both coroutines
	/// without a second copy running.
	/// </summary>
	private Coroutine timerRoutine;
	private Coroutine timerProgressRoutine;

	public void setLevelOver()
	{
		levelOver = true;	
	}

	public bool getLevelOver()
	{
		return levelOver;	
	}
	
#region UNITY_CALLBACKS
	public string zoneId;

	private GameObject fireButtons;
	
	/// <summary>
	/// OnDisable removes the same handler added here; the pair must stay matched, or a disabled HUD
	/// would still receive game over events.
	/// </summary>
	void OnEnable()
	{
		Constants.IsGamePause = false;

        // On level 4 the doors tagged Level4Door lose their Rigidbody constraints so physics can
        // move them.
        if (Constants.Selected_Level == 4) {
			UnlockLevel4doors();
				
		}

        // Survival hides the time panel, but onMissionContinuePressed still starts the countdown
        // coroutines.
        if (Constants.SelectedGameMode == Constants.GAME_MODE.SURVIVAL) {
			timepanel.SetActive (false);
			}

		if (Constants.SelectedGameMode == Constants.GAME_MODE.RIOT) {
						}
		PlayerScript.OnGameOver += gameOver;
		
		Constants.cashcollected = 0;
		Constants.lastSurvKilled = 0;
		
		Constants.isGameOver=true;//Makes sure that the tstimer gets decreased before hud is updated with timer value;
	}

	void UnlockLevel4doors()
	{
		GameObject[] doors=GameObject.FindGameObjectsWithTag("Level4Door");
		foreach(GameObject door in doors)
		{
			door.GetComponent<Rigidbody>().constraints=RigidbodyConstraints.None;
			}
	}
	
	void OnDisable()
	{
		PlayerScript.OnGameOver -=gameOver;
		
	}
	
	/// <summary>
	/// The wait to the end of the first frame lets the Start of other objects enabled in that frame
	/// run before cash is shown and the mission screen is brought in.
	/// </summary>
	IEnumerator Start()
    {
		// onBackPause hides the gun button through this alias.
		fireButtons = GunBuuton;
		yield return new WaitForEndOfFrame();
		UpdateCash();
		
		AdManager.RequestAdMobInterstitial();
		AdManager.showChartBoost();
		hudItems.SetActive(false);
		
		// Across this class, MoveToPostion with index 0 brings a panel in and index 1 sends it
		// out.
		MissionScreen.MoveToPostion(0,false,0);
		
		FindObjectOfType<tk2dUIManager>().UseMultiTouch=true;
    }
	
#endregion
	
#region ON_EVENT_METHODS	
	
	/// <summary>
	/// Adds to the level total that lvlComplete banks and to the static total that OnEnable resets.
	/// </summary>
	public void onCashPicked(int val)
	{
		collectedCash += val;
		Constants.cashcollected += val;
		UpdateCash();
	}
	
	public void onHealthPicked(int val)
	{
		// With 90 of 100 health, picking up 20 gives Mathf.Min(110, 100) = 100; a player at 0 gets
		// nothing.
		HealthController health = GameObject.FindGameObjectWithTag(Constants.TANK3D_TAG_PLAYER).GetComponent<HealthController>();
                
                // Health is added only while the player is alive and not full, and stops at
                // TotalHealth.
                if (health.health != 0 && health.health < health.TotalHealth)
                {
                        health.health = Mathf.Min(health.health + val, health.TotalHealth);
                }
        // The bar is refreshed even when no health was added.
        updateHealthBar(health.health / health.TotalHealth);
	}
	
	public void onTimePicked(int val)
	{
		// Lengthens the running countdown directly, because startTimer reads this field on every
		// pass.
		TimeToComplete_Timer = TimeToComplete_Timer + val;
		// The bar drains the width it has left over the seconds left. With 30 seconds left plus 10
		// picked up and half the bar left, rate is 0.5/40.
		rate = (i_timerBar / TimeToComplete_Timer);

	}	
	
	/// <summary>
	/// hp and MaxHealth give the fraction shown on the bar; at zero or below the level ends.
	/// </summary>
	public void onPlayerHit(float health,float MaxHealth)
	{
		updateHealthBar(health/ MaxHealth);
		if(health <=0)
		{
			gameOver();
			
			if(Constants.SelectedGameMode== Constants.GAME_MODE.SURVIVAL) 
			{								
				// Kills from this run become the last score and replace the stored maximum only
				// when higher, e.g. last 12 against max 9 makes max 12.
				PreferenceManager.setSurvLast(Constants.lastSurvKilled);
				
				if(PreferenceManager.getSurvLast()>PreferenceManager.getSurvivalMax())
				{					
					PreferenceManager.setSurvivalMax(PreferenceManager.getSurvLast());
				}
			}
		}
	}
    #endregion
	
	/// <summary>
	/// Seconds left, shared by startTimer, onTimePicked and OnRevivePressed.
	/// </summary>
	int TimeToComplete_Timer;
	
	/// <summary>
	/// Each pass shows mm:ss and counts down one scaled second, e.g. 75 shows "01:15". Because 0 is
	/// included, a 60 second level takes 61 passes.
	/// </summary>
	IEnumerator startTimer()
	{
		
		TimeToComplete_Timer = timeToComplete;
		while(TimeToComplete_Timer >= 0)
		{
			
			int mins = TimeToComplete_Timer/60;
			int secs = TimeToComplete_Timer%60;
			timerText.text=mins.ToString("00") + ":" + secs.ToString("00");
			
			TimeToComplete_Timer--;
			
			yield return new WaitForSeconds(1);
		}
			// lvlComplete's routine clears isGameOver, so a countdown that runs out after a win
			// does not end the game.
			if(Constants.isGameOver)
				{
					gameOver();
				}
	}
	
	private float rate;
	private float i_timerBar;
	/// <summary>
	/// rate and i_timerBar are fields, so onTimePicked and OnRevivePressed change a bar that is
	/// already draining. The clip width falls by deltaTime*rate each frame; at 30 fps with rate
	/// 1/60, that is about 1/1800 per frame.
	/// </summary>
	IEnumerator TimerProgress()
	{
		rate = (1f / timeToComplete);
		
		i_timerBar = 1;
		while (i_timerBar > 0)
		{
			i_timerBar = i_timerBar - Time.deltaTime * rate;
			TimerSprite.ClipRect = new Rect(0, 0, i_timerBar, 1);
			yield return 0;
		}
	}

    #region HUD_UPDATE_METHODS

    public void updateHUD()
	{
	}
	
	public void OnPausePressed()
	{
		// Pausing before the mission starts would hide the mission screen, so it is ignored then.
		if(missionStarted)
		{
			Constants.IsGamePause = true;
			hudItems.SetActive(false);
			pausePanel.SetActive(true);
			Methods.pauseGame();
		}
	}
	
	public void OnResumePressed()
	{
		
		Constants.IsGamePause = false;
		if(missionStarted)
		{
			hudItems.SetActive(true);
		}
		
		if(pausePanel!=null)
		pausePanel.SetActive(false);

		// The equip panel is sent out on every resume, whether or not it was showing.
		if (EquipPanel != null) {
						
						EquipPanel.MoveToPostion (1, false, 0);
				}
		Methods.resumeGame();
	}

	
	
	/// <summary>
	/// The background volume is set back to the same 0.69 used by every other exit path.
	/// </summary>
	public void OnMenuPressed()
	{
		GameObject.FindGameObjectWithTag("BackGroundMusic").GetComponent<AudioSource>().volume = 0.69f;
		
		//This will make sure that if there is no connectivety,game will not use last LeveGameMode Selection in Easy mode
		Constants.SelectedGameMode = Constants.GAME_MODE.ESCAPE;
		
		Methods.resumeGame();
		StartCoroutine("onMenuPressedRoutine");
	}
	
	/// <summary>
	/// A loaded interstitial gets one second to show before the scene change; otherwise only one
	/// fixed step passes. Both branches end in the Menu scene.
	/// </summary>
	IEnumerator onMenuPressedRoutine()
	{
		
		
		if(MoPubManager.INTERSTITIAL_AD_STATE==MoPubManager.INTERSTITIAL_STATES.LOADED)
	  {
			showAd();
			yield return new WaitForSeconds(1);
	  }
	  else
	  {
		 	yield return new WaitForFixedUpdate();
	  }
		
		//Whem returning from a ad/game based on promohut, this conditin will check and send player to game with promotank
		if(Constants.retryWithPromoTank)
		{
			Constants.retryWithPromoTank=false;//condition is met,set to false
			Constants.hasPlayedWithPromo = true;//Player has played with promotank onece,this will set it to true
			
			Application.LoadLevel("Menu");
			yield break;
		}

		Application.LoadLevel("Menu");
	}
	
	
	/// <summary>
	/// The routine finishes through OnMenuPressed, so it lands in Menu with ESCAPE mode selected
	/// and checks the ad state a second time.
	/// </summary>
	public void onNextPressed()
	{
		GameObject.FindGameObjectWithTag("BackGroundMusic").GetComponent<AudioSource>().volume = 0.69f;
		Methods.resumeGame();
		StartCoroutine("onNextPressedRoutine");
	}
	
	IEnumerator onNextPressedRoutine()
	{		
		
		if(MoPubManager.INTERSTITIAL_AD_STATE==MoPubManager.INTERSTITIAL_STATES.LOADED)
	  {
			showAd();
			yield return new WaitForSeconds(1);
	  }
	  else
	  {
		 	yield return new WaitForFixedUpdate();
	  }
		
		Constants.OnNextPressed = true;
		GAManager.Instance.LogDesignEvent("MissionComplete:Continue");
		OnMenuPressed();
	}
	
	void showAd()
	{
		Debug.Log("Mopub show request to admanager");
		AdManager.ShowAdmonInterstitial();
		
	}

    private void UpdateCash()
    {
		Methods.UpdateText(txtCash,collectedCash.ToString());
    }
	
	/// <summary>
	/// The bar holds the lost fraction: hp 0.25 shows 0.75 and full health shows 0.
	/// </summary>
	public void updateHealthBar(float hp)
	{
		healthBar.Value = 1f - hp;
		if(hp < 0.5)
		{
		}
	}
	
	/// <summary>
	/// Invoke delays count in scaled time, so the 0.2 time scale set by showGameoverAfterDelay
	/// stretches them in real seconds.
	/// </summary>
	public void gameOver()
	{
		Methods.resumeGame();
		// The countdown stops with the level so it cannot run out into a second game over; revive
		// starts it again.
		if(timerRoutine!=null)
		StopCoroutine(timerRoutine);
		playerLoose.Play();
		Invoke("ResumeBgMusic",5);
		StartCoroutine(showGameoverAfterDelay());
		Invoke("playermovementdisabled",0.5f);
	}
	
    /// <summary>
    /// Enemies are flagged with hudOverride and sent back to their default spots; OnRevivePressed
    /// clears the flag again.
    /// </summary>
    IEnumerator showGameoverAfterDelay()
    {
	
	//Make enemies to go back to defalt start location
	
	GameObject[] Enemies = GameObject.FindGameObjectsWithTag(Constants.TANK3D_TAG_ENEMY);
	
	foreach(GameObject Enemy in Enemies)
	{
		Enemy.GetComponent<AIController>().hudOverride = true;
		Enemy.GetComponent<AIController>().MoveToDefaultLocation();
		Enemy.GetComponent<AIController>().isAlert = false;
		Enemy.GetComponent<AIController>().OnAttackEnd();
	}
	
setLevelOver();
Constants.isGameOver=true;
	
        hudItems.SetActive(false);

        if (cameraEffect2 != null)
        {
		
            // The effect is detached so that it spins in place, at 0.2 time scale, until
            // resetTimeScale restores 1.
            cameraEffect2.transform.parent = null;

            Time.timeScale = 0.2f;
            cameraEffect2.SetActive(true);

            LeanTween.rotateY(cameraEffect2, -500, 1f).onComplete += resetTimeScale;
            yield return new WaitForSeconds(2f);
        }
        else
        {
            yield return new WaitForSeconds(2f);
        }

        // OnRevivePressed cancels this pending call so that a revived game keeps its enemies.
        Invoke("DisableAllEnemies",1);
        levelFailComplete.gameObject.SetActive(true);





		GAManager.Instance.LogDesignEvent ("SplashStart:MainMenuScreen:PlayButtonMainMenu:LevelScreen:Mission" + Constants.Selected_Level + ":Fail");

		GAManager.Instance.LogDesignEvent ("Mission" + Constants.Selected_Level + ":Fail");

		//For forgien userinterface
		GAManager.Instance.LogProgressionEvent (GameAnalyticsSDK.GAProgressionStatus.Fail, "Bank", "LevelFail", "Level" + Constants.Selected_Level);

    }
	
	/// <summary>
	/// With the promo flag set the player goes to Menu. Otherwise one unit of energy is spent and
	/// the scene for the current mode is reloaded; with too little energy the player goes to Menu.
	/// </summary>
	void onRetryPressed()
	{
		GameObject.FindGameObjectWithTag("BackGroundMusic").GetComponent<AudioSource>().volume = 0.69f;
		Methods.resumeGame();
		StartCoroutine("onRetryPressedRoutine");
	}
	
	IEnumerator onRetryPressedRoutine()
	{
		

		
		if(MoPubManager.INTERSTITIAL_AD_STATE==MoPubManager.INTERSTITIAL_STATES.LOADED)
	  {
			showAd();
			yield return new WaitForSeconds(1);
	  }
	  else
	  {
		 	yield return new WaitForFixedUpdate();
	  }
		
		//Whem returning from a ad/game based on promohut, this conditin will check and send player to game with promotank
		if(Constants.retryWithPromoTank)
		{
			Constants.retryWithPromoTank=false;//condition is met,set to false
			Constants.hasPlayedWithPromo = true;//Player has played with promotank onece,this will set it to true
			Application.LoadLevel("Menu");
			yield break;
		}

		
		//Check if player has Energy to play
		if(EnergyManager.HasEnoughEnergyToPlay())
		{
			EnergyManager.UseEnergy();
			
			if(Constants.SelectedGameMode == Constants.GAME_MODE.RIOT)
			{
				Application.LoadLevel("hintMode");	
			}			
			else
			{
				Application.LoadLevel("office environment");	
			}
		}
		else
		{
			Application.LoadLevel("Menu");
		}
	}
	
	public void setMissionDetailText(string txt)
	{
		Methods.UpdateText(missionDetail,txt);
		// The second line always shows "Night  " followed by the level number.
		Methods.UpdateText(missionDetail1,"Night  "+Constants.Selected_Level);
	}
	
	/// <summary>
	/// The countdown and bar start only here, after the mission text is dismissed and enemies are
	/// enabled. On level 13 the jail doors open 10 seconds in.
	/// </summary>
	public void onMissionContinuePressed()
	{
		missionStarted = true;
		MissionScreen.MoveToPostion(1,false,0);
		hudItems.SetActive(true);
		
		//after mission text has been read we need to spawn enemies
		spawnManager.EnableEnemies();

		if(Constants.Selected_Level==13)
		{
			Invoke("OpenJailDoors",10);
		}
		
		timerProgressRoutine = StartCoroutine(TimerProgress());
		timerRoutine = StartCoroutine(startTimer());
	}
	
	//Special for level 4 where follow me text will be played on dialoge with teammate
	public void playfollowme()
	{
		Methods.playSound(FollowMe);
	}
	
	/// <summary>
	/// OnRevivePressed undoes each of these steps.
	/// </summary>
	public void playermovementdisabled()
	{
		player.GetComponent<Controller3DExample>().enabled=false;
		player.GetComponent<Animator>().SetFloat("Translate",0);
		
		if(player.GetComponent<AttackAnimationEventReciever>().weapon)
		player.GetComponent<AttackAnimationEventReciever>().weapon.GetComponent<Rigidbody>().isKinematic= true;
	}
	
	public void DisableAllEnemies()
	{
		GameObject[] Enemies = GameObject.FindGameObjectsWithTag(Constants.TANK3D_TAG_ENEMY);
	
		foreach(GameObject Enemy in Enemies)
		{
			Enemy.SetActive(false);
		}
	}
	
	/// <summary>
	/// Bonus objects tagged CashBonus add to collectedCash before it is saved. XP gains
	/// collectedCash/10 by integer division, so 245 cash gives 24 XP.
	/// </summary>
	public void lvlComplete(bool isescapelevel)
	{		
		PreferenceManager.setLevelStars(Constants.Selected_Level, Constants.StarsEarned);
	
		//Dispable all enemies so that hud disappears from their head
		Invoke("DisableAllEnemies",1);
		
		playerWin.Play();
		Invoke("ResumeBgMusic",5);	
		
		Invoke("playermovementdisabled",0.5f);
		
		
		//Level Won,give him bonues cash
		int playercash = PreferenceManager.getPlayerCash();
		
		//Collect cash from bonus
		GameObject[] cashbonus=GameObject.FindGameObjectsWithTag("CashBonus");
		foreach(GameObject bonus in cashbonus)
		{
			collectedCash+=bonus.GetComponent<Bonus>().value;
		}
		
		PreferenceManager.setPlayerCash(playercash+collectedCash);
		
		PreferenceManager.setXP(PreferenceManager.getXP() + (collectedCash/10));

		GAManager.Instance.LogDesignEvent("SplashStart:MainMenuScreen:PlayButtonMainMenu:LevelScreen:Mission"+Constants.Selected_Level+":Success");
				
		GAManager.Instance.LogDesignEvent("Mission"+Constants.Selected_Level+":Success");
		
		//For forgien userinterface
		GAManager.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete,"Bank","LevelComplete","Level"+Constants.Selected_Level);

        if (Constants.SelectedGameMode == Constants.GAME_MODE.ESCAPE) //if escape game mode
        {
            // Progress advances only when the played level is the highest unlocked one: with
            // escape level 5, winning level 5 unlocks 6, while replaying level 3 changes nothing.
            if (PreferenceManager.getEscapeLevel() == Constants.Selected_Level)
            {
                PreferenceManager.setEscapeLevel(PreferenceManager.getEscapeLevel() + 1);
            }
        }
        else if (Constants.SelectedGameMode == Constants.GAME_MODE.RIOT)
        {
            if (PreferenceManager.getRiotLevel() == Constants.Selected_Level)
            {
                PreferenceManager.setRiotLevel(PreferenceManager.getRiotLevel() + 1);
            }

        }

        StartCoroutine(showLvlCompleteAfterDelay(isescapelevel));
	}
	
	/// <summary>
	/// Clearing isGameOver keeps startTimer's expiry from calling gameOver after the win.
	/// </summary>
	IEnumerator showLvlCompleteAfterDelay(bool isescapelevel)
    {
		setLevelOver();
		Constants.isGameOver=false;
		
        hudItems.SetActive(false);
		
		// The rating prompt appears on levels 6, 9, 12 and so on, until it has been answered.
		if(!PreferenceManager.HasRatedUs && Constants.Selected_Level >=6 && Constants.Selected_Level % 3 == 0)
		{
			RateUs.MoveToPostion(0,false,0);
		}

        
        if (cameraEffect != null)
        {
            cameraEffect.SetActive(true);
            // With the camera effect, the result screen comes at the end of the SlowZoom,
            // RotateCameraInvoker and rotateCamera chain instead of in this routine.
            LeanTween.moveLocalY(cameraEffect, 1, 2f).onComplete += SlowZoom;
            player.GetComponent<Animator>().SetInteger("State", (int)AnimationType.WALK_WIN);
        }
        else
        {
            yield return new WaitForSeconds(2f);

            // Constants.level holds the previous XP level; 0 skips the level-up screen, and
            // updating it stops the screen from showing twice.
            if(Constants.level < PreferenceManager.getXP_LEVEL() && Constants.level !=0)
            {
                ShowLevelUpScreen(PreferenceManager.getXP_LEVEL());
                Constants.level = PreferenceManager.getXP_LEVEL();
            }
            //Dispable all enemies so that hud disappears from their head
            Invoke("DisableAllEnemies", 1);
            levelFailComplete.gameObject.SetActive(true);
        }
        
    }

	private void resetTimeScale()
	{
		Time.timeScale = 1;
	}
	
	private void SlowZoom()
	{
		LeanTween.rotateX(cameraEffect,11.26f,0.5f).onComplete+=RotateCameraInvoker;
	}
	
	private void RotateCameraInvoker()
	{
		StartCoroutine(rotateCamera());
	}

    /// <summary>
    /// The 360 degree spin runs at 0.4 time scale; the 1.5 second wait is also scaled.
    /// </summary>
    private IEnumerator rotateCamera()
    {
		Time.timeScale=0.4f;
        LeanTween.rotateY(cameraEffect, 360, 1f).onComplete += resetTimeScale;

		yield return new WaitForSeconds(1.5f);
		
		if(Constants.level < PreferenceManager.getXP_LEVEL() && Constants.level !=0)
        {
			ShowLevelUpScreen(PreferenceManager.getXP_LEVEL());
            Constants.level = PreferenceManager.getXP_LEVEL();
        }
		//Dispable all enemies so that hud disappears from their head
        Invoke("DisableAllEnemies",1);
        levelFailComplete.gameObject.SetActive(true);
    }

    /// <summary>
    /// Unlike OnPausePressed, this neither checks missionStarted nor sets IsGamePause, and it also
    /// hides the fire buttons.
    /// </summary>
    public void onBackPause()
    {
        Methods.pauseGame();

        hudItems.SetActive(false);
        pausePanel.SetActive(true);
        fireButtons.SetActive(false);
    }
	
	void OnLevelUpContinuePressed(){
		LevelUp.MoveToPostion(1,false,0,delegate {
		});
	}
	
	/// <summary>
	/// A level-up also refills energy.
	/// </summary>
	private void ShowLevelUpScreen(int level){
		levelUpScreenVal.text = level.ToString();
		LevelUp.MoveToPostion(0,false,0);
		EnergyManager.FillEnergy();
		Methods.playSound(levelUpSound);
		
		Invoke("ResumeBgMusic",5);
	}
	
	public void ResumeBgMusic()
	{
		GameObject.FindGameObjectWithTag("BackGroundMusic").GetComponent<AudioSource>().volume = 0.69f;
	}
	
	/// <summary>
	/// Both Yes and No set HasRatedUs so the prompt stops appearing; Later only hides it.
	/// </summary>
	void RateUsYES(){
		PreferenceManager.HasRatedUs = true;
		Application.OpenURL(Constants.ANDROID_GAME_LINK);
	}
	
	void RateUsNO(){
		PreferenceManager.HasRatedUs = true;
		RateUs.MoveToPostion(1,false,0);
	}
	
	void RateUsLATER(){
		RateUs.MoveToPostion(1,false,0);
	}
	
	
	
	/// <summary>
	/// A revive happens only when an interstitial is loaded; otherwise the press does nothing.
	/// Health is reset to 100, and onPlayerHit(100, 100) empties the damage bar.
	/// </summary>
	void OnRevivePressed()
	{
			if(MoPubManager.INTERSTITIAL_AD_STATE==MoPubManager.INTERSTITIAL_STATES.LOADED)
		   {
			 showAd();
			player.GetComponent<Animator>().SetTrigger("Revive");
			player.GetComponent<Animator>().SetInteger("State",0);
									
			player.GetComponent<HealthController>().health=100;
			onPlayerHit(100, 100);
			
			cameraEffect2.SetActive(false);
			levelFailComplete.SetActive(false);
						
			hudItems.SetActive(true);
			
			if(player.GetComponent<AttackAnimationEventReciever>().weapon)
			player.GetComponent<AttackAnimationEventReciever>().weapon.GetComponent<Rigidbody>().isKinematic= false;
			
			player.GetComponent<Controller3DExample>().enabled = true;
			player.GetComponent<Controller3DExample>().isDead=false;
						
			
			GameObject[] Enemies = GameObject.FindGameObjectsWithTag(Constants.TANK3D_TAG_ENEMY);
	
			foreach(GameObject Enemy in Enemies)
			{
				Enemy.GetComponent<AIController>().hudOverride = false;
			}
			// The game over's pending DisableAllEnemies would hide them in the revived game.
			CancelInvoke("DisableAllEnemies");
			StartCoroutine(Wait_Blinker());
			if(timerRoutine!=null)
			StopCoroutine(timerRoutine);
				timerRoutine = StartCoroutine(startTimer());
			if(timerProgressRoutine!=null)
			StopCoroutine(timerProgressRoutine);
						timerProgressRoutine = StartCoroutine(TimerProgress());

									
			i_timerBar = 1f;
			// These are set after the new coroutines have started. Their first frame has already
			// used timeToComplete, so from then on the count runs from 300 and the bar, restarted
			// full, drains over those 300 seconds.
			TimeToComplete_Timer = 300;
			rate = (i_timerBar / TimeToComplete_Timer);
			// Ten seconds later a new interstitial is requested for the next revive or exit.
			Invoke("loadAd",10);
		}
	}
	
	void loadAd(){
		AdManager.RequestAdMobInterstitial();
	}
	
	void ShowReviveAd(){
	}
	
	/// <summary>
	/// The Rigidbodies of doors tagged MainControlDoors are freed and the sound tagged
	/// JailDoorSound plays.
	/// </summary>
	void OpenJailDoors()
	{
		GameObject[] doors=GameObject.FindGameObjectsWithTag("MainControlDoors");
		foreach(GameObject door in doors)
		{
			door.GetComponent<Rigidbody>().constraints=RigidbodyConstraints.None;
		}
		GameObject.FindGameObjectWithTag("JailDoorSound").GetComponent<AudioSource>().Play();
		
	}
	
	/// <summary>
	/// After 0.1 seconds, five half-second off/on cycles make the body flicker for about 5.1 scaled
	/// seconds.
	/// </summary>
	IEnumerator Wait_Blinker() {
		
		yield return new WaitForSeconds(0.1f);
		int counter=5;
		while(counter>0)
		{
			Debug.Log("Wait");
			person_body_mesh.enabled=false;
			yield return new WaitForSeconds(0.5f);
			person_body_mesh.enabled=true;
			yield return new WaitForSeconds(0.5f);
			counter--;
		}
	   
		
	}
#endregion
}
