/// <summary>
/// A store behind Purchaser. Results are handed to the purchase callback from Update, on the
/// game's frame.
/// </summary>
public abstract class PurchaserWorker
{
    protected Purchaser.PurchaseResultDelegator m_purchaseCallback;

    public void SetPurchaseCallback(Purchaser.PurchaseResultDelegator callback)
    {
        m_purchaseCallback = callback;
    }

    public abstract void Update();

    public abstract string Price(Purchaser.IAPProduct product);

    public abstract void BuyProduct(Purchaser.IAPProduct product);
}
