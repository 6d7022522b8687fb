// Stand-in for Unity's ad service (UnityEngine.Advertisements): no ad is fetched or shown.
// Whether an ad is ready and how the player ends it come from two settings that a test may change.
namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public System.Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool ready = true;
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady(string placementId)
        {
            return ready;
        }

        public static void Show(string placementId)
        {
            Show(placementId, null);
        }

        /// <summary>Prints the placement and reports the result setting to the callback.</summary>
        public static void Show(string placementId, ShowOptions options)
        {
            System.Console.WriteLine("ad: " + placementId);
            options?.resultCallback?.Invoke(result);
        }
    }
}
