/*
 * Declares an empty class with no members.
 */
using PersistenceData;

using UnityEngine;




namespace ServerSimulation

{
    public class ServerInfoManager

    {

    }

}
