/*
 * Controller for the main scene. Awake seeds default sound settings. Start shows the two map
 * objects and then either finishes login at once or shows the login view after two seconds. Each
 * frame, Escape opens the exit dialog or pauses a running game, and outside a game a click effect
 * is spawned at the pointer. LoginSuccess restores the camera, runs any pending loginAction or
 * else opens guidance or the main panels, and then starts the energy timer.
 */
using UnityEngine;
using System.Collections;
using Umeng;

/// <summary>
/// 场景内容
/// </summary>
public class MainScene : MonoBehaviour
{
    public static MainScene instance;

    /// <summary>
    /// True when any owned role (id not 0) has a roleId that gives 103 under integer division by
    /// 100, which means a roleId from 10300 to 10399.
    /// </summary>
    public bool isGetKitty
    {
        get
        {
            for (int i = 0; i < CoreDataManager.RoleBack.rolesBack.Length; i++)
            {
                if (CoreDataManager.RoleBack.rolesBack[i].roleId / 100 == 103 && CoreDataManager.RoleBack.rolesBack[i].id != 0)
                {
                    return true;
                }
            }
            return false;
        }
    }
    public AnimationCurve aniCurve;
    public GameObject[] mapObs;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Awake()
    {
        // Keys are written only when missing, so music and effects default to on (1) and a saved
        // choice is never overwritten.
        if (!PlayerPrefs.HasKey("OpenBGMusic"))
        {
            PlayerPrefs.SetInt("OpenBGMusic", 1);
        }
        if (!PlayerPrefs.HasKey("OpenSoundEffect"))
        {
            PlayerPrefs.SetInt("OpenSoundEffect", 1);
        }
    }

    IEnumerator Start()
    {
        // The static instance is set in Start, not Awake, so code that runs before this Start
        // still sees the previous value.
        instance = this;

        mapObs[0].SetActive(true);
        mapObs[1].SetActive(true);



        SoundManager.instance.StopBGMusic();

        // After login has succeeded once, reloading this scene, as GameFailUI does, skips both the
        // delay and the login view.
        if (CoreDataManager.LoginSucces)
        {
            LoginSuccess();
        }
        else
        {
            yield return new WaitForSeconds(2);

            Debug.Log(CoreStaticDataManager.instance);
            UIManager.GetUI<LoginViewUI>().ShowUp();
        }

    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))//退出游戏
        {
            // With no running game, Escape opens the exit dialog. During a started game it pauses,
            // and in any other state it is ignored.
            if (GameManager.gameBase == null)
            {
              UIManager.GetUI<ExitViewUI>().ShowUp();
            }
            else
            {
                if (MainGameBase.GameStart)
                {
                    UIManager.GetUI<MainGameUI>().GamePause();
                }
            }
        }

        if (GameManager.gameBase == null)
        {
            // This reads as a mouse click, or a touch that has just begun.
            if (Input.GetMouseButtonDown(0) || Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
            {

                EffectCtrl btnEffect = EffectManager.instance.GetEffect(59005).gameObject.GetComponent<EffectCtrl>();
                btnEffect.transform.parent = GameObject.Find("UI Root").transform;
                btnEffect.transform.localScale = Vector3.zero;

                Vector2 pos = Vector2.zero;
                // The pointer is normalized to -0.5..0.5 around the screen center and then scaled
                // by the UI root's manual width and active height. A click at (1440, 540) on a
                // 1920x1080 screen gives (0.25, 0), which places the effect a quarter of the UI
                // width right of center.
                pos.x = UICamera.lastEventPosition.x / Screen.width - 0.5f;
                pos.y = UICamera.lastEventPosition.y / Screen.height - 0.5f;
                btnEffect.gameObject.transform.localPosition = new Vector3(UIRoot.list[0].manualWidth * pos.x, UIRoot.list[0].activeHeight * pos.y, 0);
                btnEffect.PlayEffect();
            }
        }
    }

    void OnApplicationPause(bool _state)
    {
    
        // The game pauses only when the app goes to the background during a started game.
        if (_state && GameManager.gameBase != null && MainGameBase.GameStart)
        {
            UIManager.GetUI<MainGameUI>().GamePause();
        }
 
    }

    public void onDestory()
    {

    }

    /// <summary>
    /// 登陆以后获取红点信息
    /// </summary>
    public static void GetInitInfo()
    {
        //红点信息获取
        MallMessageHandler.SendGetStoreInfo();
        VIPMessageHandler.SendGetVipInfo();
        TaskMessageHandler.SendGetTaskInfo();
        PlayerMessageHandler.SendSignInTotalDays();
        RankingMessageHandler.SendRankInfo();
    }

 

    /// <summary>
    /// 登陆成功之后
    /// </summary>
    public static void LoginSuccess()
    {
        // A pending loginAction takes priority. It runs once and is then cleared so a later login
        // does not repeat it, and the return skips guidance and the LoginSucces update.
        if (CoreDataManager.Instance.loginAction != null)
        {
            Guidance.instance.DestoryCamera();
            GameManager.instance.mainCamera.ResetMainSenceCamera();
            UIManager.GetUI<LoginViewUI>().Hide();
            CoreDataManager.Instance.loginAction();
            CoreDataManager.Instance.loginAction = null;
            
            UIManager.Instance.EnergyTimeDown();
            return;
        }
        else if (CoreDataManager.LoginSucces)
        {
            GameManager.instance.mainCamera.ResetMainSenceCamera();
        }
        else
        {
            //摄像机动画
            GameManager.instance.mainCamera.StartCoroutine(GameManager.instance.mainCamera.CameraAnim());
        }
        //引导判断
        if (CoreDataManager.Instance.GuidanceIndex > 0 && CoreDataManager.Instance.GuidanceIndex < CONST_DATA.MAX_GUAIDANCE_INDEX)
        {
            // Guidance runs only for an index strictly between 0 and MAX_GUAIDANCE_INDEX. The
            // bottom panel is shown and then hidden at once, which runs its show path but leaves
            // it off screen.
            UIManager.GetUI<MainSceneBottomUI>().ShowUp();
            UIManager.GetUI<MainSceneBottomUI>().Hide();
            
                    // Indices above 5 re-enter guidance at step 5.
                    if (CoreDataManager.Instance.GuidanceIndex <= 5)
                    {
                        Guidance.instance.GuideanceEnter(CoreDataManager.Instance.GuidanceIndex);
                    }
                    else
                    {
                        Guidance.instance.GuideanceEnter(5);
                    }
        }
        else
        {
            Guidance.instance.DestoryCamera();

            UIManager.GetUI<LoginViewUI>().Hide();
            UIManager.GetUI<MainSceneBottomUI>().ShowUp();
            UIManager.GetUI<MainSceneTopUI>().ShowUp();
      
        }
        UIManager.Instance.EnergyTimeDown();
        // Set last, so a later reload of the scene goes straight to LoginSuccess from Start.
        CoreDataManager.LoginSucces = true;
    }
}
