/*
 * Server-side handlers that start an endless run or a numbered scene, settle the run into score,
 * coins, energy cans, stars and reward cards, and pay out star-total, all-cards and rookie
 * packages. Every handler takes a JSON string, reads and changes the one player record from
 * PersistenceDataManager.Player, and returns a JSON-serialised PackageMessage that collects update
 * or error messages. A start must come before its settlement. game/start fills player.buffList and
 * resets player.cardTemp, and game/gameCal refuses to settle when buffList is null and clears it
 * when done. Both settlements store the drawn six-card array in cardTemp, where game/getAllCards
 * redeems it once. Static tables from CoreStaticDataManager supply scoring ratios, skills, reward
 * groups and scene rules, and percentages and draw rates are expressed in parts of ENDLESS_SCENE
 * (10000).
 */
using System;
using System.Collections.Generic;
using LitJson;
using ServerSimulation;
using PersistenceData;
using UnityEngine;

namespace ServerSimulation
{
    /// <summary>
    /// Each public method tagged ServerHandler answers the route in its attribute; the private
    /// helpers are shared between the endless settlement (caculation) and the scene settlement
    /// (sceneCaculation).
    /// </summary>
    public class GameCalculationAction : ServerHandlerController
    {

        /// <summary>
        /// Key into the reward-ratio table whose num gives the points per hit enemy in both
        /// settlements.
        /// </summary>
        public const int HIT_SCORE = 3;
        /// <summary>
        /// Key into the reward-ratio table whose num scales survival time in the score formula of
        /// both settlements.
        /// </summary>
        public const int TIME_SCORE = 2;
        public const int SCORE_COIN = 1;
        /// <summary>
        /// Has two roles: it is the scene id of the endless mode in the battle-scene table and in
        /// task updates, and it is the denominator for every buff, VIP and random-rate value, so
        /// 1500 means 15% and random draws fall in 0..9999.
        /// </summary>
        public const int ENDLESS_SCENE = 10000;
        /// <summary>
        /// Rookie step value that completes the tutorial in rookieCal.
        /// </summary>
        public const int ROOKIE_FINSH = 11;
        /// <summary>
        /// Id of the star-reward record paid as the rookie package; it is also echoed back in the
        /// ROOKIE_PACKAGE message.
        /// </summary>
        public const int ROOKIE_PACKAGE = 201;
        public GameCalculationAction()
        {
        }
        /// <summary>
        /// 游戏结算，发放奖励包等
        /// </summary>
        [ServerHandler("game/gameCal")]
        public string caculation(string param)
        {
            // The order of steps matters. The defence buff is charged first and can abort, the
            // buffList guard then rejects a repeat settlement, and the raw score and coins are
            // built and multiplied by buffs and the once-a-day VIP bonus. Only then are cards
            // drawn from the final score and credited.
            Dictionary<int, StaticRewardRatioData> rewardRatioMap = CoreStaticDataManager.instance.m_dicStaticRewardRatioData;
            int hitScore = rewardRatioMap[HIT_SCORE].num;
            int timeScore = rewardRatioMap[TIME_SCORE].num;


            // The param JSON is mapped onto GameReturn, which carries live time, hit count, picked
            // items, killed enemies and the DefUse count.
            GameReturn gameReturn = LitJson.JsonMapper.ToObject<GameReturn>(param);
            int liveTime = gameReturn.LiveTime;
            int hitEnermy = gameReturn.HitEnermy;
            List<ItemReward> itemList = gameReturn.ItemList;
            List<EnermyReward> enermyList = gameReturn.EnermyList;
            int defCount = gameReturn.DefUse;

            // The player record is shared state, and every change below is made in place on it.
            POPlayerData player = PersistenceDataManager.Player;
            PackageMessage totalMessage = new PackageMessage();
            // Buff 90005 is not consumed at game start; it is charged here by DefUse. The charge
            // runs only while a start has filled buffList, and a missing or too small stock aborts
            // the whole settlement with DEF_BUFF_NOT_ENOUGH before any score is computed.
            if (defCount > 0 && player.buffList != null)
            {
                List<Buff> playerBuff = player.Buffs;
                // Stays true until a 90005 buff covers DefUse, so true afterwards means the charge
                // failed. Example: number 3 with DefUse 2 leaves 1 and clears the flag, while
                // number 1 with DefUse 2 keeps the flag set.
                bool success = true;
                List<Buff> s2cBuffList = new List<Buff>();
                foreach (Buff buff in playerBuff)
                {
                    if (buff.buffId == 90005)
                    {
                        if (buff.number - defCount >= 0)
                        {
                            buff.number = buff.number - defCount;
                            success = false;
                            s2cBuffList.Add(buff);
                            S2cBuffList buffUpdate = new S2cBuffList();
                            buffUpdate.buffs = s2cBuffList;
                            MessageBase message = new MessageBase(MessageType.BUFF_UPDATE, buffUpdate);
                            // The remaining stock is queued as a BUFF_UPDATE so the client can
                            // show the new count.
                            totalMessage.addMessage(message);

                        }
                    }
                }
                if (success == true)
                {
                    MessageBase message = MessageFactory.buildErrorMessage(ErrorMessageConstant.DEF_BUFF_NOT_ENOUGH);
                    totalMessage.addMessage(message);
                    return JsonMapper.ToJson(totalMessage);
                }
            }

            List<int> buffList = player.buffList;

            int resultScore = 0;
            float bufferTotalScore = 0;
            int enermyScore = 0;
            int itemScore = 0;
            List<int> randomItemBack = new List<int>();

            // Enemy score is the sum, over killed kinds, of the count times the NPC table's kill
            // score.
            enermyScore = returnEnermyScore(enermyList);

            // The helper returns a fixed layout: [0] coins, [1] energy cans and [2] score, all
            // from picked-up items.
            int[] itemResult = returnItemResult(itemList, randomItemBack, player);
            itemScore = itemResult[2];
            int resultCoin = itemResult[0];
            int energyCan = itemResult[1];

            float scoreBufferCount = 0;
            float coinBufferCount = 0;

            Dictionary<int, StaticSkillData> skillDataMap = CoreStaticDataManager.instance.m_dicStaticSkillData;
            // game/start creates buffList and this handler sets it to null at the end. A second
            // settlement of the same run therefore arrives here with null and gets only
            // MUTI_CALCU.
            if (buffList == null)
            {
                MessageBase message = MessageFactory.buildErrorMessage(ErrorMessageConstant.MUTI_CALCU);
                totalMessage.addMessage(message);
                return JsonMapper.ToJson(totalMessage);
            }
            // Each buff id recorded at start is looked up as a skill, and only its first base
            // property counts. COIN and SCORE kinds add changeValue/10000 to their multiplier; for
            // example, two score buffs of 1500 and 1000 give scoreBufferCount 0.25.
            foreach (int buffId in buffList)
            {
                int buffKind = (int)skillDataMap[buffId].skillBasePropertys[0].e_tigerType;


                int changeValue = (skillDataMap[buffId].skillBasePropertys[0].n_baseValue);

                if (buffKind == GeneralConstant.COIN)
                {
                    coinBufferCount += (float)changeValue / ENDLESS_SCENE;
                }
                else if (buffKind == GeneralConstant.SCORE)
                {
                    scoreBufferCount += (float)changeValue / ENDLESS_SCENE;
                }
            }

            // The random buff counts once. game/start marks it with number -1 for the run, and it
            // is cleared here after being applied, so it cannot boost another settlement. A buffId
            // of 0 means there is no buff.
            if (player.RandomBuff != null && player.RandomBuff.buffId != 0)
            {
                int buffId = player.RandomBuff.buffId;
                int buffKind = (int)skillDataMap[buffId].skillBasePropertys[0].e_tigerType;
                int changeValue = (skillDataMap[buffId].skillBasePropertys[0].n_baseValue);

                if (buffKind == GeneralConstant.COIN)
                {
                    coinBufferCount += (float)changeValue / ENDLESS_SCENE;
                }
                else if (buffKind == GeneralConstant.SCORE)
                {
                    scoreBufferCount += (float)changeValue / ENDLESS_SCENE;
                }
                player.RandomBuff = null;
            }

            // Integer arithmetic is used throughout, so the time part truncates. Example: liveTime
            // 60 and timeScore 5 give 60*1000*5/10000 = 30, and 10 hits at hitScore 2 add 20. An
            // enemy score of 40 and an item score of 10 bring the total to 100.
            bufferTotalScore = ((liveTime) * 1000 * timeScore / ENDLESS_SCENE + hitEnermy * hitScore) + enermyScore + itemScore;

            // Multipliers apply after the sum and are truncated by the int cast. With
            // scoreBufferCount 0.25 the 100 above becomes 125, and 40 coins with coinBufferCount
            // 0.5 become 60.
            resultScore = (int)(bufferTotalScore * (1 + scoreBufferCount));
            resultCoin = (int)(resultCoin * (1 + coinBufferCount));
            // The VIP bonus applies only on the first settlement of the day; the daily flag is set
            // to 1 here, and vipMap must hold the player's level. Example: expPercent 5000 turns
            // 125 into (int)187.5 = 187.
            if (player.vipLevel > 0 && player.dailyData[DailyDataKeyConstant.VIP_FIRST_WIN] == 0)
            {
                Dictionary<int, StaticVipData> vipMap = CoreStaticDataManager.instance.m_dicStaticVIPData;
                StaticVipData vipReward = vipMap[player.vipLevel];
                int expPercent = vipReward.expPercent;
                int coinPercent = vipReward.goldPercent;
                resultScore = (int)(resultScore * (1 + expPercent / (float)ENDLESS_SCENE));
                resultCoin = (int)(resultCoin * (1 + coinPercent / (float)ENDLESS_SCENE));
                player.dailyData[DailyDataKeyConstant.VIP_FIRST_WIN] = 1;
            }


            // The score message takes coin and energyCan before card rewards are added below. It
            // therefore reports the run's own earnings, while the player totals also include the
            // cards.
            S2cFinalScore gameResult = new S2cFinalScore();
            gameResult.score = resultScore;
            gameResult.coin = resultCoin;
            gameResult.energyCan = energyCan;
            gameResult.itemBack = randomItemBack;
            // Cards are drawn from the final score after all multipliers, so buffs and VIP can
            // lift the player into a higher reward group.
            RewardCard[] cards = getRewardCard(resultScore);

            // Adds card 0, plus card 1 for VIP players, either to the running totals or straight
            // into player.items. cardTemp keeps all six slots so game/getAllCards can later redeem
            // slots 2 to 5.
            upDateRewardCard(cards, ref resultCoin, ref energyCan, player);
            player.cardTemp = cards;
            S2cCards s2cCards = new S2cCards();
            s2cCards.cards = cards;
            player.cardList = cards;

            totalMessage.addMessage(new MessageBase(MessageType.CARD, s2cCards));

            // Coins and energy are credited only when positive, and the simple-info message lists
            // only the fields that changed.
            if (resultCoin > 0 || energyCan > 0)
            {
                Dictionary<PlayerSimpleInfo, int> updateMap = new Dictionary<PlayerSimpleInfo, int>();
                if (resultCoin > 0)
                {
                    player.coins = player.coins + resultCoin;
                    updateMap.Add(PlayerSimpleInfo.coins, player.coins);
                }

                if (energyCan > 0)
                {
                    player.energyCan = player.energyCan + energyCan;
                    updateMap.Add(PlayerSimpleInfo.energyCan, player.energyCan);
                }

                MessageBase message = ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(updateMap);
                totalMessage.addMessage(message);
            }


            // Built here but appended last, so the client receives the score after the card,
            // currency and item updates.
            MessageBase scoreMessage = new MessageBase(MessageType.GAME_SCORE, gameResult);

            // Clearing buffList marks the run as settled for the guard above.
            player.buffList = null;

            // The endless mode reports its completion with ENDLESS_SCENE as the level id.
            ParkourManager.getTaskManager().updateTaskCompletedLevel(player.id, ENDLESS_SCENE);

            // 获取道具信息
            S2cItemBack s2cItemBack = new S2cItemBack(player.items);
            // Sends the whole current item list, which includes any item cards just granted.
            MessageBase itemBackMessage = new MessageBase(MessageType.ITEM_BACK, s2cItemBack);
            totalMessage.addMessage(itemBackMessage);

            ParkourManager.getTaskManager().updateTaskInfinityScore(udid, resultScore);
            totalMessage.addMessage(scoreMessage);

            return JsonMapper.ToJson(totalMessage);
        }

