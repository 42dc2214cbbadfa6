/*
 * Declares an empty class with a parameterless constructor that does nothing.
 */
namespace ServerSimulation
{
    public class NeedMaterialManager
    {
        public NeedMaterialManager()
        {

        }
    }
}
