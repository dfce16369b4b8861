/*
 * Builds the battle scene in code: the player's profile, the world objects, the HUD and the
 * infoBattle controller, then runs the controller's StartInit. Widgets and models are blank
 * objects made by the Child, Widget and Button helpers. Prefabs are registered with Engine by
 * asset path and are not added to roots. BuildController fills the controller's private fields by
 * reflection through Inspector. Its steps depend on order: turret settings are passed to the
 * controller before TurretPrefab reads controller.settings.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The battle scene as the engine would load it: the scene's objects with the game's components,
/// the prefabs of its asset folder, the settings as the inspector holds them and the player's
/// profile. Widgets and models are blank objects: there is no art here.
/// </summary>
public class Scene
{
    /// <summary>
    /// Created by BuildController; Inspector and most of BuildController write into it, so it must
    /// exist before them.
    /// </summary>
    public infoBattle controller;
    /// <summary>
    /// The adviser's message label; AresSpeak writes into it and Program prints its text after each
    /// step.
    /// </summary>
    public UILabel adviser;
    public UISprite fade;
    /// <summary>
    /// The scene's root objects, built here.
    /// </summary>
    public readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>
    /// Kept from BuildWorld so that BuildController can hand it to the controller's Shadow field.
    /// </summary>
    private ShadowFon shadowFon;

    public static Scene Build()
    {
        Scene scene = new Scene();
        // The controller is built last: Inspector and TurretPrefab need it, and the HUD and world
        // components it drives are added before StartInit runs.
        scene.LoadProfile();
        scene.BuildWorld();
        scene.BuildGUI();
        scene.BuildController();
        // The scene's start-up.
        scene.controller.StartInit();
        return scene;
    }

    private void LoadProfile()
    {
        // By GameResources: healing salves, ammunition, fireball scrolls, energy potions, spell books.
        Player.resources = new int[] { 2, 3, 2, 2, 1 };
        // With levelsMaxWin empty, Battle.LevelMaxWin reads 0, never won, for every battle.
        Player.levelsMaxWin.Clear();
        mCollections.owned.Clear();
        mSkills.learned.Clear();
        mSkills.learnedTurretSkills.Clear();
        mSkills.learnedTurretSkills.UnionWith(new[] { "ThomsWave", "Glazier", "Poison", "WarCry", "TacticalCharge" });
        // Battle 1 with the Hunter dragon is selected. With maxOpenLevel at 0,
        // IslandWorld.UpdateStoryLine raises it to 1 once a win of battle 1 is in levelsMaxWin.
        mTeleport.selectLevelIndex = 0;
        mTeleport.selectDragonIndex = (int)typeDragon.Hunter;
        mTeleport.selectBattleIndex = 1;
        mTeleport.maxOpenLevel = 0;
    }

    private void BuildWorld()
    {
        GameObject camera = Root("WorldCamera");
        // Orthographic camera with a half-height of 8 world units.
        camera.AddComponent<Camera>().orthographicSize = 8f;
        camera.AddComponent<msCamera>();
        camera.AddComponent<DragCamera>();

        GameObject shadow = Root("ShadowFon");
        // The overlay sprite is made first so that it can be handed to ShadowFon as soon as that
        // component is added.
        fade = Widget<UISprite>(shadow, "Overlay");
        shadowFon = shadow.AddComponent<ShadowFon>();
        shadowFon.overlay = fade;

        GameObject ares = Root("AresSpeak");
        adviser = Widget<UILabel>(ares, "Message");
        // AresSpeak.ShowMessage writes into this label through the static use that AresSpeak sets
        // in Awake.
        ares.AddComponent<AresSpeak>().message = adviser;

        AwardsShow awards = Root("AwardsShow").AddComponent<AwardsShow>();
        awards.popup = Child(awards.gameObject, "Popup", Vector3.zero);
        awards.text = Widget<UILabel>(awards.popup, "Amount");
        awards.icon = Widget<UISprite>(awards.popup, "Icon");
        // Hidden until AwardsShow.Show turns it on; its Hide coroutine turns it off again after
        // timeShow.
        awards.popup.SetActiveRecursively(false);
    }

    private void BuildGUI()
    {
        GameObject root = Root("GUIBattle");
        GUIBattle gui = root.AddComponent<GUIBattle>();
        // Three of each, named FilledSkillDragon0 to FilledSkillDragon2, one per dragon skill
        // slot.
        gui.filledSkillsDragon = Widgets<UIFilledSprite>(root, "FilledSkillDragon", 3);
        gui.iconSkillsDragon = Widgets<UISprite>(root, "IconSkillDragon", 3);
        gui.iconDragonInfoPanel = Widget<UISprite>(root, "IconDragon");
        gui.balanceNextLevelDragon = Widget<UISlider>(root, "NextLevelDragon");
        gui.balanceHealthDragon = Widget<UISlider>(root, "HealthDragon");
        gui.maxBalanceWave = Widget<UILabel>(root, "MaxWaves");
        gui.countBalanceWave = Widget<UILabel>(root, "Waves");
        gui.currentLevelDragon = Widget<UILabel>(root, "LevelDragon");
        gui.textEnergy = Widget<UILabel>(root, "Energy");
        gui.healthFinishTargetEnemy = Widget<UILabel>(root, "HealthTarget");
        gui.txtKillMonsters = Widget<UILabel>(root, "Kills");
        gui.txtTime = Widget<UILabel>(root, "Time");

        // Thirteen main buttons, indexed as listed on GUIBattle.buttonsMainPanelBattle.
        gui.buttonsMainPanelBattle = new infoButtonStruct[13];
        for (int i = 0; i < 13; i++)
        {
            gui.buttonsMainPanelBattle[i] = Button(root, "Button" + i);
        }
        // Buttons 5 and 6 are the dragon skill buttons.
        gui.buttonsMainPanelBattle[5].isDragonLink = gui.buttonsMainPanelBattle[6].isDragonLink = true;
        // Buttons 8 to 12 hold ammunition through elemental scroll.
        for (int i = 8; i < 13; i++)
        {
            gui.buttonsMainPanelBattle[i].isConsumable = true;
        }
        // Ammunition is a toggle: it keeps taking clicks while it cools down.
        gui.buttonsMainPanelBattle[8].notBlockedFilling = true;
        // Eight radial buttons, of which GUIBattle's list uses 3 to 7; Program reads button 3's
        // value as the upgrade cost.
        gui.buttonRadialMenu = new infoButtonStruct[8];
        for (int i = 0; i < 8; i++)
        {
            gui.buttonRadialMenu[i] = Button(root, "Radial" + i);
        }

        gui.butRetEnergyPotion = Child(root, "ReturnEnergyPotion", Vector3.zero);
        // Starts hidden.
        gui.butRetEnergyPotion.active = false;
        gui.PanelActiveSkillDragon = Child(root, "PanelActiveSkillDragon", Vector3.zero);
        gui.PanelSelectTurret = Child(root, "PanelSelectTurret", Vector3.zero);
        gui.PanelConsumables = Child(root, "PanelConsumables", Vector3.zero);
        gui.PanelTimeandKills = Child(root, "PanelTimeandKills", Vector3.zero);
        // BattleHUD starts hidden and IslandHUD shown; the controller gets them through these two
        // lists for entering and leaving a battle.
        gui.activeObjectsEnterBattle = new GameObject[] { Child(root, "BattleHUD", Vector3.zero) };
        gui.activeObjectsEnterBattle[0].active = false;
        gui.disableObjectsExitBattle = new GameObject[] { Child(root, "IslandHUD", Vector3.zero) };

        gui.effectAddExpDragon = Widget<ParticleSystem>(root, "EffectAddExp");
        gui.effectLevelUpDragon = Widget<ParticleSystem>(root, "EffectLevelUp");
        gui.effectEnergyAdd = Widget<ParticleSystem>(root, "EffectEnergyAdd");
        gui.effectEnergyMinus = Widget<ParticleSystem>(root, "EffectEnergyMinus");
        gui.effectSoulUse = Widget<ParticleSystem>(root, "EffectSoulUse");
        // Sixteen effects, EffectGUI0 to EffectGUI15, go to sWin's static field and not to the
        // HUD.
        sWin.effects = Widgets<ParticleSystem>(root, "EffectGUI", 16);

        GameObject window = Child(root, "ExitWindow", Vector3.zero);
        exitWindowBattle exit = window.AddComponent<exitWindowBattle>();
        exit.textLevel = Widget<UILabel>(window, "Level");
        exit.textLevelMaxWin = Widget<UILabel>(window, "LevelMaxWin");
        exit.textStars = Widget<UILabel>(window, "Stars");
        exit.textAward = Widget<UILabel>(window, "Award");
        exit.iconBattle = Widget<UISprite>(window, "Icon");
        // Five labels, Used0 to Used4; Program joins their texts with slashes.
        exit.textUsed = Widgets<UILabel>(window, "Used", 5);
        // The summary window starts hidden with all its widgets; Program reads its labels after
        // the win.
        window.SetActiveRecursively(false);
        gui.exitWindowInfo = exit;
    }

    private void BuildController()
    {
        GameObject root = Root("infoBattle");
        controller = root.AddComponent<infoBattle>();
        Inspector("Shadow", shadowFon);
        // Eighteen empty battle slots.
        Inspector("listBattle", new Battle[18]);

        // One cost per Turret.listSubTypeTurret value in enum order: index 0, the first subtype,
        // costs 100, and index 17 costs 280.
        int[] costs = { 100, 120, 150, 150, 200, 200, 130, 160, 200, 200, 260, 260, 150, 180, 230, 230, 280, 280 };
        GameObject[] turretModels = new GameObject[costs.Length];
        for (int i = 0; i < costs.Length; i++)
        {
            string name = ((Turret.listSubTypeTurret)i).ToString();
            // Radius cycles every six subtypes: i = 7 gives 3 + 1 × 0.5 = 3.5, and i = 6 gives 3
            // again.
            controller.TurretInfoSettingsUpdate(new infoActiveObjectsSettings.Turret { name = name, cost = costs[i], radiusAttacs = 3f + i % 6 * 0.5f, spriteName = "Turret_" + name });
            // Each model prefab is registered under its subtype name, for example
            // Prefabs/Turrets/Models/ followed by the first subtype's name.
            turretModels[i] = Prefab("Prefabs/Turrets/Models/" + name);
        }
        Inspector("listTurretPrefabs", turretModels);

        GameObject[] unitModels = new GameObject[6];
        for (int i = 0; i < unitModels.Length; i++)
        {
            string name = ((TurretUnit.listType)i).ToString();
            // Unit types 0 and 1 deal magic damage, the other four physical.
            controller.UnitUpdateInfo(new infoActiveObjectsSettings.UnitTurret { name = name, nametypedamage = i < 2 ? "Magic" : "Physical" });
            unitModels[i] = Prefab("Prefabs/Units/Models/" + name);
        }
        Inspector("listTurretUnitPrefabs", unitModels);

        // In the order of main buttons 0 to 2. This runs after the settings loop above, which
        // TurretPrefab reads through controller.settings.
        Inspector("listTurret", new GameObject[]
        {
            TurretPrefab(Turret.listTurret.Lookout), TurretPrefab(Turret.listTurret.ArcanePillar), TurretPrefab(Turret.listTurret.Cannon)
        });

        GameObject elemental = Prefab("Prefabs/Units/Elemental");
        // A single elemental prefab with 250 health, shared by all three dragons.
        elemental.AddComponent<TurretUnit>().health = 250f;
        // Dragons in the order Hunter, Boulder, Lightning; the profile selects Hunter.
        Inspector("listDragon", new GameObject[] { Dragon(typeDragon.Hunter, elemental), Dragon(typeDragon.Boulder, elemental), Dragon(typeDragon.Lightning, elemental) });

        // One enemy prefab with 100 health and one settings entry per Monsters name, both at the
        // name's index.
        string[] monsters = Enum.GetNames(typeof(Monsters));
        UnitEnemy[] enemies = new UnitEnemy[monsters.Length];
        controller.settingsMonsters = new infoActiveObjectsSettings.Monstr[monsters.Length];
        for (int i = 0; i < monsters.Length; i++)
        {
            enemies[i] = Prefab("Prefabs/Monsters/" + monsters[i]).AddComponent<UnitEnemy>();
            enemies[i].health = 100f;
            controller.settingsMonsters[i] = new infoActiveObjectsSettings.Monstr { name = monsters[i] };
        }
        Inspector("listEnemy", enemies);

        GameObject[] skills = new GameObject[60];
        for (int i = 0; i < skills.Length; i++)
        {
            skills[i] = Prefab("Prefabs/Skills/Skill" + i);
        }
        // Only skill prefab 43 gets a Firefly.
        skills[43].AddComponent<Firefly>();
        Inspector("skillPrefabs", skills);
        Inspector("prefabLevelsUp", Prefab("Prefabs/Effects/LevelUp"));
        Inspector("prefabCriticalStrike", Prefab("Prefabs/Effects/Critical"));

        controller.skillsInfoDragon = new infoActiveObjectsSettings.skillInfo
        {
            summonHunterMinion = new infoActiveObjectsSettings.skillActive { Cost = 50, timePeriod = 30f },
            rockToss = new infoActiveObjectsSettings.skillActive { Cost = 60, timePeriod = 25f },
            vortex = new infoActiveObjectsSettings.skillActive { Cost = 70, timePeriod = 35f }
        };
        controller.skillsTurrets = new infoActiveObjectsSettings.settingsSkillsTurrets();
        // Every public field of the turret-skill settings gets its own skillTurret, whose three
        // levels cost 0, 75 and 150.
        foreach (FieldInfo field in typeof(infoActiveObjectsSettings.settingsSkillsTurrets).GetFields())
        {
            field.SetValue(controller.skillsTurrets, new infoActiveObjectsSettings.skillTurret { cost = new int[] { 0, 75, 150 } });
        }
        controller.skillsMonsters = new infoActiveObjectsSettings.settingsSkillsMonsters();
        // Each field gets a new object of its own type, so the four BloodLust lines below find
        // their targets set.
        foreach (FieldInfo field in typeof(infoActiveObjectsSettings.settingsSkillsMonsters).GetFields())
        {
            field.SetValue(controller.skillsMonsters, Activator.CreateInstance(field.FieldType));
        }
        controller.skillsMonsters.normalBloodLust.firstInitiatorMonster = Monsters.Spider;
        controller.skillsMonsters.normalBloodLust.secondInitiatorMonster = Monsters.PoisonSpider;
        controller.skillsMonsters.highBloodLust.firstInitiatorMonster = Monsters.EvilGenius;
        controller.skillsMonsters.highBloodLust.secondInitiatorMonster = Monsters.EvilWizard;
        // One entry per consumable; only the healing salve and the energy potion carry a time and
        // an amount.
        controller.consumablesInfo = new infoActiveObjectsSettings.consumablesInfo
        {
            SoulShots = new infoActiveObjectsSettings.consumable { timePeriod = 5f },
            HealthPotion = new infoActiveObjectsSettings.consumable { timePeriod = 30f, time = 10f, health = 50f },
            FireballScroll = new infoActiveObjectsSettings.consumable { timePeriod = 20f },
            EnergyPotion = new infoActiveObjectsSettings.consumable { timePeriod = 40f, time = 5f, Energy = 100 },
            ElementalScroll = new infoActiveObjectsSettings.consumable { timePeriod = 60f }
        };

        // Three difficulties of battle 1 with falling start energy, 500, 400 and 300, all showing
        // panels and barring Catcher upgrades; Battle2 has 120 energy, no panels and bars Cannon.
        BattlePrefab("Battle1", 500, true, Turret.listSubTypeTurret.Catcher);
        BattlePrefab("HardBattle1", 400, true, Turret.listSubTypeTurret.Catcher);
        BattlePrefab("VeryHardBattle1", 300, true, Turret.listSubTypeTurret.Catcher);
        BattlePrefab("Battle2", 120, false, Turret.listSubTypeTurret.Cannon);
    }

    /// <summary>
    /// A battle prefab: its data, three placement points, the finish effect and the enemy
    /// teleport. notAllowed is a turret the battle does not allow.
    /// </summary>
    private void BattlePrefab(string name, int energy, bool panels, Turret.listSubTypeTurret notAllowed)
    {
        // For example, "HardBattle1" is registered as Prefabs/InBattle/HardBattle1.
        GameObject root = Prefab("Prefabs/InBattle/" + name);
        Battle battle = root.AddComponent<Battle>();
        battle.positionCamera = new Vector3(0f, 20f, -10f);
        battle.sizeCamera = 6f;
        battle._maxHealthFTE = 20;
        battle.startCountEnergy = energy;
        // Both counters start at 5: RunWaves counts the balance down, and resetIndexAllWavesBattle
        // restores it from the total.
        battle.countAllWavesBattle = battle.balanceAllWavesBattle = 5;
        // Five waves launched 10 s apart end about 50 s after RunWaves begins.
        battle.timeWave = 10f;
        battle.finishAwardBonus = 150;
        battle.isShowActiveSkillDragon = battle.isShowPanelSelectTurret = battle.isShowPanelConsumables = panels;
        // One bonus per consumable, indexed as described on Battle.bonusconsumables, each adding
        // 1.
        battle.bonusconsumables = new Battle.bonusConsumable[5];
        for (int i = 0; i < 5; i++)
        {
            battle.bonusconsumables[i] = new Battle.bonusConsumable { countadd = 1 };
        }
        // Indexed by subtype: with notAllowed Catcher, only Catcher's entry is false and the other
        // 17 are true.
        battle.allowedUpgradeTurret = new Battle.allowElement[18];
        for (int i = 0; i < 18; i++)
        {
            battle.allowedUpgradeTurret[i] = new Battle.allowElement { allowed = i != (int)notAllowed };
        }
        // Fourteen entries, all shown and allowed.
        battle.showActiveElements = new Battle.showElement[14];
        battle.allowedActiveElements = new Battle.allowElement[14];
        for (int i = 0; i < 14; i++)
        {
            battle.showActiveElements[i] = new Battle.showElement { show = true };
            battle.allowedActiveElements[i] = new Battle.allowElement { allowed = true };
        }
        // Three points around the root; Program points at Point0's (-3, 0, 0) before placing into
        // slot 0.
        battle.pointsTurret = new Transform[]
        {
            Child(root, "Point0", new Vector3(-3f, 0f, 0f)).transform, Child(root, "Point1", new Vector3(0f, 0f, 3f)).transform,
            Child(root, "Point2", new Vector3(3f, 0f, 0f)).transform
        };
        battle.finishEffectCopy = Child(root, "FinishEffect", new Vector3(0f, 1f, -5f)).transform;
        // Target sits 1 above EnemyTeleport, so at (0, 1, 10) relative to the battle root.
        battle.targetFinishTeleport = Child(Child(root, "EnemyTeleport", new Vector3(0f, 0f, 10f)), "Target", new Vector3(0f, 1f, 0f)).transform;
        // For example, Battle1 gets Prefabs/Effects/Battle1TeleportBreak.
        battle.finishEffectDestroy = Prefab("Prefabs/Effects/" + name + "TeleportBreak");
    }

    private GameObject TurretPrefab(Turret.listTurret type)
    {
        GameObject root = Prefab("Prefabs/Turrets/" + type);
        Turret turret = root.AddComponent<Turret>();
        turret.type = type;
        // The subtype is the listSubTypeTurret value with the same name as the type; Enum.Parse
        // throws ArgumentException if no value matches.
        turret.subtype = (Turret.listSubTypeTurret)Enum.Parse(typeof(Turret.listSubTypeTurret), type.ToString());
        // Reads the settings that the loop in BuildController passed to the controller, so this
        // must run after that loop.
        turret.settings = controller.settings[(int)turret.subtype];
        turret.health = 300f;
        turret.detail = Child(root, "Model", Vector3.zero).transform;
        // Only the pillar gets a unit child, one unit forward, with its own model and 200 health.
        if (type == Turret.listTurret.ArcanePillar)
        {
            TurretUnit unit = Child(root, "Unit", Vector3.forward).AddComponent<TurretUnit>();
            unit.subtype = TurretUnit.listType.ElementalMk1;
            unit.health = 200f;
            unit.detail = Child(unit.gameObject, "Model", Vector3.zero).transform;
            root.AddComponent<ArcanePillar>().unit = unit;
        }
        return root;
    }

    private GameObject Dragon(typeDragon type, GameObject elemental)
    {
        GameObject root = Prefab("Prefabs/Dragons/" + type);
        battleDragon dragon = root.AddComponent<battleDragon>();
        // Every dragon starts at full health, 500.
        dragon.health = dragon.maxHealth = 500f;
        dragon.levelSkills[(int)listSkillsDragon.MagicArrow] = 2;
        dragon.levelSkills[(int)listSkillsDragon.ThunderSlam] = 1;
        dragon.levelSkills[(int)listSkillsDragon.ChainLightning] = 3;
        dragon.effectC12 = Child(root, "EffectC12", Vector3.zero);
        // Starts hidden.
        dragon.effectC12.active = false;
        dragon.prefabElemental = elemental;
        return root;
    }

    private void Inspector(string field, object value)
    {
        // GetField returns null for a name that infoBattle lacks, and SetValue then throws a
        // NullReferenceException.
        typeof(infoBattle).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(controller, value);
    }

    private GameObject Root(string name)
    {
        GameObject root = new GameObject(name);
        // Only objects made here are listed in roots; prefabs and children are not.
        roots.Add(root);
        return root;
    }

    private static GameObject Prefab(string path)
    {
        // Named after the last path segment: "Prefabs/Skills/Skill43" gives "Skill43". A path with
        // no slash gives -1 + 1 = 0, so the whole path becomes the name.
        GameObject prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        Engine.RegisterPrefab(path, prefab);
        return prefab;
    }

    private static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject child = new GameObject(name);
        // The parent is set before localPosition, so the position is taken relative to the parent.
        child.transform.parent = parent.transform;
        child.transform.localPosition = localPosition;
        return child;
    }

    private static T Widget<T>(GameObject parent, string name) where T : Component, new()
    {
        return Child(parent, name, Vector3.zero).AddComponent<T>();
    }

    private static T[] Widgets<T>(GameObject parent, string name, int count) where T : Component, new()
    {
        T[] widgets = new T[count];
        // Names are numbered from 0: "Used" with a count of 5 gives Used0 to Used4.
        for (int i = 0; i < count; i++)
        {
            widgets[i] = Widget<T>(parent, name + i);
        }
        return widgets;
    }

    private static infoButtonStruct Button(GameObject parent, string name)
    {
        // One child holding the button, a collider and six widgets for back, icon, lock, text,
        // level and fill.
        GameObject root = Child(parent, name, Vector3.zero);
        infoButtonStruct button = root.AddComponent<infoButtonStruct>();
        button.myCol = root.AddComponent<Collider>();
        button.myBack = Widget<UISprite>(root, "Back");
        button.myIcon = Widget<UISprite>(root, "Icon");
        button.myOtherIcon = Widget<UISprite>(root, "Lock");
        button.myText = Widget<UILabel>(root, "Text");
        button.myLevel = Widget<UILabel>(root, "Level");
        button.myFill = Widget<UIFilledSprite>(root, "Fill");
        return button;
    }
}
