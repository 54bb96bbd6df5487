using HDStruct;

public class HeroJobData : LocalData<HeroJobLocalData>
{
}
