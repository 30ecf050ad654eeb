// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security) and the generated
// GooglePlayTangle/AppleTangle key holders, which the game's project doesn't have. The tangles hold
// no key (empty arrays) and the validators refuse every receipt with IAPSecurityException, so the
// game's receipt check keeps every unchecked purchase locked.
using System;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException() { }
        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public static class GooglePlayTangle { public static byte[] Data() => new byte[0]; }
    public static class AppleTangle { public static byte[] Data() => new byte[0]; }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        /// <summary>Refuses every receipt: there is no key to check it against.</summary>
        public IPurchaseReceipt[] Validate(string unityIAPReceipt) =>
            throw new IAPSecurityException("No store key: the receipt can't be validated");
    }

    public class AppleInAppPurchaseReceipt
    {
        public DateTime subscriptionExpirationDate { get; }
    }

    public class AppleReceipt
    {
        public AppleInAppPurchaseReceipt[] inAppPurchaseReceipts { get; }
    }

    public class AppleValidator
    {
        public AppleValidator(byte[] appleRootCertificate) { }

        /// <summary>Refuses every receipt: there is no key to check it against.</summary>
        public AppleReceipt Validate(byte[] receiptData) =>
            throw new IAPSecurityException("No store key: the receipt can't be validated");
    }
}