        /// <summary>
        /// 更新宝箱奖励
        /// </summary>
        /// <param name="rewardCards"></param>
        /// <param name="coin"></param>
        /// <param name="energyCan"></param>
        /// <param name="player"></param>
        private void upDateRewardCard(RewardCard[] rewardCards, ref int coin, ref int energyCan, POPlayerData player)
        {
            // Slot 0 is the normal card and slot 1 the VIP card, as laid out by returnRewardCard;
            // the VIP card pays out only when vipLevel is above 0. Both slots must hold non-null
            // cards.
            getRewardCard(rewardCards[0], ref coin, ref energyCan, player);
            if (player.vipLevel > 0)
            {
                getRewardCard(rewardCards[1], ref coin, ref energyCan, player);
            }
        }

        private void getRewardCard(RewardCard card, ref int coin, ref int energyCan, POPlayerData player)
        {

            // Coin and energy rewards go into the caller's ref totals, which the caller credits
            // later. Item rewards are written to player.items at once, either stacking onto an
            // entry with the same id or appending a new one. Other reward types are ignored.
            if (card.rewardType == GeneralConstant.COIN)
            {
                coin = coin + card.rewardAmount;
            }
            else if (card.rewardType == GeneralConstant.ENERGYCAN)
            {
                energyCan = energyCan + card.rewardAmount;
            }
            else if (card.rewardType == GeneralConstant.ITEM)
            {
                List<ItemBack> items = player.items;
                bool flag = true;
                foreach (ItemBack item in items)
                {
                    if (item.itemId == card.rewardId)
                    {
                        item.number = item.number + card.rewardAmount;
                        flag = false;
                        break;
                    }
                }
                if (flag)
                {
                    ItemBack item = new ItemBack(card.rewardId, card.rewardAmount);
                    items.Add(item);
                }
            }
        }
        /// <summary>
        /// 计算玩家的奖励卡片的实际值，传至客户端
        /// </summary>
        /// <param name="score"></param>
        /// <returns></returns>
        private RewardCard[] getRewardCard(int score)
        {
            // Builds the endless-mode card array from the endless scene's reward-group id ranges.
            // Groups are keyed by id in the battle-reward group table, and each group's first
            // entry carries its score threshold.
            Dictionary<int, StaticBattleSceneData> sceneMap = CoreStaticDataManager.instance.m_dicStaticBattleSceneData;
            StaticBattleSceneData endlessScene = sceneMap[ENDLESS_SCENE];
            int downLimit = endlessScene.rewardIdDown;
            int upLimit = endlessScene.rewardIdUp;
            Dictionary<int, List<StaticBattleRewardData>> rewardMap = CoreStaticDataManager.instance.m_dicStaticBattleRewardGroupData;

            List<StaticBattleRewardData> vipSelectReward = new List<StaticBattleRewardData>();
            int vipDown = endlessScene.vipExtraRewardDown;
            int vipUp = endlessScene.vipExtraRewardUp;
            Debug.Log(" up " + vipUp + "   down   " + vipDown);
            // Half-open range vipDown..vipUp-1 with no break, so the last group whose threshold
            // the score reaches wins and groups are expected in rising threshold order. If none
            // qualifies, the empty list makes randomReward return a fresh default record.
            for (int i = vipDown; i < vipUp; i++)
            {
                if (score >= rewardMap[i][0].conditionDown)
                {
                    vipSelectReward = rewardMap[i];
                }

            }
            StaticBattleRewardData vipRandomSelect = randomReward(vipSelectReward);
            RewardCard vipCardGet = selectItem(vipRandomSelect);
            List<StaticBattleRewardData> selectReward = new List<StaticBattleRewardData>();

            Debug.Log("rewardDonw   " + downLimit + "   readwardUP  " + upLimit);

            // Unlike the VIP loop, this one stops at the first group the score does not reach.
            // Example: thresholds 0, 500 and 1000 with score 700 select the second group and stop
            // at the third.
            for (int i = downLimit; i < upLimit; i++)
            {
                Debug.Log("   i=" + i);
                Debug.Log("  count " + rewardMap[i].Count);
                if (score >= rewardMap[i][0].conditionDown)
                {
                    selectReward = rewardMap[i];
                }
                else
                {
                    break;
                }
            }
            StaticBattleRewardData randomSelect = new StaticBattleRewardData();
            // randomReward picks one entry of the group by conditionRate, then selectItem draws
            // one of that entry's five rewards.
            randomSelect = randomReward(selectReward);
            RewardCard cardGet = selectItem(randomSelect);

            Debug.Log("Reward get id " + cardGet.rewardId + "  " + cardGet.rewardAmount);
            // Six slots: 0 holds the normal card, 1 the VIP card, and 2 to 5 the remaining entries
            // shown to the player.
            RewardCard[] rewardCards = new RewardCard[6];

            rewardCards = returnRewardCard(randomSelect, vipCardGet, cardGet, rewardCards);
            return rewardCards;
        }

