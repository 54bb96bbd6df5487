public class MagicStoneStoreLocalData
{
    public int nMagicStone;
}
