/*
 * Sends the game-flow requests (level start, settlement, card reveal, revive, star reward) through
 * HttpManager coroutines run on MessageHandlerManager, and handles the server replies routed here
 * by their MessageHandler ids. Most replies deserialize a payload, store it in CoreDataManager or
 * PersistenceDataManager, and then open or update a UI screen. The settlement reply and the first
 * three-star reward reply share the showGameSettle flag, so that only one of them opens the
 * end-of-game screen. CurrBattleStar, written by the star update reply, decides whether that
 * screen is the settlement or the fail screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameMessageHandler : MessageHandlerController
{
	/// <summary>
	/// Set by GetFirstThreeStarReward once its reward popup chain takes over opening the end
	/// screen; the next settle reply clears it instead of opening a screen.
	/// </summary>
	private bool showGameSettle;

	public GameMessageHandler()
	{
	}

	public override void DeInitialize()
	{
	}

	public override void Initialize()
	{
	}

	public static void SendGameStart(int _levelID)
	{
		C2S_GameStart gameStart = new C2S_GameStart(_levelID);
		MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(gameStart));
	}

	public static void SendGameSettle(int _levelID)
	{
		C2S_GameSettle gameSettle = new C2S_GameSettle(_levelID);
		MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(gameSettle));
	}

	public static void SendGetAllCards()
	{
		// The battle id comes from CoreDataManager.BattleData rather than a parameter, so
		// BattleData must already hold the current battle.
		C2S_GetGameAllCard cards = new C2S_GetGameAllCard(CoreDataManager.Instance.BattleData.id);
		// Only some senders record their request in HttpManager.lastMessageBase; this one does,
		// and the request stays there until another recording send replaces it.
		HttpManager.lastMessageBase = cards;
		MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(cards));
	}

	public static void BuyRelive(int _id)
	{
		C2S_BuyRelive buyRelive = new C2S_BuyRelive(_id);
		HttpManager.lastMessageBase = buyRelive;
		MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(buyRelive));
	}

	public static void SendGetStarReward(int _id)
	{
		C2S_GetStarReward getReward = new C2S_GetStarReward(_id);
		MessageHandlerManager.Instance.StartCoroutine(HttpManager.instance.ConnectUrl(getReward));
	}

	[MessageHandler(CustomMessageType.GAME_OVER_REWARD_CARD)]
	public void GetRewardCard(CustomMessageBase msg)
	{
		S2C_Cards reward = msg.DeSerialize<S2C_Cards>();
		// Swaps the entries at index 5 and 1 before publishing the cards; the list needs at least
		// six entries or the indexing throws.
		S2C_RewardCard card = reward.cards[5];
		reward.cards[5] = reward.cards[1];
		reward.cards[1] = card;
		CoreDataManager.RewardCards = reward;
	}

	[MessageHandler(CustomMessageType.ENDLESS_GAME_START_SUCCES)]
	public void GetStartGameSucces(CustomMessageBase msg)
	{
		// Clears the random buff that the mall's 1709 reply stores, so a new endless run does not
		// start with the previous one.
		CoreDataManager.RandomBuff = null;
		UIManager.GetUI<MarketViewUI>().StartGameSucces();
	}

	[MessageHandler(CustomMessageType.BATTLE_GAME_START_SUCCED)]
	public void BattleGameStartSucces(CustomMessageBase msg)
	{
		UIManager.GetUI<BattleDetailInfoUI>().StarGmaeSucced();
	}

	[MessageHandler(CustomMessageType.GAME_SETTLE)]
	public void GameSettleSucces(CustomMessageBase msg)
	{
		S2C_FinalScore finallScore = msg.DeSerialize<S2C_FinalScore>();
		CoreDataManager.FinalScore = finallScore;
		CoreDataManager.Instance.GamePlayTimes++;
		// Order matters: the old LastHighScore is copied into HistoryScore before it is
		// overwritten with this run's score, which happens whether or not the new score is higher.
		CoreDataManager.HistoryScore = PersistenceDataManager.Player.LastHighScore;
		PersistenceDataManager.Player.LastHighScore = CoreDataManager.FinalScore.score;
		PersistenceDataManager.Save();//服务器在结算请求后已存档，这里改的分数要再存一次
		// If a first three-star reward was shown, its callback opens the end screen instead, so
		// this reply only resets the flag.
		if (this.showGameSettle)
		{
			this.showGameSettle = false;
		}
		else if (CoreDataManager.CurrBattleStar > 0 || CoreDataManager.Instance.BattleData.type == (int)eBattleType.EndlessBattle || Guidance.instance.IsInGuidance)
		{
			// The settlement screen opens when the run earned at least one star, is an endless
			// battle, or runs under guidance; otherwise the fail screen opens.
			UIManager.GetUI<GameSettlementUI>().ShowUp();
		}
		else
		{
			UIManager.GetUI<GameFailUI>().ShowUp();
		}
	}

	[MessageHandler(1810)]
	public void GameGetAllCard(CustomMessageBase msg)
	{
		S2C_ResultCode result = msg.DeSerialize<S2C_ResultCode>();
		UIManager.GetUI<GameSettlementUI>().ShowAllCard();
	}

	[MessageHandler(1716)]
	public void BuyReliveSucced(CustomMessageBase msg)
	{
		S2C_ResultCode result = msg.DeSerialize<S2C_ResultCode>();
		// Result code 1 takes the revive path; any other code still hides the mask, but ends the
		// run only when ConfirmationWindowStyle is 0.
		if (result.resultCode == 1)
		{
			UIManager.GetUI<MaskViewManager>().Hide();
			UIManager.GetUI<MainGameUI>().ReliceSucced();
		}
		else
		{
			UIManager.GetUI<MaskViewManager>().Hide();
			if (SDKSwitch.Instance.ConfirmationWindowStyle == 0)
			{
				UIManager.GetUI<MainGameUI>().GiveUp();
			}
		}
	}

	[MessageHandler(CustomMessageType.RELIVE_TIMES)]
	public void GetReliveTimes(CustomMessageBase msg)
	{
		S2C_ResultCode result = msg.DeSerialize<S2C_ResultCode>();
		// The revive count is read straight from the generic resultCode field.
		CoreDataManager.Instance.ReliveCount = result.resultCode;
	}

	[MessageHandler(CustomMessageType.BATTLE_STAR_UPDATE)]
	public void UpdateBattleStar(CustomMessageBase msg)
	{
		BattleSceneStar battleStar = msg.DeSerialize<BattleSceneStar>();
		CoreDataManager.CurrBattleStar = battleStar.star;
		CoreDataManager.Instance.UpdateBattleStar(battleStar);
	}

	[MessageHandler(CustomMessageType.FIRST_THREE_STAR_REWARD)]
	public void GetFirstThreeStarReward(CustomMessageBase msg)
	{
		S2C_FirstThreeStar threeStarReward = msg.DeSerialize<S2C_FirstThreeStar>();
		StaticBattleRewardData rewardData = CoreStaticDataManager.instance.GetBattleRewardById(threeStarReward.id);
		// An unknown reward id returns before the flag is set, so the settle reply still opens its
		// own screen.
		if (rewardData == null)
		{
			return;
		}
		this.showGameSettle = true;
		List<string> spriteNames = new List<string>();
		List<int> counts = new List<int>();
		// Each of the five slots is added only when its type is non-zero, keeping spriteNames and
		// counts index-aligned; for example, types 3,0,2,0,0 give two entries.
		if (rewardData.reward1Type != 0)
		{
			UIIconData iconData = new UIIconData();
			spriteNames.Add(iconData.IconSpriteName(rewardData.reward1Id, (eMallType)rewardData.reward1Type));
			counts.Add(rewardData.reward1Amount);
		}
		if (rewardData.reward2Type != 0)
		{
			UIIconData iconData = new UIIconData();
			spriteNames.Add(iconData.IconSpriteName(rewardData.reward2Id, (eMallType)rewardData.reward2Type));
			counts.Add(rewardData.reward2Amount);
		}
		if (rewardData.reward3Type != 0)
		{
			UIIconData iconData = new UIIconData();
			spriteNames.Add(iconData.IconSpriteName(rewardData.reward3Id, (eMallType)rewardData.reward3Type));
			counts.Add(rewardData.reward3Amount);
		}
		if (rewardData.reward4Type != 0)
		{
			UIIconData iconData = new UIIconData();
			spriteNames.Add(iconData.IconSpriteName(rewardData.reward4Id, (eMallType)rewardData.reward4Type));
			counts.Add(rewardData.reward4Amount);
		}
		if (rewardData.reward5Type != 0)
		{
			UIIconData iconData = new UIIconData();
			spriteNames.Add(iconData.IconSpriteName(rewardData.reward5Id, (eMallType)rewardData.reward5Type));
			counts.Add(rewardData.reward5Amount);
		}
		// Runs after all rewards are shown: it opens PopPackGift with id 10001, and when that
		// closes it picks the settlement or fail screen, with no guidance case here, unlike the
		// settle reply.
		EventDelegate func = new EventDelegate(delegate()
		{
			UIManager.GetUI<PopPackGift>().ShowUp(10001, delegate()
			{
				if (CoreDataManager.CurrBattleStar > 0 || CoreDataManager.Instance.BattleData.type == (int)eBattleType.EndlessBattle)
				{
					UIManager.GetUI<GameSettlementUI>().ShowUp();
				}
				else
				{
					UIManager.GetUI<GameFailUI>().ShowUp();
				}
			});
		});
		UIManager.GetUI<RewardViewUI>().ShowOneByOne("首次三星通关奖励", spriteNames, counts, func);
	}

	[MessageHandler(CustomMessageType.NOVICE_PACKS)]
	public void GetNovicePack(CustomMessageBase msg)
	{
		S2C_ResultCode result = msg.DeSerialize<S2C_ResultCode>();
	}

	[MessageHandler(CustomMessageType.UPDATE_STAR_REWARD_GET)]
	public void UpdateStarRewardGet(CustomMessageBase msg)
	{
		S2C_ResultCode result = msg.DeSerialize<S2C_ResultCode>();
		CoreDataManager.Instance.UpdateStarRewardGet(result.resultCode);
		// The BattleMapUI refresh waits for the callback of this non-closing warning.
		UIManager.GetUI<WarnManager>().ShowUpNoClose("领取成功", new EventDelegate(delegate()
		{
			UIManager.GetUI<BattleMapUI>().GetStarRewardSucced();
		}));
	}
}
