/*
 * Builds the scene in code and wires each script field to the objects it makes. It creates the
 * manager object with its four screens and their texts, an inactive bullet prefab, and the player
 * with its bullet spawn and camera anchors. It also creates the camera and the monster.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Does the Inspector's part: builds the game's scene and wires the scripts' fields.
/// </summary>
public static class Scene
{
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var made = new GameObject(name);
        // The parent is set before the position, so x, y and z are world coordinates. With the
        // player at the origin and unturned, "BulletSpawn" at (0, 0, 1) is also one unit ahead in
        // local terms.
        made.transform.parent = parent?.transform;
        made.transform.position = new Vector3(x, y, z);
        return made;
    }

    public static GameManager Build()
    {
        var managerObject = Make("GameManager");
        var ui = managerObject.AddComponent<UIManager>();
        // On an active object AddComponent sends Awake and OnEnable at once, before any field
        // below is set. Only Start, in the first Host.Frame, sees the wired fields.
        var gm = managerObject.AddComponent<GameManager>();
        ui.playingUI = Make("playing");
        ui.winUI = Make("win");
        ui.lostUI = Make("lost");
        ui.scoreUI = Make("score");
        gm.playerblood_text = Make("PlayerBlood", ui.playingUI).AddComponent<Text>();
        gm.monsterblood_text = Make("MonsterBlood", ui.playingUI).AddComponent<Text>();
        gm.timer_text = Make("Timer", ui.playingUI).AddComponent<Text>();
        gm.Invincible_item = Make("Invincible", ui.playingUI);
        gm.Invincible_item.SetActive(false);
        var field = Make("NameField", ui.winUI);
        gm.username_field = field.AddComponent<InputField>();
        gm.username_input = Make("Text", field).AddComponent<Text>();
        gm.Worning_text = Make("Warning", ui.winUI);
        gm.Worning_text.SetActive(false);
        // Ten Name and ten Time texts are made, each tagged after creation. FindGameObjectsWithTag
        // sees them only while the score screen is active.
        foreach (var tag in new[] { "Name", "Time" })
            for (int i = 0; i < 10; i++) Make(tag + i, ui.scoreUI).AddComponent<Text>().gameObject.tag = tag;
        ui.showPlayingUI();

        var bullet = Make("Bullet");
        bullet.tag = "Bullet";
        bullet.SetActive(false); //a prefab, not in play
        // Being inactive, the prefab gets no Awake, Update or collisions here; copies made by
        // Instantiate do.
        var bulletCollider = bullet.AddComponent<Collider>();
        // With the player's default 0.5 and the monster's 1.5, a bullet touches them within 0.6
        // and 1.6 units of their centres.
        bulletCollider.radius = 0.1f;
        bulletCollider.isTrigger = true;
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<BulletBehaviour>();

        var player = gm.Player = Make("Player");
        player.AddComponent<Collider>();
        var spawn = Make("BulletSpawn", player, 0, 0, 1);
        spawn.AddComponent<PlayerRotate>();
        var weapon = player.AddComponent<PlayerWeapon>();
        weapon.bulletPrefab = bullet;
        weapon.bulletSpawn = spawn.transform;

        var cam = Make("Main Camera", null, 0, 2, -4);
        cam.AddComponent<Camera>();
        var cameraMove = cam.AddComponent<CameraMove>();
        cameraMove.player = player;
        // One object serves as both the position and the rotation anchor of each camera mode.
        cameraMove.normal_pos = cameraMove.normal_rot = Make("normal", player, 0, 2, -4);
        cameraMove.talk_pos = cameraMove.talk_rot = Make("talk", player, 1, 1.5f, 2);
        cameraMove.shoot_p = cameraMove.shoot_r = Make("shoot", player, 0.5f, 1.5f, -1.5f);
        cameraMove.shootCenter = Make("Crosshair", cam);
        cameraMove.talk_box = Make("TalkBox", cam);
        cameraMove.talk_box.SetActive(false);
        var move = player.AddComponent<playerMove>();
        move.cameraControl = move.player_cam = cam;

        var monster = gm.Monster = Make("Fubuzilla", null, 0, 0, 25);
        monster.AddComponent<Collider>().radius = 1.5f;
        monster.AddComponent<NavMeshAgent>();
        var ai = monster.AddComponent<AiWalking>();
        ai.target = player;
        ai.GM = managerObject;
        monster.AddComponent<RandomTimer>().FubuWalking = monster;
        return gm;
    }

    // Runs frames of 1/60 s for that long.
    public static void Wait(float seconds)
    {
        // Frames are rounded to whole sixtieths: 0.5 s runs 30 frames, and anything under 1/120 s
        // runs none.
        for (int i = 0; i < Math.Round(seconds * 60); i++) Host.Frame(1 / 60f);
    }
}
