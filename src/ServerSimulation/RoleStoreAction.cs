/*
 * Handles the "rolestore/recruit" request. It reads the store entry id from JSON and looks up the
 * static store entry. It recruits that entry's role only when the player owns no role in the same
 * hundreds group. recruitSave checks prerequisite tasks through RoleStoreManager, checks both
 * prices before deducting either, and appends a new role record. Every path returns a
 * PackageMessage serialized with LitJson, holding either an error or a ROLE_STORE_RESULT followed
 * by role and currency updates. Player state is PersistenceDataManager.Player, changed in place.
 */
using PersistenceData;

using LitJson;

using System;


using System.Collections.Generic;




using UnityEngine;



namespace ServerSimulation

{
    public class RoleStoreAction : ServerHandlerController

    {

        public RoleStoreAction()

        {	}

        /*

         * {"id":100}

         */

        [ServerHandler("rolestore/recruit")]

        public string recruit(string param)

        {

            bool isGet = false;

            JsonData jsonData = JsonMapper.ToObject(param);

            // The cast throws if "id" is missing or not an integer. The dictionary index below
            // throws for an id with no static store entry.
            int storeId = (int)jsonData["id"];



            Dictionary<int,StaticRoleStoreData> dicRoleStore = CoreStaticDataManager.instance.m_dicStaticRoleStoreData;

            StaticRoleStoreData roleStore = dicRoleStore[storeId];



            POPlayerData player = PersistenceDataManager.Player;

            PackageMessage messageReturn = new PackageMessage ();

            // getRoleState returns 1 when an owned role already falls in the same hundreds group
            // as the store's role, and 0 otherwise.
            int roleState = this.getRoleState (player, roleStore);

            if (roleState != 1) {

                messageReturn = recruitSave (player, roleStore);

				// isGet is set whenever recruitment is attempted, so a failure inside recruitSave
				// is reported by its own error message rather than by the FAIL result below.
				isGet = true;

            }



            // Reached only when the role is already owned; the reply then carries a
            // ROLE_STORE_RESULT with the FAIL code.
            if (!isGet) {

                S2cRoleStoreResult result = new S2cRoleStoreResult();

                result.setResultCode(S2cRoleStoreResult.FAIL);

                MessageBase messageBase = new MessageBase(MessageType.ROLE_STORE_RESULT, result);

                messageReturn.addMessage(messageBase);

            }



            return LitJson.JsonMapper.ToJson(messageReturn);



        }



        private int getRoleState (POPlayerData player, StaticRoleStoreData role) {

            List<PersistenceData.RoleBack> roleBacks = player.roles;

            return this.getRoleState (roleBacks, role);

        }

        private PackageMessage recruitSave(POPlayerData player, StaticRoleStoreData rolestore)

