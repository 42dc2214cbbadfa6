// Stand-in for Umeng Analytics (Umeng.GA), written for this project from its callers: takes the calls and records nothing.
namespace Umeng
{
    public static class GA
    {
        public static void StartLevel(string level) { }
        public static void FinishLevel(string level) { }
        public static void FailLevel(string level) { }
        public static void Buy(string item, int amount, double price) { }
    }
}
