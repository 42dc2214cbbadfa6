/*
 * Defines the reply payloads the offline server serialises: the player-header enum, bag and role
 * lists, the login player record and mall listings. S2cPlayerInfo copies fields from the saved
 * player, and BackMall turns a mall row's six numbered slots into item entries.
 */
using System.Collections.Generic;
using PersistenceData;

namespace ServerSimulation
{
    //玩家头部数据项，值与物品类型一致(金币1 能量罐2 体力3)
    public enum PlayerSimpleInfo
    {
        coins = 1,
        energyCan = 2,
        power = 3,
        money = 4,
        maxPower = 5,
        vipLevel = 6
    }

    public class S2cItemBack
    {
        public List<ItemBack> itemBack;

        public S2cItemBack()
        {
            itemBack = new List<ItemBack>();
        }

        public S2cItemBack(List<ItemBack> itemBack)
        {
            // Keeps the list that is passed in, not a copy.
            this.itemBack = itemBack;
        }
    }

    public class S2cRoleBack
    {
        public List<RoleBack> rolesBack;

        public S2cRoleBack(List<RoleBack> rolesBack)
        {
            this.rolesBack = rolesBack;
        }
    }

    //登录时的玩家数据
    public class S2cPlayerInfo
    {
        public int coins;
        public int energyCan;
        public int udid;
        public int money;
        public string name;
        public string nickName;
        public string outTime;
        public int power;
        public int maxPower;
        public int vipLevel;
        public string token;
        public int firstLogin;
        public int rookie;
        public List<SceneStar> starGet;
        public int starRewardGet;
        public int countDown;

        public S2cPlayerInfo(POPlayerData player, int countDown)
        {
            coins = player.coins;
            energyCan = player.energyCan;
            udid = player.id;
            money = player.money;
            // Both name and nickName take the player's nickName, udid takes player.id, and token
            // is not set by this constructor, so it stays null.
            name = player.nickName;
            nickName = player.nickName;
            outTime = player.recoveryTime;
            power = player.power;
            maxPower = player.maxPower;
            vipLevel = player.vipLevel;
            firstLogin = player.firstLogin;
            rookie = player.rookie;
            // Only levels with at least one star are sent; FindAll returns a new list, so later
            // changes to it leave player.starGet alone.
            starGet = player.starGet.FindAll(s => s.star > 0);
            starRewardGet = player.starRewardGet;
            this.countDown = countDown;
        }
    }

    public class S2cMallInfos
    {
        public List<BackMall> mall = new List<BackMall>();

        public S2cMallInfos(Dictionary<int, StaticMallData> mallDatas)
        {
            // Entries follow the dictionary's own value order; the keys are not used.
            foreach (StaticMallData data in mallDatas.Values)
            {
                mall.Add(new BackMall(data));
            }
        }
    }

    //商城商品：物品类型N 参数N 为数量，参数a..f 为道具id
    public class BackMall
    {
        public int id;
        public int itemType;
        public int priceType;
        public int price;
        public List<ItemBack> items = new List<ItemBack>();

        public BackMall(StaticMallData data)
        {
            id = data.id;
            itemType = data.itemType;
            priceType = data.priceType;
            price = data.price;
            int[] types = { data.objectType1, data.objectType2, data.objectType3, data.objectType4, data.objectType5, data.objectType6 };
            int[] numbers = { data.parameter1, data.parameter2, data.parameter3, data.parameter4, data.parameter5, data.parameter6 };
            int[] ids = { data.parameterA, data.parameterB, data.parameterC, data.parameterD, data.parameterE, data.parameterF };
            // A slot is used only when its object type is nonzero; e.g. objectType2 = 3,
            // parameter2 = 10 and parameterB = 1005 give ItemBack(1005, 10), and the type value
            // itself is not kept.
            for (int i = 0; i < types.Length; i++)
            {
                if (types[i] != 0)
                {
                    items.Add(new ItemBack(ids[i], numbers[i]));
                }
            }
        }
    }
}
