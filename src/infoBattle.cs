/*
 * Keeps the per-battle state and drives the battle HUD, mostly through static members that forward
 * to one instance held in the private static `use`. Entering a battle runs ToBattle, then
 * RunEnterToBattle, then a coroutine that fades out, loads the battle prefab by a name built from
 * the difficulty, resets every counter through UpdateInfoBattle and fades back in. During play,
 * every energy change passes through the energyvalue setter, which plays feedback, clamps at zero
 * and refreshes the buy buttons. Skill, turret and consumable buttons arm a draggable preview and
 * flags, and resetSetActiveObject clears them again. The turret radial menu stores its options in
 * static arrays that TurretUpgrade and the tooltip lookups read afterwards. StartInit must run
 * before any static member here, because those members dereference `use`.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Serialized prefabs and settings live on the instance, while most battle counters are static, so
/// only one battle's state can exist at a time.
/// </summary>
public class infoBattle : MonoBehaviour
{   
	/// <summary>
	/// Each value is cast to an index into Battle.showActiveElements and
	/// Battle.allowedActiveElements in StartUpdateButtonsState, so the numbering has to match the
	/// order of those arrays. None (-1) is not a valid index and is never cast that way here.
	/// </summary>
	public enum listActiveElements
	{
		None = -1,
		SoulShots = 0,
		HealthPotion = 1,
		EnergyPotion = 2,
		ElementalScroll = 3,
		FireballScroll = 4,
		HunterMinion = 5,
		FrostMine = 6,
		Lookout = 7,
		ArcanePillar = 8,
		Cannon = 9,
		RockToss = 10,
		CallToArms=11,
		Vortex=12,
		Decay=13
	}
    /// <summary>
    /// Describes one skill button of the turret radial menu as built by infoUpgradeSkill. Instances
    /// sit in the static infoUpgradeSkills array, and because this is a struct, writing
    /// infoUpgradeSkills[i].allowUpgrade changes the array element in place.
    /// </summary>
    private struct infoSkillUpgrade
    {
        /// <summary>
        /// Holds the level the next purchase would reach, which is the turret's stored level plus
        /// one, so a fresh skill shows 1 and a fully bought skill shows 3.
        /// </summary>
        public int currentLevel;
        public int maxLevel;
        /// <summary>
        /// Passed to Turret.upgradeSkill or Turret.upgradeSkillTurretUnit to say which skill to
        /// raise.
        /// </summary>
        public int indexSkill;
        /// <summary>
        /// The price of the next level. It is 0 once the stored level has reached 2, and
        /// TurretUpgrade ignores entries whose cost is 0.
        /// </summary>
        public int cost;
        /// <summary>
        /// Must match the tooltip ids in GetInfoToolTip and the names mSkills.isAllowed checks,
        /// because both lookups compare strings.
        /// </summary>
        public string name;
        public string spriteName;
        public bool allowUpgrade;

        /// <summary>
        /// Every field of a struct must be assigned in its constructor, so allowUpgrade starts
        /// false and the skill stays locked until _initPanelTurret asks mSkills.
        /// </summary>
        public infoSkillUpgrade(int _currentLevel,int _maxLevel,int _indexSkill,int _cost,string _name,string _spriteName)
        {
            currentLevel=_currentLevel;
            maxLevel=_maxLevel;
            indexSkill=_indexSkill;
            cost=_cost;
            name=_name;
            spriteName=_spriteName;

            allowUpgrade=false;
        }
    }
    
	/// <summary>
	/// Optional instance that StartInit installs as the static `use`. When it is left empty, the
	/// component that runs StartInit registers itself.
	/// </summary>
	[SerializeField]
	private infoBattle _use;

    /// <summary>
    /// Battle instances by battle number. Entering a battle destroys the entry in its slot and
    /// stores the freshly instantiated prefab back into that same slot.
    /// </summary>
    [SerializeField]
	private Battle[] listBattle;
	
	/// <summary>
	/// The screen fade. Each transition coroutine here yields Run(true, false) before it changes
	/// the scene and Run(false, true) after.
	/// </summary>
	[SerializeField]
	private ShadowFon Shadow;
    
    /// <summary>
    /// Exposed statically through skillsDragon.
    /// </summary>
    public infoActiveObjectsSettings.skillInfo skillsInfoDragon;
    /// <summary>
    /// Turret settings indexed by (int)Turret.listSubTypeTurret. CostTurret, GetTurretSetting and
    /// infoUpgradeTurret read it, and TurretInfoSettingsUpdate grows it so a new subtype index
    /// fits.
    /// </summary>
    public infoActiveObjectsSettings.Turret[] settings;
	/// <summary>
	/// Unit settings indexed by (int)TurretUnit.listType in settingsUpdateUnitTurret and
	/// UnitUpdateInfo. _GetInfoUpgradeUnitTurret reads it with its own fixed indices instead.
	/// </summary>
	[SerializeField]
	private infoActiveObjectsSettings.UnitTurret[] settingsUnitTurret;
    
    /// <summary>
    /// Searched linearly by exact name in _getSettingsTypeMonster.
    /// </summary>
    public infoActiveObjectsSettings.Monstr[] settingsMonsters;
    /// <summary>
    /// Source of every monster-skill accessor below, such as splashBomb, leaveMonstersInfo and
    /// bloodLustInfo.
    /// </summary>
    public infoActiveObjectsSettings.settingsSkillsMonsters skillsMonsters;
    public infoActiveObjectsSettings.settingsSkillsTurrets skillsTurrets;
    /// <summary>
    /// Supplies potion durations, energy amounts and the cooldown periods that _PlayButtonCouldDown
    /// passes to the fill coroutine.
    /// </summary>
    public infoActiveObjectsSettings.consumablesInfo consumablesInfo;

	/// <summary>
	/// Placement previews indexed by (int)Turret.typeInstant and read through instantTurret.
	/// </summary>
	[SerializeField]
	private GameObject[] listTurret;
	
	/// <summary>
	/// prefabDragon returns only indices 0 to 2 from this list.
	/// </summary>
	[SerializeField]
	private GameObject[] listDragon;

	/// <summary>
	/// enableSkillMonster writes to every entry, and instantEnemy reads one entry after a bounds
	/// check.
	/// </summary>
	[SerializeField]
	private UnitEnemy[] listEnemy;

    /// <summary>
    /// Spawned by PlayEffect for "LevelUp" and "Critical" under a given parent.
    /// </summary>
    [SerializeField]
    private GameObject prefabLevelsUp , prefabCriticalStrike;
	
	/// <summary>
	/// Real-time moment before which the AddEnergy sound is held back. It moves 1.5 s ahead each
	/// time the sound plays, so gains inside that window make no sound.
	/// </summary>
	private float lastPlaySoundAddMoney;

    /// <summary>
    /// Radial-menu anchors: left and right for two turret upgrades, and left, right and centre for
    /// three skills. They are serialized, so values saved on the component replace these
    /// initializers.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private Vector3 Turret_leftPosButtonRadialMenu  = new Vector3(-55.120f, 60f, -36.7f);
    [SerializeField]
    [HideInInspector]
    private Vector3 Turret_rightPosButtonRadialMenu = new Vector3(47.200f, 60f, -36.7f);
    [SerializeField]
    [HideInInspector]
    private Vector3 Skill_leftPosButtonRadialMenu   = new Vector3(-73.146f, 28.9f, -36.7f);
    [SerializeField]
    [HideInInspector]
    private Vector3 Skill_rightPosButtonRadialMenu  = new Vector3(65.849f, 28.9f, -36.7f);
    
    // Позиция центрального меню 
    [HideInInspector]
    [SerializeField]
    private Vector3 Button_centrPosRadialMenu       = new Vector3(-3.300f, 69, -36.7f);
    
    // Позиция Кнопки Радиального Меню , вне видимости
    [HideInInspector]
    [SerializeField]
    private Vector3  Hide_posButtonRadialMenu       = new Vector3(-1000, 0, 0);

	/// <summary>
	/// Backing store for energy. Only the energyvalue setter writes it, and that setter clamps
	/// negatives to 0. UpdateInfoBattle replaces the initial 1500 with the battle's start energy.
	/// StartUpdateButtonsState has a parameter with the same name that hides this field inside it.
	/// </summary>
	private int currentEnergy = 1500;

	/// <summary>
	/// The consumable currently armed for placement. ConsumableSet reads it to toggle the fireball
	/// off, and resetSetActiveObject sets it back to None.
	/// </summary>
	public static listTypeConsumables typeConsumables;

    /// <summary>
    /// Indexed directly by number: 0, 1, 46, 48 and 50 are skill previews in SkillSet, 6 is the
    /// fireball preview, 43 carries the Firefly component, and 59 is the firework.
    /// </summary>
    [SerializeField]
    private GameObject[] skillPrefabs;
	
    /// <summary>
    /// Indexed by (int)current.subtype when TurretUpgrade swaps in a new turret model.
    /// </summary>
    [SerializeField]
	private GameObject[] listTurretPrefabs;
    
    /// <summary>
    /// Indexed by (int)unit.subtype when an ArcanePillar's unit is upgraded.
    /// </summary>
    [SerializeField]
    private GameObject[] listTurretUnitPrefabs;
	
	/// <summary>
	/// The only place that assigns the static `use`. When _use is set, that other instance serves
	/// every static call, even though this one ran StartInit.
	/// </summary>
	public void StartInit()
	{
		use = _use ? _use : this;
	}
	
	//в сбросить все фитчи
    private void _resetIconsSkillDragon()
    {
        GUIBattle.use.filledSkillsDragon[0].enabled = true;
        GUIBattle.use.filledSkillsDragon[0].fillAmount = 1;
        GUIBattle.use.filledSkillsDragon[1].enabled = true;
        GUIBattle.use.filledSkillsDragon[1].fillAmount = 1;
        GUIBattle.use.filledSkillsDragon[2].enabled = true;
        GUIBattle.use.filledSkillsDragon[2].fillAmount = 1;
    }
	
	
    //в задать начало сражения
	 public static void ClearInfo()
	 {
		 playedMinutes = 0;
        playedSeconds = 0;
		 breakCoroutine = false;
        playFinishEffect=false;
	 }
	
	 /// <summary>
	 /// Sets the global camera and window flags, saves the help state, clears counters and hands
	 /// off to the instance coroutine that swaps the battle in.
	 /// </summary>
	 public static void ToBattle(int numberBattle)
       {
           //начала старт ранинга
           Battle.Starting = true;
           DragCamera.Stopped = true;
           DragCamera.Reset = true;
            // The last-win message is held back during the battle, and delayExitBattle turns it
            // back on when the battle is left.
            if(sWin.isWinAllBattle)
            {
                sWin.lastWinMessage=false;
            }

            sWin.isShowPanelIconQuest=false;
            sWin.enabledStorage=false;
            // If help is open, its id is remembered in idSave and enabledHelpId is set to -1.
            // Otherwise idSave becomes -1.
            if(mHelp.isShow)
                {
                	mHelp.idSave=mHelp.idLastOpen;
                	sWin.enabledHelpId=-1;
                }
                else
                {
                	mHelp.idSave=-1;
                }

           // Must run before the coroutine, because the coroutine only yields at first and
           // UpdateInfoBattle later relies on the cleared timer and flags.
           ClearInfo();
           use.RunEnterToBattle(numberBattle);
       }
		 
		/// <summary>
		/// Takes the Battle currently in the slot, or null when the list is missing or the number
		/// is past its end, and passes it to the coroutine so it can be destroyed there.
		/// </summary>
		void RunEnterToBattle(int numberBattle)
       {
           Battle activateBattle = null;
           if (listBattle != null && numberBattle < listBattle.Length)
           {
               activateBattle = listBattle[numberBattle];
           }
           StartCoroutine(_RunEnterToBattle(numberBattle,activateBattle));
       }
		 
		/// <summary>
		/// Fades out, replaces the battle instance, resets state, places the camera, activates the
		/// battle and fades back in. Each stage is separated by a frame yield.
		/// </summary>
		private IEnumerator _RunEnterToBattle(int numberBattle, Battle activateBattle)
       {
           // Waits for the fade to finish, so nothing changes on screen until it is dark.
           yield return use.StartCoroutine(use.Shadow.Run(true, false));

           // Only a non-negative number reloads the prefab. Otherwise the Battle passed in is
           // reused as it is.
           if (numberBattle > -1)
           {
               if (activateBattle != null)
               {
                   Destroy(activateBattle.gameObject);
               }

               // Unity destroys objects at the end of the frame, so this yield lets the old battle
               // go before the new one is instantiated.
               yield return null;

               // Battle 3 loads "Battle3" on normal, "HardBattle3" when selectLevelIndex is 1, and
               // "VeryHardBattle3" when it is 2.
               string namebattle = "Battle" + numberBattle;
               if (mTeleport.selectLevelIndex == 1)
               {
                   namebattle = "Hard" + namebattle;
               }
               else if (mTeleport.selectLevelIndex == 2)
               { namebattle = "VeryHard" + namebattle; }

               string pathLoad = "Prefabs/InBattle/" + namebattle;

               // Resources.Load resolves the path relative to a Resources folder in the project.
               GameObject prefab = Resources.Load(pathLoad, typeof(GameObject)) as GameObject;
               Battle clone = (Instantiate(prefab) as GameObject).GetComponent<Battle>();
               activateBattle = clone;
               // Stores the new instance back in its slot, so the next entry to this battle
               // destroys it first.
               listBattle[numberBattle] = activateBattle;
           }            
           // Must run before the HUD is shown, so the counters, buttons and energy belong to the
           // new battle.
           UpdateInfoBattle(activateBattle);
           msCamera.world.transform.position = activateBattle.positionCamera;
           msCamera.world.orthographicSize = activateBattle.sizeCamera;
           // Shows the battle HUD objects and hides the world ones. See _stateGUIControlObjects.
           stateGUIControlObjects = true;
           yield return null;

           // Uses the legacy active flag and SetActiveRecursively to switch on the whole battle
           // hierarchy if the prefab was saved inactive.
           if (!activateBattle.gameObject.active)
           {
               activateBattle.gameObject.SetActiveRecursively(true);
           }

		   yield return null;
		   sWin.enabledSkillPassiveDragonIcons=-1;
		   // The fade-in comes last, so the player only sees the battle once it is fully set up.
		   yield return use.StartCoroutine(use.Shadow.Run(false, true));
       }
		
		/// <summary>
		/// Resets all static battle state from a Battle and rebuilds the HUD. ToBattle's coroutine
		/// calls it on entry and _Restart calls it on restart. Several lines go through property
		/// setters that also update the HUD, so their order matters.
		/// </summary>
		public static void UpdateInfoBattle(Battle fromInfo)
       {
		   
		   // These are zeroed first. countAllWavesBattle gets its real value only at the end,
		   // after the other resets.
		   maxHealthPrincess = 0;
		   balanceHealthPrincess = 0; 
		   countAllWavesBattle = 0; 
		   balanceAllWavesBattle = 0;
		   
	        // Resets the battle's own wave indices before its totals are read below.
	        fromInfo.resetIndexAllWavesBattle();
		   
		   maxHealthPrincess = fromInfo._maxHealthFTE;
		   // The timeShow setter writes "00:00:00" and zeroes playedSeconds and playedMinutes.
		   timeShow = 0;
		   int _startEnergy = fromInfo.startCountEnergy;
		   
		   // Lets the low-health warning in damageFTE fire once again in this battle.
		   showMessageLowHealth = false;
		   
		    // Must follow the maxHealthPrincess assignment, because the setter computes balance as
		    // max minus damage. With a maximum below 15, the warning appears at once.
		    damageFTE=  0;
		   // Zeroed here and then refilled by StartUpdateButtonsState from the player's stock plus
		   // the battle bonus, when the consumable panel is shown.
		   countFlameScroll =  0;
		   countSpellBook =  0;
		   countAmmunition =  0;
		   countHealingSalve =  0;
		   countEnergyPotion =  0;
		   // Sets button visibility, costs and counts from the battle's allow and show tables
		   // before energy is assigned.
		   use.StartUpdateButtonsState(_startEnergy, fromInfo);
		   // Goes through the energy setter after the buttons are set up, so the energy text
		   // refreshes and only the buy buttons the energy covers stay on.
		   energy = _startEnergy;
		   use._resetIconsSkillDragon();
		   // Set to -1 so that killMonsters' increment brings it to 0 and the HUD shows "0".
		   countKillMonsters = -1;
		   killMonsters();
		   GUIBattle.use.balanceNextLevelDragon.sliderValue= 0;
		   GUIBattle.use.balanceHealthDragon.sliderValue = 1;
		// The setter writes the level text and plays the level-up effect only while Battle.isPlay
		// is true.
		levelDragon = 1;
		  blockedPanelBuyTurret= false;
		  // Any assignment runs the reset in the setter and clears an armed turret, skill or
		  // consumable left over from before.
		  resetSetActiveObject= true;
        // Now holds the total wave count that BalanceWavesUpdate and updateCounterRunningWaves
        // divide by and subtract from.
        countAllWavesBattle = fromInfo.countAllWavesBattle;
        GUIBattle.use.maxBalanceWave.text = countAllWavesBattle.ToString();
        GUIBattle.use.countBalanceWave.text = "0";
		}
		
		/// <summary>
		/// Shows how many waves have started: the total minus the number the current battle still
		/// has left. It does nothing outside play.
		/// </summary>
		public static void updateCounterRunningWaves()
       {
			if(!Battle.isPlay){return;}
           // With 10 waves in total and 7 left, the counter shows 3.
           int count = countAllWavesBattle - Battle.current.balanceAllWavesBattle;
           GUIBattle.use.countBalanceWave.text = count.ToString();
       }

      
		
		/// <summary>
		/// Takes the number of waves still remaining and publishes completion to the battle as
		/// effectFinishRate.
		/// </summary>
		public static void BalanceWavesUpdate(int count)
       {
           // Negative counts are treated as zero remaining.
           if (count < 0)
           {
               count = 0;
           }

           if (Battle.current != null)
           {
               // Completion fraction: with 10 waves and 4 left, the rate is 1 - 4/10 = 0.6.
               Battle.current.effectFinishRate = 1 - (count * 1f) / countAllWavesBattle;
           }

           if (Battle.isPlay)
           {
               // When the last wave is gone during play, the finish effect starts exactly once.
               // playFinishEffect blocks repeats until ClearInfo resets it.
               if (count == 0 && !playFinishEffect)
               {
                   if (Battle.current != null)
                   {
                       playFinishEffect = true;
                       PlayFinishEffect(Battle.current, 3.3f);
                   }
               }
           }	
	   }
	   /// <summary>
	   /// Both bonus factors are fixed at 1.5.
	   /// </summary>
	   public static float kefBonusRunWaveMain { get { return 1.5f; } }
	   public static float kefBonusRunWaveCave { get { return 1.5f; } }
    
    
	/// <summary>
	/// The instance every static member forwards to. It stays null until StartInit runs.
	/// </summary>
	private static infoBattle use = null;
	private static DragCamera _mycamdrag = null;
	/// <summary>
	/// Fetched lazily from the world camera. Unity's overloaded bool test treats a destroyed
	/// component as missing, so it is fetched again after destruction.
	/// </summary>
	public static DragCamera mycamdrag
	{
		get
		{
			if(!_mycamdrag)
            {
            	_mycamdrag = msCamera.world.GetComponent<DragCamera>();
            }
            
			return _mycamdrag;
		}
	}
	/// <summary>
	/// Applies area damage at pos within radius to monsters, turret units, the dragon and the
	/// battle's active objects, all with the same damage and impact type. Battle.current must be
	/// set, because it is used unconditionally at the end.
	/// </summary>
	public static void DamageAll(Vector3 pos, float damage, float radius, TypeImpactInBattle impact)
	{
		// Battle.NearnessAllMonsters finds the monsters in range. A null result skips this part.
		var monsters = Battle.NearnessAllMonsters(pos, radius);
            if (monsters!=null)
            {
                for(int i = 0; i < monsters.Length; i++)
                {
                    monsters[i].Damage(impact, new damageInfo(damage, false));
                }
            }
		
		// Turret units in range take the damage through their own Damage method.
		var units = Battle.FindAllTurretUnit(pos, radius);
		if (units != null)
        {
            for(int i = 0; i < units.Length; i++)
            {
                units[i].Damage(damage, impact);
                // A unit whose health has fallen to 0.1 or less is killed here, right after the
                // hit.
                if (units[i].health <= 0.1f) { units[i].Dead();}
            }
        }

        // The dragon is hit only while alive and only if the straight-line distance to pos is no
        // more than radius.
        if (battleDragon.isLive)
        {
            if (Vector3.Distance(pos, battleDragon.current.transform.position) <= radius)
            {
                battleDragon.current.Damage(damage,impact);
            }
        }
		// The battle then applies the same damage to its own placed objects.
		Battle.current.damageActiveBattleObjects(damage, radius, pos);
	}
    /// <summary>
    /// Returns the numbers and strings shown in a tooltip, chosen by category and by the hovered
    /// element's id string. An id a category does not list leaves the switch and gets the fallback.
    /// Level-dependent entries pick from three columns: level 1 or lower, level 2, and anything
    /// higher.
    /// </summary>
    public static mTooltip.InfoWriteIn GetInfoToolTip(mTooltip.typeMain type,string id)
    {
		switch(type)
		{
			case mTooltip.typeMain.Turret:
			// These ids are turret subtype names, such as the names stored in the settings
			// entries.
			switch(id)
				{
					case "Lookout":	
					return new mTooltip.InfoWriteIn(167, 185, 204, "3-6", 248, "~2.5", 238, "1.25 s");
					
					case "Watchtower":
					return new mTooltip.InfoWriteIn(168, 186, 204, "6-12", 248, "~2.8", 238, "1.25 s");
					
					case "FreezeShooter":
					return new mTooltip.InfoWriteIn(169, 187, 204, "12-24", 248, "~3.5", 238, "1.25 s");
					
					case "FreezeDart":
					return new mTooltip.InfoWriteIn(170, 188, 204, "12-40", 248, "~4.2", 238, "1.25 s");
					
					case "Catcher":
					return new mTooltip.InfoWriteIn(171, 189, 204, "20-38", 248, "~3.2", 238, "1.25 s");
					
					case "CatcherSuper":
					return new mTooltip.InfoWriteIn(172, 190, 204, "3-4.5", 248, "~3.0", 238, "1.25 s");
					
					case "ArcanePillar":
					return new mTooltip.InfoWriteIn(173, 191, 204, "1-4", 249, "200", 250, "11 s");
					
					case "ArcanePillarSuper":
					return new mTooltip.InfoWriteIn(174, 192, 204, "2-8", 249, "400", 250, "9 s");
					
					case "Golem":
					return new mTooltip.InfoWriteIn(175, 193, 204, "4-16", 249, "750", 250, "15 s");
					
					case "Golems":
					return new mTooltip.InfoWriteIn(176, 194, 204, "8-32", 249, "1200", 250, "12 s");
					
					case "Captain":
					return new mTooltip.InfoWriteIn(177, 195, 204, "10-15", 249, "550", 250, "24 s");
					
					case "Commander":
					return new mTooltip.InfoWriteIn(178, 196, 204, "25", 249, "550", 250, "32 s");
					
					case "Cannon":
					return new mTooltip.InfoWriteIn(179, 197, 204, "18-24", 248, "~2.5", 238, "2.5 s");
					
					case "CannonSuper":
					return new mTooltip.InfoWriteIn(180, 198, 204, "24-36", 248, "~3.1", 238, "3.5 s");
					
					case "Sieger":
					return new mTooltip.InfoWriteIn(181, 199, 204, "36-54", 248, "~3.7", 238, "5.5 s");
					
					case "SiegerSuper":
					return new mTooltip.InfoWriteIn(182, 200, 204,"64-96",248, "~4.3", 238, "7.0 s");
					
					case "Rockets":
					return new mTooltip.InfoWriteIn(183, 201, 204, "12", 248, "~3.0",238, "~0.9 s");
					
					case "RocketArtillery":
					return new mTooltip.InfoWriteIn(184, 202, 204, "12", 248,"~3.8",238,"~0.6 s");

				}
				break;
			// Ids for the units that turrets spawn and for unit-based skills.
			case mTooltip.typeMain.TurretUnit:
				switch(id)
				{
					case "ElementalMk1":
					return new mTooltip.InfoWriteIn(301, 302, 204, "1-4", 236, "200",-1,string.Empty);
					
					case "ElementalMk2":
					return new mTooltip.InfoWriteIn(303, 304, 204, "2-8", 236, "400",-1,string.Empty);
					
					case "Captain":
					return new mTooltip.InfoWriteIn(311, 312, 204, "10-15", 236, "550", 315, string.Empty);
					
					case "Commander":
					return new mTooltip.InfoWriteIn(309, 310, 204, "25", 236, "550", 316, string.Empty);
					
					case "GolemMk1":
					return new mTooltip.InfoWriteIn(305, 306, 204, "4-16", 236, "750",-1,string.Empty);
					
					case "GolemMk2":
					return new mTooltip.InfoWriteIn(307, 308, 204, "8-32", 236, "1200",-1,string.Empty);
					
					case "HunterMinion":
					return new mTooltip.InfoWriteIn(297, 298, 204, "25", 236, "410",313,string.Empty);
					
					case "ElementalSkill":
					return new mTooltip.InfoWriteIn(299, 300, 204, "3-6", 236, "250",314,string.Empty);
					
					case "AssaultGolem":
					return new mTooltip.InfoWriteIn(295, 296, 204, "3-6", 236, "250", -1, string.Empty);
				}
				break;
			case mTooltip.typeMain.DragonSkillActive:
				// Reads the active dragon skill's cooldown from button 6, which
				// StartUpdateButtonsState sets for the chosen dragon. A cooldown of 30 is shown as
				// "30 s".
				var coolDown=GUIBattle.use.buttonsMainPanelBattle[6].timeCoolDown;
				switch(id)
				{
					case "Bt_12":
					return new mTooltip.InfoWriteIn(267, 268, 204, "25", 247, "410", 238, coolDown+" s");
					
					case "Bt_25":
					return new mTooltip.InfoWriteIn(273, 274, 204, "95", 269, "25% на 3.5 s",238,coolDown+" s");
					
					case "Bt_27":
					return new mTooltip.InfoWriteIn(272, 271, 204, "1.5 / s", 270, "7 s", 238, coolDown+" s");
				}
				break;
			// These ids equal the names built by infoUpgradeSkill, so
			// LevelOnHoverSkillTurretButton can find the hovered skill's next level in
			// infoUpgradeSkills.
			case mTooltip.typeMain.TurretSkillUpgrade:
				switch(id)
				{
					case "ThomsWave":
					// If the next ThomsWave level is 2, the tooltip shows "15-20", "27 s" and "30%
					// / 2 s". An unknown skill counts as level 1.
					int levelT0=LevelOnHoverSkillTurretButton(id);
					string v1=levelT0 <= 1 ? "5-10" : levelT0 == 2 ? "15-20" : "25-30";
                    string v2=levelT0 <= 1 ? "30 s" : levelT0 == 2 ? "27 s" : "24 s";
                    string v3=levelT0 <= 1 ? "20% / 1 s" : levelT0 == 2 ? "30% / 2 s" : "40% / 3 s";
                    return new mTooltip.InfoWriteIn(331, 332, 204, v1 , 238, v2, 339, v3);
				
					case "Glazier":
					int levelT1=LevelOnHoverSkillTurretButton(id);
					string v11=levelT1<=1? "7%" : levelT1==2? "14%" : "21%";
					string v12=levelT1<=1? "5%" : levelT1==2? "10%" : "15%";
					string v13=levelT1<=1? "-1" : levelT1==2? "-1.5" : "-2";
					return new mTooltip.InfoWriteIn(333, 334, 340, v11, 342, v12, 341, v13);
					
					case "ZeroCold":
					int levelT2=LevelOnHoverSkillTurretButton(id);
					string v14=levelT2 <= 1 ? "+15 % / +1 s" : levelT2 == 2 ? "+25 % / +1.5 s" : "+35 % / +2 s";
                    return new mTooltip.InfoWriteIn(335, 336, 339,v14, -1, string.Empty,-1,string.Empty);
					
					case "Poison":
					int levelT3=LevelOnHoverSkillTurretButton(id);
					string v15=levelT3<=1? "10" : levelT3==2? "15" : "20";
                    string v16=levelT3<=1? "6 s" : levelT3==2? "8 s" : "12 s";
                    return new mTooltip.InfoWriteIn(325, 326, 204, v15, 237, "1 s", 270, v16);
					
					case "SleepyHollow":
					int levelT4=LevelOnHoverSkillTurretButton(id);
					string v17=levelT4<=1? "40" : levelT4==2? "39" : "38";
					string v18=levelT4<=1? "3 s" : levelT4==2? "4.5 s" : "6 s";
					return new mTooltip.InfoWriteIn(327,328,337,v18,238,v17,-1,string.Empty);
					
					case "Trapper":
					int levelT5=LevelOnHoverSkillTurretButton(id);
					string v19=levelT5<=1? "24" : levelT5==2? "22" : "20";
					string v110=levelT5<=1? "1.5 s" : levelT5==2? "2.5 s" : "3.5 s";
					return new mTooltip.InfoWriteIn(329, 330, 338, v110, 238, v19, -1, string.Empty);
					
					case "WarCry":
					int levelT6=LevelOnHoverSkillTurretButton(id);
					string v20= levelT6 <= 1 ? "+100% / 4s" : levelT6 == 2 ? "+100% / 5s" : "+100% / 6s";
					string v21= levelT6 <= 1 ? "2" : levelT6 == 2 ? "3" : "4";
                    return new mTooltip.InfoWriteIn(349, 350, 204, v20, 248, v21,238,"30 s");
					
					case "SixthSense":
					int levelT7=LevelOnHoverSkillTurretButton(id);
					string v22=levelT7<=1? "+1%" : levelT7==2? "+5%" : "+10%";
					string v23=levelT7<=1? "+2%" : levelT7==2? "+4%" : "+6%";
					return new mTooltip.InfoWriteIn(351, 352, 204, v22, 367, v23,-1,string.Empty);
					
					case "Slam":
					int levelT8=LevelOnHoverSkillTurretButton(id);
					string v24=levelT8<=1? "40" : levelT8==2? "50" : "60";
					string v25=levelT8<=1? "5%" : levelT8==2? "12.5%" : "20%";
					string v26=levelT8<=1? "17 s" : levelT8==2? "16 s" : "15 s";
					return new mTooltip.InfoWriteIn(353, 354, 204, v24, 280, v25, 238, v26);
					
					case "Vengeance":	
					int levelT9=LevelOnHoverSkillTurretButton(id);
					string v27=levelT9<=1? "1" : levelT9==2? "1.4" : "1.8";
					string v28=levelT9<=1? "20-60" : levelT9==2? "40-120" : "60-180";
					return new mTooltip.InfoWriteIn(343,344,204,v28,244,v27,-1,string.Empty);
					
					case "AdvancedReciept":
					int levelT10=LevelOnHoverSkillTurretButton(id);
					string v29=levelT10<=1? "+500" : levelT10==2? "+750" : "+1000";
					string v30=levelT10<=1? "+1" : levelT10==2? "+2" : "+3";
					return new mTooltip.InfoWriteIn(345,346,247,v29,275,v30,-1,string.Empty);
					
					case "MechanizedAttack":
					int levelT11=LevelOnHoverSkillTurretButton(id);
					string v31=levelT11<=1? "10-15/s" : levelT11==2? "20-25/s" : "30-35/s";
					string v32=levelT11<=1? "1.7" : levelT11==2? "2.1" : "2.5";
					string v33=levelT11<=1? "2.5 s" : levelT11==2? "3.75 s" : "5 s";
					return new mTooltip.InfoWriteIn(347,348,204,v31,248,v32,270,v33);
					
					case "TacticalCharge":
					int levelT12=LevelOnHoverSkillTurretButton(id);
					string v34=levelT12<=1 ? "50-100" : levelT12==2 ? "100-200" : "200-400";
					string v35=levelT12<=1? "4" : levelT12==2? "6" : "8";
					string v36=levelT12<=1? "25 s" : levelT12==2? "40 s" : "60 s";
					return new mTooltip.InfoWriteIn(361, 362, 204, v34 , 248, v35, 238, v36);
					
					case "Barrage":
					int levelT13= LevelOnHoverSkillTurretButton(id);
					string v37=levelT13 <= 1 ? "+1" : levelT13 == 2 ? "+2" : "+3";
					return new mTooltip.InfoWriteIn(365, 366, 369, v37,-1,string.Empty,-1,string.Empty);
					
					case "HalfLife":
					int levelT14=LevelOnHoverSkillTurretButton(id);
					string v38=levelT14<=1? "1.0% / s" : levelT14==2? "1.5% / s" : "2.0% / s";
					string v39=levelT14<=1? "4 s" : levelT14==2? "5 s" : "6 s";
					return new mTooltip.InfoWriteIn(363,364,204,v38,270,v39,-1,string.Empty);
					
					case "Immolate":
					int levelT15=LevelOnHoverSkillTurretButton(id);
					string v40=levelT15<=1? "10/s" : levelT15==2? "20/s" : "30/s";
					string v41=levelT15<=1? "4 s" : levelT15==2? "5 s" : "6 s";
					return new mTooltip.InfoWriteIn(355,356,204,v40,270,v41,-1,string.Empty);
					
					case "Catapult":
					int levelT16=LevelOnHoverSkillTurretButton(id);
					string v42=levelT16<=1? "5" : levelT16==2? "10" : "40";
					string v43=levelT16<=1? "35 s" : levelT16==2? "38 s" : "40 s";
					return new mTooltip.InfoWriteIn(357,358,204,v42,238,v43,-1,string.Empty);
					
					case "Schrapnel":
					int levelT17=LevelOnHoverSkillTurretButton(id);
					string v44=levelT17<=1? "1" : levelT17==2? "2" : "4";
					return new mTooltip.InfoWriteIn(359,360,204,"20-40",368,v44,-1,string.Empty);
				}
				break;
			// Passive dragon skills are matched by icon id and by the dragon selected in
			// mTeleport, and their level is read from the live dragon, so battleDragon.current
			// must exist.
			case mTooltip.typeMain.DragonSkillPassive:
				switch(id)
				{
					case "Skill_ico1":
					// The selected dragon index is compared with typeDragon values cast to int. An
					// index outside the three listed types gets the fallback.
					switch(mTeleport.selectDragonIndex)
					{
						case (int)typeDragon.Hunter:
						int levelD00=battleDragon.current.isLevelSkill(listSkillsDragon.MagicArrow);
						string v00= levelD00<=1?"50":levelD00==2?"100":"150";
						string v01= levelD00<=1?"25 s":levelD00==2?"20 s":"15 s";
						return new mTooltip.InfoWriteIn(259, 262, 204, v00,238,v01,-1,string.Empty);
						
						case (int)typeDragon.Boulder:
						int levelD10=battleDragon.current.isLevelSkill(listSkillsDragon.ThunderSlam);
						string v10=levelD10<=1?  "30" : levelD10==2? "60" : "90";
						string v11=levelD10<=1? "15% на 1 s" : levelD10 == 2 ? "20% на 1.75 s": "25% на 2.5 s";
						string v12=levelD10<=1? "24 s" : levelD10 == 2 ? "21 s" : "18 s";
						return new mTooltip.InfoWriteIn(524, 525, 204, v10, 280, v11, 238, v12);
						
						
						case (int)typeDragon.Lightning:
						int levelD20=battleDragon.current.isLevelSkill(listSkillsDragon.ChainLightning);
						string v20=levelD20<=1? "50" : levelD20==2? "100" : "150";
						string v21=levelD20<=1? "27%" : levelD20==2? "31%" : "35%";
						string v22=levelD20<=1? "3" : levelD20==2? "4" : "5";
						return new mTooltip.InfoWriteIn(526, 527, 204, v20, 281, v21, 282, v22);
						
					}
					break;
					case "Skill_ico2":
					switch(mTeleport.selectDragonIndex)
					{
						case (int)typeDragon.Hunter:
						int levelD01=battleDragon.current.isLevelSkill(listSkillsDragon.ResourceStream);
						string v02=levelD01<=1?  "4" : levelD01==2?"7" : "9";
						return new mTooltip.InfoWriteIn(284,283,241,v02,-1,string.Empty,-1,string.Empty);
						
						case (int)typeDragon.Boulder:
						int levelD11=battleDragon.current.isLevelSkill(listSkillsDragon.Thorns);
						string v12=levelD11<=1? "15%" : levelD11 == 2? "25%" : "35%";
						return new mTooltip.InfoWriteIn(286,285,204,v12,-1,string.Empty,-1,string.Empty);
						
						case (int)typeDragon.Lightning:
						int levelD21=battleDragon.current.isLevelSkill(listSkillsDragon.EndangeredHaste);
						string v20=levelD21<=1? "+20%" : levelD21==2? "+30%" : "+40%";
						string v21=levelD21<=1? "+20%" : levelD21==2?"+30%" : "+40%";
						string v22=levelD21<=1? "5 s" : levelD21==2?"5 s" : "5 s";
						return new mTooltip.InfoWriteIn(287,288,204,v20,205,v21,270,v22);
						
					}
					break;
					case "Skill_ico3":
					switch(mTeleport.selectDragonIndex)
					{
                        // The third passive skill shows fixed values with no level lookup.
                        case (int)typeDragon.Hunter:
						return new mTooltip.InfoWriteIn(290,289,270,"12 s",238,"72 s",-1,string.Empty);
						
						case (int)typeDragon.Boulder:
						return new mTooltip.InfoWriteIn(291,292,111,"50",238,"72 s",-1,string.Empty);
						
						case (int)typeDragon.Lightning:
						return new mTooltip.InfoWriteIn(293,294,270,"12 s",275,"-50 %",238,"130 s");
						
					}
					break;
				}
				break;
		}	
	// Fallback when nothing matched: -1 in the first three slots and empty strings.
	return new mTooltip.InfoWriteIn(-1,-1,-1,string.Empty,0,string.Empty,0,string.Empty);
    }
	
    /// <summary>
    /// Static access to the instance's dragon skill settings.
    /// </summary>
    public static infoActiveObjectsSettings.skillInfo skillsDragon
    {
        get { return use.skillsInfoDragon; }
    }
	
	/// <summary>
	/// Invoke calls a method by name after delay seconds and only works with parameterless methods,
	/// so it reaches the private GetArtefact() overload below.
	/// </summary>
	public static void GetArtefactDelay(float delay)
	{
		use.Invoke("GetArtefact",delay);
	}
	
	private void GetArtefact()
	{
		GetArtefact(Vector3.zero,true);
	}
	
	/// <summary>
	/// Grants a random collection artefact, either forced by _get or by chance. It returns true
	/// only when one was granted.
	/// </summary>
	public static bool GetArtefact(Vector3 pos, bool _get)
       {
           // No artefact while the collections panel is already open.
           if (sWin.enabledPanelCollections)
           {
               return false;
           }

           // Chance per call is 0.001 times the C8 collection factor times skill 30's factor. With
           // both factors at 1 it is 0.1%, and with both at 2 it is 0.4%.
           float kef = 0.001f * mCollections.kefAdd(mCollections.typeId.C8) * mSkills.kefAdd(30);
           if (_get || UnityEngine.Random.Range(0f, 1f) <= kef)
           {
               mCollections.typeArtefactId typeId = mCollections.GetRandomArtefact;
               if (typeId == mCollections.typeArtefactId.none)
               {
                   return false;
               }
               mCollections.GetArtefact(typeId);
               // Each grant gets a new id. An older close coroutine then finds a different id and
               // leaves the newer panel open.
               idPanelCollections++;
               use.StartCoroutine(use.closePanelCollections(idPanelCollections));
               // Vector3.zero means there is no world position, so no floating award is shown.
               if (pos != Vector3.zero)
               {
                   AwardsShow.use.GetShortBonus("Collections_main_win", pos);
               }
               // During play, an armed preview is destroyed and the selection reset, so the panel
               // does not open over a half-finished placement.
               if (Battle.isPlay)
               {
                   if (setActive || Turret.selected != null)
                   {
                       if (Battle.draggableSkillTrans)
                       {
                           Destroy(Battle.draggableSkillTrans.gameObject);
                       }
                       resetSetActiveObject = true;
                   }
               }
               // The artefact id's name and title are passed to the panel.
               sWin.enabledGetArtefact(typeId.ToString(), mCollections.titleArtefact(typeId));
               // The game pauses through isPause, which sets Time.timeScale to 0 while the panel
               // shows.
               if (Battle.isPlay && !isPause)
               {
                   isPause = true;
               }
               return true;
           }
           return false;
       }
		
		/// <summary>
		/// Closes the collections panel nine seconds after it opened, unless it was already closed
		/// or a newer grant has replaced this id. WaitForSeconds counts scaled time.
		/// </summary>
		private IEnumerator closePanelCollections(int id)
       {
           yield return new WaitForSeconds(9f);
           // Both conditions must hold, so only the panel from the latest grant is closed.
           if (sWin.enabledPanelCollections && idPanelCollections == id)
           {
               sWin.DisablePanel(19);
           }
       }
		
		
		
		 /// <summary>
		 /// Counter that tags each artefact panel opening, read by closePanelCollections.
		 /// </summary>
		 private static int idPanelCollections = 0;
		
		  public static infoActiveObjectsSettings.settingsSkillsTurrets skillsTurret
    {
        get { return use.skillsTurrets; }
    }
    public static infoActiveObjectsSettings.consumablesInfo consumables
    {
        get { return use.consumablesInfo; }
    }
	/// <summary>
	/// Set from the battle in UpdateInfoBattle and used by damageFTE to compute the remaining
	/// health.
	/// </summary>
	private static int maxHealthPrincess = 0;
       public static int balanceHealthPrincess = 0;
       /// <summary>
       /// True only while no damage has been taken, because the balance equals the maximum only
       /// then.
       /// </summary>
       public static bool isFullHealthPrincess { get { return maxHealthPrincess == balanceHealthPrincess; } }
       /// <summary>
       /// Guard that stops Restart from starting a second restart before _Restart finishes.
       /// </summary>
       private static bool restart = false;
       /// <summary>
       /// Total waves of the current battle, set at the end of UpdateInfoBattle.
       /// </summary>
       public static int countAllWavesBattle = 0;
       public static int balanceAllWavesBattle = 0;
       /// <summary>
       /// Consumable counts start at the owned stock plus the battle bonus and drop on each use.
       /// delayExitBattle turns them back into used amounts.
       /// </summary>
       public static int countFlameScroll = 0;
       public static int countSpellBook = 0;
       public static int countAmmunition = 0;
       public static int countHealingSalve = 0;
       public static int countEnergyPotion = 0;
       /// <summary>
       /// Camera positions used after leaving a battle, indexed by selectBattleIndex minus 1 after
       /// a win past maxOpenLevel, and otherwise entry 12.
       /// </summary>
       public static Vector3[] posCameraAfterWinBattle = new Vector3[]
       {
        new Vector3(-28.19184f, 17.5f, -16.8868f),
        new Vector3(-18.42387f, 17.5f, -6.456889f),
        new Vector3(-15.65376f, 17.5f, -26.88335f),
        new Vector3(-33.41399f, 17.5f, -12.194444f),
        new Vector3(-25.89671f, 17.5f , -3.836693f),
        new Vector3(-8.028228f, 17.5f , -11.23536f),
        new Vector3(-28.81717f, 17.5f , 0.8383246f),
        new Vector3(-22.82375f, 17.5f , 5.515778f),
        new Vector3(-6.616039f, 17.5f , -17.91674f),
        new Vector3(4.047812f, 17.5f , -21.02353f),
        new Vector3(4.047812f, 17.5f , -21.02353f),
        new Vector3(-7.426385f, 17.5f , -6.583931f),
        new Vector3(-18.82485f, 17.5f , -14.81488f),
        new Vector3(-18.82485f, 17.5f , -14.81488f),
        new Vector3(-18.82485f, 17.5f , -14.81488f),
        new Vector3(-18.82485f, 17.5f , -14.81488f),
        new Vector3(-18.82485f, 17.5f , -14.81488f)
       };

       /// <summary>
       /// Restarts the current battle in place. It fades out, deactivates the battle, waits 0.25 s,
       /// resets all state from the same instance, reactivates it, fades in and then clears the
       /// restart and stop flags.
       /// </summary>
       private static IEnumerator _Restart()
       {
           // The battle is captured once, so the same instance is reset even if Battle.current
           // changes during the waits.
           Battle save = Battle.current;
           yield return use.StartCoroutine(use.Shadow.Run(true, false));
           // Deactivating and later reactivating the battle object runs Unity's OnDisable and
           // OnEnable on it around the state reset.
           save.gameObject.active = false;
           yield return new WaitForSeconds(0.25f);
           UpdateInfoBattle(save);
           save.gameObject.active = true;
           yield return use.StartCoroutine(use.Shadow.Run(false, true));
           restart = false;
           breakCoroutine = false;
       }

       /// <summary>
       /// Starts a restart unless one is already running.
       /// </summary>
       public static void Restart()
       {
           if (!restart)
           {
               restart = true;
               // Raising breakCoroutine stops running cooldown fills and energy refills, and
               // Battle.exit is raised with it. _Restart clears breakCoroutine at the end.
               Battle.exit = breakCoroutine = true;
               isPause = false;
               use.StartCoroutine(_Restart());
           }
       }

       /// <summary>
       /// Spawns firework prefab 59 at pos and destroys it after timelife seconds.
       /// </summary>
       public static void AddFirework(float timelife, Vector3 pos)
       {
           Destroy(Instantiate(prefab(59), pos, Quaternion.identity), timelife);
       }

       /// <summary>
       /// Spawns the firework as a child of the camera at a fixed local offset and rotation, so it
       /// follows the camera. It returns the object so the caller can register it.
       /// </summary>
       public static GameObject AddFirework(float timelife)
       {
           Transform firework = (Instantiate(prefab(59), msCamera.transfromWorld.position, Quaternion.identity) as GameObject).transform;
           // Parenting comes before the local position and angles are set, because those values
           // are relative to the new parent.
           firework.parent = msCamera.transfromWorld;
           firework.localPosition = new Vector3(-0.40833f, -4.11851f, 21.799f);
           firework.localEulerAngles = new Vector3(305f, 180f, 135f);
           Destroy(firework.gameObject, timelife);
           return firework.gameObject;
       }

       /// <summary>
       /// Leaves a battle: closes open panels, plays the win or fail feedback, fades to the world
       /// camera, shows the exit window with the consumables used and stars earned, then destroys
       /// the battle. simpleexit skips the sounds, message, wait and exit window.
       /// </summary>
       private IEnumerator delayExitBattle(bool win, bool simpleexit)
       {
           if (GUIBattle.use.butRetEnergyPotion.active)
           {
               GUIBattle.use.butRetEnergyPotion.SetActiveRecursively(false);
           }
           sWin.enabledHelpId = -1;
           if (sWin.enabledRadialMenuTurret)
           {
               sWin.enabledTurretRadialMenu = false;
           }
           sWin.enabledAlmanach = false;

           // A win registers a five-second firework with the battle and plays the win sound. A
           // loss plays the fail sound only when it is not a simple exit.
           if (win)
           {
               Battle.addRemove = AddFirework(5f);
               SoundManager.PlayOneShot("GUISoundsBattle", "Win");
           }
           else if (!simpleexit)
           {
               SoundManager.PlayOneShot("GUISoundsBattle", "Fail");
           }
           yield return null;

           // Non-simple exits show the end message and give it 3.5 s before fading.
           if (!simpleexit)
           {
               AresSpeak.ShowMessage(LangXML.Label(win ? 55 : 56, "Игра закончена!"));
               yield return new WaitForSeconds(3.5f);
           }

           // The fade-out finishes before the HUD is hidden and the camera jumps.
           yield return use.StartCoroutine(use.Shadow.Run(true, false));
           stateGUIControlObjects = false;
           Battle cur = Battle.current;

           // A win in battle 5 with maxOpenLevel 4 uses entry 4. Any other exit uses entry 12.
           Vector3 toPos = win && mTeleport.selectBattleIndex > mTeleport.maxOpenLevel
               ? posCameraAfterWinBattle[mTeleport.selectBattleIndex - 1]
               : posCameraAfterWinBattle[12];
           msCamera.world.transform.position = toPos;
           msCamera.world.orthographicSize = 8f;
           yield return use.StartCoroutine(use.Shadow.Run(false, true));

           if (!simpleexit)
           {
               // Battle 7 uses the icon "BG7_ico". Battle 13 and above use "Question".
               string icon = mTeleport.selectBattleIndex < 13 ? "BG" + mTeleport.selectBattleIndex + "_ico" : "Question";
               // Bonus amounts count only when the battle has exactly five entries, in the order
               // ammunition, salve, fireball, energy potion and Apples (the spell-book stock).
               bool isBonusConsumables = cur.bonusconsumables != null && cur.bonusconsumables.Length == 5;
               // Used amount is owned stock plus bonus minus what is left. For example, 3 owned, 2
               // bonus and 1 left gives 4 used.
               int useCountHealingSalve = isBonusConsumables ? Player.CountResource(GameResources.HealingSalve) + cur.bonusconsumables[1].countadd - countHealingSalve : 0;
               int useCountAmmunition = isBonusConsumables ? Player.CountResource(GameResources.Ammunition) + cur.bonusconsumables[0].countadd - countAmmunition : 0;
               int useCountFlameScroll = isBonusConsumables ? Player.CountResource(GameResources.FireballScroll) + cur.bonusconsumables[2].countadd - countFlameScroll : 0;
               int useCountEnergyPotion = isBonusConsumables ? Player.CountResource(GameResources.EnergyPoition) + cur.bonusconsumables[3].countadd - countEnergyPotion : 0;
               int useCountSpellBook = isBonusConsumables ? Player.CountResource(GameResources.Apples) + cur.bonusconsumables[4].countadd - countSpellBook : 0;

               if (win)
               {
                   // Level 1 is normal, 2 is hard and 3 is very hard.
                   int currentLevel = mTeleport.selectLevelIndex + 1;
                   // Stars are the levels above the previous best. Winning very hard (3) with a
                   // best of 1 gives 2 stars. Winning at or below the best gives 0.
                   int countStars = currentLevel > cur.LevelMaxWin ? currentLevel - cur.LevelMaxWin : 0;
                   GUIBattle.use.exitWindowInfo.updateInfo(currentLevel, cur.LevelMaxWin, countStars, cur.finishAwardBonus, icon,
                       useCountFlameScroll, useCountSpellBook, useCountAmmunition, useCountHealingSalve, useCountEnergyPotion);
                   // The best level is raised only after updateInfo has received the old value,
                   // and only when stars were earned.
                   if (countStars > 0)
                   {
                       cur.LevelMaxWin = currentLevel;
                   }
               }
               else
               {
                   GUIBattle.use.exitWindowInfo.StartInit(icon, new int[] { useCountFlameScroll, useCountSpellBook, useCountAmmunition, useCountHealingSalve, useCountEnergyPotion });
               }
           }
           else
           {
               // A simple exit shows no exit window, so camera dragging and the starting flag are
               // released here.
               DragCamera.Stopped = false;
               Battle.Starting = false;
           }

           // The battle object is destroyed only after its data has been read for the exit window.
           Destroy(cur.gameObject);
           IslandWorld.UpdateStoryLine(IslandWorld.TypeUpdateStoryLine.ExitBattle);
           if (sWin.isWinAllBattle)
           {
               sWin.lastWinMessage = true;
           }
           sWin.isShowPanelIconQuest = true;
           sWin.Stopped = false;
       }

       /// <summary>
       /// Starts delayExitBattle unless the battle is already finished. It stops window input,
       /// signals running coroutines to stop and unpauses, which restores timeScale.
       /// </summary>
       public static void ExitBattle(bool win, bool simpleexit)
       {
           // Once Battle.finish is set, further exit requests are ignored.
           if (!Battle.finish)
           {
               sWin.Stopped = true;
               Battle.exit = breakCoroutine = true;
               isPause = false;
               use.StartCoroutine(use.delayExitBattle(win, simpleexit));
           }
       }

       /// <summary>
       /// Returns null for any index outside 0 to 2.
       /// </summary>
       public static GameObject prefabDragon(int index)
       {
           if (index > -1 && index < 3)
           {
               return use.listDragon[index];
           }
           return null;
       }

       /// <summary>
       /// Static entry point that forwards to the instance setter below.
       /// </summary>
       public static bool stateGUIControlObjects { set { use._stateGUIControlObjects = value; } }
       /// <summary>
       /// True activates the objects listed for entering a battle and deactivates the exit objects.
       /// False does the reverse. The three battle panels then follow the current battle's flags.
       /// </summary>
       public bool _stateGUIControlObjects
       {
           set
           {
               for (int i = 0; i < GUIBattle.use.activeObjectsEnterBattle.Length; i++)
               {
                   GUIBattle.use.activeObjectsEnterBattle[i].SetActiveRecursively(value);
               }
               for (int i = 0; i < GUIBattle.use.disableObjectsExitBattle.Length; i++)
               {
                   GUIBattle.use.disableObjectsExitBattle[i].SetActiveRecursively(!value);
               }

               Battle current = Battle.current;
               // A panel is shown only when the value is true, a battle exists and that battle
               // enables the panel. It is toggled only when its active state differs, which skips
               // a redundant recursive activation.
               bool show = value && current != null && current.isShowActiveSkillDragon;
               if (GUIBattle.use.PanelActiveSkillDragon.active != show)
               {
                   GUIBattle.use.PanelActiveSkillDragon.SetActiveRecursively(show);
               }

               show = value && current != null && current.isShowPanelSelectTurret;
               if (show != GUIBattle.use.PanelSelectTurret.active)
               {
                   GUIBattle.use.PanelSelectTurret.SetActiveRecursively(show);
               }

               show = value && current != null && current.isShowPanelConsumables;
               if (show != GUIBattle.use.PanelConsumables.active)
               {
                   GUIBattle.use.PanelConsumables.SetActiveRecursively(show);
               }
           }
       }

       /// <summary>
       /// Writes the same skill state to every enemy template in listEnemy.
       /// </summary>
       public int enableSkillMonster
       {
           set
           {
               for (int i = 0; i < listEnemy.Length; i++)
               {
                   listEnemy[i].stateEnableSkill = value;
               }
           }
       }

       /// <summary>
       /// Static shortcuts into the instance's monster-skill settings.
       /// </summary>
       public static infoActiveObjectsSettings.smLeaveSplashBomb splashBomb { get { return use.skillsMonsters.bombAcidCrab; } }
       public static infoActiveObjectsSettings.smJarHealth jarHealth { get { return use.skillsMonsters.jarVine; } }
       public static infoActiveObjectsSettings.smLeaveCrystals leaveCrystal { get { return use.skillsMonsters.crystalsEGenius; } }
       public static infoActiveObjectsSettings.smTeleporting teleporting { get { return use.skillsMonsters.teleportingEGenius; } }
       public static infoActiveObjectsSettings.smTurretSwitchOff switchoffTurret { get { return use.skillsMonsters.turretSwitchOffEWizard; } }
       public static infoActiveObjectsSettings.smGrowth growth { get { return use.skillsMonsters.generatorGrowth; } }
       public static infoActiveObjectsSettings.smEggs leaveEggs { get { return use.skillsMonsters.summonerEggs; } }
       public static infoActiveObjectsSettings.smAura auraEffect { get { return use.skillsMonsters.auraMinion; } }
       public static infoActiveObjectsSettings.smShield shieldEffect { get { return use.skillsMonsters.shieldTortoise; } }

       /// <summary>
       /// Returns the leave-monsters settings for the five listed monster types, and null for any
       /// other type.
       /// </summary>
       public static infoActiveObjectsSettings.smLeaveMonsters leaveMonstersInfo(Monsters mytype)
       {
           switch (mytype)
           {
               case Monsters.Spider: return use.skillsMonsters.leaveMonstersSpider;
               case Monsters.PoisonSpider: return use.skillsMonsters.leaveMonstersPoisonSpider;
               case Monsters.EvilGenius: return use.skillsMonsters.leaveMonstersEGenius;
               case Monsters.EvilWizard: return use.skillsMonsters.leaveMonstersEWizard;
               case Monsters.AntiMage: return use.skillsMonsters.leaveMonstersAntiMage;
           }
           return null;
       }

       /// <summary>
       /// Always returns two slots: slot 0 holds the normal bloodlust if the type starts it, and
       /// slot 1 holds the high bloodlust. Unmatched slots are null, and a type can fill both.
       /// </summary>
       public static infoActiveObjectsSettings.smBloodLust[] bloodLustInfo(Monsters mytype)
       {
           infoActiveObjectsSettings.smBloodLust normal = use.skillsMonsters.normalBloodLust;
           infoActiveObjectsSettings.smBloodLust high = use.skillsMonsters.highBloodLust;
           infoActiveObjectsSettings.smBloodLust[] result = new infoActiveObjectsSettings.smBloodLust[2];
           if (normal.firstInitiatorMonster == mytype || normal.secondInitiatorMonster == mytype)
           {
               result[0] = normal;
           }
           if (high.firstInitiatorMonster == mytype || high.secondInitiatorMonster == mytype)
           {
               result[1] = high;
           }
           return result;
       }

       /// <summary>
       /// 0 emits one dragon experience particle, 1 plays the level-up effect, and any other value
       /// does nothing.
       /// </summary>
       public static int playEffectEmit
       {
           set
           {
               if (value == 0)
               {
                   GUIBattle.use.effectAddExpDragon.Emit(1);
               }
               else if (value == 1)
               {
                   GUIBattle.use.effectLevelUpDragon.Play(true);
               }
           }
       }

       /// <summary>
       /// True emits the energy gain particle and false emits the energy loss particle.
       /// </summary>
       public static bool PlayEffectEnergy
       {
           set
           {
               if (value)
               {
                   GUIBattle.use.effectEnergyAdd.Emit(1);
               }
               else
               {
                   GUIBattle.use.effectEnergyMinus.Emit(1);
               }
           }
       }

       /// <summary>
       /// Spawns a named effect under parentLink: "LevelUp" 1.5 units above the parent for 4.5 s,
       /// "Critical" at the parent's origin for 3 s. Other names are ignored.
       /// </summary>
       public static void PlayEffect(string _name, Transform parentLink)
       {
           switch (_name)
           {
               case "LevelUp":
                   Transform levelUp = (Instantiate(use.prefabLevelsUp) as GameObject).transform;
                   levelUp.parent = parentLink;
                   levelUp.localPosition = new Vector3(0f, 1.5f, 0f);
                   Destroy(levelUp.gameObject, 4.5f);
                   break;
               case "Critical":
                   Transform critical = (Instantiate(use.prefabCriticalStrike) as GameObject).transform;
                   critical.parent = parentLink;
                   critical.localPosition = Vector3.zero;
                   Destroy(critical.gameObject, 3f);
                   break;
           }
       }

       /// <summary>
       /// Turns a value into a factor that grows logarithmically and is capped at 1.
       /// </summary>
       public static float kefDamage(float f)
       {
           // Shifting by one makes f = 0 map to log(1) and give a factor of 0. Anything at or
           // below 0 stays 0.
           f++;
           // Log base 1.063 times 0.01: f = 9 gives ln 10 / ln 1.063, about 37.7, so about 0.377.
           // The cap of 1 is reached near f = 449.
           float kef = f > 1f ? Mathf.Log(f, 1.063f) * 0.01f : 0f;
           if (kef > 1f)
           {
               kef = 1f;
           }
           return kef;
       }

       /// <summary>
       /// Values above 1 are clamped. Values below 0 go to the slider as they are.
       /// </summary>
       public static float updateSliderHealthDragon
       {
           set
           {
               if (value > 1f) { value = 1f; }
               GUIBattle.use.balanceHealthDragon.sliderValue = value;
           }
       }

       public static float updateSliderNextLevelDragon
       {
           set
           {
               if (value > 1f) { value = 1f; }
               GUIBattle.use.balanceNextLevelDragon.sliderValue = value;
           }
       }

       /// <summary>
       /// Levels below 1 are raised to 1 before being written to the HUD text.
       /// </summary>
       public static int levelDragon
       {
           set
           {
               if (value < 1) { value = 1; }
               GUIBattle.use.currentLevelDragon.text = value.ToString();
               if (Battle.isPlay)
               {
                   playEffectEmit = 1;
               }
           }
       }

       /// <summary>
       /// Flies the battle's finish effect copy to the enemy teleport over timeFly seconds, then
       /// destroys the teleport.
       /// </summary>
       public static void PlayFinishEffect(Battle current, float timeFly)
       {
           use.StartCoroutine(use._PlayFinishEffect(current.finishEffectCopy, current.targetFinishTeleport.position, current.finishEffectDestroy, timeFly));
       }

       /// <summary>
       /// Moves the effect from its start to toPos, spawns the destroy effect, shakes the camera,
       /// removes the effect, deactivates the teleport's parent and announces it. Both spawned
       /// objects are registered through Battle.addRemove.
       /// </summary>
       private IEnumerator _PlayFinishEffect(Transform effect, Vector3 toPos, GameObject finishEffect, float timeFly)
       {
           SoundManager.PlayOneShot("GUISoundsBattle", "CastFinalEffect");
           Vector3 startPos = effect.position;
           // rate is 1/timeFly, so t reaches 1 after about timeFly seconds of scaled time. A pause
           // stops the flight.
           float rate = 1f / timeFly;
           float t = 0f;
           Battle.addRemove = effect.gameObject;
           while (t < 1f)
           {
               // Yields before each step, so the first move happens on the next frame.
               yield return null;
               t += Time.smoothDeltaTime * rate;
               effect.position = Vector3.Lerp(startPos, toPos, t);
           }
           yield return null;

           GameObject destroyEffect = Instantiate(finishEffect, toPos, Quaternion.identity) as GameObject;
           Battle.addRemove = destroyEffect;
           Destroy(destroyEffect, 7f);
           yield return null;

           // The shake is skipped if another shake is still running, because effectShakeCamera
           // ignores overlapping calls.
           effectShakeCamera(0.5f);
           Destroy(effect.gameObject);
           Battle.current.targetFinishTeleport.parent.gameObject.SetActiveRecursively(false);
           SoundManager.PlayOneShot("GUISoundsBattle", "BreakTeleport");
           AresSpeak.ShowMessage(LangXML.Label(57, "Вражеский телепорт уничтожен!"));
       }

       /// <summary>
       /// Adds count energy in 0.25 s ticks over time seconds, then makes up any shortfall at the
       /// end.
       /// </summary>
       private IEnumerator _AddTimeEnergy(float time, int count)
       {
           // Per-tick amount: 100 over 5 s is 100 × 0.25 / 5 = 5, giving about 20 ticks of 5. It
           // is rounded to a whole number for every tick.
           float step = count * 0.25f / time;
           int val = Mathf.RoundToInt(step);
           int sum = 0;
           float endTime = Time.time + time;
           battleDragon.current.effectCollectionC12_2 = true;
           // The loop also stops when breakCoroutine is raised by an exit or restart. The rest is
           // still added below.
           while (Time.time < endTime && !breakCoroutine)
           {
               yield return new WaitForSeconds(0.25f);
               energyvalue += val;
               sum += val;
           }
           // 100 over 3 s ticks 8 (from 8.33) about 12 times, giving 96, and the missing 4 is
           // added here. When rounding goes up instead, nothing is taken back.
           if (count - sum > 0)
           {
               energyvalue += count - sum;
           }
           battleDragon.current.effectCollectionC12_2 = false;
           SoundManager.PlayOneShot("GUISoundsBattle", "FillEnergy");
       }

       /// <summary>
       /// Starts a refill only when both count and time are positive.
       /// </summary>
       public void AddTimeEnergy(float time, int count)
       {
           if (count > 0 && time > 0f)
           {
               StartCoroutine(_AddTimeEnergy(time, count));
           }
       }

       /// <summary>
       /// Adds energy, or spends it when addCount is negative, through energyvalue. Before
       /// StartInit it does nothing.
       /// </summary>
       public static void Energy(int addCount)
       {
           if (use != null)
           {
               use._Energy(addCount, Vector3.zero);
           }
       }

       public static void Energy(int addCount, Vector3 pos)
       {
           if (use != null)
           {
               use._Energy(addCount, pos);
           }
       }

       /// <summary>
       /// A non-zero pos also shows the amount as a floating bonus at that world point.
       /// </summary>
       private void _Energy(int addCount, Vector3 pos)
       {
           energyvalue += addCount;
           if (pos != Vector3.zero)
           {
               AwardsShow.use.GetShortBonus(addCount, "Energy_small", pos, -1);
           }
       }

       /// <summary>
       /// Reads 0 when there is no instance. Writes go through energyvalue, so `energy -= price` in
       /// a caller also triggers the effects and the button refresh.
       /// </summary>
       public static int energy
       {
           get { return use != null ? use.currentEnergy : 0; }
           set
           {
               if (use != null)
               {
                   use.energyvalue = value;
               }
           }
       }

       /// <summary>
       /// The one path that changes currentEnergy. It plays feedback, stores the value clamped at
       /// 0, updates the HUD text and re-enables buttons by cost.
       /// </summary>
       private int energyvalue
       {
           get { return currentEnergy; }
           set
           {
               // During play, a change of zero or more emits the gain particle and a negative
               // change emits the loss particle.
               if (Battle.isPlay)
               {
                   PlayEffectEnergy = value - currentEnergy >= 0;
               }

               // An unchanged value is not counted as a gain, so it takes the spend branch and
               // plays the spend sound.
               bool added = value > currentEnergy;
               if (added)
               {
                   // The gain sound is skipped in the first 5 s of play and at most once every 1.5
                   // s of real time.
                   if (playedSeconds > 5 && Time.realtimeSinceStartup > lastPlaySoundAddMoney)
                   {
                       SoundManager.PlayOneShot("GUISoundsBattle", "AddEnergy");
                       lastPlaySoundAddMoney = Time.realtimeSinceStartup + 1.5f;
                   }
               }
               else
               {
                   SoundManager.PlayOneShot("GUISoundsBattle", "SpentEnergy");
               }

               // Spending 150 with 100 held stores -100, which is then clamped so the HUD shows 0.
               currentEnergy = value;
               if (currentEnergy < 0)
               {
                   currentEnergy = 0;
               }
               GUIBattle.use.textEnergy.text = currentEnergy.ToString();
               // Every energy change reevaluates the turret buy buttons, the open radial menu and
               // the potion-return button.
               UpdatePanelButtons(currentEnergy);
           }
       }
	   
	    /// <summary>
	    /// Six icon names, with "Ammunition" in two slots. No code here indexes the array.
	    /// </summary>
	    public static string[] consumablesIconName = new string[]
        {   "FlameScroll", "SpellBook", "HealingSalve","Ammunition","Ammunition","EnergyPoition"};
	   
	   /// <summary>
	   /// Cached Firefly component from skillPrefabs[43], fetched on first access and again if the
	   /// cache reads as destroyed.
	   /// </summary>
	   private static Firefly _prefabFireFly=null;
       public static Firefly prefabFireFly
       {
           get
           {
               if (!_prefabFireFly)
               { _prefabFireFly = use.skillPrefabs[43].GetComponent<Firefly>(); }
               return _prefabFireFly;
           }
       }
	   
	      /// <summary>
	      /// True once the finish effect has started. ClearInfo resets it.
	      /// </summary>
	      private static bool playFinishEffect = false;
	   
	   /// <summary>
	   /// Backing value for damageFTE.
	   /// </summary>
	   private static int currentDamageFTE = 0;
	/// <summary>
	/// Raised by Restart and ExitBattle to stop the cooldown fills and energy refills. ClearInfo
	/// and _Restart lower it.
	/// </summary>
	public static bool breakCoroutine = false;
    /// <summary>
    /// Ensures the low-health warning shows once per battle. UpdateInfoBattle clears it.
    /// </summary>
    private static bool showMessageLowHealth = false;	
	
	/// <summary>
	/// Forwards the wave count to BalanceWavesUpdate.
	/// </summary>
	public static void OnEnableBattle(int startEnergy,int _maxHealthFTE,int _countAllWaves)
	{
	 BalanceWavesUpdate(_countAllWaves);
	}
	
	/// <summary>
	/// Total damage taken. The setter recomputes the remaining health, clamped at 0, and writes it
	/// to the HUD.
	/// </summary>
	public static int damageFTE
       {
           get
           {
               return currentDamageFTE;
           }
           set
           {
               // Any increase plays sWin effect 6. Equal or lower values do not.
               if (value > currentDamageFTE)
               {
                   sWin.PlayEffect(6, 1);
               }
               currentDamageFTE = value;
               balanceHealthPrincess = maxHealthPrincess - currentDamageFTE;

               if (balanceHealthPrincess < 0)
               {
                   balanceHealthPrincess = 0;
               }

               // With a maximum of 20 and damage set to 7, the balance is 13, which is below 15,
               // so the warning fires once.
               if (!showMessageLowHealth && balanceHealthPrincess < 15)
               {
                   showMessageLowHealth = true;
                   AresSpeak.ShowMessage(LangXML.Label(214, "Не забывайте использовать расходные материаллы чтобы улучшить оборону. Активируйте боеприпасы."));
               }
			   GUIBattle.use.healthFinishTargetEnemy.text= balanceHealthPrincess.ToString();
           }
       }
	   /// <summary>
	   /// Compares Battle.maxHealthFTE, not maxHealthPrincess, with the damage taken.
	   /// </summary>
	   public static bool isLifeFTE { get { return Battle.maxHealthFTE - currentDamageFTE > 0; } }
	   
	   /// <summary>
	   /// Returns skillPrefabs by raw index with no bounds check.
	   /// </summary>
	   public static GameObject prefab(int index)
       {
           return use.skillPrefabs[index];
       }
	   public static bool enablePanelTimeandKills { set { GUIBattle.use.PanelTimeandKills.SetActiveRecursively(value); } }
	   /// <summary>
	   /// Backing value for isPause.
	   /// </summary>
	   private static bool statePause = false;
       /// <summary>
       /// The setter first turns 2x speed off if it is on. It then switches the pause button
       /// sprite, the GUI pause flag, the time-and-kills panel and the path display, and sets
       /// timeScale to 0 or 1.
       /// </summary>
       public static bool isPause
       {
           get
           {
               return statePause;
           }
           set
           {
               // Boost2x flips boost off here. Because the timeScale line comes after it, the
               // final value is always 0 or 1.
               if (stateBoost)
               {
                   Boost2x();
               }
               statePause = value;
			GUIBattle.use.buttonsMainPanelBattle[4].myBack.spriteName= statePause ? "Play" : "Pause";
               sWin.isPauseGUIBattle = statePause;
               enablePanelTimeandKills = statePause;
               Battle.isVisiblePath = statePause;
               
               // A timeScale of 0 stops scaled time, which freezes WaitForSeconds waits and
               // smoothDeltaTime-driven loops until unpause.
               Time.timeScale = statePause? 0 : 1;
           }
       }
	   
	   /// <summary>
	   /// skillSet marks an armed skill or fireball and turretSet an armed turret placement.
	   /// setActive is true if either is.
	   /// </summary>
	   public static bool skillSet = false, turretSet = false;
       /// <summary>
       /// Setter only. Any assigned value runs the same full reset of armed state. It clears the
       /// draggable reference without destroying it, so callers destroy the preview first.
       /// </summary>
       public static bool resetSetActiveObject
       {
           set
           {
               skillSet = false;
               Battle.TurretsInput = true;
               turretSet = false;

               if (sWin.enabledRadialMenuTurret)
               {
                   sWin.enabledTurretRadialMenu = false;
               }

               if (Battle.current != null)
               {
                   Battle.current.showPoints = false;
               }
               // Only the reference is cleared here. The preview object itself must already be
               // destroyed by the caller.
               Battle.draggableSkillTrans = null;
               battleDragon.skill = listSkillsDragon.None;
               typeConsumables = listTypeConsumables.None;
               Turret.typeInstant = Turret.listTurret.None;

               // Restores the default sprite on buttons 0, 1, 2, 5 and 6.
               use.ChangeBackgroundButtonDownPanel(true, -1);
               onhoverTurretPlacement = false;
               mControl.SetCursor = listCursor.Main;
           }
       }
	    /// <summary>
	    /// Removes one elemental scroll (button 12) or fireball (button 10) from both the button
	    /// and the counter, and only when minued is true. Other types do nothing.
	    /// </summary>
	    public static void ValueConsumable(listTypeConsumables type, bool minued)
       {
           if (type == listTypeConsumables.ElementslScroll)
           {
               if (minued)
               {
                   GUIBattle.use.buttonsMainPanelBattle[12].value--;
                   countSpellBook--;
               }
           }
           else if (type == listTypeConsumables.FireballScroll)
           {
               if (minued)
               {
                   GUIBattle.use.buttonsMainPanelBattle[10].value--;
                   countFlameScroll--;
               }
           }
       }
	   
	   public static bool onhoverTurretPlacement = false;

       /// <summary>
       /// True while a skill, fireball or turret placement is armed.
       /// </summary>
       public static bool setActive { get { return skillSet || turretSet; } }
	   /// <summary>
	   /// Monsters killed this battle. killMonsters raises it and writes it to the HUD.
	   /// </summary>
	   public static int countKillMonsters = 0;
	   
	   public static void killMonsters()
       {
           countKillMonsters++;
		   GUIBattle.use.txtKillMonsters.text= countKillMonsters+ "";

       }
	   private static bool effectShakeRun = false;
	   public static int playedMinutes = 0;
        public static int playedSeconds = 0;
	   /// <summary>
	   /// Set to the current real time plus one second whenever something is armed.
	   /// </summary>
	   public static float timeSetActive = 0;
	   
	   
	   public static Vector3 offset = Vector3.zero;
	    /// <summary>
	    /// Starts a 0.5 s shake of the world camera with the given amplitude, unless a shake is
	    /// already running.
	    /// </summary>
	    public static void effectShakeCamera(float amplituda)
       {
           if (!effectShakeRun)
           {
               effectShakeRun = true;
               use.StartCoroutine(use.Shake(msCamera.world.transform, 0.5f, amplituda));
           }
       }
	      /// <summary>
	      /// Shakes by nudging the transform every third frame, then puts it back at the position
	      /// saved when the shake started.
	      /// </summary>
	      private IEnumerator Shake(Transform myTrans, float timeEffects, float amplituda)
       {
           float rate = 1f / timeEffects;
           float t = 0f;
           int count = 0;
           Vector3 posSave = myTrans.position;
           while (t < 1f)
           {
               t += Time.deltaTime * rate;
               count++;
               // Each third frame adds a random offset in ±amplituda along x or along z. The
               // offsets add up until the final restore. At 60 fps, 0.5 s gives about 10 nudges.
               if (count % 3 == 0)
               {
                   float shift = UnityEngine.Random.Range(-amplituda, amplituda);
                   Vector3 shakeVector = UnityEngine.Random.Range(0, 2) == 0 ? Vector3.right * shift : Vector3.forward * shift;
                   myTrans.position += shakeVector;
               }
               yield return null;
           }
           // The restore also undoes any other move of the transform made during the shake.
           myTrans.position = posSave;
           effectShakeRun = false;
       }
	    /// <summary>
	    /// Formats elapsed seconds as hh:mm:ss and stores whole seconds and minutes. 3900 s shows
	    /// 01:05:00. playedMinutes keeps the total minutes, not minutes within the hour.
	    /// </summary>
	    public static float timeShow
       {
           set
           {
               int totalSeconds = Mathf.FloorToInt(value);
               playedSeconds = totalSeconds;
               int hours = totalSeconds / 3600;
               // Minutes within the hour: 3900 s gives 65 % 60 = 5.
               int minutes = totalSeconds / 60 % 60;
               int seconds = totalSeconds % 60;
               // Values under 10 get a leading zero. 100 hours prints as "100".
               string textHours = hours > 9 ? hours + "" : "0" + hours;
               string textMinutes = minutes > 9 ? minutes + "" : "0" + minutes;
               string textSeconds = seconds > 9 ? seconds + "" : "0" + seconds;

               playedMinutes = totalSeconds / 60;
			   GUIBattle.use.txtTime.text= textHours+ ":"+textMinutes+":"+textSeconds;
           }
       }
	   
	   /// <summary>
	   /// Applies HealingPotion to every non-null, living entry in Battle.mans, then makes the
	   /// dragon invulnerable for the same time. battleDragon.current must exist.
	   /// </summary>
	   private static void HealingAllies(float time,float addhealth,float addarmor)
       {
           var count = Battle.mans != null ? Battle.mans.Length : 0;
           for (int i = 0; i < count; i++)
           {
               if (Battle.mans[i] != null)
               {
                   if (!Battle.mans[i].isDead)
                   {
                       Battle.mans[i].HealingPotion(time,addhealth,addarmor);
                   }
               }
           }
           // The invulnerability runs for the same time as the healing.
           battleDragon.current.ActivateInvulnerable(time);
       }
	    /// <summary>
	    /// Handles consumable buttons 13 (soul shots), 14 (health), 15 (energy), 16 (elemental
	    /// scroll) and 17 (fireball). Each must be available, and any armed selection is cancelled
	    /// before the button acts.
	    /// </summary>
	    public static void ConsumableSet(int indexButton)
       {
           // An unavailable consumable shows a message and stops here without touching the current
           // selection.
           if ((indexButton == 17 && !isAccessConsumableFireBall) || (indexButton == 16 && !isAccessConsumableElemental) ||
               (indexButton == 13 && !isAccessConsumableSoulShot) || (indexButton == 14 && !isAccessConsumableHealth) ||
                indexButton == 15 && !isAccessConsumableEnergy)
           {
               AresSpeak.ShowMessage(LangXML.Label(212, "Не доступно на данный момент"));
               return;
           }
           // The armed consumable is captured before the reset clears it, so pressing fireball
           // while it is armed disarms it.
           listTypeConsumables typeCurrentSkill = typeConsumables;
           // Destroys the preview and resets before arming anything new, so only one thing is ever
           // armed.
           if (setActive || Turret.selected != null)
           {
               if (Battle.draggableSkillTrans)
               {
                   Destroy(Battle.draggableSkillTrans.gameObject);
               }
               resetSetActiveObject = true;
           }
           if (Battle.current != null)
           {
               if (Battle.current.showPoints)
               {
                   Battle.current.showPoints = false;
                   Turret.typeInstant = Turret.listTurret.None;
               }
               turretSet = false;
           }
		   
           // Soul shots only toggle auto-use on button 8. The actual spending happens in
           // canAccessSoulShots.
           if (indexButton == 13)
           {
			   
               var button=GUIBattle.use.buttonsMainPanelBattle[8];
               button.isActive = !button.isActive;

               AresSpeak.ShowMessage(LangXML.Label(button.isActive ? 51 : 52, "Изменено состояние использования боеприпасов"));
               SoundManager.PlayOneShot("GUISoundsBattle", "Ammunition");
           }
           else if (indexButton == 14)
           {
               // Duration is the potion time plus the C13 artefact bonus, which is added rather
               // than multiplied.
               float time = consumables.HealthPotion.time + mCollections.kefAddArtefacts(mCollections.typeId.C13);
               float value = consumables.HealthPotion.health;
               HealingAllies(time, value, 0);
               // Cooldown index 4 drives button 9, the health potion slot.
               ButtonStartCouldDown(4);
			   GUIBattle.use.buttonsMainPanelBattle[9].value--;
               countHealingSalve--;
               AresSpeak.ShowMessage(LangXML.Label(54, "Активирована регенерация здоровья дракона, элементалов и големов"));
               SoundManager.PlayOneShot("GUISoundsBattle", "DrinkEnergyHealth");
           }
           else if (indexButton == 15)
           {
               // Cooldown index 6 drives button 11. The energy arrives over the potion time plus
               // the C13 bonus.
               ButtonStartCouldDown(6);
               use.AddTimeEnergy(consumables.EnergyPotion.time + mCollections.kefAddArtefacts(mCollections.typeId.C13), consumables.EnergyPotion.Energy);
			   
			   GUIBattle.use.buttonsMainPanelBattle[11].value--;
               countEnergyPotion--;
               AresSpeak.ShowMessage(LangXML.Label(53, "Восстановление энергии"));
               SoundManager.PlayOneShot("GUISoundsBattle", "DrinkEnergyHealth");
           }
           else if (indexButton == 16)
           {
               // Spends the scroll through ValueConsumable, starts cooldown index 7 (button 12)
               // and lets the dragon apply it.
               ValueConsumable(listTypeConsumables.ElementslScroll, true);
               ButtonStartCouldDown(7);
               battleDragon.current.UseCunsumable();
               SoundManager.PlayOneShot("GUISoundsBattle", "DrinkEnergyHealth");
               
           }
           else if (indexButton == 17)
           {
               // After the reset, pressing fireball again only restores the main cursor, which
               // disarms it.
               if (typeCurrentSkill != listTypeConsumables.FireballScroll)
               {
                   Battle.draggableSkillTrans = (Instantiate(prefab(6)) as GameObject).transform;
                   // The preview stays inactive while its offset and the battle's drag state are
                   // set, then it is switched on in place.
                   Battle.draggableSkillTrans.gameObject.SetActiveRecursively(false);
                   Battle.OffsetDraggableUpdate();
                   Battle.current.ActiveDraggedUpdate();
                   Battle.draggableSkillTrans.gameObject.SetActiveRecursively(true);
                   typeConsumables = listTypeConsumables.FireballScroll;
                   timeSetActive = Time.realtimeSinceStartup + 1f;
                   skillSet = true;
                   sWin.panelExit = true;
                   
               }
               else { mControl.SetCursor = listCursor.Main; }
           }
       }
	   /// <summary>
	   /// Reading this getter has side effects. When auto-use is on, shots remain and the button is
	   /// not cooling down, it spends one shot, starts cooldown 3 and returns true. Each true read
	   /// uses one shot.
	   /// </summary>
	   public static bool canAccessSoulShots
       {
           get
           {
               var button=GUIBattle.use.buttonsMainPanelBattle[8];
               if (button.isActive && button.value > 0 && !button.isBlocked)
               {
                   // ActiveNotBlocked and isBlocked are set so the button cannot fire again until
                   // processFillIconShow unblocks it.
                   button.ActiveNotBlocked = false;
                   button.value--;
                   countAmmunition--;
                   ButtonStartCouldDown(3);
                   GUIBattle.use.effectSoulUse.Emit(1);
                   button.isBlocked = true;
                   return true;
               }
               return false;
           }
       }
		/// <summary>
		/// reset puts the default slot sprite on buttons 0, 1, 2, 5 and 6. Otherwise only the given
		/// index gets the highlighted sprite.
		/// </summary>
		private void ChangeBackgroundButtonDownPanel(bool reset, int index)
       {
           if (reset)
           {
			   string spriteName="Battle_skill_slot";
			   GUIBattle.use.buttonsMainPanelBattle[0].myBack.spriteName=spriteName;
			   GUIBattle.use.buttonsMainPanelBattle[1].myBack.spriteName=spriteName;
			   GUIBattle.use.buttonsMainPanelBattle[2].myBack.spriteName=spriteName;
			   GUIBattle.use.buttonsMainPanelBattle[5].myBack.spriteName=spriteName;
			   GUIBattle.use.buttonsMainPanelBattle[6].myBack.spriteName=spriteName;
           }
           else
           {
			   string spriteName="Battle_skill_slot_a";
			   GUIBattle.use.buttonsMainPanelBattle[index].myBack.spriteName=spriteName;
           }
       }
	    /// <summary>
	    /// Arms placement of turret 0, 1 or 2, cast directly to Turret.listTurret. Pressing the
	    /// armed type again disarms it.
	    /// </summary>
	    public static void InputDownSelectTurret(int index)
       {
           // Needs a battle with at least one free turret point.
           if (index < 0 || index > 2 || !Battle.current || Battle.current.countFreePointsTurret < 1)
           {
               return;
           }

           // Each index is checked against its own panel button's availability.
           if ((index == 0 && !isAccessLookout) || (index == 1 && !isAccessArcanePillar || index == 2 && !isAccessCannon))
           {
               AresSpeak.ShowMessage(LangXML.Label(212, "Не доступно на данный момент"));
               SoundManager.PlayOneShot("GUISoundsBattle", "NoClick");
               return;
           }

       
           Turret.listTurret type = (Turret.listTurret)index;

           // The cost includes the C2 artefact discount from CostTurret.
           if (energy < CostTurret(type))
           {
               AresSpeak.ShowMessage(LangXML.Label(164, "Не хватает энергии."));
               SoundManager.PlayOneShot("GUISoundsBattle", "NoEnergy");
               return;
           }

           // The current type is captured before the reset below sets it to None, so a repeat
           // press can be detected.
           Turret.listTurret currentTurret = Turret.typeInstant;
           if (setActive || Turret.selected != null)
           {
               if (Battle.draggableSkillTrans)
               {
                   Destroy(Battle.draggableSkillTrans.gameObject);
               }
               resetSetActiveObject = true;
           }
           // A different type arms placement. The same type has already been reset, so only the
           // cursor is restored.
           if (currentTurret != type)
           {
               Battle.current.showPoints = Battle.current.showPoints && Turret.typeInstant == type ? false : true;
               // typeInstant must be set before instantTurret is read, because that getter indexes
               // listTurret by it.
               Turret.typeInstant = type;

               // The preview's Turret component becomes Turret.selected, so the next button press
               // sees an armed state and destroys the preview.
               Battle.draggableSkillTrans = (Instantiate(instantTurret) as GameObject).transform;
               Battle.OffsetDraggableUpdate();
               Turret.selected = Battle.draggableSkillTrans.GetComponent<Turret>();
               // The highlight index equals the turret index because turret buttons 0 to 2 are
               // panel buttons 0 to 2.
               mControl.SetCursor = listCursor.NoCast;

               timeSetActive = Time.realtimeSinceStartup + 1f;
               use.ChangeBackgroundButtonDownPanel(false, index);
               turretSet = true;
               // Clicks on placed turrets are turned off until resetSetActiveObject turns them
               // back on.
               Battle.TurretsInput = false;
           }
           else
           {
               mControl.SetCursor = listCursor.Main;
           }
       }
	    /// <summary>
	    /// Arms a dragon skill for placement: button 11 FrostMine (prefab 0), 12 HunterMinion (1),
	    /// 25 RockToss (46), 27 Vortex (48), 28 Decay (50). Pressing the armed skill again disarms
	    /// it.
	    /// </summary>
	    public static void SkillSet(int indexButton)
       {
           // Buttons 11, 25 and 27 check isAccessSkill1. All others check isAccessSkill2.
           if (indexButton == 11 || indexButton == 25 || indexButton == 27)
           {
               if (!isAccessSkill1)
               {
                   AresSpeak.ShowMessage(LangXML.Label(212, "Не доступно на данный момент"));
                   return;
               }
           }
           else
           {
               if (!isAccessSkill2)
               {
                   AresSpeak.ShowMessage(LangXML.Label(212, "Не доступно на данный момент"));
                   return;
               }
           }

           // Captured before the reset clears battleDragon.skill, so a repeat press can be
           // recognised.
           listSkillsDragon typeCurrentSkill = battleDragon.skill;
           bool accessSkill = false;
           if (setActive || Turret.selected != null)
           {
               if (Battle.draggableSkillTrans)
               {
                   Destroy(Battle.draggableSkillTrans.gameObject);
               }
               resetSetActiveObject = true;
           }
           // Hides placement points and clears the turret type even when nothing was armed.
           if (Battle.current != null)
           {
               if (Battle.current.showPoints)
               {
                   Battle.current.showPoints = false;
                   Turret.typeInstant = Turret.listTurret.None;
               }
           }
           // Stays -1 when nothing is armed, which leaves the panel highlights as the reset made
           // them.
           int indexHighlight = -1;
           
		   
           // FrostMine highlights button 5. Every other skill here highlights button 6.
           if (indexButton == 11)
           {
			   
               if (typeCurrentSkill != listSkillsDragon.FrostMine)
               {
                   if (energy >= -1)
                   {
                       battleDragon.skill = listSkillsDragon.FrostMine;
                       // Each branch follows the same order: set the skill, spawn the preview,
                       // position it, update the battle's drag state, then mark it armed.
                       Battle.draggableSkillTrans = (Instantiate(use.skillPrefabs[0]) as GameObject).transform;
                       Battle.OffsetDraggableUpdate();
                       Battle.current.ActiveDraggedUpdate();
                       timeSetActive = Time.realtimeSinceStartup + 1f;
                       skillSet = true;
                       accessSkill = true;
                       indexHighlight = 5;
                   }
                   else
                   {
                       SoundManager.PlayOneShot("GUISoundsBattle", "NoEnergy");
                       AresSpeak.ShowMessage(LangXML.Label(164, "Не хватает энергии"));
                   }
               }
               else { mControl.SetCursor = listCursor.Main; }
           }
           else if (indexButton == 12)
           {
               if (typeCurrentSkill != listSkillsDragon.SummonHunterMinion)
               {
                   if (energy >= -1)
                   {
                       battleDragon.skill = listSkillsDragon.SummonHunterMinion;
                       Battle.draggableSkillTrans = (Instantiate(use.skillPrefabs[1]) as GameObject).transform;
                       Battle.OffsetDraggableUpdate();
                       Battle.current.ActiveDraggedUpdate();
                       timeSetActive = Time.realtimeSinceStartup + 1f;
                       skillSet = true;
                       accessSkill = true;
                       indexHighlight = 6;
                   }
                   else
                   {
                       SoundManager.PlayOneShot("GUISoundsBattle", "NoEnergy");
                       AresSpeak.ShowMessage(LangXML.Label(164, "Не хватает энергии"));
                   }
               }
               else { mControl.SetCursor = listCursor.Main; }
           }
           else if (indexButton == 25)
           {
               if (typeCurrentSkill != listSkillsDragon.RockToss)
               {
                   if (energy >= -1)
                   {
                       battleDragon.skill = listSkillsDragon.RockToss;
                       Battle.draggableSkillTrans = (Instantiate(use.skillPrefabs[46]) as GameObject).transform;
                       Battle.OffsetDraggableUpdate();
                       Battle.current.ActiveDraggedUpdate();
                       timeSetActive = Time.realtimeSinceStartup + 1f;
                       skillSet = true;
                       accessSkill = true;
                       indexHighlight = 6;
                   }
                   else
                   {
                       SoundManager.PlayOneShot("GUISoundsBattle", "NoEnergy");
                       AresSpeak.ShowMessage(LangXML.Label(164, "Не хватает энергии"));
                   }
               }
               else { mControl.SetCursor = listCursor.Main; }
           }
           else if (indexButton == 27)
           {
               if (typeCurrentSkill != listSkillsDragon.Vortex)
               {
                   if (energy >= -1)
                   {
                       battleDragon.skill = listSkillsDragon.Vortex;
                       Battle.draggableSkillTrans = (Instantiate(use.skillPrefabs[48]) as GameObject).transform;
                       Battle.OffsetDraggableUpdate();
                       Battle.current.ActiveDraggedUpdate();
                       timeSetActive = Time.realtimeSinceStartup + 1f;
                       skillSet = true;
                       accessSkill = true;
                       indexHighlight = 6;
                   }
                   else
                   {
                       SoundManager.PlayOneShot("GUISoundsBattle", "NoEnergy");
                       AresSpeak.ShowMessage(LangXML.Label(164, "Не хватает энергии"));
                   }
               }
               else { mControl.SetCursor = listCursor.Main; }
           }
           else if (indexButton == 28)
           {
               if (typeCurrentSkill != listSkillsDragon.Decay)
               {
                   if (energy >= -1)
                   {
                       battleDragon.skill = listSkillsDragon.Decay;
                       Battle.draggableSkillTrans = (Instantiate(use.skillPrefabs[50]) as GameObject).transform;
                       Battle.OffsetDraggableUpdate();
                       Battle.current.ActiveDraggedUpdate();
                       timeSetActive = Time.realtimeSinceStartup + 1f;
                       skillSet = true;
                       accessSkill = true;
                       indexHighlight = 6;
                   }
                   else
                   {
                       SoundManager.PlayOneShot("GUISoundsBattle", "NoEnergy");
                       AresSpeak.ShowMessage(LangXML.Label(164, "Не хватает энергии"));
                   }
               }
               else { mControl.SetCursor = listCursor.Main; }
           }

           // indexHighlight picks which panel button gets highlighted for the chosen skill.
           if (indexHighlight > -1)
           {
               use.ChangeBackgroundButtonDownPanel(false, indexHighlight);
           }
           // panelExit is true only when a skill was armed in this call.
           sWin.panelExit = accessSkill;
       }
	   
	   /// <summary>
	   /// Starts the standard cooldown for one button slot, with no custom time.
	   /// </summary>
	   public static void ButtonStartCouldDown(int index)
        {
            use._PlayButtonCouldDown(index, -1, false);
        }
		
		 /// <summary>
		 /// The time and show arguments matter only for index 2.
		 /// </summary>
		 public static void ButtonStartCouldDown(int index,float time,bool show)
        {
            use._PlayButtonCouldDown(index, time, show);
        }
		
		 /// <summary>
		 /// Starts cooldown fills by slot index: 1 is button 6, 3 is 8, 4 is 9, 5 is 10, 6 is 11, 7
		 /// is 12, and 2 is button 7 with a given time. A negative index starts every slot except
		 /// 2.
		 /// </summary>
		 private void _PlayButtonCouldDown(int index,float time,bool show)
       {		   
          
           // A button that is not available is skipped, so no fill runs on it.
           if (index < 0 || index == 1)
           {
			   
               if (GUIBattle.use.buttonsMainPanelBattle[6].isAvailable)
			   {
               StartCoroutine(processFillIconShow(1f, 0f, GUIBattle.use.buttonsMainPanelBattle[6].timeCoolDown,GUIBattle.use.buttonsMainPanelBattle[6],false));
			   }
           }

           if (index < 0 || index == 3)
           {
               // Button 8 cools down only while auto-use is on.
               if (GUIBattle.use.buttonsMainPanelBattle[8].isActive && GUIBattle.use.buttonsMainPanelBattle[8].isAvailable)
               {
                   
                   StartCoroutine(processFillIconShow(1f, 0f, consumablesInfo.SoulShots.timePeriod,GUIBattle.use.buttonsMainPanelBattle[8],false));
               }
           }
           if (index < 0 || index == 4)
           {
               if (GUIBattle.use.buttonsMainPanelBattle[9].isAvailable)
               {
                  
                   StartCoroutine(processFillIconShow(1f, 0f, consumablesInfo.HealthPotion.timePeriod,GUIBattle.use.buttonsMainPanelBattle[9],false));
               }
           }
           if (index < 0 || index == 5)
           {
               if (GUIBattle.use.buttonsMainPanelBattle[10].isAvailable)
               {
                 
                   // The fireball cooldown is its period times the C11 collection factor. Other
                   // consumables use their period as it is.
                   StartCoroutine(processFillIconShow(1f, 0f, consumablesInfo.FireballScroll.timePeriod * mCollections.kefAdd(mCollections.typeId.C11),GUIBattle.use.buttonsMainPanelBattle[10],false));
               }
           }
           if (index < 0 || index == 6)
           {
               if (GUIBattle.use.buttonsMainPanelBattle[11].isAvailable)
               {
                  
                   StartCoroutine(processFillIconShow(1f, 0f, consumablesInfo.EnergyPotion.timePeriod,GUIBattle.use.buttonsMainPanelBattle[11],false));
               }
           }
           if (index < 0 || index == 7)
           {
               if (GUIBattle.use.buttonsMainPanelBattle[12].isAvailable)
               {
                   
                   StartCoroutine(processFillIconShow(1f, 0f, consumablesInfo.ElementalScroll.timePeriod,GUIBattle.use.buttonsMainPanelBattle[12],false));
               }
           }
           // Slot 2 has no availability check and may show the button while it fills.
           if (index == 2)
           {
                StartCoroutine(processFillIconShow(1f, 0f, time, GUIBattle.use.buttonsMainPanelBattle[7],show));
           }
       }
	     
	     /// <summary>
	     /// Rolls a random reward as {resource id, a second value, an amount}. The chances are 15%,
	     /// 10%, 10%, 10%, 5% and 5% for the resource cases, 15% for {-1,-1,75} and 30% for
	     /// {-1,-1,50}.
	     /// </summary>
	     public static int[] randomInfoConsumables
       {
		   
           get
           {
		  
               float rand = UnityEngine.Random.Range(0f, 1f);
         
			   // Default for the lowest roll, up to 0.15: {0, 10, 1}.
			   int[] dataout = new int[3] { 0, 10, 1 };
               if (rand <= 0.15f)
               {
                   return dataout;
               }
               if (rand <= 0.25f)
               {
                   dataout[0] = (int)GameResources.EnergyPoition;
                   dataout[1] = 12;
                   return dataout;
               }
               if (rand <= 0.35f)
               {
                   dataout[0] = (int)GameResources.Apples;
                   dataout[1] = 9;
                   return dataout;
               }
               if (rand <= 0.45f)
               {
                   dataout[0] = (int)GameResources.FireballScroll;
                   dataout[1] = 8;
                   // Integer Random.Range excludes its upper bound, so this gives 10 to 48, and
                   // the salve case below gives 50 to 100.
                   dataout[2] = UnityEngine.Random.Range(10, 49);
                   return dataout;
               }
               if (rand <= 0.5f)
               {
                   dataout[0] = (int)GameResources.HealingSalve;
                   dataout[1] = 8;
                   dataout[2] = UnityEngine.Random.Range(50, 101);
                   return dataout;
               }
               if (rand <= 0.55)
               {
                   dataout[0] = (int)GameResources.Ammunition;
                   dataout[1] = 11;
                   return dataout;
               }
               // Rolls above 0.55 carry no resource, only an amount: 75 up to 0.7 and 50 above.
               dataout[0] = -1;
               dataout[1] = -1;
               if (rand <= 0.7)
               {
                   dataout[2] = 75;
                   return dataout;
               }
               dataout[2] = 50;
               return dataout;
           }
       }
	    /// <summary>
	    /// Adds count to a panel button's stock and plays the pickup sound. The button is activated
	    /// if stock is now positive and it is not cooling down.
	    /// </summary>
	    public static void AddCountConsumable(int index, int count)
       {
		   
           infoButtonStruct button = GUIBattle.use.buttonsMainPanelBattle[index];
           SoundManager.PlayOneShot("GUISoundsBattle", "GetConsumables");
           
		   button.value += count;
		   
           // A button still cooling down stays inactive, and processFillIconShow activates it when
           // the fill ends.
           if (button.value > 0 && !button.isBlocked)
           {
               button.Active(true);
           }
       }
	   
	   
	   /// <summary>
	   /// Runs a button's cooldown. It blocks and dims the button, animates the fill from
	   /// startvalue to endValue over time seconds, then unblocks it and re-activates it according
	   /// to its kind.
	   /// </summary>
	   private IEnumerator processFillIconShow(float startvalue, float endValue, float time,infoButtonStruct button,bool show)
       {
           float t = 0f;
           // A time of 0 gives an infinite rate, so the fill ends after one frame.
           float rate = 1f / time;
           button.isBlocked = true;
           // notBlockedFilling buttons stay active during the fill and are only blocked.
           if (!button.notBlockedFilling)
           {
               button.Active(false);
           }

           if (show)
           {
               button.Show = true;
           }

		   button.myFill.enabled=true;
           // smoothDeltaTime is scaled time, so pause freezes the fill. An exit or restart stops
           // it early, and the button is still restored below.
           while (t < 1f && !breakCoroutine)
           {
               t += Time.smoothDeltaTime * rate;
               button.myFill.fillAmount = Mathf.Lerp(startvalue, endValue, t);
               yield return null;
           }
           // The fill is forced to its end value even when the loop stopped early.
           button.myFill.fillAmount = endValue;
           button.myFill.enabled = false;
           // Dragon-linked buttons always come back active. Consumables come back only with stock
           // left, and an empty notBlockedFilling consumable also has auto-use turned off.
           if (button.isDragonLink)
           {
               button.Active(true);
           }
           else if (button.isConsumable)
           {
               if (button.value > 0)
               {
                   button.Active(true);
               }

               if (button.notBlockedFilling && button.value < 1)
               {
                   button.isActive = false;
               }

           }

           if (show)
           {
               button.Show = false;
           }
           button.isBlocked = false;
       }
	   
	   
	    /// <summary>
	    /// True while the dragon lives and button 6 is available.
	    /// </summary>
	    public static bool isAccessSkill1
       {
           get
           {
               return battleDragon.isLive && GUIBattle.use.buttonsMainPanelBattle[6].isAvailable;
           }
       }
	    public static bool isAccessSkill2 {   get
           {
               return battleDragon.isLive && GUIBattle.use.buttonsMainPanelBattle[6].isAvailable;
           }}
		   
		   
		    /// <summary>
		    /// Turns one passive dragon-skill fill icon on or off.
		    /// </summary>
		    public static void startFilledSkillsDragon(int index, bool state)
       {
           GUIBattle.use.filledSkillsDragon[index].enabled = state;
       }
	   	
		 /// <summary>
		 /// Fill values above 1 are clamped.
		 /// </summary>
		 public static void statFilledSkillsDragon(int index, float value)
       {
           if (value > 1)
               value = 1;
           GUIBattle.use.filledSkillsDragon[index].fillAmount = value;
       }
		
		   /// <summary>
		   /// Hides passive icon 1's fill and plays sWin effect 15.
		   /// </summary>
		   public static void PlayEffectSkillDragonGUI()
       {
           startFilledSkillsDragon(1, false);
           sWin.PlayEffect(15, 1);
       }
	   
	      
       /// <summary>
       /// Locks or unlocks skill buttons 5 and 6. Buttons cooling down are left alone, so their
       /// fills are not disturbed.
       /// </summary>
       public static bool isBlockedIconSkill
       {
           set
           {
               infoButtonStruct s1 = GUIBattle.use.buttonsMainPanelBattle[5];
               infoButtonStruct s2 = GUIBattle.use.buttonsMainPanelBattle[6];
               if (value)
               {
                   if (!s1.isBlocked) {   s1.Active(false);}
                   if (!s2.isBlocked) {   s2.Active(false);}
               }
               else
               {
                   // Unlocking activates each button only when energy covers its value, for
                   // example value 300 with energy 250 stays inactive.
                   if (!s1.isBlocked) { s1.Active(energy >= s1.value); }
                   if (!s2.isBlocked) { s2.Active(energy >= s2.value); }
               }
           }
       }
	   	/// <summary>
	   	/// True while 2x mode is on.
	   	/// </summary>
	   	private static bool stateBoost = false;
       /// <summary>
       /// Toggles between normal speed and 1.75x. Any pause is lifted first, a message shows only
       /// when switching on, and the sprite on button 3 follows the new state.
       /// </summary>
       public static void Boost2x()
       {
           if (isPause)
           { isPause = false; }
           // The scale is chosen from the old state before the flip: off becomes 1.75 and on
           // becomes 1.
           Time.timeScale = stateBoost? 1f : 1.75f;
           if (!stateBoost)
           {
               AresSpeak.ShowMessage(LangXML.Label(49, "Ускорение активировано."));
           }
		   
           stateBoost = !stateBoost;
		   
		   GUIBattle.use.buttonsMainPanelBattle[3].myBack.spriteName= stateBoost? "2x_active" : "2x";
       }
	   
	   
	   /// <summary>
	   /// Buys back one energy potion for four times the energy it gives. With a potion worth 250,
	   /// the price is 1000. Nothing happens when energy is short.
	   /// </summary>
	   public static void ReturnEnergyPotion()
       {
           int price = consumables.EnergyPotion.Energy * 4;
           if (energy >= price)
           {
               AddCountConsumable(11, 1);
               energy -= price;
               countEnergyPotion++;
           }
       }
	    /// <summary>
	    /// Available means the button is not cooling down and has stock. The soul-shot check below
	    /// looks at stock only.
	    /// </summary>
	    public static bool isAccessConsumableFireBall
       {
           get
           {
			   var button=GUIBattle.use.buttonsMainPanelBattle[10];
               return !button.isBlocked && button.value > 0;
           }
       }
       public static bool isAccessConsumableElemental
       {
           get
           {
			   var button=GUIBattle.use.buttonsMainPanelBattle[12];
               return !button.isBlocked && button.value > 0;
           }
       }
       /// <summary>
       /// Only the stock count is checked here. Cooldown is checked where shots are spent.
       /// </summary>
       public static bool isAccessConsumableSoulShot { get { return GUIBattle.use.buttonsMainPanelBattle[8].value > 0; } }
       
       public static bool isAccessConsumableHealth
       {
           get
           {
			   var button=GUIBattle.use.buttonsMainPanelBattle[9];
               return !button.isBlocked && button.value > 0;
           }
       }
       public static bool isAccessConsumableEnergy
       {
           get
           {
			   var button=GUIBattle.use.buttonsMainPanelBattle[11];
               return !button.isBlocked && button.value > 0;
           }
       }
	   
	      /// <summary>
	      /// Configures every panel button for a battle from its allow and show tables: turret
	      /// buttons 0 to 2, the dragon's active skill on button 6, the dragon's passive icons, and
	      /// consumable buttons 8 to 12 with their starting counts.
	      /// </summary>
	      private void StartUpdateButtonsState(int currentEnergy, Battle info)
       {
           // Turret access comes from allowedUpgradeTurret, indexed by subtype. Visibility comes
           // from showActiveElements, indexed by listActiveElements.
           bool access = info.allowedUpgradeTurret[(int)Turret.listSubTypeTurret.Lookout].allowed;
           bool show = info.showActiveElements[(int)listActiveElements.Lookout].show;
           GUIBattle.use.buttonsMainPanelBattle[0].Show = show;
           if (show)
           {GUIBattle.use.buttonsMainPanelBattle[0].InActive(access, CostTurret(Turret.listTurret.Lookout));}


           access = info.allowedUpgradeTurret[(int)Turret.listSubTypeTurret.ArcanePillar].allowed;
           show = info.showActiveElements[(int)listActiveElements.ArcanePillar].show;
           GUIBattle.use.buttonsMainPanelBattle[1].Show = show;
           if (show)
           {GUIBattle.use.buttonsMainPanelBattle[1].InActive(access, CostTurret(Turret.listTurret.ArcanePillar));}

           access = info.allowedUpgradeTurret[(int)Turret.listSubTypeTurret.Cannon].allowed;
           show = info.showActiveElements[(int)listActiveElements.Cannon].show;
           GUIBattle.use.buttonsMainPanelBattle[2].Show = show;
           if (show)
           {GUIBattle.use.buttonsMainPanelBattle[2].InActive(access, CostTurret(Turret.listTurret.Cannon));}

           // The active skill button is set up only when the battle shows that panel. The passive
           // icons are set for each listed dragon either way.
           bool showSkill = info.isShowActiveSkillDragon;

           // The dragon index from mTeleport is cast straight to typeDragon. Values outside the
           // three cases leave button 6 and the icons unchanged.
           typeDragon dragon = (typeDragon)mTeleport.selectDragonIndex;
           switch (dragon)
           {
               case typeDragon.Hunter:
                   if (showSkill)
                   {
                       int indexData = (int)listActiveElements.HunterMinion;
                       access = info.allowedActiveElements[indexData].allowed;
                       show = info.showActiveElements[indexData].show;
                       GUIBattle.use.buttonsMainPanelBattle[6].Show = show;
                       int cost = battleDragon.skillSummonHunterMinion.Cost;
                       if (show)
                       {
                           GUIBattle.use.buttonsMainPanelBattle[6].InActive(access, cost);
                           // The collider name becomes the tooltip id that GetInfoToolTip matches
                           // under DragonSkillActive.
                           GUIBattle.use.buttonsMainPanelBattle[6].myCol.name = "Bt_12";
                           // Only the Hunter's cooldown is scaled by the C11 collection factor. It
                           // is stored on the button for the tooltip and for the cooldown fill.
                           float time = battleDragon.skillSummonHunterMinion.timePeriod * mCollections.kefAdd(mCollections.typeId.C11);
                           GUIBattle.use.buttonsMainPanelBattle[6].timeCoolDown = time;
                           GUIBattle.use.buttonsMainPanelBattle[6].myIcon.spriteName = "Skill_Elemental";

                           GUIBattle.use.buttonsMainPanelBattle[6].myText.color = Color.white;
                           GUIBattle.use.buttonsMainPanelBattle[6].myText.text = time.ToString();
                       }
                   }
                   // Passive icons 0 to 2 match the Skill_ico1 to Skill_ico3 tooltips for this
                   // dragon.
                   GUIBattle.use.iconSkillsDragon[0].spriteName="Dragon_MagicArrow";
                   GUIBattle.use.iconSkillsDragon[1].spriteName="Dragon_ResourceStream";
                   GUIBattle.use.iconSkillsDragon[2].spriteName="Dragon_FierySoul";
                   GUIBattle.use.iconDragonInfoPanel.spriteName="Dragon_ico1";
                   
                   break;
               case typeDragon.Boulder:
                   if (showSkill)
                   {
                       int indexData = (int)listActiveElements.RockToss;
                       access = info.allowedActiveElements[indexData].allowed;
                       show = info.showActiveElements[indexData].show;
                       GUIBattle.use.buttonsMainPanelBattle[6].Show = show;
                       int cost = battleDragon.skillRockToss.Cost;
                       if (show)
                       {
                           GUIBattle.use.buttonsMainPanelBattle[6].InActive(access, cost);
                           GUIBattle.use.buttonsMainPanelBattle[6].myCol.name = "Bt_25";
                           float time = battleDragon.skillRockToss.timePeriod;
                           GUIBattle.use.buttonsMainPanelBattle[6].timeCoolDown = time;
                           GUIBattle.use.buttonsMainPanelBattle[6].myIcon.spriteName = "Skill_Rock_Toss";
                           GUIBattle.use.buttonsMainPanelBattle[6].myText.color = Color.white;
                           GUIBattle.use.buttonsMainPanelBattle[6].myText.text = time.ToString();
                       }
                   }
                   GUIBattle.use.iconSkillsDragon[0].spriteName="Dragon_ThunderSlam";
                   GUIBattle.use.iconSkillsDragon[1].spriteName="Dragon_Thorns";
                   GUIBattle.use.iconSkillsDragon[2].spriteName="Dragon_SoulToReality";
                   GUIBattle.use.iconDragonInfoPanel.spriteName="Dragon_ico3";
                   break;
               case typeDragon.Lightning:
                   if (showSkill)
                   {
                       int indexData = (int)listActiveElements.Vortex;
                       access = info.allowedActiveElements[indexData].allowed;
                       show = info.showActiveElements[indexData].show;
                       GUIBattle.use.buttonsMainPanelBattle[6].Show = show;
                       int cost = battleDragon.skillVortex.Cost;
                       if (show)
                       {
                           GUIBattle.use.buttonsMainPanelBattle[6].InActive(access, cost);
                           GUIBattle.use.buttonsMainPanelBattle[6].myCol.name = "Bt_27";
                           float time = battleDragon.skillVortex.timePeriod;
                           GUIBattle.use.buttonsMainPanelBattle[6].timeCoolDown = time;
                           GUIBattle.use.buttonsMainPanelBattle[6].myIcon.spriteName = "Skill_Vortex";
                           GUIBattle.use.buttonsMainPanelBattle[6].myText.color = Color.white;
                           GUIBattle.use.buttonsMainPanelBattle[6].myText.text = time.ToString();
                       }
                   }
                   GUIBattle.use.iconSkillsDragon[1].spriteName="Dragon_EndangeredHaste";
                   GUIBattle.use.iconSkillsDragon[0].spriteName="Dragon_ChainLightning";
                   GUIBattle.use.iconSkillsDragon[2].spriteName="Dragon_Entangle";
                   GUIBattle.use.iconDragonInfoPanel.spriteName="Dragon_ico2";
                   break;
           }

           // Consumable counts are reset here from the player's stock plus the battle bonus. Each
           // bonus slot is used only if the array is long enough to contain it.
           if (info.isShowPanelConsumables)
           {
               access = info.allowedActiveElements[(int)listActiveElements.SoulShots].allowed;
               show = info.showActiveElements[(int)listActiveElements.SoulShots].show;
               GUIBattle.use.buttonsMainPanelBattle[8].Show = show;
               // Soul-shot auto-use always starts off in a new battle.
               GUIBattle.use.buttonsMainPanelBattle[8].isActive = false;
               // Bonus slot order is 0 ammunition, 1 salve, 2 fireball, 3 energy potion and 4
               // Apples, the same order delayExitBattle uses.
               int countadd = info.bonusconsumables != null && info.bonusconsumables.Length > 0 ? info.bonusconsumables[0].countadd : 0;
               countAmmunition = Player.CountResource(GameResources.Ammunition) + countadd;
               if (show)
               { GUIBattle.use.buttonsMainPanelBattle[8].InActive(access, countAmmunition);}

               access = info.allowedActiveElements[(int)listActiveElements.HealthPotion].allowed;
               show = info.showActiveElements[(int)listActiveElements.HealthPotion].show;
               GUIBattle.use.buttonsMainPanelBattle[9].Show = show;
               countadd = info.bonusconsumables != null && info.bonusconsumables.Length > 1 ? info.bonusconsumables[1].countadd : 0;
               countHealingSalve = Player.CountResource(GameResources.HealingSalve) + countadd;
               if (show)
               { GUIBattle.use.buttonsMainPanelBattle[9].InActive(access, countHealingSalve);}

               access = info.allowedActiveElements[(int)listActiveElements.FireballScroll].allowed;
               show = info.showActiveElements[(int)listActiveElements.FireballScroll].show;
               GUIBattle.use.buttonsMainPanelBattle[10].Show = show;
               countadd = info.bonusconsumables != null && info.bonusconsumables.Length > 2 ? info.bonusconsumables[2].countadd : 0;
               countFlameScroll = Player.CountResource(GameResources.FireballScroll) + countadd;
               if (show)
               { GUIBattle.use.buttonsMainPanelBattle[10].InActive(access, countFlameScroll);}

               access = info.allowedActiveElements[(int)listActiveElements.EnergyPotion].allowed;
               show = info.showActiveElements[(int)listActiveElements.EnergyPotion].show;
               GUIBattle.use.buttonsMainPanelBattle[11].Show = show;
               countadd = info.bonusconsumables != null && info.bonusconsumables.Length > 3 ? info.bonusconsumables[3].countadd : 0;
               countEnergyPotion = Player.CountResource(GameResources.EnergyPoition) + countadd;
               if (show)
               { GUIBattle.use.buttonsMainPanelBattle[11].InActive(access, countEnergyPotion);}

               access = info.allowedActiveElements[(int)listActiveElements.ElementalScroll].allowed;
               show = info.showActiveElements[(int)listActiveElements.ElementalScroll].show;
               GUIBattle.use.buttonsMainPanelBattle[12].Show = show;
               countadd = info.bonusconsumables != null && info.bonusconsumables.Length > 4 ? info.bonusconsumables[4].countadd : 0;
               countSpellBook = Player.CountResource(GameResources.Apples) + countadd;
               if (show)
               { GUIBattle.use.buttonsMainPanelBattle[12].InActive(access, countSpellBook);}
           }
           // Clears any highlight left from a previous battle.
           ChangeBackgroundButtonDownPanel(true, -1);
       }
	   
	   /// <summary>
	   /// A turret can be bought only while its panel button is available.
	   /// </summary>
	   public static bool isAccessLookout { get { return GUIBattle.use.buttonsMainPanelBattle[0].isAvailable; } }
       public static bool isAccessArcanePillar { get { return GUIBattle.use.buttonsMainPanelBattle[1].isAvailable; } }
       public static bool isAccessCannon { get { return GUIBattle.use.buttonsMainPanelBattle[2].isAvailable; } }
	   
	   /// <summary>
	   /// True while the turret buy panel is locked. The public statePanelBuyTurret getter returns
	   /// the opposite.
	   /// </summary>
	   private static bool blockedPanelBuyTurret= false;
	   
       //--- состояние доступности панели покупки турелей
       public static bool statePanelBuyTurret { get { return !blockedPanelBuyTurret; } set { use._statePanelBuyTurret = value; } }
       /// <summary>
       /// For each turret button whose other icon is hidden, it enables the button only when
       /// unlocked and affordable, locks it when value is false, and records the lock. Buttons
       /// showing the other icon are skipped.
       /// </summary>
       private bool _statePanelBuyTurret
       {
           get { return blockedPanelBuyTurret; }
           set
           {
			   
               // If all three buttons show their other icon, blockedPanelBuyTurret keeps its
               // previous value.
               if (!GUIBattle.use.buttonsMainPanelBattle[0].myOtherIcon.enabled)
               {
                   GUIBattle.use.buttonsMainPanelBattle[0].Active(value && GUIBattle.use.buttonsMainPanelBattle[0].value <= currentEnergy ? true : false);
                   GUIBattle.use.buttonsMainPanelBattle[0].isBlocked = !value;
                   blockedPanelBuyTurret = !value;
               }

               if (!GUIBattle.use.buttonsMainPanelBattle[1].myOtherIcon.enabled)
               {
                   GUIBattle.use.buttonsMainPanelBattle[1].Active(value && GUIBattle.use.buttonsMainPanelBattle[1].value <= currentEnergy ? true : false);
                   GUIBattle.use.buttonsMainPanelBattle[1].isBlocked = !value;
                   blockedPanelBuyTurret = !value;
               }

               if (!GUIBattle.use.buttonsMainPanelBattle[2].myOtherIcon.enabled)
               {
                   GUIBattle.use.buttonsMainPanelBattle[2].Active(value && GUIBattle.use.buttonsMainPanelBattle[2].value <= currentEnergy ? true : false);
                   GUIBattle.use.buttonsMainPanelBattle[2].isBlocked = !value;
                   blockedPanelBuyTurret = !value;
               }
           }
       }
	   	/// <summary>
	   	/// Forwards to the instance method.
	   	/// </summary>
	   	public static void UpdatePanelButtons(int currentenergy)
       {
           use._UpdatePanelButtons(currentenergy);
       }
       /// <summary>
       /// Re-evaluates affordability after an energy change: unlocked turret buttons, open
       /// radial-menu buttons 3 to 7 that are shown and unlocked, and the potion-return button.
       /// </summary>
       private void _UpdatePanelButtons(int currentenergy)
       {
           for (int i = 0; i < 3; i++)
           {
               if (!GUIBattle.use.buttonsMainPanelBattle[i].isBlocked)
               {
                   GUIBattle.use.buttonsMainPanelBattle[i].Active(currentenergy >= GUIBattle.use.buttonsMainPanelBattle[i].value);
               }
           }

           // Radial buttons are only checked while the turret radial menu is open.
           if (sWin.enabledRadialMenuTurret)
           {
               if (!GUIBattle.use.buttonRadialMenu[3].isBlocked && GUIBattle.use.buttonRadialMenu[3].Show)
               { GUIBattle.use.buttonRadialMenu[3].Active(currentenergy >= GUIBattle.use.buttonRadialMenu[3].value); }

               if (!GUIBattle.use.buttonRadialMenu[4].isBlocked && GUIBattle.use.buttonRadialMenu[4].Show)
               { GUIBattle.use.buttonRadialMenu[4].Active(currentenergy >= GUIBattle.use.buttonRadialMenu[4].value); }

               if (!GUIBattle.use.buttonRadialMenu[5].isBlocked && GUIBattle.use.buttonRadialMenu[5].Show)
               { GUIBattle.use.buttonRadialMenu[5].Active(currentenergy >= GUIBattle.use.buttonRadialMenu[5].value); }

               if (!GUIBattle.use.buttonRadialMenu[6].isBlocked && GUIBattle.use.buttonRadialMenu[6].Show)
               { GUIBattle.use.buttonRadialMenu[6].Active(currentenergy >= GUIBattle.use.buttonRadialMenu[6].value); }

               if (!GUIBattle.use.buttonRadialMenu[7].isBlocked && GUIBattle.use.buttonRadialMenu[7].Show)
               { GUIBattle.use.buttonRadialMenu[7].Active(currentenergy >= GUIBattle.use.buttonRadialMenu[7].value); }
           }

           // The potion-return button is not touched during the first five played minutes.
           if(playedMinutes<5){return;}

           // It is offered once energy covers four potions' worth. With a potion worth 250, 1200
           // energy shows it and 900 hides it. It is only switched on during play.
           bool access = currentenergy>=consumablesInfo.EnergyPotion.Energy*4;

		  var button=GUIBattle.use.butRetEnergyPotion;
		  
           if (access && !button.active)
           {
               if (Battle.isPlay) 
			   {button.SetActiveRecursively(true);}
           }
           else if (!access && button.active)
           {
               button.SetActiveRecursively(false);
           }
		  
           
       }
	   
	   
	   
	   
	   /// <summary>
	   /// Maps a pillar subtype to the unit type it spawns. Other subtypes give None.
	   /// </summary>
	   private TurretUnit.listType GetTypeUpgradeUnitTurret(Turret.listSubTypeTurret subtype)
    {
        switch (subtype)
        {
            //--- unit ArcanePillar
            case Turret.listSubTypeTurret.ArcanePillar: return TurretUnit.listType.ElementalMk1;
            case Turret.listSubTypeTurret.ArcanePillarSuper: return TurretUnit.listType.ElementalMk2;
            case Turret.listSubTypeTurret.Captain: return TurretUnit.listType.Captain;
            case Turret.listSubTypeTurret.Golem: return TurretUnit.listType.GolemMk1;
            case Turret.listSubTypeTurret.Commander: return TurretUnit.listType.Commander;
            case Turret.listSubTypeTurret.Golems: return TurretUnit.listType.GolemMk2;
        }
        return TurretUnit.listType.None;
    }

    /// <summary>
    /// Builds a new UnitTurret from the stored entry for that unit type.
    /// </summary>
    public static infoActiveObjectsSettings.UnitTurret settingsUpdateUnitTurret(TurretUnit.listType subtype)
    {
        return new infoActiveObjectsSettings.UnitTurret(use.settingsUnitTurret[(int)subtype]);
    }

    /// <summary>
    /// Returns unit settings by fixed slot for each pillar subtype, with Golem at 4 and Commander
    /// at 3, or null for other subtypes.
    /// </summary>
    private infoActiveObjectsSettings.UnitTurret _GetInfoUpgradeUnitTurret(Turret.listSubTypeTurret subtype)
    {
        switch (subtype)
        {
            //--- unit ArcanePillar
            case Turret.listSubTypeTurret.ArcanePillar: return settingsUnitTurret[0];
            case Turret.listSubTypeTurret.ArcanePillarSuper: return settingsUnitTurret[1];
            case Turret.listSubTypeTurret.Captain: return settingsUnitTurret[2];
            case Turret.listSubTypeTurret.Golem: return settingsUnitTurret[4];
            case Turret.listSubTypeTurret.Commander: return settingsUnitTurret[3];
            case Turret.listSubTypeTurret.Golems: return settingsUnitTurret[5];
        }
        return null;
    }
	   
	    /// <summary>
	    /// Lists the upgrade choices offered for a turret's type and current subtype: one entry, or
	    /// two for branching tiers. Any other combination gives null, and the radial menu then
	    /// hides both upgrade buttons.
	    /// </summary>
	    private infoActiveObjectsSettings.Turret[] infoUpgradeTurret(Turret.listTurret type, Turret.listSubTypeTurret subtype)
    {
        switch (type)
        {
            case Turret.listTurret.Lookout:
                switch (subtype)
                {
                    // The Lookout base upgrades to settings[1]. Watchtower offers settings[2] and
                    // settings[3] side by side.
                    case Turret.listSubTypeTurret.Lookout: return new infoActiveObjectsSettings.Turret[1] { settings[1] };
                    case Turret.listSubTypeTurret.Watchtower: return new infoActiveObjectsSettings.Turret[2] { settings[2], settings[3] };
                    case Turret.listSubTypeTurret.FreezeShooter: return new infoActiveObjectsSettings.Turret[1] { settings[4] };
                    case Turret.listSubTypeTurret.Catcher: return new infoActiveObjectsSettings.Turret[1] { settings[5] };
                }
                break;
            case Turret.listTurret.ArcanePillar:
                switch (subtype)
                {
                    case Turret.listSubTypeTurret.ArcanePillar: return new infoActiveObjectsSettings.Turret[1] { settings[7] };
                    case Turret.listSubTypeTurret.ArcanePillarSuper: return new infoActiveObjectsSettings.Turret[2] { settings[8], settings[9] };
                    case Turret.listSubTypeTurret.Captain: return new infoActiveObjectsSettings.Turret[1] { settings[10] };
                    case Turret.listSubTypeTurret.Golem: return new infoActiveObjectsSettings.Turret[1] { settings[11] };
                }
                break;
            case Turret.listTurret.Cannon:
                switch (subtype)
                {
                    case Turret.listSubTypeTurret.Cannon: return new infoActiveObjectsSettings.Turret[1] { settings[13] };
                    case Turret.listSubTypeTurret.CannonSuper: return new infoActiveObjectsSettings.Turret[2] { settings[14], settings[15] };
                    case Turret.listSubTypeTurret.Sieger: return new infoActiveObjectsSettings.Turret[1] { settings[16] };
                    case Turret.listSubTypeTurret.Rockets: return new infoActiveObjectsSettings.Turret[1] { settings[17] };
                }
                break;
        }
        return null;
    }
	
	/// <summary>
	/// Builds the skill buttons for the selected turret: one skill for a single-skill subtype,
	/// three for the advanced ones. Gives null without a selected turret or for subtypes without
	/// skills.
	/// </summary>
	private infoSkillUpgrade[] infoUpgradeSkill(Turret.listTurret type, Turret.listSubTypeTurret subtype)
       {
           if (!Turret.selected)
           { return null; }
           switch (type)
           {
               case Turret.listTurret.Lookout:
                   switch (subtype)
                   {
                       case Turret.listSubTypeTurret.FreezeShooter:
                           int currentLevelFreezeShooter = Turret.selected.levelSkill.IceThomsWave;
                           // With a stored level of 0 the next level is 1 and costs cost[1]. With
                           // a stored level of 2 it shows 3 and costs 0. Each cost array needs at
                           // least three entries.
                           int cost = currentLevelFreezeShooter < 2 ? skillsTurret.shooterThomsWave.cost[currentLevelFreezeShooter + 1] : 0;
                           return new infoSkillUpgrade[1] { new infoSkillUpgrade(currentLevelFreezeShooter + 1, 3, 1, cost, "ThomsWave", "Radial_menu_BAS_SKIL_Ice_Thorns") };
                       case Turret.listSubTypeTurret.FreezeDart:
                           int currentLevelFreezeDart1 = Turret.selected.levelSkill.IceThomsWave;
                           int cost2 = currentLevelFreezeDart1 < 2 ? skillsTurret.shooterThomsWave.cost[currentLevelFreezeDart1 + 1] : 0;
                           infoSkillUpgrade upLevel0 = new infoSkillUpgrade(currentLevelFreezeDart1 + 1, 3, 1, cost2, "ThomsWave", "Radial_menu_BAS_SKIL_Ice_Thorns");
                           int currentLevelFreezeDart2 = Turret.selected.levelSkill.Glazier;
                           cost2 = currentLevelFreezeDart2 < 2 ? skillsTurret.dartGlazier.cost[currentLevelFreezeDart2 + 1] : 0;
                           infoSkillUpgrade upLevel1 = new infoSkillUpgrade(currentLevelFreezeDart2 + 1, 3, 2, cost2, "Glazier", "Radial_menu_BAS_SKIL_Glazier");
                           int currentLevelFreezeDart3 = Turret.selected.levelSkill.ZeroCold;
                           cost2 = currentLevelFreezeDart3 < 2 ? skillsTurret.dartZeroCold.cost[currentLevelFreezeDart3 + 1] : 0;
                           infoSkillUpgrade upLevel2 = new infoSkillUpgrade(currentLevelFreezeDart3 + 1, 3, 3, cost2, "ZeroCold", "Radial_menu_BAS_SKIL_Zero_Cold");
                           // Three-skill arrays go left, right and centre in _initPanelTurret, so
                           // FreezeDart puts ZeroCold left, ThomsWave right and Glazier centre.
                           return new infoSkillUpgrade[3] { upLevel2, upLevel0, upLevel1 };
                       case Turret.listSubTypeTurret.Catcher:
                           int currentLevelCatcher = Turret.selected.levelSkill.Poison;
                           int cost3 = currentLevelCatcher < 2 ? skillsTurret.catcherPoison.cost[currentLevelCatcher + 1] : 0;
                           return new infoSkillUpgrade[1] { new infoSkillUpgrade(currentLevelCatcher + 1, 3, 4, cost3, "Poison", "Radial_menu_BAS_SKIL_Poison") };
                       case Turret.listSubTypeTurret.CatcherSuper:
                           int currentLevelCatcher2 = Turret.selected.levelSkill.Poison;
                           int cost4 = currentLevelCatcher2 < 2 ? skillsTurret.catcherPoison.cost[currentLevelCatcher2 + 1] : 0;
                           infoSkillUpgrade poison = new infoSkillUpgrade(currentLevelCatcher2 + 1, 3, 4, cost4, "Poison", "Radial_menu_BAS_SKIL_Poison");
                           int currentLevelCatcher1 = Turret.selected.levelSkill.SleepyHollow;
                           cost4 = currentLevelCatcher1 < 2 ? skillsTurret.catcherSleepyHollow.cost[currentLevelCatcher1 + 1] : 0;
                           infoSkillUpgrade sleep = new infoSkillUpgrade(currentLevelCatcher1 + 1, 3, 5, cost4, "SleepyHollow", "Radial_menu_BAS_SKIL_Sleep");
                           int currentLevelCatcher3 = Turret.selected.levelSkill.Trapper;
                           cost4 = currentLevelCatcher3 < 2 ? skillsTurret.catcherTrapper.cost[currentLevelCatcher3 + 1] : 0;
                           infoSkillUpgrade trapper = new infoSkillUpgrade(currentLevelCatcher3 + 1, 3, 6, cost4, "Trapper", "Radial_menu_BAS_SKIL_Net");
                           return new infoSkillUpgrade[3] { trapper, poison, sleep };
                   }
                   break;
               case Turret.listTurret.ArcanePillar:
                   switch (subtype)
                   {
                       case Turret.listSubTypeTurret.Captain:
                           int currentLevelCaptain = Turret.selected.levelSkill.WarCry;
                           int cost = currentLevelCaptain < 2 ? skillsTurret.captainWarCry.cost[currentLevelCaptain + 1] : 0;
                           return new infoSkillUpgrade[1] { new infoSkillUpgrade(currentLevelCaptain + 1, 3, 7, cost, "WarCry", "Radial_menu_ARC_SKIL_WarCry") };
                       case Turret.listSubTypeTurret.Commander:
                           int currentLevelCommander1 = Turret.selected.levelSkill.WarCry;
                           int cost2 = currentLevelCommander1 < 2 ? skillsTurret.captainWarCry.cost[currentLevelCommander1 + 1] : 0;
                           infoSkillUpgrade upLevel0 = new infoSkillUpgrade(currentLevelCommander1 + 1, 3, 7, cost2, "WarCry", "Radial_menu_ARC_SKIL_WarCry");
                           int currentLevelCommander2 = Turret.selected.levelSkill.SixthSense;
                           cost2 = currentLevelCommander2 < 2 ? skillsTurret.commanderSixthSense.cost[currentLevelCommander2 + 1] : 0;
                           infoSkillUpgrade upLevel1 = new infoSkillUpgrade(currentLevelCommander2 + 1, 3, 8, cost2, "SixthSense", "Radial_menu_ARC_SKIL_6thSense");
                           int currentLevelCommander3 = Turret.selected.levelSkill.Slam;
                           cost2 = currentLevelCommander3 < 2 ? skillsTurret.commanderSlam.cost[currentLevelCommander3 + 1] : 0;
                           infoSkillUpgrade upLevel2 = new infoSkillUpgrade(currentLevelCommander3 + 1, 3, 9, cost2, "Slam", "Radial_menu_ARC_SKIL_Slam");
                           return new infoSkillUpgrade[3] { upLevel2, upLevel0, upLevel1 };
                       case Turret.listSubTypeTurret.Golem:
                           int currentLevelGolem = Turret.selected.levelSkill.Vengeance;
                           int cost3 = currentLevelGolem < 2 ? skillsTurret.golemVengeance.cost[currentLevelGolem + 1] : 0;
                           return new infoSkillUpgrade[1] { new infoSkillUpgrade(currentLevelGolem + 1, 3, 10, cost3, "Vengeance", "Radial_menu_ARC_SKIL_Vengeance") };
                       case Turret.listSubTypeTurret.Golems:
                           int currentLevelGolems1 = Turret.selected.levelSkill.Vengeance;
                           int cost4 = currentLevelGolems1 < 2 ? skillsTurret.golemVengeance.cost[currentLevelGolems1 + 1] : 0;
                           infoSkillUpgrade vengeance = new infoSkillUpgrade(currentLevelGolems1 + 1, 3, 10, cost4, "Vengeance", "Radial_menu_ARC_SKIL_Vengeance");
                           int currentLevelGolems2 = Turret.selected.levelSkill.AdvancedReciept;
                           cost4 = currentLevelGolems2 < 2 ? skillsTurret.golemAdvancedReciept.cost[currentLevelGolems2 + 1] : 0;
                           infoSkillUpgrade advReciept = new infoSkillUpgrade(currentLevelGolems2 + 1, 3, 11, cost4, "AdvancedReciept", "Radial_menu_ARC_SKIL_AdvReciept");
                           int currentLevelGolems3 = Turret.selected.levelSkill.MechanizedAttack;
                           cost4 = currentLevelGolems3 < 2 ? skillsTurret.commanderMechanizedAttack.cost[currentLevelGolems3 + 1] : 0;
                           infoSkillUpgrade blade = new infoSkillUpgrade(currentLevelGolems3 + 1, 3, 12, cost4, "MechanizedAttack", "Radial_menu_ARC_SKIL_Blade");
                           return new infoSkillUpgrade[3] { blade, vengeance, advReciept };
                   }
                   break;
               case Turret.listTurret.Cannon:
                   switch (subtype)
                   {
                       case Turret.listSubTypeTurret.Rockets:
                           int currentLevelRockets = Turret.selected.levelSkill.TacticalCharge;
                           int cost = currentLevelRockets < 2 ? skillsTurret.rocketTacticalCharge.cost[currentLevelRockets + 1] : 0;
                           return new infoSkillUpgrade[1] { new infoSkillUpgrade(currentLevelRockets + 1, 3, 13, cost, "TacticalCharge", "Radial_menu_CAN_SKIL_Missile") };
                       case Turret.listSubTypeTurret.RocketArtillery:
                           int currentLevelRocketArtillery1 = Turret.selected.levelSkill.TacticalCharge;
                           int cost2 = currentLevelRocketArtillery1 < 2 ? skillsTurret.rocketTacticalCharge.cost[currentLevelRocketArtillery1 + 1] : 0;
                           infoSkillUpgrade upLevel0 = new infoSkillUpgrade(currentLevelRocketArtillery1 + 1, 3, 13, cost2, "TacticalCharge", "Radial_menu_CAN_SKIL_Missile");
                           int currentLevelRocketArtillery2 = Turret.selected.levelSkill.Barrage;
                           cost2 = currentLevelRocketArtillery2 < 2 ? skillsTurret.rocketBarrage.cost[currentLevelRocketArtillery2 + 1] : 0;
                           infoSkillUpgrade upLevel1 = new infoSkillUpgrade(currentLevelRocketArtillery2 + 1, 3, 14, cost2, "Barrage", "Radial_menu_CAN_SKIL_Barrage");
                           int currentLevelRocketArtillery3 = Turret.selected.levelSkill.HalfLife;
                           cost2 = currentLevelRocketArtillery3 < 2 ? skillsTurret.rocketHalfLife.cost[currentLevelRocketArtillery3 + 1] : 0;
                           infoSkillUpgrade upLevel2 = new infoSkillUpgrade(currentLevelRocketArtillery3 + 1, 3, 15, cost2, "HalfLife", "Radial_menu_CAN_SKIL_Decay");
                           return new infoSkillUpgrade[3] { upLevel2, upLevel0, upLevel1 };
                       case Turret.listSubTypeTurret.Sieger:
                           int currentLevelSieger = Turret.selected.levelSkill.Immolate;
                           int cost3 = currentLevelSieger < 2 ? skillsTurret.siegerImmolate.cost[currentLevelSieger + 1] : 0;
                           return new infoSkillUpgrade[1] { new infoSkillUpgrade(currentLevelSieger + 1, 3, 16, cost3, "Immolate", "Radial_menu_CAN_SKIL_Immolate") };
                       case Turret.listSubTypeTurret.SiegerSuper:
                           int currentLevelSiegerSuper1 = Turret.selected.levelSkill.Immolate;
                           int cost4 = currentLevelSiegerSuper1 < 2 ? skillsTurret.siegerImmolate.cost[currentLevelSiegerSuper1 + 1] : 0;
                           infoSkillUpgrade immolate = new infoSkillUpgrade(currentLevelSiegerSuper1 + 1, 3, 16, cost4, "Immolate", "Radial_menu_CAN_SKIL_Immolate");
                           int currentLevelSiegerSuper2 = Turret.selected.levelSkill.Catapult;
                           cost4 = currentLevelSiegerSuper2 < 2 ? skillsTurret.siegerCatapult.cost[currentLevelSiegerSuper2 + 1] : 0;
                           infoSkillUpgrade catapult = new infoSkillUpgrade(currentLevelSiegerSuper2 + 1, 3, 17, cost4, "Catapult", "Radial_menu_CAN_SKIL_Catapult");
                           int currentLevelSiegerSuper3 = Turret.selected.levelSkill.Schrapnel;
                           cost4 = currentLevelSiegerSuper3 < 2 ? skillsTurret.siegerSchrapnel.cost[currentLevelSiegerSuper3 + 1] : 0;
                           infoSkillUpgrade schrapnel = new infoSkillUpgrade(currentLevelSiegerSuper3 + 1, 3, 18, cost4, "Schrapnel", "Radial_menu_CAN_SKIL_Schrapnel");
                           return new infoSkillUpgrade[3] { schrapnel, immolate, catapult };
                   }
                   break;
           }
           return null;
       }
	   
	   /// <summary>
	   /// Rebuilt each time the turret radial menu is set up. TurretUpgrade and the hover helpers
	   /// read whatever the last setup stored.
	   /// </summary>
	   private static infoActiveObjectsSettings.Turret[] infoUpgradeTurrets = null;
       /// <summary>
       /// Skill counterpart of infoUpgradeTurrets, rebuilt at the same time.
       /// </summary>
       private static infoSkillUpgrade[] infoUpgradeSkills = null;
	   
	     /// <summary>
	     /// Returns the next level of the named skill from the last radial setup, or 1 when there
	     /// is no data or no match.
	     /// </summary>
	     private static int LevelOnHoverSkillTurretButton(string id)
       {
           if (infoUpgradeSkills != null)
           {
               for (int i = 0; i < infoUpgradeSkills.Length; i++)
               {
                   if (infoUpgradeSkills[i].name.Equals(id))
                   {

                       return infoUpgradeSkills[i].currentLevel;
                   }
               }
           }
           return 1;
       }
	   
	   /// <summary>
	   /// Falls back to "Poison" when there is no data or the index is past the end.
	   /// </summary>
	   public static string IdOnHoverSkillTurretButton(int index)
       {
           if (infoUpgradeSkills != null && index < infoUpgradeSkills.Length)
           { return infoUpgradeSkills[index].name; }
           return "Poison";
       }
       public static string IdOnHoverTurretButton(int index)
       {
           if (infoUpgradeTurrets != null && index < infoUpgradeTurrets.Length)
           { return infoUpgradeTurrets[index].name; }
           return "Lookout";
       }
       /// <summary>
       /// Falls back to a radius of 0 when there is no upgrade at that index.
       /// </summary>
       public static float RadiusUpgradeTurret(int index)
       {
           if (infoUpgradeTurrets != null && index < infoUpgradeTurrets.Length)
           { return infoUpgradeTurrets[index].radiusAttacs; }
           return 0;
       }
	   
	   /// <summary>
	   /// Parses a subtype name. Enum.Parse throws on an unknown name, so the IsDefined check only
	   /// matters for numeric strings such as "99", which parse to an undefined value and give
	   /// None.
	   /// </summary>
	   private static Turret.listSubTypeTurret GetSubTypeTurret(string name)
       {
           // The match is case-sensitive, so names in the settings must spell the enum members
           // exactly.
           Turret.listSubTypeTurret typeEffect = (Turret.listSubTypeTurret)System.Enum.Parse(typeof(Turret.listSubTypeTurret), name);
           if (System.Enum.IsDefined(typeof(Turret.listSubTypeTurret), typeEffect))
           { return typeEffect; }
           else
           { return Turret.listSubTypeTurret.None; }
       }
       private static TurretUnit.listType GetSubTypeUnitTurret(string name)
       {
           TurretUnit.listType typeEffect = (TurretUnit.listType)System.Enum.Parse(typeof(TurretUnit.listType), name);
           if (System.Enum.IsDefined(typeof(TurretUnit.listType), typeEffect))
           { return typeEffect; }
           else
           { return TurretUnit.listType.None; }
       }
	   
	    /// <summary>
	    /// Static forward to the instance icon reset.
	    /// </summary>
	    public static void resetIconsSkillDragon()
       {
           use._resetIconsSkillDragon();
       }

	    /// <summary>
	    /// Performs the radial-menu action at index on a turret. With turretUpgrade set, it swaps
	    /// in upgrade option 0 or 1. Otherwise it buys the next level of a skill. It returns true
	    /// only after paying.
	    /// </summary>
	    public static bool TurretUpgrade(Turret current, int index, bool turretUpgrade)
       {
           if (current != null)
           {
               if (turretUpgrade && infoUpgradeTurrets != null)
               {
                   if (!infoUpgradeTurrets[index].allowUpgrade)
                   {
                       AresSpeak.ShowMessage(LangXML.Label(213, "Не доступно в данной локации."));
                       SoundManager.PlayOneShot("GUISoundsBattle", "NoClick");
                       return false;
                   }
                   if (energy < infoUpgradeTurrets[index].cost)
                   {
                       AresSpeak.ShowMessage(LangXML.Label(164, "Не хватает энергии."));
                       SoundManager.PlayOneShot("GUISoundsBattle", "NoEnergy");
                       return false;
                   }

                   float[] changeSave = null;
                   // When an aura is affecting the turret, its changeInfo is saved and restored
                   // around the settings swap, so the aura's changes survive the swap.
                   if (current.auraEffectImpact)
                   {
                       changeSave = current.changeInfo;
                   }

                   current.settings = infoUpgradeTurrets[index];

                   if (current.auraEffectImpact)
                   {
                       current.changeInfo = changeSave;
                   }

                   // The subtype must be set before the model is instantiated and the unit is
                   // mapped, because both index by it.
                   current.subtype = GetSubTypeTurret(infoUpgradeTurrets[index].name);
                   Transform newDetail = (Instantiate(use.listTurretPrefabs[(int)current.subtype]) as GameObject).transform;
                   current.ReplaceDetailTurret(newDetail);
                   // A pillar's unit is upgraded as well: new unit type, new model, and fresh
                   // settings, keeping its skill levels.
                   if (current.type == Turret.listTurret.ArcanePillar)
                   {
                       TurretUnit unit = current.GetComponent<ArcanePillar>().unit;

                       unit.subtype = use.GetTypeUpgradeUnitTurret(current.subtype);
                       Transform newDetailUnit = (Instantiate(use.listTurretUnitPrefabs[(int)unit.subtype]) as GameObject).transform;

                       var unitSettings = new infoActiveObjectsSettings.UnitTurret(use._GetInfoUpgradeUnitTurret(current.subtype));

                       unit.UpgradeUnit(unitSettings, newDetailUnit, unit.levelSkill);
                   }
                   // Energy is spent only after every change succeeded, through Energy, which also
                   // refreshes the buttons.
                   Energy(-infoUpgradeTurrets[index].cost);
                   SoundManager.PlayOneShot("Turrets", "Upgrade");
                   return true;
               }
               else if (infoUpgradeSkills != null && index < infoUpgradeSkills.Length && infoUpgradeSkills[index].cost > 0)
               {
                   // Skill buttons at full level cost 0 and were filtered out above, so only
                   // buyable levels reach this check.
                   if (!infoUpgradeSkills[index].allowUpgrade)
                   {
                       AresSpeak.ShowMessage(LangXML.Label(535, "Требует изучения в скиллах."));
                       SoundManager.PlayOneShot("GUISoundsBattle", "NoClick");
                       return false;
                   }

                   if (energy < infoUpgradeSkills[index].cost)
                   {
                       AresSpeak.ShowMessage(LangXML.Label(164, "Не хватает энергии."));
                       SoundManager.PlayOneShot("GUISoundsBattle", "NoEnergy");
                       return false;
                   }

                   // Pillar skills belong to its unit, so those go through upgradeSkillTurretUnit.
                   if (current.type != Turret.listTurret.ArcanePillar)
                    { current.upgradeSkill(infoUpgradeSkills[index].indexSkill); }
                   else
                   { current.upgradeSkillTurretUnit(infoUpgradeSkills[index].indexSkill); }
                   Energy(-infoUpgradeSkills[index].cost);
                   SoundManager.PlayOneShot("Turrets", "SkillUpgrade");
                   return true;
               }
           }
           return false;
           
       }
	     /// <summary>
	     /// Returns the hide position shifted left by 10 to 499 units, so each hidden button gets a
	     /// different off-screen x between -1010 and -1499.
	     /// </summary>
	     private Vector3 randHidePosRadMenuTurret
       {
           get
           {
               var hidePos = Hide_posButtonRadialMenu;
               // Integer Random.Range excludes 500.
               hidePos.x -= UnityEngine.Random.Range(10, 500);
               return hidePos;
           }
       }

       /// <summary>
       /// Rebuilds the static upgrade arrays for a turret, then lays out radial buttons 3 and 4 for
       /// upgrades and 5 to 7 for skills, setting each button's icon, price, lock state and
       /// affordability.
       /// </summary>
       private void _initPanelTurret(int costTurret, int sellTurret, Turret.listTurret type, Turret.listSubTypeTurret subtypecurrent)
       {
           // These statics stay in place after the menu closes and are what TurretUpgrade later
           // acts on.
           infoUpgradeTurrets = infoUpgradeTurret(type, subtypecurrent);

           infoUpgradeSkills = infoUpgradeSkill(type, subtypecurrent);

           bool access = false;
           float kef = 1f;
           bool resultUpgradeTurret = infoUpgradeTurrets != null && infoUpgradeTurrets.Length > 0;
           bool resultUpgradeSkill = infoUpgradeSkills != null && infoUpgradeSkills.Length > 0;
           int countUpgradesTurret = infoUpgradeTurrets != null ? infoUpgradeTurrets.Length : 0;
           int countUpgradesSkill = infoUpgradeSkills != null ? infoUpgradeSkills.Length : 0;
           var radial = GUIBattle.use.buttonRadialMenu;

           // One upgrade goes to the centre when there are no skills and to the left otherwise.
           // Two upgrades take left and right.
           if (resultUpgradeTurret)
           {
               // The upgrade's permission comes from the battle's allowedUpgradeTurret, indexed by
               // the subtype parsed from the option's name.
               bool access0 = Battle.current.allowedUpgradeTurret[(int)GetSubTypeTurret(infoUpgradeTurrets[0].name)].allowed;
               infoUpgradeTurrets[0].allowUpgrade = access0;
               radial[3].myIcon.spriteName = infoUpgradeTurrets[0].spriteName;

               // FreezeShooter has one upgrade and one skill, so the upgrade sits left and the
               // skill right.
               if (countUpgradesTurret == 2)
               {
                   bool access1 = Battle.current.allowedUpgradeTurret[(int)GetSubTypeTurret(infoUpgradeTurrets[1].name)].allowed;
                   infoUpgradeTurrets[1].allowUpgrade = access1;
                   radial[4].myIcon.spriteName = infoUpgradeTurrets[1].spriteName;
                   radial[4].Show = true;
                   int cost1 = infoUpgradeTurrets[1].cost;
                   radial[4].updateInfo(!access1, cost1, cost1.ToString(), !access1);
                   access = access1 && currentEnergy >= cost1;
                   radial[4].Active(access, kef, !access1, false);
                   radial[3].pos = Turret_leftPosButtonRadialMenu;
                   radial[4].pos = Turret_rightPosButtonRadialMenu;
               }
               else
               {
                   // The centre is used only when no skill buttons need the sides.
                   radial[3].pos = countUpgradesSkill == 0 ? Button_centrPosRadialMenu : Turret_leftPosButtonRadialMenu;
                   radial[4].Hide(randHidePosRadMenuTurret);
               }

               radial[3].Show = true;
               int cost0 = infoUpgradeTurrets[0].cost;
               radial[3].updateInfo(!access0, cost0, cost0.ToString(), !access0);
               access = access0 && currentEnergy >= cost0;
               radial[3].Active(access, kef, !access0, false);
           }
           else
           {
               radial[3].Hide(randHidePosRadMenuTurret);
               radial[4].Hide(randHidePosRadMenuTurret);
           }

           // Three skills fill radial buttons 5, 6 and 7. One skill uses button 5 on the right and
           // hides 6 and 7.
           if (resultUpgradeSkill)
           {
               if (countUpgradesSkill == 3)
               {
                   // Placement order matches the array order from infoUpgradeSkill: left, right,
                   // centre.
                   Vector3[] skillPositions = { Skill_leftPosButtonRadialMenu, Skill_rightPosButtonRadialMenu, Button_centrPosRadialMenu };
                   for (int i = 0; i < 3; i++)
                   {
                       var button = radial[5 + i];
                       // Permission comes from mSkills and is written into the array element,
                       // where TurretUpgrade reads it. A locked skill shows level 0/0.
                       bool allowed = mSkills.isAllowed(infoUpgradeSkills[i].name);
                       infoUpgradeSkills[i].allowUpgrade = allowed;
                       if (allowed)
                       { button.updateLevelShow(infoUpgradeSkills[i].currentLevel, infoUpgradeSkills[i].maxLevel); }
                       else
                       { button.updateLevelShow(0, 0); }

                       button.myIcon.spriteName = infoUpgradeSkills[i].spriteName;
                       button.Show = true;
                       int skillCost = infoUpgradeSkills[i].cost;
                       button.updateInfo(!allowed, skillCost, skillCost.ToString(), !allowed);
                       access = allowed && currentEnergy >= skillCost;
                       button.Active(access, kef, !allowed, false);
                       button.pos = skillPositions[i];
                       // The price text shows only for an unlocked skill that still has a level to
                       // buy.
                       button.myText.enabled = allowed && skillCost > 0;
                       button.myCol.enabled = true;
                   }
               }
               else if (countUpgradesSkill == 1)
               {
                   // Same steps as the three-skill loop, for a single button.
                   bool allowed = mSkills.isAllowed(infoUpgradeSkills[0].name);
                   infoUpgradeSkills[0].allowUpgrade = allowed;
                   if (allowed)
                   { radial[5].updateLevelShow(infoUpgradeSkills[0].currentLevel, infoUpgradeSkills[0].maxLevel); }
                   else
                   { radial[5].updateLevelShow(0, 0); }

                   radial[5].myIcon.spriteName = infoUpgradeSkills[0].spriteName;
                   radial[5].Show = true;
                   int skillCost = infoUpgradeSkills[0].cost;
                   radial[5].updateInfo(!allowed, skillCost, skillCost.ToString(), !allowed);
                   access = allowed && currentEnergy >= skillCost;
                   radial[5].Active(access, kef, !allowed, false);
                   radial[5].myText.enabled = allowed && skillCost > 0;
                   radial[5].myCol.enabled = true;
                   // The single skill takes the turret-upgrade right anchor, beside an upgrade
                   // placed on the left.
                   radial[5].pos = Turret_rightPosButtonRadialMenu;

                   radial[6].Hide(randHidePosRadMenuTurret);
                   radial[7].Hide(randHidePosRadMenuTurret);
               }
           }
           else
           {
               radial[5].Hide(randHidePosRadMenuTurret);
               radial[6].Hide(randHidePosRadMenuTurret);
               radial[7].Hide(randHidePosRadMenuTurret);
           }
       }
       /// <summary>
       /// Static forward to the instance layout.
       /// </summary>
       public static void initPanelTurret(int costTurret, int sellTurret,Turret.listTurret type, Turret.listSubTypeTurret subtypecurrent)
       {
           use._initPanelTurret(costTurret, sellTurret, type, subtypecurrent);
       }
	    /// <summary>
	    /// Looks up a turret's buy price from the settings of the subtype with the same name, minus
	    /// the C2 artefact bonus rounded to an integer. A cost of 70 with a bonus of 5.4 gives 65.
	    /// </summary>
	    public static int CostTurret(Turret.listTurret typeTurret)
       {
           Turret.listSubTypeTurret typeEffect = (Turret.listSubTypeTurret)System.Enum.Parse(typeof(Turret.listSubTypeTurret), typeTurret.ToString());
           if (System.Enum.IsDefined(typeof(Turret.listSubTypeTurret), typeEffect))
           {
               int index = (int)typeEffect;
               // The name-to-name mapping needs every listTurret member to exist in
               // listSubTypeTurret, because Enum.Parse throws on an unknown name.
               return use.settings[index].cost - Mathf.RoundToInt(mCollections.kefAddArtefacts(mCollections.typeId.C2));
           }
           else { return -1; }
       }
	   
	   /// <summary>
	   /// Bounds-checked lookup that gives null for negative or out-of-range subtypes, or when
	   /// there are no settings.
	   /// </summary>
	   public static infoActiveObjectsSettings.Turret GetTurretSetting(Turret.listSubTypeTurret type)
       {
           int index = (int)type;
           return index > -1 && use.settings != null && index < use.settings.Length ? use.settings[index] : null;
       }
	   
	   /// <summary>
	   /// Static forward to the instance lookup.
	   /// </summary>
	   public static infoActiveObjectsSettings.Monstr getSettingsTypeMonster(string nameType)
        { return use._getSettingsTypeMonster(nameType); }
        /// <summary>
        /// Returns the first monster settings whose name equals nameType exactly, or null.
        /// </summary>
        public infoActiveObjectsSettings.Monstr _getSettingsTypeMonster(string nameType)
        {
            for (int i = 0; i < settingsMonsters.Length; i++)
            {
                if (settingsMonsters[i].name.Equals(nameType)) { return settingsMonsters[i]; }
            }
            return null;
        }
		
		 /// <summary>
		 /// Stores unit settings in the slot of the unit type its name parses to, growing the array
		 /// when needed, then parses the damage type name into typedamage. Null or unnamed input
		 /// only logs a warning.
		 /// </summary>
		 public void UnitUpdateInfo(infoActiveObjectsSettings.UnitTurret info)
       {
           bool debug = true;
           if (info != null && !string.IsNullOrEmpty(info.name))
           {
               // Enum.Parse throws for a name that is not a TurretUnit.listType member.
               TurretUnit.listType typeSetting = (TurretUnit.listType)System.Enum.Parse(typeof(TurretUnit.listType), info.name);
               if (System.Enum.IsDefined(typeof(TurretUnit.listType), typeSetting))
               {
                   debug = false;
                   int index = (int)typeSetting;
                   int length = settingsUnitTurret != null ? settingsUnitTurret.Length : 0;
                   if (length == 0)
                   {
                       settingsUnitTurret = new infoActiveObjectsSettings.UnitTurret[0];
                   }
                   // Array.Resize keeps the existing entries and fills new slots with null, so
                   // gaps can exist until each type is registered.
                   if (index >= length)
                   {
                       System.Array.Resize<infoActiveObjectsSettings.UnitTurret>(ref settingsUnitTurret, index + 1);
                   }
                   settingsUnitTurret[index] = info;
                   // The damage type name must also match a TypeImpactInBattle member exactly.
                   TypeImpactInBattle typeIndex = (TypeImpactInBattle)System.Enum.Parse(typeof(TypeImpactInBattle), info.nametypedamage);
                   if (System.Enum.IsDefined(typeof(TypeImpactInBattle), typeIndex))
                   {
                       settingsUnitTurret[index].typedamage = typeIndex;
                   }
               }
           }

           // The warning includes the offending name, or "null" when there was no info.
           if (debug)
           {
               Debug.LogWarning("опачки ,здрасти приехали.внимательнее надо быть! : " + (info != null ? info.name : "null"));
           }
       }
		/// <summary>
		/// Turret counterpart of UnitUpdateInfo. It stores info in the settings slot of its subtype
		/// and grows the array when needed.
		/// </summary>
		public void TurretInfoSettingsUpdate(infoActiveObjectsSettings.Turret info)
       {
           bool debug = true;
           if (info != null && !string.IsNullOrEmpty(info.name))
           {
               Turret.listSubTypeTurret typeSetting = (Turret.listSubTypeTurret)System.Enum.Parse(typeof(Turret.listSubTypeTurret), info.name);
               if (System.Enum.IsDefined(typeof(Turret.listSubTypeTurret), typeSetting))
               {
                   debug = false;
                   int index = (int)typeSetting;
                   int length = settings != null ? settings.Length : 0;
                   if (length == 0)
                   {
                       settings = new infoActiveObjectsSettings.Turret[0];
                   }
                   if (index >= length)
                   {
                       System.Array.Resize<infoActiveObjectsSettings.Turret>(ref settings, index + 1);
                   }
                   settings[index] = info;
               }
           }
           if (debug)
           {
               Debug.LogWarning("опачки ,здрасти приехали.внимательнее надо быть! : " + (info != null ? info.name : "null"));
           }
       }
	   /// <summary>
	   /// Preview prefab for the armed turret type. It gives null for None (negative), an index out
	   /// of range, or no instance.
	   /// </summary>
	   public static GameObject instantTurret
       {
           get
           {
               int index = (int)Turret.typeInstant;
               return index > -1 && use != null && use.listTurret != null && index < use.listTurret.Length ? use.listTurret[index] : null;
           }
       }
	    /// <summary>
	    /// Bounds-checked enemy template lookup that gives null outside the list.
	    /// </summary>
	    public static UnitEnemy instantEnemy(int index)
       {
            return index > -1 && use != null && use.listEnemy != null && index < use.listEnemy.Length ? use.listEnemy[index] : null;
       }
}
