// A plain stand-in for Unity IAP's receipt check (UnityEngine.Purchasing.Security) and the key classes its plug-in
// generates (GooglePlayTangle, AppleTangle). The check stays in force: every receipt fails unless a test's own call
// StandInStore.SetPaying(true) set the store to pay, and then only receipts the stand-in store issued pass.
// The key classes hold no key.
using System;

namespace UnityEngine.Purchasing.Security
{
	public class IAPSecurityException : Exception
	{
		public IAPSecurityException(string message) : base(message) { }
	}

	public interface IPurchaseReceipt
	{
		string productID { get; }
		DateTime purchaseDate { get; }
		string transactionID { get; }
	}

	class StandInReceipt : IPurchaseReceipt
	{
		public string productID { get; set; }
		public DateTime purchaseDate { get; set; }
		public string transactionID { get; set; }
	}

	public class CrossPlatformValidator
	{
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			IPurchaseReceipt r;
			if (!StandInStore.s_Paying || unityIAPReceipt == null || !StandInStore.s_Issued.TryGetValue(unityIAPReceipt, out r))
				throw new IAPSecurityException("Receipt not issued by a paying store");
			return new[] { r };
		}
	}

	public class GooglePlayTangle { public static byte[] Data() { return new byte[0]; } }
	public class AppleTangle { public static byte[] Data() { return new byte[0]; } }
}
