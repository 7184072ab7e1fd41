// Stand-in for the app store: every purchase answers unpaid, so nothing is unlocked.
using UnityEngine;

public class InappPurchases : MonoBehaviour
{
    public void Purchase(string _productId)
    {
        print("Store: " + _productId + " not paid, nothing unlocked");
    }
}
