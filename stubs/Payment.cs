// Stand-in for the platform's payment service: it answers unpaid; only a test's own call marks a payid paid.
using System.Collections.Generic;

public static class Payment
{
    private static HashSet<string> paidIds = new HashSet<string>();

    public static bool Check(string payid)
    {
        return paidIds.Contains(payid);
    }

    public static void MarkPaid(string payid)
    {
        paidIds.Add(payid);
    }
}
