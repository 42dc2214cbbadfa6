/*
 * Decides whether a player has met a role store entry's prerequisites. It gathers the entry's
 * positive pre-task ids and indexes the player's task infos by task id. Each gathered id must then
 * be present and completed. An entry with no positive ids passes.
 */
using System.Collections.Generic;

using PersistenceData;



namespace ServerSimulation

{
    public class RoleStoreManager

    {

        public RoleStoreManager()

        {}



        public bool checkRolePreTask(POPlayerData player, StaticRoleStoreData roleStore)

        {

            List<int> prempts=new List<int>();

            // An id of 0 or less means that slot has no prerequisite.
            if(roleStore.preTaskId1>0)

            {

                prempts.Add(roleStore.preTaskId1);

            }

            if(roleStore.preTaskId2>0)

            {

                prempts.Add(roleStore.preTaskId2);

            }

            if(roleStore.preTaskId3>0)

            {

                prempts.Add(roleStore.preTaskId3);

            }



            PlayerTaskInfo[] playerTaskInfos = ParkourManager.getTaskManager().getPlayerTaskInfos(player.id);



            Dictionary<int, PlayerTaskInfo> taskCompleteDics = new Dictionary<int, PlayerTaskInfo>();

            for (int i = 0; i < playerTaskInfos.Length; i++)

            {

                PlayerTaskInfo playerTaskInfo = playerTaskInfos[i];



                // Dictionary.Add throws if the task manager returns two infos with the same task
                // id.
                taskCompleteDics.Add(playerTaskInfo.getTaskInfo().getTaskId(), playerTaskInfo);

            }



            foreach (int taskid in prempts)

            {

                // A prerequisite with no task info for this player counts as not completed.
                if (taskCompleteDics.ContainsKey(taskid))

                {

                    if (!taskCompleteDics[taskid]

                            .getCompleted())

                    {

                        return false;

                    }

                }

				else

				{

					return false;

				}

            }



            return true;

        }

    }

}
