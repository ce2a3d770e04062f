// Stand-in for the platform's billing store. No purchase can be paid for here: every purchase is
// answered unpaid, unless a test's own call sets answerPaid.
using System;

public static class BillingStore
{
    public static bool answerPaid;

    public static void Purchase(string productId, Action<string, bool> onAnswer)
    {
        onAnswer(productId, answerPaid);
    }
}
