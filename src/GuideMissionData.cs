using HDStruct;

/// <summary>
/// Local data holding a GuideData; all behaviour comes from LocalData.
/// </summary>
public class GuideMissionData : LocalData<GuideData>
{
}
