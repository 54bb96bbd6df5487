using UnityEngine;

namespace HDStore
{
    /// <summary>
    /// Receives the store's purchase results and gives what a paid product holds.
    /// </summary>
    public class StoreManager : MonoBehaviour
    {
        private static StoreManager _instance = null;
        public static StoreManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<StoreManager>();

                    if (_instance == null)
                    {
                        GameObject container = new GameObject("StoreManager");
                        DontDestroyOnLoad(container);
                        _instance = container.AddComponent<StoreManager>();
                    }
                }

                return _instance;
            }
        }

        public bool m_bNowBuyFlag = false;

        /// <summary>
        /// The hero job of a hero package comes reinforced to this level, as the package UI shows.
        /// </summary>
        private const int PackageHeroJobReinforce = 4;

        public void PurchaseDelegator(Purchaser.IAPProduct product, bool succeed)
        {
            m_bNowBuyFlag = false;
            DataManager.instance.misPurchasing = false;

            if (succeed == false)
                return;

            GiveProduct(product);
        }

        /// <summary>
        /// The magic stone products come first in IAPProduct and index MagicStoneStore; the
        /// products after them index PackageStore in the same order.
        /// </summary>
        private void GiveProduct(Purchaser.IAPProduct product)
        {
            DataManager DM = DataManager.instance;
            int index = (int)product;

            if (index < Common.MagicStoneProductCount)
            {
                int magicStone = DM.mMagicStoneStoreData.GetData(index).nMagicStone;
                DM.addCash(magicStone);
                DM.sBuyTotalMagicStone.Value += magicStone;
                DM.vMagicStoneBuyCountList[index]++;
                return;
            }

            int packageIndex = index - Common.MagicStoneProductCount;
            var package = DM.mPackageStoreData.GetData(packageIndex);
            DM.vPackageBuyInfo[packageIndex] = true;

            if (package.nMagicStone > 0)
            {
                DM.addCash(package.nMagicStone);
                DM.sBuyTotalMagicStone.Value += package.nMagicStone;
            }

            if (product == Purchaser.IAPProduct.AUTO_ITEM)
                DM.InfiniteAutoRepairFlag = true;

            if (package.nHeroJobIndex > 0)
            {
                int job = package.nHeroJobIndex;
                DM.vHeroJobList[job].bIsOpened = true;
                if (DM.vHeroJobList[job].nReinforce < PackageHeroJobReinforce)
                    DM.vHeroJobList[job].nReinforce = PackageHeroJobReinforce;
                DM.JobAbilityRefresh(job);

                if (DM.vPackageHeroBuyBackupList.Contains(job) == false)
                    DM.vPackageHeroBuyBackupList.Add(job);
            }
        }
    }
}
