// Stands in for the app store's in-app billing (Google Play In-app Billing on the game's Android build):
// the game asks it to sell a product and gets the store's answer back. Nothing is ever charged here.
// It answers unpaid (the purchase refused/cancelled) unless a test's own call to setAnswerPaid(true)
// says otherwise; a paid answer carries a receipt for the game's server.
using System;

public static class Billing
{
	private static bool answerPaid = false;
	private static int receiptCount = 0;

	// only tests call this
	public static void setAnswerPaid(bool aPaid)
	{
		answerPaid = aPaid;
	}

	// aOnAnswer(paid, receipt); the receipt is empty when unpaid
	public static void purchaseProduct(string aProductId, Action<bool, string> aOnAnswer)
	{
		if (!answerPaid) {
			aOnAnswer(false, "");
			return;
		}
		receiptCount++;
		aOnAnswer(true, "receipt-" + aProductId + "-" + receiptCount);
	}
}
