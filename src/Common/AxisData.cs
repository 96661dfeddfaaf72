namespace PELMEVEL.Common
{
    /// <summary>
    /// An input axis's value this frame, as InputManager polls it.
    /// </summary>
    public struct AxisData
    {
        public string axisName;
        public float value;
    }
}