        private RewardCard[] returnRewardCard(StaticBattleRewardData randomSelect, RewardCard vipCard, RewardCard cardGet, RewardCard[] rewardCards)
        {
            // Lists the five rewards of the chosen entry, removes the first one equal in id, type
            // and amount to the drawn card, and fills slots 2 onward with the rest, so the drawn
            // card is not shown twice. Slots 0 and 1 take the drawn and VIP cards, and the passed
            // array is filled in place and returned.
            List<RewardCard> rewardList = new List<RewardCard>();
            int reward1Type = randomSelect.reward1Type;
            int reward1Id = randomSelect.reward1Id;
            int reward1Amount = randomSelect.reward1Amount;
            rewardList.Add(new RewardCard(reward1Type, reward1Id, reward1Amount));

            int reward2Type = randomSelect.reward2Type;
            int reward2Id = randomSelect.reward2Id;
            int reward2Amount = randomSelect.reward2Amount;
            rewardList.Add(new RewardCard(reward2Type, reward2Id, reward2Amount));

            int reward3Type = randomSelect.reward3Type;
            int reward3Id = randomSelect.reward3Id;
            int reward3Amount = randomSelect.reward3Amount;
            rewardList.Add(new RewardCard(reward3Type, reward3Id, reward3Amount));

            int reward4Type = randomSelect.reward4Type;
            int reward4Id = randomSelect.reward4Id;
            int reward4Amount = randomSelect.reward4Amount;
            rewardList.Add(new RewardCard(reward4Type, reward4Id, reward4Amount));

            int reward5Type = randomSelect.reward5Type;
            int reward5Id = randomSelect.reward5Id;
            int reward5Amount = randomSelect.reward5Amount;
            rewardList.Add(new RewardCard(reward5Type, reward5Id, reward5Amount));

            // Only the first match is removed, so if two slots hold identical rewards the second
            // still appears among slots 2 to 5.
            for (int i = 0; i < rewardList.Count; i++)
            {
                if (rewardList[i].rewardId == cardGet.rewardId && rewardList[i].rewardType == cardGet.rewardType && rewardList[i].rewardAmount == cardGet.rewardAmount)
                {
                    rewardList.Remove(rewardList[i]);
                    break;
                }
            }
            rewardCards[0] = cardGet;
            rewardCards[1] = vipCard;
            int index = 2;
            foreach (RewardCard card in rewardList)
            {
                rewardCards[index] = card;
                index++;
            }
            return rewardCards;
        }

        private RewardCard selectItem(StaticBattleRewardData randomSelect)
        {
            // Draws one of the entry's five rewards. The rates act as rising cumulative thresholds
            // out of 10000 and are checked in order, so anything at or above reward4Rate falls
            // through to reward 5.
            List<RewardCard> rewardList = new List<RewardCard>();
            int reward1Type = randomSelect.reward1Type;
            int reward1Id = randomSelect.reward1Id;
            int reward1Amount = randomSelect.reward1Amount;
            int reward1Rate = randomSelect.reward1Rate;
            rewardList.Add(new RewardCard(reward1Type, reward1Id, reward1Amount));

            int reward2Type = randomSelect.reward2Type;
            int reward2Id = randomSelect.reward2Id;
            int reward2Amount = randomSelect.reward2Amount;
            int reward2Rate = randomSelect.reward2Rate;
            rewardList.Add(new RewardCard(reward2Type, reward2Id, reward2Amount));

            int reward3Type = randomSelect.reward3Type;
            int reward3Id = randomSelect.reward3Id;
            int reward3Amount = randomSelect.reward3Amount;
            int reward3Rate = randomSelect.reward3Rate;
            rewardList.Add(new RewardCard(reward3Type, reward3Id, reward3Amount));

            int reward4Type = randomSelect.reward4Type;
            int reward4Id = randomSelect.reward4Id;
            int reward4Amount = randomSelect.reward4Amount;
            int reward4Rate = randomSelect.reward4Rate;
            rewardList.Add(new RewardCard(reward4Type, reward4Id, reward4Amount));

            int reward5Type = randomSelect.reward5Type;
            int reward5Id = randomSelect.reward5Id;
            int reward5Amount = randomSelect.reward5Amount;
            int reward5Rate = randomSelect.reward5Rate;
            rewardList.Add(new RewardCard(reward5Type, reward5Id, reward5Amount));

            RewardCard cardGet = new RewardCard();

            // Example: rates 2000, 5000, 7000 and 9000 with selector 4321 pick reward 2, and
            // selector 9500 picks reward 5.
            System.Random random = new System.Random();
            int selector = random.Next(ENDLESS_SCENE);
            if (selector < reward1Rate)
            {
                cardGet.rewardType = reward1Type;
                cardGet.rewardId = reward1Id;
                cardGet.rewardAmount = reward1Amount;
            }
            else if (selector < reward2Rate)
            {
                cardGet.rewardType = reward2Type;
                cardGet.rewardId = reward2Id;
                cardGet.rewardAmount = reward2Amount;
            }
            else if (selector < reward3Rate)
            {
                cardGet.rewardType = reward3Type;
                cardGet.rewardId = reward3Id;
                cardGet.rewardAmount = reward3Amount;
            }
            else if (selector < reward4Rate)
            {
                cardGet.rewardType = reward4Type;
                cardGet.rewardId = reward4Id;
                cardGet.rewardAmount = reward4Amount;
            }
            else
            {
                cardGet.rewardType = reward5Type;
                cardGet.rewardId = reward5Id;
                cardGet.rewardAmount = reward5Amount;
            }
            return cardGet;
        }

