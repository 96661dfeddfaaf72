/*
 * Switches every MaterialSwitcher on its active children at once. Ticking _update in the Inspector
 * triggers one switch on the next frame.
 */
using PELMEVEL.Common;
using UnityEngine;

namespace PELMEVEL.Game.Utils
{
    public class MaterialSwitcherController : MonoBehaviour
    {
        [SerializeField]
        private bool _update;

        public void Switch()
        {
            // The switchers are fetched on each call, so children added later are included and
            // inactive ones are skipped.
            MaterialSwitcher[] materialSwitcher = GetComponentsInChildren<MaterialSwitcher>();
            for (int i = 0, count = materialSwitcher.Length; i < count; i++)
            {
                materialSwitcher[i].Switch();
            }  
        }

        public void Update()
        {
            if(_update)
            {
                _update = false;
                Switch();
            }
        }
    }
}
