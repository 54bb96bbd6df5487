public class MagicStoneStore : LocalData<MagicStoneStoreLocalData>
{
}