        private StaticBattleRewardData randomReward(List<StaticBattleRewardData> rewardList)
        {
            // Returns the first entry whose conditionRate exceeds a draw in 0..9999, so
            // conditionRate values act as rising cumulative thresholds in list order. Example:
            // rates 3000 and 10000 with draw 4500 give the second entry. With an empty list or no
            // qualifying entry, a newly constructed record is returned.
            System.Random random = new System.Random();
            int rand = random.Next(ENDLESS_SCENE);
            StaticBattleRewardData randomSelect = new StaticBattleRewardData();
            foreach (StaticBattleRewardData reward in rewardList)
            {
                if (rand < reward.conditionRate)
                {
                    randomSelect = reward;
                    break;
                }
            }
            return randomSelect;
        }
        /// <summary>
        /// 游戏开始
        /// </summary>
        [ServerHandler("game/start")]
        public string StartGame(string param)
        {
            // Begins an endless run. After the power check it takes one charge from each held buff
            // except 90005 and records their ids in player.buffList for game/gameCal. It then
            // deducts the battle power cost and reports the daily revive count.
            PackageMessage message = new PackageMessage();

            POPlayerData player = PersistenceDataManager.Player;
            // Any cards from an earlier run are dropped by replacing cardTemp with six empty
            // slots.
            player.cardTemp = new RewardCard[6];
            int rTime = -1;
            // Current power is computed from stored power, maxPower and recoveryTime, and rTime is
            // filled through the out parameter.
            int curPower = ParkourManager.getPlayerManager().calculateRecoveryPower(player.power, player.maxPower, DateTime.Parse(player.recoveryTime), out rTime);
            // Power, the random buff and buffList stay as they were.
            if (curPower < CONST_DATA.BATTLE_COST_POWER)
            {//体力不足：买好的buff不用掉
                MessageBase msger = MessageFactory.buildErrorMessage(ErrorMessageConstant.POWER_NOT_ENOUGH);
                message.addMessage(msger);
                return JsonMapper.ToJson(message);
            }
            List<Buff> buffList = player.Buffs;

            // The random buff survives one start. A fresh buff is marked with number -1 for this
            // run, and game/gameCal applies and clears a marked buff. If it is still marked at the
            // next start, that run never settled it, so it is dropped.
            if (player.RandomBuff == null || player.RandomBuff.number == -1)
            {
                player.RandomBuff = null;
            }
            else
            {
                player.RandomBuff.number = -1;
            }

            List<Buff> s2cBuffList = new List<Buff>();
            player.buffList = new List<int>();
            // Every held buff with stock, except 90005 which game/gameCal charges by actual use,
            // loses one charge and joins both the client update and player.buffList. Example: a
            // buff with number 2 drops to 1 and its id is listed, while a buff at 0 is skipped.
            foreach (Buff buff in buffList)
            {
                if (buff.buffId != 90005)
                {
                    if (buff.number > 0)
                    {
                        buff.number = buff.number -1;
                        s2cBuffList.Add(buff);
                        player.buffList.Add(buff.buffId);
                    }

                }
            }

            S2cBuffList buffs = new S2cBuffList(s2cBuffList);

            MessageBase msg = new MessageBase(MessageType.BUFF_UPDATE, buffs);
            message.addMessage(msg);

            // Reached only with enough power. Power drops by the battle cost, and recovery time is
            // recomputed from the new value so the client timer matches it.
            if (curPower >= CONST_DATA.BATTLE_COST_POWER)
            {
                player.power = curPower - CONST_DATA.BATTLE_COST_POWER;
                Dictionary<PlayerSimpleInfo, int> updateMap = new Dictionary<PlayerSimpleInfo, int>();
                updateMap.Add(PlayerSimpleInfo.power, player.power);

                ParkourManager.getPlayerManager().calculateRecoveryPower(player.power, player.maxPower, DateTime.Parse(player.recoveryTime), out rTime);
                MessageBase powerUpdate = ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(updateMap, rTime);
                message.addMessage(powerUpdate);
            }
            MessageBase messageBase = new MessageBase(MessageType.START_SUCCESS, new ResultCode(1));
            message.addMessage(messageBase);

            // The daily revive count is sent as a ResultCode through a ushort cast.
            int reliveCount = player.dailyData[DailyDataKeyConstant.REBORN];
            MessageBase messageReborn = new MessageBase(MessageType.REBORN_TIME, new ResultCode((ushort)reliveCount));
            message.addMessage(messageReborn);

            return JsonMapper.ToJson(message);
        }
        /// <summary>
        /// 计算敌人得分
        /// </summary>
        /// <param name="enermyList"></param>
        /// <returns></returns>
        private int returnEnermyScore(List<EnermyReward> enermyList)
        {
            // A null enemy list yields 0, and an enemy id missing from the NPC table throws. Each
            // entry's Number is multiplied by its NPC kill score; for example, 3 of an NPC worth
            // 10 plus 2 worth 5 give 40.
            int enermyScore = 0;
            Dictionary<int, StaticNpcData> npcMap = CoreStaticDataManager.instance.m_dicStaticNpcData;
            if (enermyList != null)
            {
                foreach (EnermyReward enermy in enermyList)
                {
                    int enermyId = enermy.EnermyId;
                    int killScore = npcMap[enermyId].n_killScore;
                    enermyScore += enermy.Number * killScore;
                }
            }
            return enermyScore;
        }

        private int[] returnItemResult(List<ItemReward> itemList, List<int> randomItemBack, POPlayerData player)
        {
            // Each picked item is mapped from prop id to skill through n_SkillID, and the skill's
            // first base property decides the bucket. The added value is n_baseValue times the
            // pickup count, so a coin prop with base 5 picked 3 times adds 15 to slot 0. Kinds
            // other than COIN, ENERGYCAN and SCORE are ignored, and a null list returns three
            // zeros.
            int[] resultSetting = new int[3];
            int itemScore = 0;
            int resultCoin = 0;
            int energyCan = 0;

            Dictionary<int, StaticPropData> propMap = CoreStaticDataManager.instance.m_dicStaticPropData;
            Dictionary<int, StaticSkillData> skillDataMap = CoreStaticDataManager.instance.m_dicStaticSkillData;

            if (itemList != null)
            {
                foreach (ItemReward item in itemList)
                {
                    int propId = item.ItemId;
                    StaticPropData thisProp = propMap[propId];
                    StaticSkillData thisSkill = skillDataMap[thisProp.n_SkillID];

                    int buffKind = (int)thisSkill.skillBasePropertys[0].e_tigerType;

                    int value = thisSkill.skillBasePropertys[0].n_baseValue * item.number;
                    if (buffKind == GeneralConstant.COIN)
                    {
                        resultCoin += value;
                    }
                    else if (buffKind == GeneralConstant.ENERGYCAN)
                    {
                        energyCan += value;
                    }
                    else if (buffKind == GeneralConstant.SCORE)
                    {
                        itemScore += value;
                    }
                }
            }

            resultSetting[0] = resultCoin;
            resultSetting[1] = energyCan;
            resultSetting[2] = itemScore;

            return resultSetting;
        }

        private void addItem(POPlayerData player, int itemId)
        {
            // Adds one unit of itemId to player.items, either raising an existing stack or
            // appending a new entry of 1.
            List<ItemBack> items = player.items;
            bool flag = true;
            foreach (ItemBack item in items)
            {
                if (item.itemId == itemId)
                {
                    item.number = item.number + 1;
                    flag = false;
                    break;
                }
            }
            if (flag)
            {
                ItemBack item = new ItemBack(itemId, 1);
                items.Add(item);
            }
        }

        [ServerHandler("game/startGameScene")]
        public string StartGameScene(string param)
        {
            // Starts a numbered scene. The scene id must not exceed player.battleScene, which
            // game/sceneCal raises on a win, and then the battle power cost is charged.
            PackageMessage message = new PackageMessage();
            POPlayerData player = PersistenceDataManager.Player;

            LitJson.JsonData data = LitJson.JsonMapper.ToObject(param);
            int sceneId = (int)data["id"];
            if (sceneId > player.battleScene)
            {
                MessageBase messageError = MessageFactory.buildErrorMessage(ErrorMessageConstant.SCENE_LOCK);
                message.addMessage(messageError);
                return JsonMapper.ToJson(message);
            }


            int rTime = -1;
            int curPower = ParkourManager.getPlayerManager().calculateRecoveryPower(player.power, player.maxPower, DateTime.Parse(player.recoveryTime), out rTime);

            // Unlike game/start, no buffs are consumed here. The power check comes after the lock
            // check, so a locked scene costs nothing.
            if (curPower >= CONST_DATA.BATTLE_COST_POWER)
            {
                player.power = curPower - CONST_DATA.BATTLE_COST_POWER;
                Dictionary<PlayerSimpleInfo, int> updateMap = new Dictionary<PlayerSimpleInfo, int>();
                updateMap.Add(PlayerSimpleInfo.power, player.power);

                ParkourManager.getPlayerManager().calculateRecoveryPower(player.power, player.maxPower, DateTime.Parse(player.recoveryTime), out rTime);
                MessageBase powerUpdate = ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(updateMap, rTime);
                message.addMessage(powerUpdate);
            }
            else
            {
                MessageBase messageError = MessageFactory.buildErrorMessage(ErrorMessageConstant.POWER_NOT_ENOUGH);
                message.addMessage(messageError);
                return JsonMapper.ToJson(message);
            }
            MessageBase messageBase = new MessageBase(MessageType.START_SCENE_SUCCESS, new ResultCode(1));
            message.addMessage(messageBase);
            int reliveCount = player.dailyData[DailyDataKeyConstant.REBORN];
            MessageBase messageReborn = new MessageBase(MessageType.REBORN_TIME, new ResultCode((ushort)reliveCount));
            message.addMessage(messageReborn);
            // Reset only after a successful start, so an error leaves the previous cardTemp in
            // place.
            player.cardTemp = new RewardCard[6];
            return JsonMapper.ToJson(message);
        }

