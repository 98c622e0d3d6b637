/*
 * Runs one play session of the game scene. Start calls StartInGame, which spawns or reuses the
 * normal player, kata player and sidekick, hooks their events to handlers here, and fills timers
 * and UI from GameStateManager's current states. Each frame, Update drains life time in normal
 * mode or kata energy in kata mode, but only while inModeTransition is false. Mode switches (sky
 * bonus, kata) run as nested fade callbacks that set inModeTransition at the start and clear it at
 * the end, swapping camera target, tiles and background while the screen is dark. Collisions,
 * pickups and jumps call in through Instance to change score, coins, energy, life and mission
 * counters; EndGame copies results into ResultStates and loads the Menu scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class InGameManager : MonoBehaviour
{
	#region Attribute
	/// <summary>
	/// Backing field for Instance. OnEnable assigns it; otherwise the Instance getter looks it up
	/// on first access.
	/// </summary>
	private static InGameManager _inst;

	/// <summary>
	/// When true, StartInGame skips the sidekick and the stageManager/peopleManager Init calls, and
	/// the move handlers add no tiles.
	/// </summary>
	public bool inLevelEditor;

	public MissionRecorder missionRecorder;
	public StageManager stageManager;
	public PeopleManager peopleManager;
	public PathMoveManager pathMoveManager;
	public InGamePowerupsController pupsController;
	public InGameUIController uiController;

	public Player playerPreab;
	public KataPlayer kataPlayerPreab;
	public SideKick sideKickPreab;
	public FollowPlayerCam followPlayerCam;

	private GameStates gameStates;

	public PowerUps pupsPrefab;

	/// <summary>
	/// Main life timer. StartInGame overwrites it with maxTimeLife, and AddCurrentTimeLife never
	/// raises it above that maximum.
	/// </summary>
	public float currentTimeLife = 10f;
	
	public GameGlobal.GameMode gameMode;

	public Player currentPlayer;
	public KataPlayer kataPlayer;
	public SideKick sideKick;

	/// <summary>
	/// Extra life buffer from additionalTimeLife. ReduceTimeLife drains it before currentTimeLife,
	/// and nothing in this class refills it.
	/// </summary>
	public float exTimeLife;
	/// <summary>
	/// Kata energy. Pickups add to it through AddKataEN up to maxKataEN, and a full bar in normal
	/// mode starts kata mode. Update drains it in kata mode and ends kata mode once it drops below
	/// zero.
	/// </summary>
	public float currentKataEN;
	public float exKataEN;
	
	public int currentCoin;
	public float currentScore;

	/// <summary>
	/// Position saved on entering the sky bonus or kata mode, so the normal player can be put back
	/// there afterwards.
	/// </summary>
	public Vector3 enterBonusPos = Vector3.zero;
	/// <summary>
	/// True while a mode switch is running. Update then drains nothing, PlayerEnterRegion is
	/// ignored, and AddKataEN will not start kata mode.
	/// </summary>
	public bool inModeTransition;

	/// <summary>
	/// Set by ReviveHamster, so the resurrect offer in HandleOnTimeOver appears at most once per
	/// run.
	/// </summary>
	private bool isRevived = false;

	/// <summary>
	/// Built in StartInGame relative to the bonus tile root. It has eight points but only three
	/// distinct positions. PlayerExitSkyTunnel teleports the player to index 0, and
	/// PlayerEnterSkyBonus then moves it along the whole path.
	/// </summary>
	private Vector3[] skyBonusPath;

	/// <summary>
	/// When true, AddKataEN returns before adding energy, so kata mode can never start.
	/// </summary>
	public bool disableKataMode;

	#endregion

	#region Property
	public GameStates CurrentGameStates
    {
		get { return gameStates;}
		set { gameStates = value;}
     }

    /// <summary>
    /// The fallback lookup needs a GameObject named "Manager" with this component; GameObject.Find
    /// returns null when there is none.
    /// </summary>
    public static InGameManager Instance
    {
        get
        {
			if (_inst == null)
				FindInGameManager();
			return _inst;
        }
    }

	/// <summary>
	/// Reads currentPlayer, which is only assigned once StartInGame has run.
	/// </summary>
	public bool PlayerMagneticActive
	{
		get { return currentPlayer.MagnetActived; }
	}

	#endregion

	#region MonoEvents

	void OnEnable()
	{
		_inst = this;
	}

	void Awake()
	{

   	}

	void Start()
	{
		StartInGame();
	}



	void Update()
	{
		// Escape toggles pause, choosing the direction from whether the pause panel is currently
		// visible.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (uiController.pausePanel.activeSelf) {
				uiController.ResumeGame();
			} else {
				uiController.PauseInGame();
			}
		}
		
		if (!inModeTransition)
		{
			// Bonus mode drains neither life nor energy.
			switch (gameMode)
			{
				case GameGlobal.GameMode.Normal:
					// Scaled per-frame drain. With lifeConsumeSpeed 2 at about 60 fps, deltaTime
					// is about 0.0167, so each frame drains about 0.033 and each second drains 2.
					ReduceTimeLife(Time.deltaTime * gameStates.lifeConsumeSpeed);
					// Warns when fewer than 5 seconds remain at the current drain rate. For
					// example, current 6 plus extra 2 gives 8; at speed 2 that is 4 seconds, so
					// the warning shows.
					uiController.ShowTimeWarning(((this.currentTimeLife + this.exTimeLife) / gameStates.lifeConsumeSpeed) < 5f);
					break;
				case GameGlobal.GameMode.Kata:
					currentKataEN -= Time.deltaTime * gameStates.kataENConsumeSpeed;
					// EndKataMode sets inModeTransition right away, so this branch runs only once
					// before draining pauses.
					if (currentKataEN < 0f)
					{
						EndKataMode();
					}
					else
						uiController.UpdateKataTimerBar(currentKataEN / gameStates.maxKataEN, 0f);
					break;
				case GameGlobal.GameMode.Bonus:

					break;
			}
		}
    }
	#endregion
	
	#region Func
	/// <summary>
	/// Called only when _inst is still null. It logs the lookup and takes the InGameManager from
	/// the object named "Manager".
	/// </summary>
	static private void FindInGameManager()
	{
			Debug.Log("FindInGameManager");
			_inst = GameObject.Find("Manager").GetComponent<InGameManager>();

	}
	
	void InitLevelManager()
	{
	}

	/// <summary>
	/// Setting timeScale to 0 makes Time.deltaTime 0, so Update's drains stop until the scale is
	/// set back to 1.
	/// </summary>
	public void PauseInGame(bool state)
    {
        if (state)
        {
			Time.timeScale = 0;

        }
        else
        {
            Time.timeScale = 1;
        }
    }

	/// <summary>
	/// Order matters: gameStates has to be read before any step that uses it, and skyBonusPath
	/// depends on stageManager's bonus tile root. The player must exist before the sidekick and the
	/// camera are pointed at it.
	/// </summary>
	void StartInGame()
	{
		pupsController.InitController();
		
		gameStates = GameStateManager.Instance.CurrentStates;
		gameMode = GameGlobal.GameMode.Normal;

		float rootY = stageManager.bonusTileSpawner.tileRoot.position.y;
		skyBonusPath = new Vector3[] { new Vector3(-4f, rootY - 2f, GameGlobal.PLAYER_Z_ORDER),
		new Vector3(-4f, rootY - 2f, GameGlobal.PLAYER_Z_ORDER),
		new Vector3(1f, rootY+6f, GameGlobal.PLAYER_Z_ORDER),
		new Vector3(1f, rootY+6f, GameGlobal.PLAYER_Z_ORDER),
		new Vector3(1f, rootY+6f, GameGlobal.PLAYER_Z_ORDER),
		new Vector3(1f, rootY+6f, GameGlobal.PLAYER_Z_ORDER),
		new Vector3(4f, rootY+2f, GameGlobal.PLAYER_Z_ORDER),
		new Vector3(4f, rootY+2f, GameGlobal.PLAYER_Z_ORDER)};

		// Uses a player already assigned in the scene if there is one; otherwise it spawns one at
		// the normal-mode start position. The kata player and sidekick follow the same pattern.
		if (currentPlayer == null) {
			currentPlayer = Instantiate(playerPreab, stageManager.GetPlayerStartPos(GameGlobal.GameMode.Normal), Quaternion.identity) as Player;
		}

		currentPlayer.Init(gameStates.hamsterData);
		currentPlayer.enabled = true;
		currentPlayer.OnPlayerMove += HandleOnPlayerMove;
		currentPlayer.OnSpeedChange += HandleOnHamsterSpeedChange;
		currentPlayer.OnTimeOver += HandleOnTimeOver;
		
		if (kataPlayer == null) {
			kataPlayer = Instantiate(kataPlayerPreab, stageManager.GetPlayerStartPos(GameGlobal.GameMode.Kata), Quaternion.identity) as KataPlayer;
		}
		
		kataPlayer.Init(gameStates.hamsterData);
		// The kata player stays inactive until StartKataMode switches it on.
		kataPlayer.gameObject.SetActive(false);
		kataPlayer.OnPlayerMove += HandleOnKataPlayerMove;
		kataPlayer.OnSpeedChange += HandleOnKataSpeedChange;
		// Assigned with =, so these replace any earlier handler instead of adding to it, unlike
		// the += subscriptions above.
		kataPlayer.OnDigestPeople = HandleOnDigestPeople;
		kataPlayer.OnPoopCoin = HandleOnPoopCoin;

		if (!inLevelEditor)
		{
			if (sideKick == null)
			{
				sideKick = Instantiate(sideKickPreab, new Vector3(0, 12f, 0), Quaternion.identity) as SideKick;
			}
		
			sideKick.Init(currentPlayer, gameStates.sideKickData);
		}

		if (!inLevelEditor)
		{
			stageManager.Init();
			peopleManager.Init();
		}

		// The camera starts on the normal player with the normal-mode offset; the mode switches
		// below retarget it.
		followPlayerCam.SetFollowOffset(stageManager.GetCamOffset(gameMode));
		followPlayerCam.target = currentPlayer.transform;
		followPlayerCam.startFollowing = true;

		// Run counters are reset here; score and the mission counters keep whatever values they
		// hold.
		currentCoin = 0;
		currentKataEN = 0f;
		
		currentTimeLife = gameStates.maxTimeLife;
		exTimeLife = gameStates.additionalTimeLife;

		uiController.SetSwitchControl(gameStates.switchControl);
		// The bar starts full (fill 1) and the extra life is passed separately.
		uiController.SetHPTimer(gameStates.lifeIcon, currentTimeLife, 1f, exTimeLife, gameStates.timeBarSize);
		uiController.SetKataTimer(gameStates.maxKataEN, 0f, 0f, gameStates.kataBarSize);
		uiController.SetTimerDecors();
		
		uiController.SwitchMode(false);

		uiController.OnUIButtonStateChange += HandleOnUIButtonStateChange;
		
		// Spends the stored consumables flagged in the consStates bitmask.
		UseItem(gameStates.consStates);
		
		uiController.itemStateBoard.SetItemState(gameStates.consStates);

		AudioManager.PlaySFX = gameStates.playSFX;
		if (gameStates.playBGM)
		{
			// The integer Random.Range excludes its maximum, so this picks track 0, 1 or 2.
			AudioManager.PlayMusic(UnityEngine.Random.Range(0, 3));
		}
		
		missionRecorder.StartRecorderMission(gameStates.currentMission);
		
		if (gameStates.canDashStart)
		{
			// Offers the dash-start item. If the player accepts, one stored unit is spent, with
			// the count floored at 0 and saved either way, and the player ultra dashes for
			// dashStartTime.
			uiController.ShowInGameItem(ConsumablesType.DASHSTART, 0.5f, 3f, delegate(bool boolValue) {
				if (boolValue)
				{
					int amounts = GameSaveManager.GetConsumablesQty(ConsumablesType.DASHSTART);
					if (amounts > 0)
						amounts--;

					GameSaveManager.SaveConsumablesQty(ConsumablesType.DASHSTART, amounts);
					
					currentPlayer.UltraDash(gameStates.dashStartTime);
					AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.ROCKET);
				}
			});
		}

		FlurryManager.EndGameSessionBreakdown("Loading InGame Page");
		FlurryManager.StartGameSessionBreakdown("InGame Page");
	}

	/// <summary>
	/// Each consumable is one bit of stateValue, and the bit index is the enum's int value. Shift
	/// binds tighter than &amp;, so the test is (stateValue &gt;&gt; n) &amp; 1. If EXTRAEXP were
	/// 2, a stateValue of 6 (binary 110) would spend one EXTRAEXP. The method only decrements saved
	/// counts and never goes below 0.
	/// </summary>
	private void UseItem(int stateValue)
	{
		if ((stateValue >> (int)ConsumablesType.ADDLIFE & 1) == 1)
		{
			int amounts = GameSaveManager.GetConsumablesQty(ConsumablesType.ADDLIFE);
				if (amounts > 0)
					amounts--;

			GameSaveManager.SaveConsumablesQty(ConsumablesType.ADDLIFE, amounts);
		}

		if ((stateValue >> (int)ConsumablesType.EXTRAEXP & 1) == 1)
		{
			int amounts = GameSaveManager.GetConsumablesQty(ConsumablesType.EXTRAEXP);
				if (amounts > 0)
					amounts--;

			GameSaveManager.SaveConsumablesQty(ConsumablesType.EXTRAEXP, amounts);
		}

		if ((stateValue >> (int)ConsumablesType.PUPSEX & 1) == 1)
		{
			int amounts = GameSaveManager.GetConsumablesQty(ConsumablesType.PUPSEX);
				if (amounts > 0)
					amounts--;

			GameSaveManager.SaveConsumablesQty(ConsumablesType.PUPSEX, amounts);
		}
	}

	/// <summary>
	/// Raised by the normal player's OnTimeOver. If resurrect is allowed and not yet used, it
	/// offers the item for 3 s: accepting spends one and revives, declining ends the game. With no
	/// offer, the game ends right away. Both endings use the delayed scene load.
	/// </summary>
	void HandleOnTimeOver()
	{
		if (gameStates.canResurrect && !isRevived) {
			uiController.ShowInGameItem(ConsumablesType.RESURRECT, 0f, 3f, delegate(bool boolValue) {
				if (boolValue)
				{
					int amounts = GameSaveManager.GetConsumablesQty(ConsumablesType.RESURRECT);
						if (amounts > 0)
							amounts--;

					GameSaveManager.SaveConsumablesQty(ConsumablesType.RESURRECT, amounts);
					ReviveHamster();
				} else {
					EndGame(true);
				}
			});
		} else {
			EndGame(true);
		}
	}
	
	/// <summary>
	/// Only the kata player's speed changes move the background, and only in kata mode. The handler
	/// below covers the normal player in normal and bonus modes.
	/// </summary>
	void HandleOnKataSpeedChange(float floatValue)
	{	
		if (gameMode == GameGlobal.GameMode.Kata)
			uiController.bgController.ChangeBGSpeedFactor(floatValue);
	}

	void HandleOnHamsterSpeedChange(float floatValue)
	{	
		if (gameMode == GameGlobal.GameMode.Normal || gameMode == GameGlobal.GameMode.Bonus)
			uiController.bgController.ChangeBGSpeedFactor(floatValue);
	}
	
	/// <summary>
	/// floatValue is treated as distance. Mathf.Max keeps the best value so far, so the RunDistance
	/// record never decreases.
	/// </summary>
	void HandleOnPlayerMove(float floatValue)
	{
		if (!inLevelEditor)
		{
			stageManager.AddTileWhenPlayerMove(floatValue);
		}
		this.numOfRunDistance = Mathf.Max(this.numOfRunDistance, floatValue);
		this.missionRecorder.ChangeMissionRecord(this.numOfRunDistance, MissionType.RunDistance);
	}

	/// <summary>
	/// Kata movement still extends the stage but does not count toward run distance.
	/// </summary>
	void HandleOnKataPlayerMove(float floatValue)
	{
		if (!inLevelEditor)
		{
			stageManager.AddTileWhenPlayerMove(floatValue);
		}
	}

	/// <summary>
	/// Removes the digested person and reports the running total for the EatPeople mission.
	/// </summary>
	void HandleOnDigestPeople(People target)
	{
		target.RemoveFromStage();
		this.numOfEatPeople++;
		this.missionRecorder.ChangeMissionRecord(this.numOfEatPeople, MissionType.EatPeople);
	}

	/// <summary>
	/// Spawns a coin pickup with its collider off so it cannot be collected by contact. It flies to
	/// the UI coin point at a speed from 20 to 29 (integer Range), and on arrival the coins are
	/// added and the object is destroyed.
	/// </summary>
	void HandleOnPoopCoin(int coinVal, Vector3 poopPos)
	{
		PowerUps tempPups = Instantiate(pupsPrefab, poopPos, Quaternion.identity) as PowerUps;
		tempPups.SetType(1, coinVal, InGamePowerupsController.GetCoinSprite(coinVal));
		tempPups.cachedCollider.enabled = false;

		MoveTools.Instance.MoveToTarget(tempPups.cachedTransform, uiController.coinPoint, UnityEngine.Random.Range(20, 30), 0.3f, delegate() {
			AddCoin(coinVal);
			Destroy(tempPups.gameObject);
		});
	}

	/// <summary>
	/// Button 0 maps to UpdateControlState(true, ...) and button 1 to false; other indices are
	/// ignored. Input goes to the kata player in kata mode and to the normal player in every other
	/// mode.
	/// </summary>
	void HandleOnUIButtonStateChange(int intValue, bool boolValue)
	{
		if (gameMode == GameGlobal.GameMode.Kata)
		{
			if (intValue == 0)
			{
				kataPlayer.UpdateControlState(true, boolValue);
			}
			else if (intValue == 1)
			{
				kataPlayer.UpdateControlState(false, boolValue);
			}
		}
		else
		{
			if (intValue == 0)
			{
				currentPlayer.UpdateControlState(true, boolValue);
			}
			else if (intValue == 1)
			{
				currentPlayer.UpdateControlState(false, boolValue);
			}
		}
	}

	public void PlayerEnterTunnel(Vector3[] path, Tunnel.TunnelType type)
	{
		// A dashing player passes tunnels without entering them.
		if (currentPlayer.Dashing) {
			return;
		}

		currentPlayer.EnterTunnel();
		switch (type)
		{
			case Tunnel.TunnelType.Normal:
				currentPlayer.MovePlayerPosOnPath(path, currentPlayer.maxDashSpeed, PlayerExitTunnel);
				break;
			case Tunnel.TunnelType.Sky:
				currentPlayer.EnterBonus = true;
				currentPlayer.MovePlayerPosOnPath(path, currentPlayer.maxDashSpeed, PlayerExitSkyTunnel);
				break;
			case Tunnel.TunnelType.Underground:
				currentPlayer.EnterBonus = true;
				currentPlayer.MovePlayerPosOnPath(path, currentPlayer.maxDashSpeed, PlayerExitUndergroundTunnel);
				break;
		}
	}

	public void PlayerExitTunnel()
	{
		currentPlayer.ExitTunnel();
	}

	/// <summary>
	/// Sky tunnel exit: fade out, save the return position, teleport to the bonus path start,
	/// switch to bonus mode, clear normal tiles, load the bonus background, then fade in and run
	/// the bonus path. inModeTransition stays true until PlayerEnterSkyBonus finishes.
	/// </summary>
	public void PlayerExitSkyTunnel()
	{
		inModeTransition = true;

		uiController.FadeOut(delegate() {		
			enterBonusPos = currentPlayer.cachedTransform.position;

			currentPlayer.cachedTransform.position = skyBonusPath[0];
			gameMode = GameGlobal.GameMode.Bonus;
			
			followPlayerCam.SetFollowOffset(stageManager.GetCamOffset(gameMode));

			stageManager.normalTileSpawner.DespawnAllTile();
			uiController.LoadBG(
				LevelManager.Instance.GetBonusLevelData().bgData);

			uiController.FadeIn(delegate() {
				PlayerEnterSkyBonus();
			});
		});
	}

	/// <summary>
	/// At the end of the path the player leaves the tunnel state and the per-frame logic resumes.
	/// </summary>
	public void PlayerEnterSkyBonus()
	{
		currentPlayer.MovePlayerPosOnPath(skyBonusPath, currentPlayer.maxDashSpeed, delegate() {
			currentPlayer.ExitTunnel();
			inModeTransition = false;
			if (gameStates.playBGM)
			{
				AudioManager.ChangeBGM((int)AudioManager.GameBGM.BONUS, 0.5f);
			}
		});
	}

	/// <summary>
	/// Reached from PlayerEnterRegion in bonus mode. The player drops 5 units while the screen
	/// fades. It is then put back at enterBonusPos in normal mode and, after the fade-in, released
	/// into Falling.
	/// </summary>
	public void PlayerExitSkyBonus()
	{
		inModeTransition = true;
		currentPlayer.EnterTunnel();

		Vector3[] path = new Vector3[] {  currentPlayer.cachedTransform.position,
			currentPlayer.cachedTransform.position + Vector3.down * 5f
		};

		currentPlayer.MovePlayerPosOnPath(path, currentPlayer.maxDashSpeed, null);

		uiController.FadeOut(delegate() {
			gameMode = GameGlobal.GameMode.Normal;
			
			followPlayerCam.SetFollowOffset(stageManager.GetCamOffset(gameMode));
			
			currentPlayer.cachedTransform.position = enterBonusPos;

			stageManager.normalTileSpawner.AddSafetyZone();
			uiController.LoadBG(stageManager.currentBgData);

			uiController.FadeIn(delegate() {
				if (gameStates.playBGM)
				{
					AudioManager.ChangeBGM(UnityEngine.Random.Range(0, 3), 0.5f);
				}
				currentPlayer.ExitTunnel();
				inModeTransition = false;
				currentPlayer.EnterBonus = false;
				currentPlayer.Falling();
			});
		});
	}

	/// <summary>
	/// Called only from AddKataEN once the energy is full. The flow is: the normal player's
	/// mutation, then fade out, then the swap to the kata player and kata background, then fade in,
	/// then the kata mutation. inModeTransition clears only after that last step.
	/// </summary>
	public void StartKataMode()
	{
		inModeTransition = true;
		enterBonusPos = currentPlayer.cachedTransform.position;

		currentPlayer.StartKataMutation(delegate() {
			
			// A building hit before the switch that is still standing is reinitialised.
			if (lastCollidedBuilding != null && !lastCollidedBuilding.isCrashed)
			{
				lastCollidedBuilding.InitData();
			}

			kataPlayer.Reset();
			kataPlayer.cachedTransform.localPosition = stageManager.GetPlayerStartPos(GameGlobal.GameMode.Kata);

			uiController.FadeOut(delegate() {
				gameMode = GameGlobal.GameMode.Kata;

				followPlayerCam.target = kataPlayer.cachedTransform;
				// The kata player starts at zero scale; its StartMutation runs after the fade-in.
				kataPlayer.cachedTransform.localScale = Vector3.zero;
				
				followPlayerCam.SetFollowOffset(stageManager.GetCamOffset(gameMode));

				// The normal player's component is disabled, but its object stays active for the
				// return from kata mode.
				currentPlayer.enabled = false;
				currentPlayer.cachedTransform.localScale = Vector3.one;
				kataPlayer.gameObject.SetActive(true);
				
				stageManager.normalTileSpawner.DespawnAllTile();

				if (gameStates.playBGM)
				{
					AudioManager.ChangeBGM((int)AudioManager.GameBGM.KATA, 0.5f);
				}
				
				uiController.LoadBG(
					LevelManager.Instance.GetKataLevelData().bgData);

				uiController.FadeIn(delegate() {
					uiController.SwitchMode(true);
					
					kataPlayer.StartMutation(delegate() {
						inModeTransition = false;
					});
				});
			});
		});
	}

	/// <summary>
	/// Called from Update when the energy runs out. It reverses StartKataMode: recovery, fade out,
	/// reset the kata level and people, restore the normal player, fade in, then EndKataRecovery
	/// clears the transition.
	/// </summary>
	public void EndKataMode()
	{
		inModeTransition = true;

		kataPlayer.StartRecovery(delegate() {
			
			uiController.FadeOut(delegate() {
				stageManager.ResetKataLevel();
				peopleManager.Reset();

				gameMode = GameGlobal.GameMode.Normal;
	
				followPlayerCam.target = currentPlayer.cachedTransform;
				followPlayerCam.SetFollowOffset(stageManager.GetCamOffset(gameMode));
	
				// Restores x and z from the saved position but places the player at height 18.
				currentPlayer.cachedTransform.position = new Vector3(enterBonusPos.x, 18, enterBonusPos.z);
	
				currentPlayer.enabled = true;
				kataPlayer.gameObject.SetActive(false);
				
				// Counts completed kata rounds; SaveGameRecord also logs this count.
				numOfReachKata++;
				missionRecorder.ChangeMissionRecord(numOfReachKata, MissionType.ReachKata);
				
				stageManager.normalTileSpawner.AddSafetyZone();
				uiController.LoadBG(stageManager.currentBgData);

				uiController.FadeIn(delegate() {
					if (gameStates.playBGM)
					{
						AudioManager.ChangeBGM(UnityEngine.Random.Range(0, 3), 0.5f);
					}
					uiController.SwitchMode(false);
					
					currentPlayer.EndKataRecovery(delegate() {
						inModeTransition = false;
						AudioManager.StopAllSFX();
					});
				});
			});
		});
	}

	public void PlayerExitUndergroundTunnel()
	{
	}

	/// <summary>
	/// Ignored during transitions. In normal mode a region is a pit that kills the player and loads
	/// the menu at once, with no label and no resurrect offer. In bonus mode it ends the bonus.
	/// Kata mode does nothing.
	/// </summary>
	public void PlayerEnterRegion(Tile target)
	{
		if (inModeTransition)
			return;

		switch(gameMode)
		{
			case GameGlobal.GameMode.Normal:
				AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.PIT);
				currentPlayer.Expire();
				EndGame(false, false);
				break;
			case GameGlobal.GameMode.Bonus:
				PlayerExitSkyBonus();
				break;
		}
	}

	public void PullPowerUps(PowerUps target)
	{
		// Only items on the player's side of the tunnel are affected. For example, a tunneling
		// player skips items whose inTunnel is false.
		if (target.inTunnel != (currentPlayer.CurrentState == GameGlobal.PlayerState.TUNNELING)) {
			return;
		}
		
		target.PlayMagneticAnimation(currentPlayer.cachedTransform, currentPlayer.Dashing);
	}
	
	/// <summary>
	/// Applies the same tunnel-side filter, then adds score, kata energy and coins from the tables
	/// keyed by igpID; each table may or may not have an entry. The type effect comes next, and the
	/// item disappears last.
	/// </summary>
	public void PickPowerUps(PowerUps target)
	{
		if (target.inTunnel != (currentPlayer.CurrentState == GameGlobal.PlayerState.TUNNELING)) {
			return;
		}

		if (GameStateManager.Instance.CurrentStates.inGamePowupsScoreList.ContainsKey(target.igpID))
		{
			AddScore(GameStateManager.Instance.CurrentStates.inGamePowupsScoreList[target.igpID]);
		}

		if (GameStateManager.Instance.CurrentStates.inGamePowupsKataEnList.ContainsKey(target.igpID))
		{
			AddKataEN(GameStateManager.Instance.CurrentStates.inGamePowupsKataEnList[target.igpID]);
		}

		if (GameStateManager.Instance.CurrentStates.inGamePowupsCoinList.ContainsKey(target.igpID))
		{
			AddCoin(GameStateManager.Instance.CurrentStates.inGamePowupsCoinList[target.igpID]);
		}
		
		PickPowerUps(target.type, target.igpID);

		target.Disappear();
	}

	/// <summary>
	/// Each type plays its sound and applies its effect. When powerupExtend is set, the extend
	/// table's value is added to the base amount. RANDOM recurses with a randomly picked type but
	/// the same id.
	/// </summary>
	public void PickPowerUps(PowerUps.PowerUpsType type, int id)
	{
		switch (type)
		{
			case PowerUps.PowerUpsType.COIN:
				break;

			case PowerUps.PowerUpsType.SEED:
				this.numOfCollectSeeds++;
				this.missionRecorder.ChangeMissionRecord(this.numOfCollectSeeds, MissionType.CollectSeeds);

				AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.SEED);
				break;

			case PowerUps.PowerUpsType.DASH:
				AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.DASH);
				if (gameStates.powerupExtend)
				{
					currentPlayer.Dash(GoogleFu.PowerupExtendStats.Instance.GetRow(GoogleFu.PowerupExtendStats.rowIds.DASH)._VALUE);	
				}else{
					currentPlayer.Dash(0f);
				}
				break;

			case PowerUps.PowerUpsType.DASH_SK:
				AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.DASH);
				// Sidekick variants take their amount from inGamePowupsValueList by id and ignore
				// the extend bonus.
				currentPlayer.Dash(gameStates.inGamePowupsValueList[id], 0f, false);
				break;

			case PowerUps.PowerUpsType.MAGNET:
				AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.MAGNET);
				if (gameStates.powerupExtend)
				{
					currentPlayer.Magnet(gameStates.magnetTime + GoogleFu.PowerupExtendStats.Instance.GetRow(GoogleFu.PowerupExtendStats.rowIds.MAGNET)._VALUE, true, true);
				}else{
					currentPlayer.Magnet(gameStates.magnetTime, true, true);
				}
				break;
				
			case PowerUps.PowerUpsType.MAGNET_SK:
				AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.MAGNET);
				currentPlayer.Magnet(gameStates.inGamePowupsValueList[id], false, true);
				break;

			case PowerUps.PowerUpsType.RANDOM:
				AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.ITEM);
				PickPowerUps(pupsController.PickRandomPowerUps(), id);
				break;

			case PowerUps.PowerUpsType.LIFE:
				AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.TIME);
				if (gameStates.powerupExtend)
				{
					// The life gain is capped at maxTimeLife by AddCurrentTimeLife.
					AddCurrentTimeLife(gameStates.inGamePowupsValueList[id] + GoogleFu.PowerupExtendStats.Instance.GetRow(GoogleFu.PowerupExtendStats.rowIds.LIFE)._VALUE);
				}else{					
					AddCurrentTimeLife(gameStates.inGamePowupsValueList[id]);
				}
				break;

			case PowerUps.PowerUpsType.TIMEFREEZE:
				break;

			case PowerUps.PowerUpsType.RAIN:
				AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.ITEM);
				if (gameStates.powerupExtend)
				{
					pupsController.MakeItRain(gameStates.inGamePowupsValueList[id] + GoogleFu.PowerupExtendStats.Instance.GetRow(GoogleFu.PowerupExtendStats.rowIds.RAIN)._VALUE, PowerUps.PowerUpsType.COIN, null);
				}else{
					pupsController.MakeItRain(gameStates.inGamePowupsValueList[id], PowerUps.PowerUpsType.COIN, null);
				}
				break;

			case PowerUps.PowerUpsType.R_CHAR:
				
				break;

		}
	}

	public void PlayerJump()
	{
		// Reports the running jump count for the JumpTime mission.
		this.numOfJumpTime++;
		this.missionRecorder.ChangeMissionRecord(this.numOfJumpTime, MissionType.JumpTime);
	}

	public void AddScore(float value)
	{
		this.currentScore += value;
		// The UI shows the score cut to an int; for example, 12.7 shows as 12.
		uiController.Seed = (int)currentScore;
	}

	public void AddCoin(int value)
	{
		// Amounts under 10 play the COIN sound and 10 or more play GOLD. The mission receives the
		// running total, not the amount just added.
		if (value < 10)
		{
			AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.COIN);
		}else{
			AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.GOLD);
		}

		this.currentCoin += value;
		uiController.AddCoin(value);
		missionRecorder.ChangeMissionRecord(this.currentCoin, MissionType.CollectCoins);
	}

	public void AddKataEN(float value)
	{
		if (this.disableKataMode)
			return;

		currentKataEN += value;
		// Energy is capped at the maximum. Kata mode starts only in normal mode with no other
		// transition running. Otherwise the full bar stays full until a later pickup in normal
		// mode starts it; Update does not retry.
		if (currentKataEN >= gameStates.maxKataEN)
		{
			currentKataEN = gameStates.maxKataEN;

			if (!inModeTransition && gameMode == GameGlobal.GameMode.Normal)
				StartKataMode();
		}
		// Bar fill is the energy as a fraction of the maximum; for example, 30 of 60 gives 0.5.
		uiController.UpdateKataTimerBar(currentKataEN / gameStates.maxKataEN, 0f);
	}

	/// <summary>
	/// Refills only the main timer and never the extra buffer. For example, with max 10, current 8
	/// and val 5, the result is 10.
	/// </summary>
	public void AddCurrentTimeLife(float val)
	{
		currentTimeLife = Mathf.Min(currentTimeLife + val, gameStates.maxTimeLife);
		uiController.UpdateHPTimerBar(currentTimeLife / gameStates.maxTimeLife, exTimeLife / gameStates.maxTimeLife);
		uiController.ShowTimeWarning(((this.currentTimeLife + this.exTimeLife) / gameStates.lifeConsumeSpeed) < 5f);
	}

	/// <summary>
	/// Takes no damage while reviving or ultra dashing. The extra buffer absorbs damage first: with
	/// ex 0.5 and value 2, current loses 1.5 and ex becomes 0. Without a buffer, current is clamped
	/// at 0, and exactly 0 sets the player's TimeOver flag.
	/// </summary>
	public void ReduceTimeLife(float value)
	{
		if (currentPlayer.CurrentState == GameGlobal.PlayerState.REVIVE ||
			currentPlayer.ultraDashing) return;

		if (exTimeLife > 0f)
		{
			if (exTimeLife < value) {
				currentTimeLife -= value - exTimeLife;
				exTimeLife = 0f;
			} else
				exTimeLife -= value;
		}
		else
		{
			currentTimeLife -= value;
			if (currentTimeLife < 0f)
			{
				currentTimeLife = 0f;
			}
		}
		uiController.UpdateHPTimerBar(currentTimeLife / gameStates.maxTimeLife, exTimeLife / gameStates.maxTimeLife);
		if (currentTimeLife == 0)
		{
			currentPlayer.TimeOver = true;
		}
	}

	public void CollideObstacle(Obstacle obstacle)
	{
		// A player able to crash breaks the obstacle and counts it. Otherwise a hit outside a
		// tunnel costs obsDamage of life and triggers the hit reaction.
		if (currentPlayer.CheckCrash()){
			AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.DESTROY_OBS);

			this.numOfDestroyObs++;
			this.missionRecorder.ChangeMissionRecord(this.numOfDestroyObs, MissionType.DestroyObs);

			obstacle.Crash();
		} else if (currentPlayer.CurrentState != GameGlobal.PlayerState.TUNNELING && currentPlayer.CheckHit()) {
			AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.COLLISION);
			ReduceTimeLife(gameStates.obsDamage);
			uiController.ShowTimeWarning(((this.currentTimeLife + this.exTimeLife) / gameStates.lifeConsumeSpeed) < 5f);
			currentPlayer.Hit();
		}
	}

	/// <summary>
	/// Last building the kata player ran into; StartKataMode reinitialises it if it is not crashed.
	/// </summary>
	private Building lastCollidedBuilding;
	public void CollideBuilding(Building building)
	{
		lastCollidedBuilding = building;
		kataPlayer.EncounterBuilding();
	}
	
	public void AttackBuilding(Building building)
	{
		kataPlayer.AttackBuilding();
		// The kata player's attack and the building's shake are triggered together.
		building.Shake();
	}

	public void CrashedBuilding(Building building)
	{
		// Counts destroyed buildings for the mission and lets the kata player move on.
		this.numOfDestroyBuilding++;
		this.missionRecorder.ChangeMissionRecord(this.numOfDestroyBuilding, MissionType.DestroyBuilding);
		kataPlayer.PassBuilding();
	}

	public void CatchCharacter(People character)
	{
		// A blocked kata player cannot catch anyone.
		if (!kataPlayer.GetState(KataPlayer.KataPlayerState.BLOCKED))
		{
			kataPlayer.CatchCharacter(character);
		}
	}

	/// <summary>
	/// Mission counters. Each handler increments its counter and reports the running total to
	/// missionRecorder.
	/// </summary>
	private float numOfRunDistance;
	private int numOfDestroyObs;
	private int numOfJumpTime;
	private int numOfReachKata;
	private int numOfDestroyBuilding;
	private int numOfEatPeople;
	private int numOfCollectSeeds;
	private int numOfPassPit;

	private int lastStageReach;
	/// <summary>
	/// Marks the one allowed revive as used and adds resurrectTime, capped at maxTimeLife.
	/// </summary>
	private void ReviveHamster()
	{
		isRevived = true;

		AddCurrentTimeLife(gameStates.resurrectTime);
		currentPlayer.Revive();
	}

	/// <summary>
	/// Results are always written to ResultStates but not saved to the record. The menu loads after
	/// 3 s when wait is true, or at once after the analytics session switch otherwise.
	/// </summary>
	public void EndGame(bool wait, bool showLable = true)
	{
		if (showLable) {
			uiController.ShowGameEndLable();
		}

		this.SaveGameRecord(false);

		if (wait)
		{
			StartCoroutine(WaitToEndGame(3f));
		}else{
			FlurryManager.EndGameSessionBreakdown("InGame Page");
			FlurryManager.StartGameSessionBreakdown("Loading Menu Page");
			Application.LoadLevel("Menu");
		}
	}

	/// <summary>
	/// WaitForSeconds counts scaled time, so the wait does not advance while Time.timeScale is 0.
	/// </summary>
	IEnumerator WaitToEndGame(float s)
	{
		yield return new WaitForSeconds(s);
		Application.LoadLevel("Menu");
	}

	/// <summary>
	/// Copies score, coins, unlocked people, best distance and reached level into ResultStates and
	/// marks the result as saved. Only when saveToRecord is true does it persist through
	/// GameStateManager.SaveGameRecord. The analytics calls run in both cases.
	/// </summary>
	private void SaveGameRecord(bool saveToRecord)
	{
		GameStateManager.Instance.ResultStates.score = (int)currentScore;
		GameStateManager.Instance.ResultStates.coin = currentCoin;
		GameStateManager.Instance.ResultStates.collectPeopleList = this.peopleManager.unlockPeople;
		GameStateManager.Instance.ResultStates.runDistance = this.numOfRunDistance;
		GameStateManager.Instance.ResultStates.stateReach = this.stageManager.currentLevel;
		GameStateManager.Instance.ResultStates.resultSaved = true;

		if (saveToRecord)
			GameStateManager.Instance.SaveGameRecord();


		FlurryManager.LogCharacterCompletion(CurrentGameStates.hamsterData.skin, (int)CurrentGameStates.maxTimeLife, (int)this.numOfRunDistance);
		FlurryManager.LogKataModeActivatedPerPlay(this.numOfReachKata);
	}

	void OnApplicationQuit()
	{
		// Quitting is the only path that saves results to the record.
		SaveGameRecord(true);
	}

	/// <summary>
	/// Going to the background stores results without saving them to the record, then opens the
	/// pause UI.
	/// </summary>
	void OnApplicationPause( bool pauseStatus ) {
		if (pauseStatus)
		{
			SaveGameRecord(false);
			uiController.PauseInGame();
		}
	}

	#endregion
}
