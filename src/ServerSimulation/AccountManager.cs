/*
 * Declares an empty class in the ServerSimulation namespace.
 */
namespace ServerSimulation
{
    public class AccountManager
    {
    }
}
