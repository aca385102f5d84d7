// Stand-ins for the game's outside services, not their real SDKs: the app store (UnityEngine.Purchasing), which
// answers unpaid, rewarded ads (UnityEngine.Advertisements), which show nothing and report Finished, and
// Everyplay's gameplay recording, which keeps its state and prints what it would show.
using System;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id;
    }

    public class Product
    {
        public ProductDefinition definition { get; }

        public Product(string id) => definition = new ProductDefinition { id = id };
    }

    public enum PurchaseFailureReason { PaymentDeclined }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller);
        void ProcessPurchase(Product product);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener) => listener.OnInitialized(new Store(listener));

        // Every purchase fails and a restore finds nothing: only a test's own call of ProcessPurchase completes one.
        class Store : IStoreController
        {
            readonly IStoreListener _listener;

            public Store(IStoreListener listener) => _listener = listener;

            public void InitiatePurchase(string productId) =>
                _listener.OnPurchaseFailed(new Product(productId), PurchaseFailureReason.PaymentDeclined);

            public void RestoreTransactions(Action<bool> callback) => callback(true);
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static void Show(string placementId, ShowOptions options) => options.resultCallback?.Invoke(ShowResult.Finished);
    }
}

public static class Everyplay
{
    static bool recording;

    public static event Action RecordingStarted, RecordingStopped;
    public static event Action<bool> ReadyForRecording;

    public static bool IsRecordingSupported() => true;

    public static bool IsReadyForRecording() => true;

    public static bool IsRecording() => recording;

    public static void StartRecording()
    {
        recording = true;
        RecordingStarted?.Invoke();
    }

    public static void StopRecording()
    {
        recording = false;
        RecordingStopped?.Invoke();
    }

    public static void ShowSharingModal() => Console.WriteLine("Everyplay: sharing modal");

    public static void PlayLastRecording() => Console.WriteLine("Everyplay: playing the last recording");
}
