/*
 * Counts per-day purchases of daily-limited mall entries. Four two-digit counters are packed into
 * each decimal value of the player's daily data.
 */
using System;

namespace ServerSimulation
{
    public class MallInfoManager
    {
        public MallInfoManager()
        {

        }
        /// <summary>
        /// Returns true if the entry's count already reaches daliyMax; otherwise it increments the
        /// count and saves it. The entry's position in ITEMS_ID picks the daily key (position / 4)
        /// and the digit pair (position % 4). An unlisted id falls back to position 0. Example:
        /// position 5 with stored 1020304 pads to 01020304, so pair 1 is 02. Under a limit of 3 it
        /// becomes 03, and 1030304 is saved.
        /// </summary>
        public Boolean checkDaliy(POPlayerData player , int itemId, int daliyMax)
        {
            Boolean limit = false;
            int[] itemids = ItemDaliyLimitConstant.ITEMS_ID;
            int[] valueids = ItemDaliyLimitConstant.SAVE_VALUE;
            int itemIndex = 0;

            for(int index = 0; index < itemids.Length;index++){
                if(itemids[index] == itemId){
                    itemIndex = index;
                    break;
                }
            }
            int dailyArray = itemIndex/4;
            int digitIndex = itemIndex%4;
            int valueId = valueids[dailyArray];
            int saveDaily = player.dailyData[valueId];
            string tempString = saveDaily.ToString("D8");

            string[] input = new string[4];
            for(int i = 0; i<4;i++){
                input[i] = tempString.Substring(i*2,2);
            }
            //1:if the mall item's daily limit less than  ITEM_DAILY's value return true
            int boughtCount = Int32.Parse(input[digitIndex]);
           

            if(boughtCount >= daliyMax)
            {
                limit = true;
            }else{
                boughtCount = boughtCount + 1;
                input[digitIndex] = boughtCount.ToString("D2");
                String tempResult = String.Empty;
                for(int i = 0; i <= 3 ; i++){
                    tempResult = tempResult + input[i];
                }
                player.dailyData[valueId] = Int32.Parse(tempResult);
            }
            return limit;
            
        }
    }
}