        [ServerHandler("game/sceneCal")]
        public string sceneCaculation(string param)
        {
            // Settles a scene run. It computes the score without buffs or VIP, gives stars from
            // the scene's three conditions, pays first-clear three-star extras and star-based
            // reward cards, and sends the same currency, item and score messages as the endless
            // settlement.
            Dictionary<int, StaticRewardRatioData> rewardRatioMap = CoreStaticDataManager.instance.m_dicStaticRewardRatioData;
            int hitScore = rewardRatioMap[HIT_SCORE].num;
            int timeScore = rewardRatioMap[TIME_SCORE].num;

            GameReturn gameReturn = LitJson.JsonMapper.ToObject<GameReturn>(param);
            int liveTime = gameReturn.LiveTime;
            int hitEnermy = gameReturn.HitEnermy;
            List<ItemReward> itemList = gameReturn.ItemList;
            List<EnermyReward> enermyList = gameReturn.EnermyList;

            foreach (ItemReward item in itemList ?? new List<ItemReward>())
            {
            }

            int sceneId = gameReturn.levelID;

            // When no boss was killed, the reported fight time is zeroed before stars are
            // evaluated.
            if (gameReturn.killBossCount == 0)
            {
                gameReturn.bossFightTime = 0;
            }

            POPlayerData player = PersistenceDataManager.Player;

            PackageMessage returnMessage = new PackageMessage();

            Dictionary<int, StaticBattleSceneData> sceneMap = CoreStaticDataManager.instance.m_dicStaticBattleSceneData;
            // levelID must be a key of the battle-scene table, otherwise the indexer throws.
            StaticBattleSceneData sceneRewardInfo = sceneMap[sceneId];

            int enermyScore = 0;
            float scoreCalBuffer = 0;
            int resultScore = 0;
            int itemScore = 0;
            List<int> itemBack = new List<int>();

            enermyScore = returnEnermyScore(enermyList);

            int[] itemResult = returnItemResult(itemList, itemBack, player);
            itemScore = itemResult[2];
            int coin = itemResult[0];
            int energyCan = itemResult[1];

            Dictionary<int, StaticSkillData> skillDataMap = CoreStaticDataManager.instance.m_dicStaticSkillData;

            // Uses the same integer formula as the endless mode but with no multipliers. Example:
            // liveTime 30 and timeScore 5 give 15, 4 hits at 2 add 8, and enemies worth 20 bring
            // the total to 43.
            resultScore = (int)((liveTime) * 1000 * timeScore / ENDLESS_SCENE) + hitEnermy * hitScore + enermyScore + itemScore ;
            S2cFinalScore gameResult = new S2cFinalScore();
            gameResult.score = resultScore;
            gameResult.coin = coin;
            gameResult.energyCan = energyCan;
            gameResult.itemBack = itemBack;

            // Each of the scene's three conditions that is met adds to star, and zero means the
            // run failed.
            int star = caculateStar(gameReturn, sceneRewardInfo, resultScore);

            Dictionary<int, List<StaticBattleRewardData>> rewardListMap = CoreStaticDataManager.instance.m_dicStaticBattleRewardGroupData;


            if (star != 0)
            {
                // Clearing the furthest unlocked scene unlocks the next one, while replaying an
                // earlier scene leaves battleScene alone. Example: battleScene 4 and sceneId 4
                // give 5.
                if (sceneId >= player.battleScene)
                {
                    player.battleScene = sceneId + 1;
                }
                // starGet and scene are indexed by sceneId - 1, so scene ids start at 1. The
                // stored count is replaced only by a star count at least as high.
                if (star >= player.starGet[sceneId - 1].star)
                {
                    player.starGet[sceneId - 1].star = star;
                }
                SceneStar nstar = new SceneStar(sceneId, star);
                MessageBase messageStar = new MessageBase(MessageType.STAR_UPDATE, nstar);
                returnMessage.addMessage(messageStar);

                // The three-star extra is paid once per scene, as player.scene[sceneId - 1] flips
                // from 0 to 1. Its coins and energy join the ref totals credited below, while its
                // items go straight into player.items.
                if (star == 3 && player.scene[sceneId - 1] == 0)
                {
                    int threeStartRewardId = sceneRewardInfo.threeStarRewardId;
                    List<StaticBattleRewardData> threeStar = rewardListMap[threeStartRewardId];
                    StaticBattleRewardData threeStarInfo = threeStar[0];
                    Debug.Log("传入前 " + player.energyCan);
                    updateThreeStarExtra(threeStarInfo, player, ref coin, ref energyCan);
                    Debug.Log("传入后 " + player.energyCan);
                    player.scene[sceneId - 1] = 1;

                    MessageBase messageThreeStar = new MessageBase(MessageType.THREE_STAR_EXTRA, new PersistenceData.S2cIntMessage(threeStarInfo.id));
                    Debug.Log("three star extra " + threeStarInfo.id);
                    returnMessage.addMessage(messageThreeStar);
                }
            }
            else
            {
                // A failed run still reports 0 stars, but it unlocks nothing and draws no cards
                // below.
                SceneStar nstar = new SceneStar(sceneId, star);
                MessageBase messageStar = new MessageBase(MessageType.STAR_UPDATE, nstar);
                returnMessage.addMessage(messageStar);
            }


            int rewardUpLimit = sceneRewardInfo.rewardIdUp;
            int rewardDownLimit = sceneRewardInfo.rewardIdDown;
            List<StaticBattleRewardData> selectRewardMap = new List<StaticBattleRewardData>();
            // Inclusive range: a group matches when star lies within its first entry's
            // conditionDown and conditionUp, and with no break the last matching group wins.
            // Example: groups for 1-1, 2-2 and 3-3 with star 2 select the second.
            for (int i = rewardDownLimit; i <= rewardUpLimit; i++)
            {
                StaticBattleRewardData selectScore = rewardListMap[i][0];
                if (selectScore.conditionDown <= star && selectScore.conditionUp >= star)
                {
                    selectRewardMap = rewardListMap[i];
                }
            }
            StaticBattleRewardData selectReward = randomReward(selectRewardMap);
            RewardCard CardGet = selectItem(selectReward);


            int vipDownLimit = sceneRewardInfo.vipExtraRewardDown;
            int vipUpLimit = sceneRewardInfo.vipExtraRewardUp;
            List<StaticBattleRewardData> vipReward = new List<StaticBattleRewardData>();

            // The VIP extra card is drawn the same way from the VIP group range for every player,
            // but upDateRewardCard pays it only when vipLevel is above 0.
            for (int i = vipDownLimit; i <= vipUpLimit; i++)
            {
                StaticBattleRewardData vipSelectScore = rewardListMap[i][0];
                if (star >= vipSelectScore.conditionDown && star <= vipSelectScore.conditionUp)
                {
                    vipReward = rewardListMap[i];
                }
            }
            StaticBattleRewardData vipSelectReward = randomReward(vipReward);
            RewardCard vipCardGet = selectItem(vipSelectReward);



            RewardCard[] rewardCards = new RewardCard[6];
            if (star != 0)
            {
                // returnRewardCard fills rewardCards in place and returns the same array, so
                // cardList, rewardCards and cardTemp all refer to one six-slot array.
                RewardCard[] cardList = returnRewardCard(selectReward, vipCardGet, CardGet, rewardCards);
                upDateRewardCard(rewardCards, ref coin, ref energyCan, player);
                player.cardTemp = cardList;
                S2cCards s2cCards = new S2cCards();
                s2cCards.cards = rewardCards;
                player.cardList = rewardCards;
                returnMessage.addMessage(new MessageBase(MessageType.CARD, s2cCards));

                // Task progress for the scene is updated only on a win.
                ParkourManager.getTaskManager().updateTaskCompletedLevel(player.id, sceneId);
            }






            // Item-derived coins and energy are credited even when star is 0; on a win they are
            // credited together with card and three-star amounts.
            if (coin > 0 || energyCan > 0)
            {
                Dictionary<PlayerSimpleInfo, int> updateMap = new Dictionary<PlayerSimpleInfo, int>();
                if (coin > 0)
                {
                    player.coins = player.coins + coin;
                    updateMap.Add(PlayerSimpleInfo.coins, player.coins);
                }

                if (energyCan > 0)
                {
                    player.energyCan = player.energyCan + energyCan;
                    updateMap.Add(PlayerSimpleInfo.energyCan, player.energyCan);
                }

                MessageBase message = ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(updateMap);
                returnMessage.addMessage(message);
            }

            MessageBase scoreMessage = new MessageBase(MessageType.GAME_SCORE, gameResult);

            // buffList is cleared as in the endless settlement, though this handler does not check
            // it.
            player.buffList = null;

            // 获取道具信息
            S2cItemBack s2cItemBack = new S2cItemBack(player.items);
            MessageBase itemBackMessage = new MessageBase(MessageType.ITEM_BACK, s2cItemBack);
            returnMessage.addMessage(itemBackMessage);

            returnMessage.addMessage(scoreMessage);

            return JsonMapper.ToJson(returnMessage);
        }

