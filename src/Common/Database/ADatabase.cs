using UnityEngine;

namespace PELMEVEL.Common.Database
{
    /// <summary>
    /// Base of the settings assets.
    /// </summary>
    public abstract class ADatabase : ScriptableObject
    {
    }
}
