using LitJson;

public class TicketStore : LocalData<JsonData>
{
}