        private void updateThreeStarExtra(StaticBattleRewardData threeStar, POPlayerData player, ref int coin, ref int energyCan)
        {
            // Passes each of the five reward slots with a nonzero type to the ref overload of
            // addItem, since type 0 marks an empty slot.
            int reward1Type = threeStar.reward1Type;
            int reward1Id = threeStar.reward1Id;
            int reward1Amount = threeStar.reward1Amount;

            int reward2Type = threeStar.reward2Type;
            int reward2Id = threeStar.reward2Id;
            int reward2Amount = threeStar.reward2Amount;

            int reward3Type = threeStar.reward3Type;
            int reward3Id = threeStar.reward3Id;
            int reward3Amount = threeStar.reward3Amount;

            int reward4Type = threeStar.reward4Type;
            int reward4Id = threeStar.reward4Id;
            int reward4Amount = threeStar.reward4Amount;

            int reward5Type = threeStar.reward5Type;
            int reward5Id = threeStar.reward5Id;
            int reward5Amount = threeStar.reward5Amount;

            if (reward1Type != 0)
            {
                addItem(reward1Type, reward1Amount, reward1Id, ref coin, ref energyCan, player);
            }

            if (reward2Type != 0)
            {
                addItem(reward2Type, reward2Amount, reward2Id, ref coin, ref energyCan, player);
            }

            if (reward3Type != 0)
            {
                addItem(reward3Type, reward3Amount, reward3Id, ref coin, ref energyCan, player);
            }

            if (reward4Type != 0)
            {
                addItem(reward4Type, reward4Amount, reward4Id, ref coin, ref energyCan, player);
            }

            if (reward5Type != 0)
            {
                addItem(reward5Type, reward5Amount, reward5Id, ref coin, ref energyCan, player);
            }
        }

        private void addItem(int itemType, int itemNumber, int itemId, ref int coin, ref int energyCan, POPlayerData player)
        {
            // Coins and energy are only added to the caller's ref totals, not to the player, while
            // items are stacked into player.items at once. This overload ignores POWER and any
            // other type.
            if (itemType == GeneralConstant.COIN)
            {
                coin = coin + itemNumber;
            }
            else if (itemType == GeneralConstant.ENERGYCAN)
            {
                energyCan = energyCan + itemNumber;
                Debug.Log(" eneregy can " + itemNumber);
                Debug.Log(" player.enrgyCan  " + player.energyCan);
            }
            else if (itemType == GeneralConstant.ITEM)
            {
                List<ItemBack> items = player.items;
                bool flag = true;
                foreach (ItemBack item in items)
                {
                    if (item.itemId == itemId)
                    {
                        item.number = item.number + itemNumber;
                        flag = false;
                        break;
                    }
                }
                if (flag)
                {
                    ItemBack item = new ItemBack(itemId, itemNumber);
                    items.Add(item);
                }
            }
        }

        private int caculateStar(GameReturn gameReturn, StaticBattleSceneData sceneReward, int score)
        {
            // Evaluates the scene's one-, two- and three-star conditions independently rather than
            // as a ladder. Any combination can add stars, so meeting only the third condition
            // still yields 1.
            int star = 0;

            int starConditionType1;
            int starConditionId1;
            int starConditionBehaviour1;
            int starConditionNumber1;

            int starConditionType2;
            int starConditionId2;
            int starConditionBehaviour2;
            int starConditionNumber2;

            int starConditionType3;
            int starConditionId3;
            int starConditionBehaviour3;
            int starConditionNumber3;

            starConditionType1 = sceneReward.oneStarCoditionType;
            starConditionId1 = sceneReward.oneStarConditionId;
            starConditionBehaviour1 = sceneReward.oneStarConditionBehaviour;
            starConditionNumber1 = sceneReward.oneStarConditionNumber;

            starConditionType2 = sceneReward.twoStarCoditionType;
            starConditionId2 = sceneReward.twoStarConditionId;
            starConditionBehaviour2 = sceneReward.twoStarConditionBehaviour;
            starConditionNumber2 = sceneReward.twoStarConditionNumber;

            starConditionType3 = sceneReward.threeStarCoditionType;
            starConditionId3 = sceneReward.threeStarConditionId;
            starConditionBehaviour3 = sceneReward.threeStarConditionBehaviour;
            starConditionNumber3 = sceneReward.threeStarConditionNumber;


            // The running star total is threaded through each call.
            star = caculateStar(gameReturn, starConditionType1, starConditionId1, starConditionBehaviour1, starConditionNumber1, star, score);
            star = caculateStar(gameReturn, starConditionType2, starConditionId2, starConditionBehaviour2, starConditionNumber2, star, score);
            star = caculateStar(gameReturn, starConditionType3, starConditionId3, starConditionBehaviour3, starConditionNumber3, star, score);

            return star;
        }

        private int caculateStar(GameReturn gameReturn, int starConditionType, int starId, int starConditionBehaviour, int starConditionNumber, int star, int score)
        {
            // Behaviour 5 requires the measured value to be at most starConditionNumber, and
            // behaviour 2 requires at least it; other behaviour codes add nothing for these types.
            // Example: REBORN_TIME with behaviour 5 and number 0 needs a run without revives, and
            // SCENE_SCORE with behaviour 2 and 500 is met by score 620.
            List<int> selectValueList = new List<int>() { GeneralConstant.KILL_BOSS, GeneralConstant.REBORN_TIME, GeneralConstant.GET_HIT, GeneralConstant.SCENE_SCORE, GeneralConstant.COMBO_TIME };
            if (selectValueList.Contains(starConditionType))
            {
                if (starConditionBehaviour == 5)
                {
                    int selectedValue = selectValue(gameReturn, starConditionType, score);
                    if (selectedValue <= starConditionNumber)
                        star++;
                }
                else if (starConditionBehaviour == 2)
                {
                    int selectedValue = selectValue(gameReturn, starConditionType, score);
                    if (selectedValue >= starConditionNumber)
                        star++;
                }
            }
            else if (starConditionType == GeneralConstant.KILL_BOSS_TIME)
            {
                // Boss fight time counts only with behaviour 5 and a boss actually killed, so a
                // zero time from an unkilled boss cannot pass.
                if (starConditionBehaviour == 5)
                {
                    if (gameReturn.killBossCount != 0)
                    {
                        int selectedValue = selectValue(gameReturn, starConditionType, score);
                        if (selectedValue <= starConditionNumber)
                            star++;
                    }

                }
            }
            else if (starConditionType == GeneralConstant.KILL_ENERMY_TYPE)
            {
                // starId 0 means any enemy, and the counts of all entries are summed against the
                // target. Separately, each entry whose id equals starId and whose count reaches
                // the target adds a star.
                List<EnermyReward> enermyList = gameReturn.enermyList;

                if (starId == 0)
                {
                    int killEnermyNumber = 0;
                    foreach (EnermyReward item in enermyList)
                    {
                        killEnermyNumber += item.number;
                    }
                    if (killEnermyNumber >= starConditionNumber)
                    {
                        star++;
                    }
                }
                foreach (EnermyReward item in enermyList)
                {
                    if (item.enermyId == starId && item.number >= starConditionNumber)
                    {
                        star++;
                    }
                }

            }
            else if (starConditionType == GeneralConstant.GET_ITEM)
            {
                // Every item entry that matches starId with a count at or above the target adds a
                // star.
                List<ItemReward> itemList = gameReturn.itemList;

                foreach (ItemReward item in itemList)
                {
                    if (item.itemId == starId && item.number >= starConditionNumber)
                    {
                        star++;
                    }
                }
            }
            return star;
        }

