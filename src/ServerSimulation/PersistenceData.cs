/*
 * Holds the plain save-data records of the offline server: sign-in progress, owned roles, bag
 * items, mall purchase marks, buffs, reward cards, level stars and a message carrying one int.
 * They are public fields only, with constructors that just copy their arguments.
 */
namespace PersistenceData
{
    //本轮(月)签到进度
    public class SignIn
    {
        public string LastSign;
        public int Round;
        public int TotalSign;
        public int VIPSigned;
        public int VIPSignAdd;

        /// <summary>
        /// A new round clears the sign count and VIP sign count but keeps LastSign and VIPSignAdd.
        /// </summary>
        public void updateRound(int round)
        {
            Round = round;
            TotalSign = 0;
            VIPSigned = 0;
        }
    }

    //拥有的角色
    public class RoleBack
    {
        public int id;
        public int roleId;
        public int level;
        public int star;
        /// <summary>
        /// Static store data for this role, kept beside its ids, level and star.
        /// </summary>
        public StaticRoleStoreData roleStore;

        public RoleBack() { }

        public RoleBack(int id, int roleId, int level, int star, StaticRoleStoreData store)
        {
            this.id = id;
            this.roleId = roleId;
            this.level = level;
            this.star = star;
            this.roleStore = store;
        }
    }

    //背包道具
    public class ItemBack
    {
        public int itemId;
        /// <summary>
        /// The count held; selling leaves an entry at 0 rather than removing it.
        /// </summary>
        public int number;

        public ItemBack() { }

        public ItemBack(int itemId, int number)
        {
            this.itemId = itemId;
            this.number = number;
        }
    }

    //礼包购买标记
    public class MallBack
    {
        public int mallId;
        /// <summary>
        /// The stored purchase mark for the mall entry with mallId.
        /// </summary>
        public int mallData;
    }

    public class Buff
    {
        public int buffId;
        public int number;

        public Buff() { }

        public Buff(int buffId, int number)
        {
            this.buffId = buffId;
            this.number = number;
        }
    }

    //结算奖励卡片
    public class RewardCard
    {
        public int rewardType;
        public int rewardId;
        /// <summary>
        /// How much of rewardId is given, read together with rewardType.
        /// </summary>
        public int rewardAmount;

        public RewardCard() { }

        public RewardCard(int rewardType, int rewardId, int rewardAmount)
        {
            this.rewardType = rewardType;
            this.rewardId = rewardId;
            this.rewardAmount = rewardAmount;
        }
    }

    //关卡星数
    public class SceneStar
    {
        public int sceneId;
        /// <summary>
        /// The stars earned on sceneId; S2cPlayerInfo sends only entries above 0.
        /// </summary>
        public int star;

        public SceneStar() { }

        public SceneStar(int sceneId, int star)
        {
            this.sceneId = sceneId;
            this.star = star;
        }
    }

    public class S2cIntMessage
    {
        public int id;

        public S2cIntMessage(int id)
        {
            this.id = id;
        }
    }
}
