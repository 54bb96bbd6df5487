using LitJson;

public class ItemStore : LocalData<JsonData>
{
}
