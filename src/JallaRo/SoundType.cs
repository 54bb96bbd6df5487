namespace JallaRo
{
    public enum SoundType
    {
        BGM,
        SOUND,
    }
}
