/*
 * Declares an empty class with a parameterless constructor that does nothing.
 */
using LitJson;

namespace ServerSimulation
{
    public class LevelManager
    {
        
        public LevelManager()
        {
            
        }
    }
}
