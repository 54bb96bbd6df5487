using HDStruct;

public class MonsterData : LocalData<MonsterInfoData>
{
}
