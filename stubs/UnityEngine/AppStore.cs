// Stand-in for the app store's billing service: it always answers unpaid.
// Only the project's tests may make it answer paid (isPaid is internal, seen by the test assembly alone).
namespace UnityEngine.Purchasing
{
    public static class AppStore
    {
        internal static bool isPaid;

        public static bool Purchase(string productId)
        {
            return isPaid;
        }
    }
}
