/*
 * Builds and drives the end-of-battle results panel. The constructor instantiates the panel
 * prefab, wires its buttons, lights the earned stars and wraps each child card in a
 * GameRewardCard. ShowUp then plays the entry animation and flips the cards one after another;
 * picking a card starts the TimeDown countdown. When that bar empties, the middle button appears
 * and may open a purchase by chance. Cards reach their panel through UIManager.GetUI rather than a
 * stored reference, and the isGet, isInThisView and SelectCard flags plus the static CardCoin
 * total carry state between these steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class GameSettlementUI
{
    #region 属性
    private GameObject m_thisObj;
    private UIItemManager m_uiItemManager;
    /// <summary>
    /// 回退按钮对象
    /// </summary>
    public GameObject BackBtnObj;
    /// <summary>
    /// 分数空间
    /// </summary>
    private NumberChangeEff m_numEff;

    public NumberChangeEff m_coinEff;
    /// <summary>
    /// 显示卡牌父级
    /// </summary>
    private GameObject cardsParent;
    /// <summary>
    /// 游戏奖励卡
    /// </summary>
    public List<GameRewardCard> gameRewardCard;
    /// <summary>
    /// 以选择卡牌
    /// </summary>
    public bool SelectCard;
    /// <summary>
    /// 是否在这个面板
    /// </summary>
    private bool isInThisView = false;
    /// <summary>
    /// 读条时间
    /// </summary>
    public float loadTime;
    /// <summary>
    /// 已经领取了
    /// </summary>
    private bool isGet;
    private bool isInPay;
    #endregion

    #region 构造方法
    public GameSettlementUI()
    {
        // Clears the running coin total that ShowGet adds to, since it is static and would
        // otherwise carry over from the previous settlement.
        GameRewardCard.CardCoin = 0;
        m_thisObj = NGUITools.AddChild(GameObject.Find("UI Root"), Resources.Load<GameObject>("UI/MainGame/GameSettlementUI"));        
        m_uiItemManager = m_thisObj.GetComponent<UIItemManager>();


        m_uiItemManager["Btn_FullGet"] = new EventDelegate(() =>
        {
            ShowAllBtn();
        });

        m_uiItemManager["Btn_Back02"] = new EventDelegate(() =>
        {
            //默认为副本
            Back2Map();
        });
        m_uiItemManager["Btn_ClosePop"] = new EventDelegate(() =>
        {
           
            closePop();
        });
        BackBtnObj = m_uiItemManager["Obj_Back"] as GameObject;
        cardsParent = m_uiItemManager["Card_Parent"] as GameObject;
        m_numEff = new NumberChangeEff(m_uiItemManager, "Label_Score");
        m_coinEff = new NumberChangeEff(m_uiItemManager, "Label_Coin");

        // Shows the first CurrBattleStar star objects and hides the rest: with CurrBattleStar 2,
        // Obj_Star_1 and Obj_Star_2 are activated and every later one is deactivated. During
        // guidance the constructor returns here, so the reward-card list is not built; ShowUp's
        // guidance branch also stops before the cards are used.
        for (int i = 0; i < CONST_DATA.MAX_BATTLE_STAR; i++)
        {
            if(Guidance.instance.IsInGuidance)
            {
                return;
            }
            if (i < CoreDataManager.CurrBattleStar)
            {
                (m_uiItemManager["Obj_Star_" + (i + 1)] as GameObject).SetActive(true);
            }
            else
            {
                (m_uiItemManager["Obj_Star_" + (i + 1)] as GameObject).SetActive(false);
            }
        }
        var uiManagers = cardsParent.GetComponentsInChildren<UIItemManager>();
        gameRewardCard = new List<GameRewardCard>();
        for (int i = 0; i < uiManagers.Length; i++)
        {
            gameRewardCard.Add(new GameRewardCard(uiManagers[i]));
        }
        // Sorts cards by their object names read as integers, so "10" follows "9"; each name must
        // parse, and the same number indexes the reward list in the GameRewardCard constructor.
        gameRewardCard = gameRewardCard.OrderBy(card => int.Parse(card.uiObj.name)).ThenBy(card => int.Parse(card.uiObj.name)).ToList();

    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void Init()
    {
    }
    #endregion
    #region 方法
    /// <summary>
    /// Resets the countdown length and claim flags, then unregisters the panel from UIManager
    /// before destroying its GameObject.
    /// </summary>
    public void Hide()
    {
        loadTime = 5;
        isInPay = false;
        isGet = false;
        m_thisObj.SetActive(false);
        UIManager.RemoveOneUI<GameSettlementUI>();
        GameObject.Destroy(m_thisObj);
    }
    public void ShowUp()
    {
        Umeng.GA.FinishLevel(CoreDataManager.Instance.BattleData.id.ToString());
        loadTime = 5;
        isInThisView = true;            
        isGet = false;
        (m_uiItemManager["Obj_Btn02"] as GameObject).SetActive(false);
        m_uiItemManager["Label_Price"] = CoreDataManager.Instance.BattleData.costGetAllCards;
        // Only a switch value of 2 hides the price; 1 and any other value show it.
        if (SDKSwitch.Instance.IsShowDiamonds == 1)
            (m_uiItemManager["Obj_Price"] as GameObject).SetActive(true);
        else if (SDKSwitch.Instance.IsShowDiamonds == 2)
            (m_uiItemManager["Obj_Price"] as GameObject).SetActive(false);
        else
            (m_uiItemManager["Obj_Price"] as GameObject).SetActive(true);

        // In guidance the back button is wired at once, the play count is raised and the guide
        // step fires, and the card animation is skipped entirely.
        if (Guidance.instance.IsInGuidance)
        {
            m_uiItemManager["Btn_Back"] = new EventDelegate(() =>
              {
                  //默认为副本
                  Back2Map();
              });
            CoreDataManager.Instance.GamePlayTimes++;
            Guidance.instance.GuideanceEnter((int)GuidEventHappen.Game10OK);
            GameManager.gameBase.CanForwardMove = false;
            return;
        }
        else
        {
            Init();
        }
        // The record marker appears only in endless battles, when the final score reaches or beats
        // the stored best; a tie still shows it.
        if(CoreDataManager.Instance.BattleData.type ==(int)eBattleType.EndlessBattle)
        {
            (m_uiItemManager["Obj_History"] as GameObject).SetActive(CoreDataManager.HistoryScore <= CoreDataManager.FinalScore.score ? true : false);
        }
        else
        {
            (m_uiItemManager["Obj_History"] as GameObject).SetActive(false);
        }
        TweenScale twScale = UIAnimationManager.Instance.Effect_GetViewTwScale(m_thisObj);
        // Clearing first keeps earlier title-animation callbacks from firing again on the same
        // tween.
        twScale.onFinished.Clear();
        twScale.AddOnFinished(new EventDelegate(() =>
        {
           (m_uiItemManager["Obj_Title"] as GameObject).GetComponent<Animation>().Play();
        }));
        m_uiItemManager.StartCoroutine(CardAnim());
    }

    /// <summary>
    /// Flips the first six cards 0.25 s apart, so about 1.5 s pass before any card accepts clicks;
    /// the list must hold at least six cards. Only after that are the card buttons wired, the score
    /// and coin labels counted up from zero, and the back button enabled, so the panel cannot be
    /// left before the flips finish.
    /// </summary>
    private IEnumerator CardAnim()
    {
        for (int i = 0; i < 6; i++)
        {
            gameRewardCard[i].anim.Play();
            yield return new WaitForSeconds(0.25f);
        }
        foreach (var card in gameRewardCard)
        {
            card.SetBtnEvent();
        }
        m_numEff.orginNum = 0;
        m_numEff.tarNum = CoreDataManager.FinalScore.score;
        m_uiItemManager.StartCoroutine(NumberChangeEff.UIEffect_NumChange(m_numEff));
        m_coinEff.orginNum = 0;
        m_coinEff.tarNum = CoreDataManager.FinalScore.coin;
        m_uiItemManager.StartCoroutine(NumberChangeEff.UIEffect_NumChange(m_coinEff));

        m_uiItemManager["Btn_Back"] = new EventDelegate(() =>
        {
            //默认为副本
            Back2Map();
        });
    }
    /// <summary>
    /// 显示全部卡牌里的牌
    /// </summary>
    public void ShowAllBtn()
    {
        // Setting isGet stops a running TimeDown and makes ShowBtn02 skip its purchase roll.
        isGet = true;
        GameMessageHandler.SendGetAllCards();
    }
    public void ShowAllCard()
    {
        // The loop bound comes from the registered panel while the indices go into this instance's
        // list, so both must be the same object. Cards already revealed by a pick keep their face,
        // because ShowCard returns once isShow is set.
        for (int i = 0; i < UIManager.GetUI<GameSettlementUI>().gameRewardCard.Count; i++)
        {
            gameRewardCard[i].ShowCard(gameRewardCard[i].cardInfo);
        }
        // Waits one Normal_Animation length, read from the first card, before claiming. For
        // players with vipLevel 0 or below, the VIP card stays unclaimed and shows a warning on
        // click. Every other card goes through ShowGet, which also adds coin rewards to the total.
        m_uiItemManager.StartCoroutine(TimerControl.Timer(new TimerControl(gameRewardCard[0].anim.GetClip("Normal_Animation").length, 0), null, null, () =>
            {
                for (int i = 0; i < gameRewardCard.Count; i++)
                {
                    if (CoreDataManager.PlayerInfoData.vipLevel <= 0 && gameRewardCard[i].isVipCard)
                    {
                        UIManager.GetUI<GameSettlementUI>().gameRewardCard[i].uiManager["Btn_Normal"] = new EventDelegate(() =>
                        {
                            UIManager.GetUI<WarnManager>().ShowUp("您不是VIP玩家，\n不能领取VIP专属奖励。", null, "成为VIP");
                        });
                    }
                    else
                    {
                        gameRewardCard[i].ShowGet();
                    }
                }                
             }));
        (m_uiItemManager["Obj_FullGet"] as GameObject).GetComponent<UIEventTrigger>().onClick.Clear();
        
    }

    /// <summary>
    /// Every branch releases game data and reloads MainScene. The guidance battle queues the novice
    /// pack, other non-endless battles queue the battle map, and endless battles leave loginAction
    /// as it was. Application.LoadLevel completes at the end of the frame, so the assignment after
    /// it still happens before the switch.
    /// </summary>
    private void Back2Map()
    {
        if (CoreDataManager.Instance.BattleData.type == (int)eBattleType.EndlessBattle)
        {
            GameManager.instance.ReleaseGameData();
            Application.LoadLevel("MainScene");
        }
        else if (CoreDataManager.Instance.BattleData.type == (int)eBattleType.GuidanceBattle)
        {
            GameManager.instance.ReleaseGameData();
            Application.LoadLevel("MainScene");
            CoreDataManager.Instance.loginAction = UIManager.Instance.LoginShowNovicePack;
        }
        else
        {
            GameManager.instance.ReleaseGameData();
            Application.LoadLevel("MainScene");
            CoreDataManager.Instance.loginAction = UIManager.Instance.LoginShowBattleMap;
        }
    }

    /// <summary>
    /// 显示中间的按钮
    /// </summary>
    private void ShowBtn02()
    {
        (m_uiItemManager["Obj_Btn02"] as GameObject).SetActive(true);
        if (isGet)
            return;
        // Random.Range with ints excludes the upper bound, so k runs from 0 to 100. With
        // PopPointRate 30, 31 of the 101 values pass, about a 31% chance of the purchase prompt
        // two seconds later.
        int k = UnityEngine.Random.Range(0, 101);
        if(k <= SDKSwitch.Instance.PopPointRate)
        {
            TimerControl timer = new TimerControl(2, 0);
            m_uiItemManager.StartCoroutine(TimerControl.Timer(timer, null, null, () =>
            {
                BuyPack();
            }));
        }        
    }

    private void BuyPack()
    {
        // The purchase is skipped only when the panel is out of view and no payment is pending;
        // either flag being true lets it through.
        if (!isInThisView && !isInPay)
        {
            return;
        }
        isInPay = true;
        IAPController.instance.Pay(10005, null, null);
    }

    /// <summary>
    /// Drains FillAmt_Bar from 1 toward 0 over _maxTime seconds; with 5 seconds, the fill is 0.5
    /// after 2.5 s. It quits silently if the panel leaves view or a full claim sets isGet. Only a
    /// countdown that runs out reveals the middle button.
    /// </summary>
    public IEnumerator TimeDown(float _maxTime)
    {
        if (!isInThisView)
        {
            yield break;
        }
        float maxTime = _maxTime;
        float time = maxTime;
        while (time > 0)
        {
            if (!isInThisView)
            {
                yield break;
            }
            else if (isGet)
            {
                yield break;
            }
            time -= Time.deltaTime;
            m_uiItemManager["FillAmt_Bar"] = time / maxTime;
            yield return new WaitForFixedUpdate();
        }
        ShowBtn02();
    }
    /// <summary>
    /// 关闭在线时长面板
    /// </summary>
    private void closePop()
    {
        // Closing the popup restarts the countdown with 10 seconds instead of the 5 set in ShowUp,
        // and loadTime keeps the longer value afterwards.
        loadTime = 10;
        (m_uiItemManager["Obj_Btn02"] as GameObject).SetActive(false);
        m_uiItemManager.instance.StartCoroutine(TimeDown(loadTime));
    }
    #region enum
    /// <summary>
    /// Values compared with the reward's rewardType; only Coin is checked, in ShowGet.
    /// </summary>
    enum eRewardType
    {
        Coin = 1,
        EnergyCan = 2,
        Item = 3,
    }
    #endregion

    /// <summary>
    /// Wraps one card object. Its numeric name is both its sort key and its index into
    /// CoreDataManager.RewardCards.cards, and the card named "5" is the VIP-only one. isShow and
    /// isGet make ShowCard and ShowGet run at most once per card.
    /// </summary>
    public class GameRewardCard
    {
        public UIItemManager uiManager;

        public GameObject uiObj;

        public Animation anim;

        public bool isShow;

        public bool isGet;

        public bool isVipCard;

        public S2C_RewardCard cardInfo;

        public GameRewardCard(UIItemManager _manager)
        {
            isShow = false;
            isGet = false;
            uiManager = _manager;
            uiObj = _manager.gameObject;
            anim = uiObj.GetComponent<Animation>();
            // int.Parse throws if the object name is not a number, and the number must be a valid
            // index into the reward list.
            cardInfo = CoreDataManager.RewardCards.cards[int.Parse(uiObj.name)];
            if (uiObj.name == "5")
            {
                isVipCard = true;
            }
        }

        /// <summary>
        /// Running coin total over all coin cards claimed in this settlement; shared by every card
        /// and reset in the panel constructor.
        /// </summary>
        public static int CardCoin = 0;
        /// <summary>
        /// 设置按钮的触发事件
        /// </summary>
        public void SetBtnEvent()
        {
            uiManager["Btn_Normal"] = new EventDelegate(() =>
             {
                 // VIP cards ignore direct picks, and SelectCard on the registered panel limits
                 // the player to one pick.
                 if (isVipCard || UIManager.GetUI<GameSettlementUI>().SelectCard)
                 {
                     return;
                 }
                 UIManager.GetUI<GameSettlementUI>().SelectCard = true;
                 uiManager.StartCoroutine(UIManager.GetUI<GameSettlementUI>().TimeDown(UIManager.GetUI<GameSettlementUI>().loadTime));
                 // Swaps this card's reward with card 0's, so the clicked card always shows the
                 // first entry of the reward list. Clicking card 3 shows cards[0] there and moves
                 // cards[3] to card 0; clicking card 0 changes nothing.
                 S2C_RewardCard card = cardInfo;
                 cardInfo = UIManager.GetUI<GameSettlementUI>().gameRewardCard[0].cardInfo;
                 ShowCard(cardInfo);
                 UIManager.GetUI<GameSettlementUI>().gameRewardCard[0].cardInfo = card;
                 // After the flip animation, the picked card is claimed and every other card is
                 // revealed with its possibly swapped info. Those cards stay unclaimed, except
                 // that VIP players also claim the VIP card. For other players, the VIP card gets
                 // a warning with a payment button.
                 uiManager.StartCoroutine(TimerControl.Timer(new TimerControl(anim.GetClip("Normal_Animation").length, 0), null, null, () =>
                 {
                     ShowGet();
                     for (int i = 0; i < UIManager.GetUI<GameSettlementUI>().gameRewardCard.Count; i++)
                     {
                         UIManager.GetUI<GameSettlementUI>().gameRewardCard[i].ShowCard(UIManager.GetUI<GameSettlementUI>().gameRewardCard[i].cardInfo);
                         if (CoreDataManager.PlayerInfoData.vipLevel > 0 && UIManager.GetUI<GameSettlementUI>().gameRewardCard[i].isVipCard)
                         {
                             UIManager.GetUI<GameSettlementUI>().gameRewardCard[i].ShowGet();
                         }
                         else if (UIManager.GetUI<GameSettlementUI>().gameRewardCard[i].isVipCard)
                         {
                             UIManager.GetUI<GameSettlementUI>().gameRewardCard[i].uiManager["Btn_Normal"] = new EventDelegate(() =>
                             {
                                 UIManager.GetUI<WarnManager>().ShowUp("您不是VIP玩家，\n不能领取VIP专属奖励。", new EventDelegate(() =>
                                 {
                                     IAPController.instance.Pay(10005, null, null);
                                 }), "成为VIP");
                             });
                         }
                     }
                 }));

             });
        }
        /// <summary>
        /// 显示这个卡片
        /// </summary>
        /// <param name="_cardInfo">卡片信息</param>
        public void ShowCard(S2C_RewardCard _cardInfo)
        {
            // Returns at once if the card is already revealed, so a pick followed by a full claim
            // does not replay the animation or change the face.
            if (isShow)
            {
                return;
            }
            isShow = true;
            (uiManager["Obj_Normal"] as GameObject).GetComponent<UIEventTrigger>().onClick.Clear();
            // Uses the passed info rather than the cardInfo field; every caller passes the card's
            // own info after any swap.
            uiManager["Sprite_Icon"] = new UIIconData().IconSpriteName(_cardInfo.rewardId,(eMallType)_cardInfo.rewardType);
            uiManager["Label_Count"] = _cardInfo.rewardAmount;
            anim.GetComponent<Animation>().Play("Normal_Animation");
        }

        /// <summary>
        /// 显示卡都被领取了
        /// </summary>
        public void ShowGet()
        {
            if (isGet)
            {
                return;
            }
            isGet = true;
            // Coin rewards animate the coin label from the old running total to the new one. With
            // CardCoin 0 and a 50-coin card the label counts 0 to 50; a later 30-coin card counts
            // 50 to 80, prefixed by the battle's coin result and " + ".
            if (cardInfo.rewardType == (int)eRewardType.Coin)
            {
                Debug.Log(CardCoin);
                UIManager.GetUI<GameSettlementUI>().m_coinEff.orginNum = CardCoin;
                CardCoin = CardCoin + cardInfo.rewardAmount;
                UIManager.GetUI<GameSettlementUI>().m_coinEff.tarNum = CardCoin;
                uiManager.StartCoroutine(NumberChangeEff.UIEffect_GameRewardCoinNumChange(UIManager.GetUI<GameSettlementUI>().m_coinEff, CoreDataManager.FinalScore.coin +" + "));
            }
            (uiManager["Obj_Get"] as GameObject).SetActive(true);
        }

    }

    #endregion
}
