using System;

namespace ServerSimulation
{
    public class MallInfoManager
    {
        public MallInfoManager()
        {

        }
        public Boolean checkDaliy(POPlayerData player , int itemId, int daliyMax)
        {
            Boolean limit = false;
            int[] itemids = ItemDaliyLimitConstant.ITEMS_ID;
            int[] valueids = ItemDaliyLimitConstant.SAVE_VALUE;
            int tempIndex = 0;

            for(int index = 0; index < itemids.Length;index++){
                if(itemids[index] == itemId){
                    tempIndex = index;
                    break;
                }
            }
            int dailyArray = tempIndex/4;
            int digitIndex = tempIndex%4;
            int valueId = valueids[dailyArray];
            int saveDaily = player.dailyData[valueId];
            string tempString = saveDaily.ToString("D8");

            string[] input = new string[4];
            for(int i = 0; i<4;i++){
                input[i] = tempString.Substring(i*2,2);
            }
            //1:if the mall item's daily limit less than  ITEM_DAILY's value return true
             string temp = input[digitIndex];
            int tempValue = Int32.Parse(temp);
           

            if(tempValue >= daliyMax)
            {
                limit = true;
            }else{
                tempValue = tempValue + 1;
                input[digitIndex] = tempValue.ToString("D2");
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
