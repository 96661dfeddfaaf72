using UnityEngine;

namespace PELMEVEL.Common.UI
{
    /// <summary>
    /// The in-game interface that a sequencer holds.
    /// </summary>
    public class GameUIManager : MonoBehaviour
    {
    }
}
