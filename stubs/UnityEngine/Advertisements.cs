// Stand-in for the Unity Ads service: every placement is ready, and a shown video reports
// Finished unless the host or a test set another result.
using System;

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
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static ShowResult NextResult = ShowResult.Finished;
        public static int Shown;

        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Shown++;
            Debug.Log("Ads: shown " + placementId + ", " + NextResult);
            showOptions?.resultCallback?.Invoke(NextResult);
        }
    }
}
