using LitJson;

public class DailyRewardData : LocalData<JsonData>
{
}
