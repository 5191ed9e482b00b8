// The host's part that a Unity scene plays: builds the game's objects from its real classes and
// wires their fields, as the editor would. Public, so that the tests build the same scene.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public static class Scene
{
    /// <summary>
    /// The root of every panel; Player's PathOf and IsUi use it as the boundary between interface
    /// and world.
    /// </summary>
    public static Transform ui;

    public static void Build() {
        Engine.Reset();
        GameObject cam = new GameObject("Main Camera");
        cam.AddComponent<Camera>();
        cam.AddComponent<BlurOptimized>().enabled = false;
        cam.transform.position = new Vector3(0, 0, -10);
        BoxCollider ground = Add<BoxCollider>("Ground", null);
        ground.gameObject.layer = 11;
        // A 40 by 1 by 4 box centred at y = -1, so its top face lies at y = -0.5.
        ground.size = new Vector3(40, 1, 4);
        ground.transform.position = new Vector3(0, -1, 0);

        Add<GameManager>("GameManager", null);
        ScenceManager scence = Add<ScenceManager>("ScenceManager", null);
        // One inactive hurt-effect object is shared by all three arrow templates.
        GameObject hurtVfx = Prefab("HurtVfx");
        // Three cocks stand at x = -8, y = 0, 1 and 2. Each has its own arrow template and its own
        // WeaponData, so upgrading one cock leaves the others' stats alone. Their order in
        // curCockList is the index SettingPanel pairs with its three cock setting units.
        for (int i = 0; i < 3; i++) {
            Cock cock = Add<Cock>("Cock" + i, scence.transform);
            cock.transform.position = new Vector3(-8, i, 0);
            Arrow arrow = Prefab("Arrow").AddComponent<Arrow>();
            // Cock sets the velocity of every fired copy through rig, so the template needs a
            // Rigidbody.
            arrow.rig = arrow.gameObject.AddComponent<Rigidbody>();
            BoxCollider box = arrow.gameObject.AddComponent<BoxCollider>();
            box.size = new Vector3(0.6f, 0.1f, 0.1f);
            // As a trigger, the box reports hits through OnTriggerEnter, which Bullet forwards to
            // OnTriggerEvent.
            box.isTrigger = true;
            arrow.gameObject.AddComponent<TrailRenderer>();
            arrow.hurtVfx = hurtVfx;
            // Cock reads these values. It fires once per attackInterval second, targets only
            // monsters within range 20, and divides horizontal distance by speed for the flight
            // time: a monster 15 units right lands after 1 second.
            arrow.data = new WeaponData { name = "arrow", attack = 10, attackRate = 30, speed = 15, maxSpeed = 25, attackInterval = 1,
                maxInterval = 50, crossNum = 1, maxCrossNum = 5, shotNum = 1, maxShotNum = 5, range = 20, maxRange = 30, criptRate = 5, maxCriptRate = 50 };
            cock.arrowRef = arrow;
            scence.curCockList.Add(cock);
        }
        // ScenceManager copies this inactive chicken for each chicken in the row.
        scence.chickenPrefab = Prefab("Chicken").AddComponent<Chicken>();

        MonsterCommand monsters = Add<MonsterCommand>("MonsterCommand", null);
        Monster plain = MonsterPrefab("Monster"), shielded = MonsterPrefab("ShieldMonster");
        // The shield is a child carrying a Shield component; Monster.OnHurt lets it absorb the
        // first hit.
        shielded.shield = Add<Shield>("Shield", shielded.transform);
        // MonsterCommand.InitMonsterByMap indexes this list by map: maps 0 and 1 spawn plain
        // monsters, and maps 2 and 3 spawn shielded ones, one entry for each of the four map
        // buttons.
        monsters.monsterPrefabs.AddRange(new[] { plain, plain, shielded, shielded });
        SkillManager skills = Add<SkillManager>("SkillManager", null);
        SpaceShip ship = Add<SpaceShip>("SpaceShip", null);
        // Add<Transform> yields a bare object with no added component, and its GameObject is kept.
        ship.light = Add<Transform>("light", ship.transform).gameObject;
        TestParticle particle = Add<TestParticle>("TestParticle", null);
        particle.testVfx = Prefab("TestVfx");
        particle.spriteObj = Prefab("TestSprite");

        // The interface stands far from the field, so that its colliders take no world hits.
        ui = new GameObject("UI Root").transform;
        // A far offset such as y = 1000 keeps the UI colliders out of the world.
        ui.position = new Vector3(0, 1000, 0);
        StarGamePanel star = Panel<StarGamePanel>();
        for (int i = 0; i < 4; i++) {
            // The map buttons sit under the view, so hiding the view hides them too.
            star.mapButs.Add(Add<UIButton>("mapBut" + i, star.view.transform));
        }
        SettingPanel setting = Panel<SettingPanel>();
        for (int i = 0; i < 4; i++) {
            // Four weapon units; SettingPanel.FlashData passes each its index in this list.
            setting.weaponUnits.Add(Unit<ChoiceWeaponUnit>("weaponUnit" + i, setting.view));
        }
        for (int i = 0; i < 3; i++) {
            CockSettingUnit unit = Unit<CockSettingUnit>("cockSettingUnit" + i, setting.view);
            for (int j = 0; j < 4; j++) {
                unit.weaponBaseList.Add(new Texture { name = "weaponBase" + j });
            }
            setting.cockSettingUnits.Add(unit);
        }
        // One store unit per SkillType, in enum order, so storeUnits[i] stands for (SkillType)i as
        // SkillManager.InitSkillStore reads it.
        foreach (SkillType type in System.Enum.GetValues(typeof(SkillType))) {
            skills.storeUnits.Add(Unit<ChoiceSkillUnit>("skill_" + type, setting.view));
        }

        BattlePanel battle = Panel<BattlePanel>();
        // Moves the pause button and pause window directly under the panel, out of wherever Wire
        // placed them, so hiding the view leaves them alone.
        Move(battle.transform, battle.pauseBut, battle.pauseWin.transform);
        Add<UISprite>("pauseIcon", battle.pauseBut.transform);
        battle.pauseWin.SetActive(false);
        Move(battle.pauseWin.transform, battle.pauseAdCoinNum);
        PauseWin pause = battle.pauseWin.AddComponent<PauseWin>();
        // PauseWin is added directly rather than through Unit, so it is wired here; its widget
        // fields become children of the pause window.
        Wire(pause);
        foreach (SkillType type in System.Enum.GetValues(typeof(SkillType))) {
            pause.skillUnits.Add(Unit<ShowSkillUnit>("used_" + type, battle.pauseWin));
        }
        // The speed button's label starts at ×1.
        Add<UILabel>("Label", battle.speedBut.transform).text = "×1";
        Move(battle.testG.transform, battle.addTenWave, battle.addMillionCoin, battle.addLevel);

        CockInfoPanel info = Panel<CockInfoPanel>();
        for (int i = 0; i < 3; i++) {
            CockUnit unit = Unit<CockUnit>("cockUnit" + i, info.view);
            // The index ties each unit to a cock, and its two buttons call UpdateByCoin and
            // UpdateByAD on the unit by method name.
            unit.index = i;
            Add<UIButton>("coinBut", unit.transform).onClick.Add(new EventDelegate(unit, "UpdateByCoin"));
            Add<UIButton>("adBut", unit.transform).onClick.Add(new EventDelegate(unit, "UpdateByAD"));
        }

        ClearingPanel clearing = Panel<ClearingPanel>();
        clearing.nextBut.gameObject.AddComponent<BoxCollider>();
        // Sorts the clearing widgets into the win group and the fail group, and below into the
        // info and unlock groups, so each group shows or hides as a whole.
        Move(clearing.winG.transform, clearing.gameInfoG, clearing.unLockWeaponG, clearing.unLockSkillG, clearing.nextBut, clearing.playAgainA);
        Move(clearing.failG.transform, clearing.playAgainB, clearing.playContinueByAD, clearing.lastNumLabel, clearing.addChickenBut, clearing.supriseTip);
        Move(clearing.gameInfoG.transform, clearing.totalCoinNum, clearing.killMonNum, clearing.bullentNum);
        Move(clearing.unLockWeaponG.transform, clearing.weaponIcon);
        Move(clearing.unLockSkillG.transform, clearing.skillIcon, clearing.skillContent);
        // The add-chicken window starts hidden.
        clearing.addChicekenWin.gameObject.SetActive(false);
        Panel<ExitPanel>();
    }

    static T Add<T>(string name, Transform parent) where T : Component {
        return (T)Add(typeof(T), name, parent);
    }

    static Component Add(System.Type type, string name, Transform parent) {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        if (type == typeof(UIButton)) {
            // Every button gets a UISprite on its own object, which Player.Show then prints as the
            // button's sprite name.
            go.AddComponent<UISprite>();
        }
        // Every GameObject already has its Transform, so that type returns the object's own
        // transform instead of adding a component.
        return type == typeof(Transform) ? go.transform : go.AddComponent(type);
    }

    static void Move(Transform to, params Component[] widgets) {
        foreach (Component widget in widgets) {
            widget.transform.parent = to;
        }
    }

    // A prefab is an inactive object: its copies are made active.
    static GameObject Prefab(string name) {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static Monster MonsterPrefab(string name) {
        Monster mon = Prefab(name).AddComponent<Monster>();
        // Base stats: 30 HP, which MonsterCommand raises with the wave, and a walk of 2 units a
        // second to the left.
        mon.HP = 30;
        mon.speed = 2;
        mon.gameObject.layer = 10;
        mon.gameObject.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        return mon;
    }

    static T Unit<T>(string name, GameObject parent) where T : MonoBehaviour {
        T unit = Add<T>(name, parent.transform);
        Wire(unit);
        return unit;
    }

    // A panel's view stands under it, hidden until the panel shows it, and its other widgets under the view.
    static T Panel<T>() where T : MonoBehaviour {
        // The panel is named after its type, placed under the UI root and wired like any unit.
        T panel = Unit<T>(typeof(T).Name, ui.gameObject);
        ((GameObject)typeof(T).GetField("view").GetValue(panel)).SetActive(false);
        return panel;
    }

    // Each unset public field of a widget, object or component type gets a child named after it.
    static void Wire(MonoBehaviour behaviour) {
        Transform under = behaviour.transform;
        // Fields that GetFields returns before view become children of the behaviour itself, and
        // those after it become children of the view.
        foreach (FieldInfo field in behaviour.GetType().GetFields()) {
            bool isObject = field.FieldType == typeof(GameObject);
            // Fields that are already set are skipped, and so are types that are neither
            // GameObject nor Component, such as lists and numbers.
            if (field.GetValue(behaviour) != null || !isObject && !typeof(Component).IsAssignableFrom(field.FieldType)) {
                continue;
            }
            // A GameObject field gets a bare child object, and a component field gets a child
            // carrying that component; a UIButton child also gets its UISprite through Add.
            Component c = Add(isObject ? typeof(Transform) : field.FieldType, field.Name, under);
            if (c is MonoBehaviour child) {
                // A child that is itself a MonoBehaviour is wired the same way, so nested widgets
                // get their own children.
                Wire(child);
            }
            field.SetValue(behaviour, isObject ? c.gameObject : c);
            if (field.Name == "view") {
                under = c.transform;
            }
        }
    }
}
