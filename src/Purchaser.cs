/*
 * Wraps in-app purchasing in a scene singleton that hands every request to a worker object. Awake
 * publishes the instance, Start creates the Android worker and gives it the store manager's
 * purchase callback, and LateUpdate pumps that worker once per frame. Price and BuyProduct forward
 * to the worker and fall back to a placeholder or do nothing before Start has run. IAPProductDesc
 * holds one static table pairing product values with store code strings for subclasses to look up
 * in either direction.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using HDModel;

public class Purchaser : MonoBehaviour
{
	/// <summary>
	/// s_instance is assigned in Awake, so this is null until a Purchaser wakes, and a second
	/// Purchaser would replace the first.
	/// </summary>
	public static Purchaser Instance { get { return s_instance; } }

	private void Awake()
	{
		s_instance = this;
	}

	private void Start()
	{
		// StoreManager.instance must already exist here, because its delegate is read immediately.
		m_worker = new Model.PurchaserUnityAndroid();

		m_worker.SetPurchaseCallback(HDStore.StoreManager.instance.PurchaseDelegator);
	}

	private void LateUpdate()
	{
		if (m_worker != null)
			m_worker.Update();
	}

	public string Price(IAPProduct item)
	{
		if (m_worker != null)
			return m_worker.Price(item);

		// "-" stands in for the price while no worker exists, for example when Price is called
		// before Start.
		return "-";
	}

	public void BuyProduct(IAPProduct product)
	{
        // The in-progress flags are set only when a worker is there to bring the result that
        // clears them.
        if ( m_worker != null )
        {
            HDStore.StoreManager.instance.m_bNowBuyFlag = true;

            DataManager.instance.misPurchasing = true;

            m_worker.BuyProduct(product);
        }
	}

	/// <summary>
	/// 구입 종료시 호출되는 델리게이트
	/// 구입 성공여부가 인수로 전달됩니다.
	/// </summary>
	public delegate void PurchaseResultDelegator(IAPProduct product, bool succeed);

	public enum IAPProduct
	{
		GEM_01,
		GEM_02,
		GEM_03,
		GEM_04,
		GEM_EVENT_01,
		GEM_EVENT_02,
		PACKAGE_BEGINNER_01,
		PACKAGE_BEGINNER_02,
		PACKAGE_BEGINNER_03,
		PACKAGE_BEGINNER_04,
		AUTO_ITEM,
		PACKAGE_HERO_MASTER,
		PACKAGE_HERO_04,
		PACKAGE_HERO_03,
		PACKAGE_HERO_02,
		PACKAGE_HERO_01,
		/// <summary>
		/// As the last member, NUMBER_OF_PRODUCTS equals the count of products listed above it and
		/// has no code in the table.
		/// </summary>
		NUMBER_OF_PRODUCTS
	}

	/// <summary>
	/// 제품코드
	/// </summary>
	public abstract class IAPProductDesc
	{
		static IAPProductDesc()
		{
            // A static constructor runs once, before the type is first used, so the table is
            // filled before any subclass reads it.
            pairSet = new PairSet<IAPProduct, string>();

            pairSet.Add( IAPProduct.GEM_01, "psd.premium.gem.01" );
            pairSet.Add( IAPProduct.GEM_02, "psd.premium.gem.02" );
            pairSet.Add( IAPProduct.GEM_03, "psd.premium.gem.03" );
            pairSet.Add( IAPProduct.GEM_04, "psd.premium.gem.04" );
            pairSet.Add( IAPProduct.GEM_EVENT_01, "psd.premium.gem.event.01" );
            pairSet.Add( IAPProduct.GEM_EVENT_02, "psd.premium.gem.event.02" );
            pairSet.Add( IAPProduct.PACKAGE_BEGINNER_01, "psd.premium.package.beginner.01" );
            pairSet.Add( IAPProduct.PACKAGE_BEGINNER_02, "psd.premium.package.beginner.02" );
            pairSet.Add( IAPProduct.PACKAGE_BEGINNER_03, "psd.premium.package.beginner.03" );
            pairSet.Add( IAPProduct.PACKAGE_BEGINNER_04, "psd.premium.package.beginner.04" );
            pairSet.Add( IAPProduct.AUTO_ITEM, "psd.premium.auto.item" );
            pairSet.Add( IAPProduct.PACKAGE_HERO_01, "psd.premium.package.hero.01" );
            pairSet.Add( IAPProduct.PACKAGE_HERO_02, "psd.premium.package.hero.02" );
            pairSet.Add( IAPProduct.PACKAGE_HERO_03, "psd.premium.package.hero.03" );
            pairSet.Add( IAPProduct.PACKAGE_HERO_04, "psd.premium.package.hero.04" );
            pairSet.Add( IAPProduct.PACKAGE_HERO_MASTER, "psd.premium.package.hero.master" );
		}

		// Phone에서 사용하는 코드
		public abstract string GetCode(IAPProduct product);

		// 구글에서 사용하는 코드
		public abstract IAPProduct GetCode(string product);

		protected static PairSet<IAPProduct, string> pairSet;
	}

	/// <summary>
	/// Null from construction until Start runs.
	/// </summary>
	private PurchaserWorker			m_worker;
	static public Purchaser s_instance = null;
}
