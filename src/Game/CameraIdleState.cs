/*
 * Idle camera behaviour: each frame it checks the mouse wheel first and, only when the wheel is
 * still, checks for a left-click release that picks an Interactable under the cursor.
 */
using PELMEVEL.Common;
using UnityEngine;

namespace PELMEVEL.Game
{
    public class CameraIdleState : CameraState
    {
        public CameraIdleState(CameraController camController) : base(camController)
        {

        }

        public override void DoUpdate(float deltaTime)
        {
            base.DoUpdate(deltaTime);

            float l_scrollValue = InputManager.Instance.MouseScrollWheel.value;
            if (l_scrollValue != 0f)
            {
                // Only the sign is kept, so 0.1 and 120 both become 1 and -0.1 becomes -1, and
                // zoom behaviour does not depend on wheel magnitude.
                l_scrollValue = l_scrollValue > 0f ? 1 : -1;
                camController.ChangeState((int) CameraController.State.Zooming, l_scrollValue);
            }
            else if (InputManager.Instance.MouseLeftClick.released)
            {
                Ray l_ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                // Infinite range, and only colliders on InteractableLayer can be hit; the hit
                // collider's GameObject must also carry an Interactable.
                if (Physics.Raycast(l_ray, out RaycastHit l_hit, Mathf.Infinity, camController.InteractableLayer))
                {
                    Interactable l_inter = l_hit.collider.GetComponent<Interactable>();
                    if (l_inter)
                    {
                        l_inter.StartInteraction(camController);
                    }
                }
            }
        }
    }
}
