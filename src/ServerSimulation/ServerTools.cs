/*
 * Compares two ids by hundreds group, e.g. 1203 and 1299 match, while 1299 and 1300 do not.
 */
using PersistenceData;




namespace ServerSimulation

{
    public class ServerTools

    {

        public ServerTools()

        {}



        public static bool checkIDSame(int id1, int id2) {

            bool isOwned = false;

            if ((id1 / 100) == (id2 / 100)) {

                isOwned = true;

            }

            return isOwned;

        }

    }

}
