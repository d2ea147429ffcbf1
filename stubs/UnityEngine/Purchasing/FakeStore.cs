// Stand-in for Unity IAP and store billing: the store's answer to a purchase. The store answers
// unpaid: every purchase fails with PaymentDeclined. Only a test's own call to
// FakeStore.ApproveNextPurchase() lets one purchase, the next one, succeed; nothing in the game, the
// host, its commands or settings calls it.
namespace UnityEngine.Purchasing
{
    public static class FakeStore
    {
        static bool _Approved;

        /// <summary>For tests only: the next purchase is paid and succeeds.</summary>
        public static void ApproveNextPurchase()
        {
            _Approved = true;
        }

        internal static bool TakeApproval()
        {
            bool approved = _Approved;
            _Approved = false;
            return approved;
        }
    }
}
