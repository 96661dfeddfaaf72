/*
 * Toggles a MeshRenderer between the serialized _materials and the materials it had before the
 * first switch. Successive calls alternate between the two sets.
 */
using PELMEVEL.Common;
using UnityEngine;

namespace PELMEVEL.Game.Utils
{
    public class MaterialSwitcher : MonoBehaviour
    {
        [SerializeField]
        private Material[] _materials;

        private MeshRenderer _meshRenderer;
        private Material[] _previousMaterials;
        private bool _isSwitched;

        #region Unity Methods
        private void Awake() 
        {
            CheckInitialization();
        }

        #endregion

        public void Switch()
        {
            CheckInitialization();

            // Without a MeshRenderer the switcher is disabled and has nothing to switch.
            if(_meshRenderer == null)
            {
                return;
            }

            if(_isSwitched == false)
            {
                // Renderer.materials returns per-renderer copies, and those copies are what the
                // next switch puts back.
                _previousMaterials = _meshRenderer.materials;
                _meshRenderer.sharedMaterials = _materials;
                _isSwitched = true;
            }
            else
            {
                _meshRenderer.sharedMaterials = _previousMaterials;
                _isSwitched = false;
            }
        }
        #region Private Methods

        /// <summary>
        /// Called from both Awake and Switch, because Switch can arrive before Awake has run on an
        /// inactive object.
        /// </summary>
        private void CheckInitialization()
        {
            if(_meshRenderer == null)
            {
                _meshRenderer = GetComponent<MeshRenderer>();

                //Error because it is a mandatory component.
                if(_meshRenderer == null)
                {
                    Debug.LogError($"{GetType().Name} Disabling, no MeshRenderer on {gameObject.name}");
                    // Disabling the component does not block Switch, so Switch checks the renderer
                    // itself.
                    this.enabled = false;
                    return;
                }
            }
        }
        #endregion
    }
}
