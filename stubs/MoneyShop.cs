// Replacement for the outside in-app store (billing stand-in): the store answers that nothing was
// bought, so a restore restores nothing and says so in the log.
using UnityEngine;

public class MoneyShop : MonoSingleton<MoneyShop>
{
    public void Restore()
    {
        Debug.Log("Store: no purchases to restore");
    }
}
