/*
 * Declares a class with only an empty constructor and no other members.
 */
using PersistenceData;


using UnityEngine;




namespace ServerSimulation

{
    public class SignInManager

    {

        public SignInManager()

        {

        }

    }

}
