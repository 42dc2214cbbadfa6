/*
 * Keeps one shared instance of each server-side manager, so that every action handler reaches the
 * same objects through static getters such as ParkourManager.getPlayerManager(). The static
 * constructor builds all the instances together, and nothing replaces them afterwards, so every
 * caller sees the same manager state for as long as the process runs.
 */
using UnityEngine;

namespace ServerSimulation
{
    public static class ParkourManager
    {
        /// <summary>
        /// The static constructor assigns each field once, and afterwards the fields are only read;
        /// there is no setter, so a manager cannot be swapped at runtime.
        /// </summary>
        private static PlayerManager playerManager;
        private static SignInManager signInManager;
        private static TaskManager taskManager;
        private static VipManager vipManager;
        private static PlayerDataManager playerDataManager;
        private static AccountManager accountManager;
        private static MallInfoManager mallInfoManager;
        private static NeedMaterialManager needMaterialManager;
        private static LevelManager levelManager;
        private static RoleStoreManager roleStoreManager;
        private static ActivityManager activityManager;
        private static ServerInfoManager serverInfoManager;


        /// <summary>
        /// The runtime runs a static constructor once, before the first getter call, so no getter
        /// can return null. If any constructor below throws, the type fails to initialize and every
        /// later access to it throws as well.
        /// </summary>
        static ParkourManager() 
        {
            signInManager = new SignInManager();
            playerManager = new PlayerManager();
            taskManager = new TaskManager();
            vipManager = new VipManager();
            mallInfoManager = new MallInfoManager();
            playerDataManager = new PlayerDataManager();
            accountManager = new AccountManager();
            needMaterialManager = new NeedMaterialManager();
            levelManager = new LevelManager();
            roleStoreManager = new RoleStoreManager();
            activityManager = new ActivityManager();
            serverInfoManager = new ServerInfoManager();
        }

        /// <summary>
        /// Every getter returns the shared instance itself, so changes that one caller makes
        /// through a manager are visible to all other callers.
        /// </summary>
        public static PlayerManager getPlayerManager()
        {
            return playerManager;
        }

        public static SignInManager getSignInManager()
        {
            return signInManager;
        }

        public static TaskManager getTaskManager()
        {
            return taskManager;
        }

        public static VipManager getVipManager()
        {
            return vipManager;
        }

        public static MallInfoManager getMallInfoManager()
        {
            return mallInfoManager;
        }


        public static PlayerDataManager getPlayerDataManager()
        {
            return playerDataManager;
        }


        public static AccountManager getAccountManager()
        {
            return accountManager;
        }

        public static NeedMaterialManager getNeedMaterialManager() 
        {
            return needMaterialManager;
        }

        public static LevelManager getLevelManager()
        {
            return levelManager;
        }

        public static RoleStoreManager getRoleStoreManager()
        {
            return roleStoreManager;
        }

        public static ActivityManager getActivityManager()
        {
            return activityManager;
        }

        public static ServerInfoManager getServerInfoManager()
        {
            return serverInfoManager;
        }
    }
}
