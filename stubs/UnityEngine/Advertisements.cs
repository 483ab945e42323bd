// Stand-in of the engine's ad service: always initialized and ready; it says which placement shows
// and reports it finished. No ad is fetched or shown.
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
        public static bool isInitialized => true;

        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            System.Console.WriteLine("ad: " + placementId);
            showOptions.resultCallback(ShowResult.Finished);
        }
    }
}
