/*
 * Marks a place in the level by type and registers itself with LevelBehaviour when it wakes. The
 * clean variants then hide themselves.
 */
using UnityEngine;
using PELMEVEL.Common;

namespace PELMEVEL.Game
{
    public class Locator : MonoBehaviour
    {
        public enum Type
        {
            TrashBedroom,
            CleanBedroom,
            TrashLiving,
            CleanLiving,
            TrashKitchen,
            CleanKitchen,
            Bedroom,
            Living,
            Kitchen
        }

        public Type type;

        #region Unity Methods
        private void Awake()
        {
            // Registration comes before deactivation, so clean locators can still be looked up and
            // activated later.
            LevelBehaviour.Instance.SetLocator(this);

            if(type == Type.CleanBedroom || type == Type.CleanKitchen || type == Type.CleanLiving)
            {
                gameObject.SetActive(false);
            }
        }
        #endregion
    }
}