        {

            PackageMessage messageReturn = new PackageMessage();



            // Every positive prerequisite task id of the entry must be present and completed;
            // otherwise the reply is ACTIVITY_NOT_COMPLETED.
            bool taskIsComplete = ParkourManager.getRoleStoreManager().checkRolePreTask(player, rolestore);



            if (taskIsComplete)

            {



                // Slots 0 and 1 pair each price currency with its amount, so both loops below walk
                // the same two slots.
                PlayerSimpleInfo[] playerInfoEnums = new PlayerSimpleInfo[2];

                int[] needNumbers = new int[2];



                playerInfoEnums[0] = (PlayerSimpleInfo)rolestore.priceType1;

                playerInfoEnums[1] = (PlayerSimpleInfo)rolestore.priceType2;



                needNumbers[0] = rolestore.price1;

                needNumbers[1] = rolestore.price2;



                

                messageReturn = new PackageMessage();



                Dictionary<PlayerSimpleInfo, int> valueMessageDics = new Dictionary<PlayerSimpleInfo, int>();



                for (int i = 0; i < needNumbers.Length; i++)

                {



                    PlayerSimpleInfo playerInfo = playerInfoEnums[i];



                    // A slot whose currency value is 0 is skipped in this check. The first
                    // unaffordable slot returns at once, and nothing has been deducted yet: coins
                    // give GAME_COIN_NOT_ENOUGH, energy cans give GAME_CAN_NOT_ENOUGH, anything
                    // else gives INTERNAL_ERROR.
                    if (needNumbers[i] > ParkourManager.getPlayerManager().getPlayerSimpleField(playerInfo, player)&& (int)playerInfo != 0)

                    {



                        if (playerInfo == PlayerSimpleInfo.coins) {

                            messageReturn = new PackageMessage ();

                            messageReturn.addMessage (MessageFactory.buildErrorMessage (ErrorMessageConstant.GAME_COIN_NOT_ENOUGH));

                            return messageReturn;

                        } else if (playerInfo == PlayerSimpleInfo.energyCan) {

                            messageReturn = new PackageMessage ();

                            messageReturn.addMessage (MessageFactory.buildErrorMessage (ErrorMessageConstant.GAME_CAN_NOT_ENOUGH));

                            return messageReturn;

                        } else {

                            messageReturn = new PackageMessage ();

                            messageReturn.addMessage (MessageFactory.buildErrorMessage (ErrorMessageConstant.INTERNAL_ERROR));

                            return messageReturn;

                        }



                    }





                }//先检查两种价格都够，再扣除
                for (int i = 0; i < needNumbers.Length; i++)
                {
                    PlayerSimpleInfo playerInfo = playerInfoEnums[i];
                    // The negated price is passed and the returned player is kept. The field's new
                    // value is then recorded; indexer assignment means two slots with the same
                    // currency keep the later value instead of throwing.
                    player = ParkourManager.getPlayerManager().setPlayerSimpleField(playerInfo, player, -needNumbers[i]);

                    valueMessageDics[playerInfo] = ParkourManager.getPlayerManager().getPlayerSimpleField(playerInfo, player);

                }





                // The record id is one past the current count, e.g. three owned roles give id 4.
                int maxRoleId = player.roles.Count + 1;

                PersistenceData.RoleBack newRole = new PersistenceData.RoleBack (){ id = maxRoleId, roleId = rolestore.roleId, level = 1, star = 1,};

                player.roles.Add(newRole);

                //改变任务状态

                ParkourManager.getTaskManager()

                    .updateTaskGetHero(player.id, rolestore.roleId);



                S2cRoleStoreResult result = new S2cRoleStoreResult();

                result.setResultCode(S2cRoleStoreResult.SUCCESS);

                result.setId(rolestore.roleId);

                MessageBase messageBase = new MessageBase(MessageType.ROLE_STORE_RESULT, result);

                messageReturn.addMessage(messageBase);



                // The reply holds, in order: the SUCCESS result with the recruited role id, the
                // update for the new role record, and the post-deduction currency values.
                MessageBase roleInfoMessage = ParkourManager.getPlayerManager().buildRoleUpdateMessage(maxRoleId, rolestore.roleId, false);



                messageReturn.addMessage(roleInfoMessage);

                messageReturn.addMessage(ParkourManager.getPlayerManager().buildPlayerSimpleInfoMessage(valueMessageDics));





                // Analytics for energy-can spending is wrapped so any exception is only logged and
                // leaves the built reply untouched.
                try
				{
					for(int i = 0; i < playerInfoEnums.Length; i++)
					{
						if(playerInfoEnums[i] == PlayerSimpleInfo.energyCan && needNumbers[i] > 0)
						{
							Umeng.GA.Buy("角色招募", 1, needNumbers[i]);
						}
					}
				}
				catch(Exception ex)
				{
					UnityEngine.Debug.Log(ex.Message);
				}

            }

            else

            {

                messageReturn = new PackageMessage();

                messageReturn.addMessage(MessageFactory.buildErrorMessage(ErrorMessageConstant.ACTIVITY_NOT_COMPLETED));

            }



            return messageReturn;

        }



        private int getRoleState (List<PersistenceData.RoleBack> roleBacks, StaticRoleStoreData role) {

            foreach (PersistenceData.RoleBack roleItem in roleBacks) {

                bool isOwned = this.checkOwned (roleItem.roleId, role.roleId);

                if (isOwned) {

                    return 1;

                }

            }

            return 0;

        }



        private bool checkOwned(int roleid, int roleid2) {

            bool isOwned = false;

            // Integer division groups ids by hundreds, e.g. 1203 and 1250 both give 12 and match,
            // while 1299 and 1300 do not.
            if ((roleid / 100) == (roleid2 / 100)) {

                isOwned = true;

            }

            return isOwned;

        }
    }
}
