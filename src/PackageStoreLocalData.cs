/// <summary>
/// nHeroJobIndex 0 means the package opens no hero job.
/// </summary>
public class PackageStoreLocalData
{
    public int nMagicStone;
    public int nHeroJobIndex;
}