        private int selectValue(GameReturn gameReturn, int starConditionType, int score)
        {
            // Maps a condition type to the run figure it measures. SCENE_SCORE uses the computed
            // score rather than a client field, and an unknown type yields 0.
            int selectOne = 0;
            if (starConditionType == GeneralConstant.KILL_BOSS)
            {
                selectOne = gameReturn.killBossCount;
            }
            else if (starConditionType == GeneralConstant.REBORN_TIME)
            {
                selectOne = gameReturn.reliveCount;
            }
            else if (starConditionType == GeneralConstant.GET_HIT)
            {
                selectOne = gameReturn.getHitCount;
            }
            else if (starConditionType == GeneralConstant.SCENE_SCORE)
            {
                selectOne = score;
            }
            else if (starConditionType == GeneralConstant.COMBO_TIME)
            {
                selectOne = gameReturn.maxComboCount;
            }
            else if (starConditionType == GeneralConstant.KILL_BOSS_TIME)
            {
                selectOne = gameReturn.bossFightTime;
            }
            return selectOne;
        }

        [ServerHandler("game/getStarReward")]
        public string getStarReward(string param)
        {
            // Claims a star-total reward tier by id. The player's stars across all scenes must
            // reach the tier's starNumber, and the tier must be above player.starRewardGet.
            PackageMessage returnMessage = new PackageMessage();

            LitJson.JsonData data = LitJson.JsonMapper.ToObject(param);
            int starRewardId = (int)data["id"];

            Dictionary<int, StaticStarRewardData> starMap = CoreStaticDataManager.instance.m_dicStaticStarRewardData;
            StaticStarRewardData starReward = starMap[starRewardId];
            POPlayerData player = PersistenceDataManager.Player;

            int starGoal = starReward.starNumber;
            int starCount = 0;

            //check the player`s star
            foreach (SceneStar scenes in player.starGet)
            {
                starCount += scenes.star;
            }

            // starRewardGet stores the highest claimed goal, so each tier pays once and lower
            // tiers can no longer be claimed after a higher one. Example: 25 stars, goal 20 and
            // starRewardGet 10 pay out and set it to 20, and a repeat fails with
            // STAR_REWAD_GET_FAIL.
            if (starCount >= starGoal && player.starRewardGet < starGoal)
            {
                player.starRewardGet = starGoal;

                int type1 = starReward.reward1Type;
                int id1 = starReward.reward1Id;
                int number1 = starReward.reward1Number;

                int type2 = starReward.reward2Type;
                int id2 = starReward.reward2Id;
                int number2 = starReward.reward2Number;

                int type3 = starReward.reward3Type;
                int id3 = starReward.reward3Id;
                int number3 = starReward.reward3Number;

                int type4 = starReward.reward4Type;
                int id4 = starReward.reward4Id;
                int number4 = starReward.reward4Number;

                int type5 = starReward.reward5Type;
                int id5 = starReward.reward5Id;
                int number5 = starReward.reward5Number;

                Dictionary<PlayerSimpleInfo, int> updateMap = new Dictionary<PlayerSimpleInfo, int>();

                S2cBagpackUpdate s2cBagpackUpdate = new S2cBagpackUpdate();

                // Type 0 marks an empty reward slot, and the other slots go straight into the
                // player through the updateMap overload of addItem.
                if (type1 != 0)
                {
                    addItem(type1, number1, id1, updateMap, player, s2cBagpackUpdate);
                }

                if (type2 != 0)
                {
                    addItem(type2, number2, id2, updateMap, player, s2cBagpackUpdate);
                }

                if (type3 != 0)
                {
                    addItem(type3, number3, id3, updateMap, player, s2cBagpackUpdate);
                }

                if (type4 != 0)
                {
                    addItem(type4, number4, id4, updateMap, player, s2cBagpackUpdate);
                }

                if (type5 != 0)
                {
                    addItem(type5, number5, id5, updateMap, player, s2cBagpackUpdate);
                }

                // Only non-empty update lists are sent.
                if (updateMap.Count > 0)
                {
                    MessageBase message = ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(updateMap);
                    returnMessage.addMessage(message);
                }

                if (s2cBagpackUpdate.itemBack.Count > 0)
                {
                    MessageBase messageItem = new MessageBase(MessageType.BAGPACK_UPDATE, s2cBagpackUpdate);
                    returnMessage.addMessage(messageItem);
                }

                // Reports the new claimed goal, cast to ushort for ResultCode.
                MessageBase message_star = new MessageBase(MessageType.STAR_TOTAL_GET, new ResultCode((ushort)player.starRewardGet));
                returnMessage.addMessage(message_star);

            }
            else
            {
                MessageBase messageError = MessageFactory.buildErrorMessage(ErrorMessageConstant.STAR_REWAD_GET_FAIL);
                returnMessage.addMessage(messageError);
            }

            return JsonMapper.ToJson(returnMessage);
        }

        private void addItem(int itemType, int itemNumber, int itemId, Dictionary<PlayerSimpleInfo, int> updateMap, POPlayerData player, S2cBagpackUpdate s2cItemBack)
        {
            // Applies the reward to the player at once and records the new total in updateMap,
            // overwriting an earlier entry so several coin or energy slots do not collide. Items
            // are stacked into player.items and the affected ItemBack is added to the bagpack
            // update, so two slots with the same id add that entry twice. POWER and other types
            // are ignored.
            if (itemType == GeneralConstant.COIN)
            {
                player.coins = player.coins + itemNumber;
                if (updateMap.ContainsKey(PlayerSimpleInfo.coins))
                {
                    updateMap[PlayerSimpleInfo.coins] = player.coins;
                }
                else
                {
                    updateMap.Add(PlayerSimpleInfo.coins, player.coins);
                }
            }
            else if (itemType == GeneralConstant.ENERGYCAN)
            {
                player.energyCan = player.energyCan + itemNumber;
                if (updateMap.ContainsKey(PlayerSimpleInfo.energyCan))
                {
                    updateMap[PlayerSimpleInfo.energyCan] = player.energyCan;
                }
                else
                {
                    updateMap.Add(PlayerSimpleInfo.energyCan, player.energyCan);
                }
            }
            else if (itemType == GeneralConstant.ITEM)
            {
                List<ItemBack> items = player.items;
                bool flag = true;
                foreach (ItemBack item in items)
                {
                    if (item.itemId == itemId)
                    {
                        item.number = item.number + itemNumber;
                        flag = false;
                        s2cItemBack.itemBack.Add(item);
                        break;
                    }
                }
                if (flag)
                {
                    ItemBack item = new ItemBack(itemId, itemNumber);
                    items.Add(item);
                    s2cItemBack.itemBack.Add(item);
                }
            }
        }

