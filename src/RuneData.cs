public class RuneData : LocalData<RuneLocalData>
{
}
