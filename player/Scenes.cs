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
        try { Build(name); }
        finally { EngineLoop.EndScene(); }
    }

    static void Build(string name)
    {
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
        main.aniCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.3f, 1f), new Keyframe(0.6f, 0f));

        GameObject camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        CameraCtrl cameraCtrl = camera.AddComponent<CameraCtrl>();
        Obj("CameraIdelPoint");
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
        gameManager.monsterJumpCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));

        Obj("Map").AddComponent<Map>();

        SpawnPool effects = Obj("Effect").AddComponent<SpawnPool>();
        effects.poolName = "Effect";
        string effectDir = Path.Combine(AppContext.BaseDirectory, "Resources", "Effect");
        if (Directory.Exists(effectDir))
            effects.prefabs = Directory.GetFiles(effectDir, "*.json").OrderBy(f => f)
                .Select(f => Resources.Load<Transform>("Effect/" + Path.GetFileNameWithoutExtension(f))).ToList();
    }
}
