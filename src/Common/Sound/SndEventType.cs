namespace PELMEVEL.Common.Sound
{
    public enum SndEventType
    {
        Main_Music
    }
}
