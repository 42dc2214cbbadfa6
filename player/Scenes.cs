/*
 * Builds the game's scenes in code, creating GameObjects and setting the component fields they
 * need. Start registers the level names and makes Build Application's scene loader, so later scene
 * loads come back into Build, and it builds the first scene itself between EngineLoop.BeginScene
 * and EndScene. MainScene wires the UI root, player, camera, network handlers, game manager, map,
 * level map and effect pool, and several components share the same camera and player objects.
 */
using System;
using System.IO;
using System.Linq;
using PathologicalGames;
using UnityEngine;

// Unity 场景的内容：开场场景 MediaController 与主场景 MainScene，全部对象建好后才 Awake
public static class Scenes
{
    public static readonly string[] Levels = { "MediaController", "MainScene" };

    /// <summary>Builds the first scene; Application.LoadLevel builds the later ones.</summary>
    public static void Start(string name)
    {
        Application.levelNames = Levels;
        Application.sceneLoader = Build;
        EngineLoop.BeginScene();
        // EndScene is in finally, so the scene is closed even when building throws.
        try { Build(name); }
        finally { EngineLoop.EndScene(); }
    }

    static void Build(string name)
    {
        // Any name other than MainScene builds the intro scene.
        if (name == "MainScene") MainScene();
        else Obj("MediaController").AddComponent<MediaController>();
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    static void MainScene()
    {
        GameObject uiRoot = Obj("UI Root");
        uiRoot.AddComponent<UIRoot>();
        Obj("Camera", uiRoot).AddComponent<UICamera>();
        Obj("UIManager").AddComponent<UIManager>();

        MainScene main = Obj("MainScene").AddComponent<MainScene>();
        main.mapObs = new[] { Obj("scene_city_Anim", null, false), Obj("scene_city_Main", null, false) };
        // The curve rises from 0 to 1 by time 0.3 and falls back to 0 at 0.6.
        main.aniCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.3f, 1f), new Keyframe(0.6f, 0f));

        // 跑酷中的角色整体（RoleMoveCtrl），镜头动画目标挂在它下面
        GameObject player = Obj("Player");
        RoleMoveCtrl mover = player.AddComponent<RoleMoveCtrl>();
        mover.playerPoint = new[] { Obj("P0", player).transform, Obj("P1", player).transform };
        // P0 stays at Player's origin, and P1 sits at x 1.5, z -1.5 from it.
        mover.playerPoint[1].localPosition = new Vector3(1.5f, 0f, -1.5f);
        Obj("CameraIdelPoint", player);
        GameObject animTarget = Obj("AnimTarget", player);
        Animation cameraAnim = animTarget.AddComponent<Animation>();
        // Both camera clips are 2 seconds long; the same Animation is handed to CameraCtrl as
        // cameraAnim below.
        cameraAnim.clips.Add(new AnimationClip { name = "Camera_Skill", length = 2f });
        cameraAnim.clips.Add(new AnimationClip { name = "Camera_GameOver", length = 2f });
        animTarget.AddComponent<CameraAnimationEvent>();

        GameObject camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        CameraCtrl cameraCtrl = camera.AddComponent<CameraCtrl>();
        cameraCtrl.cameraAnim = cameraAnim;
        cameraCtrl.animTarget = animTarget.transform;
        cameraCtrl.playerTarget = new[] { Obj("PlayerTarget", player).transform };
        cameraCtrl.openingAmin = camera.AddComponent<OpeningAmin>();
        cameraCtrl.animParame = camera.AddComponent<AnimationParameter>();
        cameraCtrl.skyMat = new Material(Shader.Find("Skybox"));
        // RoleModPa gets layer 8 and no children here; Commands.Show lists whatever models end up
        // under it.
        Obj("RoleModPa").layer = 8;

        GameObject network = Obj("NetworkManager");
        network.AddComponent<PlayerMessageHandler>();
        network.AddComponent<RankingMessageHandler>();
        network.AddComponent<RoleMessageHandler>();
        network.AddComponent<TaskMessageHandler>();
        network.AddComponent<VIPMessageHandler>();
        network.AddComponent<GameMessageHandler>();
        network.AddComponent<ItemBagMessageHandler>();
        network.AddComponent<MallMessageHandler>();
        network.AddComponent<MessageHandlerManager>();

        GameManager gameManager = Obj("GameManager").AddComponent<GameManager>();
        gameManager.mainCamera = cameraCtrl;
        gameManager.playerParent = player.transform;
        gameManager.monsterJumpCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));

        Map map = Obj("Map").AddComponent<Map>();
        map.mapParent = Obj("MapParent").transform;
        map.itemPa = Obj("ItemPa");
        map.monsterPa = Obj("MonsterPa");
        // The road prefab is cloned from Resources and the clone is renamed to the prefab's name;
        // roadCtrlLst must already have a slot 0.
        map.roadCtrlLst[0] = UnityEngine.Object.Instantiate(Resources.Load<RoadCtrl>("MainGame/Map/scene_city_03"));
        map.roadCtrlLst[0].name = "scene_city_03";

        SelectLevel selectLevel = Obj("SelectLevel").AddComponent<SelectLevel>();
        selectLevel.mapCamera = camera.GetComponent<Camera>();
        selectLevel.cameraTargetPos = Obj("MapCameraPos").transform;

        SpawnPool effects = Obj("Effect").AddComponent<SpawnPool>();
        effects.poolName = "Effect";
        // Effect prefabs are found by listing the *.json files in Resources/Effect beside the
        // program, sorted by path, and loading each by its bare name, e.g.
        // Resources/Effect/hit.json loads "Effect/hit"; without that folder the pool's prefabs
        // stay as they were.
        string effectDir = Path.Combine(AppContext.BaseDirectory, "Resources", "Effect");
        if (Directory.Exists(effectDir))
            effects.prefabs = Directory.GetFiles(effectDir, "*.json").OrderBy(f => f)
                .Select(f => Resources.Load<Transform>("Effect/" + Path.GetFileNameWithoutExtension(f))).ToList();
    }
}
