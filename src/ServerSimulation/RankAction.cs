/*
 * Answers the rank request from local data only. The rank list holds just the local player, scored
 * by LastHighScore, and the player's rank record uses LastHighScore for both total and weekly
 * score with rank 1. Both messages go into one PackageMessage returned as JSON; the request
 * parameter is not read.
 */
using System.Collections.Generic;
using LitJson;

namespace ServerSimulation
{
    public class RankAction : ServerHandlerController
    {
        public RankAction()
        {
        }

        //单机排行：只有本地玩家，按其保存的成绩
        [ServerHandler("rank/showRank")]
        public string showRank(string param)
        {
            POPlayerData player = PersistenceDataManager.Player;
            PackageMessage packageMessage = new PackageMessage();
            S2cRankList s2cRankList = new S2cRankList();
            s2cRankList.rankList.Add(new S2cRankData(player.id, player.nickName, player.LastHighScore));
            packageMessage.addMessage(new MessageBase(MessageType.RANK_LIST, s2cRankList));
            S2cPlayerRank s2cPlayerRank = new S2cPlayerRank();
            s2cPlayerRank.score = player.LastHighScore;
            s2cPlayerRank.scoreWeek = player.LastHighScore;
            s2cPlayerRank.lastRank = 1;//本地玩家即第一名
            packageMessage.addMessage(new MessageBase(MessageType.PALYER_RANK, s2cPlayerRank));
            return JsonMapper.ToJson(packageMessage);
        }
    }

    public class S2cRankList
    {
        /// <summary>
        /// Starts empty so entries can be added right after construction.
        /// </summary>
        public List<S2cRankData> rankList = new List<S2cRankData>();
    }

    public class S2cRankData
    {
        public int id;
        public string nickName;
        public int score;

        public S2cRankData(int id, string nickName, int score)
        {
            this.id = id;
            this.nickName = nickName;
            this.score = score;
        }
    }

    public class S2cPlayerRank
    {
        public int score;
        public int scoreWeek;
        public int lastRank;
    }
}
