using LitJson;

/// <summary>
/// Local data held as JsonData; all behaviour comes from LocalData.
/// </summary>
public class GambleStore : LocalData<JsonData>
{
}
