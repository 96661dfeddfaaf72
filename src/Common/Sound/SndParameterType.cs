namespace PELMEVEL.Common.Sound
{
    public enum SndParameterType
    {
        MusicProgressionLabel
    }
}
