// Stand-in for Plugin.StoreReview: prints the store page it would open.
namespace Plugin.StoreReview
{
    public static class CrossStoreReview
    {
        public static StoreReviewImplementation Current { get; } = new StoreReviewImplementation();
    }

    public class StoreReviewImplementation
    {
        public void OpenStoreReviewPage(string appId) => StandIn.Device.Print($"[store] opens review page for {appId}");
    }
}
