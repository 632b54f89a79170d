// Stand-in for the RaldaZo billing SDK: no store here, so purchases are not paid unless a test pays for them.
using System;
using System.Collections.Generic;

namespace ELROREL.Sdk
{
    /// <summary>
    /// Billing service: a purchase answers paid only when a payment was set with SetPaid.
    /// </summary>
    public static class RaldaZoSdkBilling
    {
        private static readonly List<string> _paid = new List<string>();
        private static readonly List<string> _bought = new List<string>();

        /// <summary>
        /// For tests only: lets the next purchase of this product answer paid.
        /// </summary>
        public static void SetPaid(string productID)
        {
            _paid.Add(productID);
        }

        /// <summary>
        /// For tests only: forgets payments and bought products.
        /// </summary>
        public static void Clear()
        {
            _paid.Clear();
            _bought.Clear();
        }

        /// <summary>
        /// Buys a product; the callback gets whether it was paid and the product id.
        /// </summary>
        public static void Purchase(string productID, Action<bool, string> callback)
        {
            bool paid = _paid.Remove(productID);
            if (paid && !_bought.Contains(productID))
            {
                _bought.Add(productID);
            }
            if (callback != null)
            {
                callback(paid, productID);
            }
        }

        /// <summary>
        /// Lists the products bought so far, for restoring them.
        /// </summary>
        public static void Restore(Action<string[]> callback)
        {
            if (callback != null)
            {
                callback(_bought.ToArray());
            }
        }
    }
}
