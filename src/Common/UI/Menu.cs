using UnityEngine;

namespace PELMEVEL.Common.UI
{
    /// <summary>
    /// Base of the menus.
    /// </summary>
    public class Menu : MonoBehaviour
    {
        #region Unity Methods
        protected virtual void Awake() { }
        #endregion
    }
}
