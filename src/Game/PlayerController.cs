/*
 * Click-to-move player. A released left click is cast from the main camera onto the ground layers
 * and, if the agent can find a path there, becomes its destination. The animator's walk flag
 * follows the agent's actual velocity.
 */
using UnityEngine;
using UnityEngine.AI;
using PELMEVEL.Common;
using PELMEVEL.Common.UI;

namespace PELMEVEL.Game
{
    [RequireComponent(typeof(NavMeshAgent))]
    public class PlayerController : MonoBehaviour
    {
        [SerializeField]
        private LayerMask _groundLayerMask;

        private Animator _animator;
        private NavMeshAgent _agent;
        private string _walkParamName = "Walking";

        #region Unity Methods
        private void Awake()
        {
            _agent = GetComponent<NavMeshAgent>();
            _animator = GetComponentInChildren<Animator>();
        }
        
        private void Update()
        {
            if(InputManager.Instance.MouseLeftClick.released)
            {
                Ray mousePosInWorld = Camera.main.ScreenPointToRay(Input.mousePosition);

                if(Physics.Raycast(mousePosInWorld, out RaycastHit hit, Mathf.Infinity, _groundLayerMask))
                {
                    Vector3 destinationPos = hit.point;

                    // The throwaway NavMeshPath is used only for the boolean result, so clicks on
                    // unreachable points are ignored.
                    if(_agent.CalculatePath(destinationPos, new NavMeshPath()))
                    {
                        _agent.SetDestination(destinationPos);
                    }
                }
            }

            // Velocity is compared with zero through Equality, using 0.1 on each axis.
            bool isActuallyMoving = !_agent.velocity.Equality(Vector3.zero, new Vector3(0.1f, 0.1f, 0.1f));
            if(_animator.GetBool(_walkParamName) != isActuallyMoving)
            {
                // Whenever the walk flag is about to flip, the animated child is reset to the
                // agent's local origin and rotation.
                _animator.transform.localPosition = Vector3.zero;
                _animator.transform.localRotation = Quaternion.identity;
            }

            _animator.SetBool(_walkParamName, isActuallyMoving);
        }
        #endregion

        #region Public Methods
        public void Enable(bool isActive)
        {
            this.enabled = isActive;
        }

        /// <summary>
        /// While this component is enabled, the next Update sets the flag again from the velocity.
        /// </summary>
        public void CloseAnimation()
        {
            _animator.SetBool(_walkParamName, false);
        }
        #endregion
    }
}
