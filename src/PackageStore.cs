public class PackageStore : LocalData<PackageStoreLocalData>
{
}
