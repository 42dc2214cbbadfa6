/*
 * Base class for request handlers. It gives the current player's id through udid and LitJson
 * serialization of a single message or a message package.
 */
using PersistenceData;

using LitJson;



namespace ServerSimulation

{

    public class ServerHandlerController

    {

        public int udid

        {

            get

            {

                return PersistenceDataManager.Player.id;

            }

        }



        public string ToJsonString(MessageBase messageBase)

        {

            return JsonMapper.ToJson(messageBase);

        }



        public string ToJsonString(PackageMessage packageMessage)

        {

            return JsonMapper.ToJson(packageMessage);

        }

    }

}