        [ServerHandler("game/getAllCards")]
        public string getAllCards(string param)
        {
            // Redeems the four remaining cards in slots 2 to 5 of the last settlement for the
            // scene's costGetAllCards energy cans.
            POPlayerData player = PersistenceDataManager.Player;
            PackageMessage returnMessage = new PackageMessage();

            LitJson.JsonData data = LitJson.JsonMapper.ToObject(param);
            int sceneId = (int)(data["id"]);
            Debug.Log("Scene id " + sceneId);


            Dictionary<int, StaticBattleSceneData> sceneMap = CoreStaticDataManager.instance.m_dicStaticBattleSceneData;
            StaticBattleSceneData sceneInfo = sceneMap[sceneId];


            int cost = sceneInfo.costGetAllCards;

            Debug.Log("scenInfo.cost " + sceneInfo.costGetAllCards);


            Debug.Log("player.engycan " + player.energyCan);

            // Checked before cardTemp, so an unaffordable request gets CAN_NOT_ENOUGH even when
            // nothing is left to redeem.
            if (player.energyCan < cost)
            {
                MessageBase messgeerror = MessageFactory.buildErrorMessage(ErrorMessageConstant.CAN_NOT_ENOUGH);
                returnMessage.addMessage(messgeerror);
                return JsonMapper.ToJson(returnMessage);
            }

            // cardTemp is null after a redemption, so a second call for the same settlement
            // returns null instead of a message package.
            if (player.cardTemp == null)
            {
                return null;
            }

            Dictionary<PlayerSimpleInfo, int> updateMap = new Dictionary<PlayerSimpleInfo, int>();

            // The cost is taken first, so energy-can cards add onto the reduced balance and
            // addItem overwrites the map entry with the final value. Example: 50 cans, cost 30 and
            // a 10-can card end at 30.
            player.energyCan = player.energyCan - cost;

            updateMap.Add(PlayerSimpleInfo.energyCan, player.energyCan);

            RewardCard[] cardList = player.cardTemp;
            S2cBagpackUpdate s2cItemBack = new S2cBagpackUpdate();
            // Slots 0 and 1 were paid at settlement, and slots with type 0 are skipped.
            for (int i = 2; i <= 5; i++)
            {
                RewardCard cardData = cardList[i];
                if (cardData.rewardType != 0)
                {
                    addItem(cardData.rewardType, cardData.rewardAmount, cardData.rewardId, updateMap, player, s2cItemBack);
                }
            }

            if (s2cItemBack.itemBack.Count > 0)
            {
                MessageBase message = new MessageBase(MessageType.BAGPACK_UPDATE, s2cItemBack);
                returnMessage.addMessage(message);
            }
            MessageBase messgeSucess = new MessageBase(MessageType.GET_ALL_CARDS_SUCCESS, new ResultCode(0));
            returnMessage.addMessage(messgeSucess);
            MessageBase message_coin = ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(updateMap);
            returnMessage.addMessage(message_coin);

            // Clearing cardTemp limits redemption to once per settlement.
            player.cardTemp = null;

            try
            {
                // Reports the spend to Umeng analytics; any exception is only logged, so the
                // reward response is still returned.
                Umeng.GA.Buy("关卡一键获取奖励", 1, cost);

            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }

            return JsonMapper.ToJson(returnMessage);
        }

        [ServerHandler("game/getRookiePackage")]
        public string rookieCal(string param)
        {
            // Records tutorial progress, with player.rookie holding the last reported step. A
            // value of -1 on either side means the tutorial is finished and ends the call with
            // ROOKIE_FINISH.
            PackageMessage returnMessage = new PackageMessage();
            POPlayerData player = PersistenceDataManager.Player;

            LitJson.JsonData data = LitJson.JsonMapper.ToObject(param);
            int rookieStep =(int)data["rookie"];
            if(rookieStep == -1 || player.rookie == -1)
            {
                MessageBase messageError = MessageFactory.buildErrorMessage(ErrorMessageConstant.ROOKIE_FINISH);
                returnMessage.addMessage(messageError);
                return JsonMapper.ToJson(returnMessage);
            }

            // Reaching ROOKIE_FINSH marks the tutorial finished before paying, so the package,
            // star-reward record ROOKIE_PACKAGE, is granted once.
            if (rookieStep == ROOKIE_FINSH)
            {
                player.rookie = -1;
                Dictionary<int,StaticStarRewardData> starMap = CoreStaticDataManager.instance.m_dicStaticStarRewardData;
                StaticStarRewardData starReward = starMap[ROOKIE_PACKAGE];

                int type1 = starReward.reward1Type;
                int id1 = starReward.reward1Id;
                int number1 = starReward.reward1Number;

                int type2 = starReward.reward2Type;
                int id2 = starReward.reward2Id;
                int number2 = starReward.reward2Number;

                int type3=starReward.reward3Type;
                int id3=starReward.reward3Id;
                int number3=starReward.reward3Number;

                int type4=starReward.reward4Type;
                int id4=starReward.reward4Id;
                int number4=starReward.reward4Number;

                int type5=starReward.reward5Type;
                int id5=starReward.reward5Id;
                int number5=starReward.reward5Number;

                Dictionary<PlayerSimpleInfo,int> updateMap = new Dictionary<PlayerSimpleInfo, int>();
                S2cBagpackUpdate s2cBagpackUpdate = new S2cBagpackUpdate();

                if(type1 != 0)
                {
                    addRookiePackage(type1,number1,id1,updateMap,player,s2cBagpackUpdate);
                }

                if(type2 != 0)
                {
                    addRookiePackage(type2,number2,id2,updateMap,player,s2cBagpackUpdate);
                }

                if(type3 != 0)
                {
                    addRookiePackage(type3,number3,id3,updateMap,player,s2cBagpackUpdate);
                }

                if(type4 != 0)
                {
                    addRookiePackage(type4,number4,id4,updateMap,player,s2cBagpackUpdate);
                }

                if(type5 != 0)
                {
                    addRookiePackage(type5,number5,id5,updateMap,player,s2cBagpackUpdate);
                }

                if(updateMap.Count != 0)
                {
                    MessageBase message = ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(updateMap);
                    returnMessage.addMessage(message);
                }
                if(s2cBagpackUpdate.itemBack.Count != 0)
                {
                    MessageBase messageItem = new MessageBase(MessageType.BAGPACK_UPDATE,s2cBagpackUpdate);
                    returnMessage.addMessage(messageItem);
                }

                MessageBase message_rookie = new MessageBase(MessageType.ROOKIE_PACKAGE,new ResultCode(ROOKIE_PACKAGE));
                returnMessage.addMessage(message_rookie);
            }
            else
            {
                // Any other step is stored as progress, and an empty package is returned.
                player.rookie = rookieStep;
            }
            return JsonMapper.ToJson(returnMessage);
        }

        private void addRookiePackage(int itemType, int itemNumber, int itemId, Dictionary<PlayerSimpleInfo, int> updateMap, POPlayerData player, S2cBagpackUpdate s2cItemBack)
        {
            // Works like the star-reward addItem but also grants POWER. It writes totals with the
            // indexer, so repeated types overwrite rather than throw.
            if (itemType == GeneralConstant.COIN)
            {
                player.coins = player.coins + itemNumber;
                updateMap[PlayerSimpleInfo.coins] = player.coins;
            }
            else if (itemType == GeneralConstant.ENERGYCAN)
            {
                player.energyCan = player.energyCan + itemNumber;
                updateMap[PlayerSimpleInfo.energyCan] = player.energyCan;
            }
            else if (itemType == GeneralConstant.POWER)
            {
                player.power = player.power + itemNumber;
                updateMap[PlayerSimpleInfo.power] = player.power;
            }
            else if (itemType == GeneralConstant.ITEM)
            {
                List<ItemBack> items = player.items;
                bool flag = true;
                foreach (ItemBack item in items)
                {
                    if (item.itemId == itemId)
                    {
                        item.number = item.number + itemNumber;
                        flag = false;
                        s2cItemBack.itemBack.Add(item);
                        break;
                    }
                }
                if (flag)
                {
                    ItemBack item = new ItemBack(itemId, itemNumber);
                    items.Add(item);
                    s2cItemBack.itemBack.Add(item);
                }
            }
        }
    }
}
