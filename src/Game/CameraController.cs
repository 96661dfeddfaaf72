/*
 * Drives the camera through a two-state machine, idle and zooming, which Update ticks with the
 * frame time. The idle state reads input. It either switches to zooming with a scroll sign or
 * hands the camera to a clicked Interactable. The zooming state moves the camera toward MinOffset
 * or MaxOffset and returns to idle when its timer stops. The scroll sign passed to ChangeState is
 * the only value the two states share: it is read back through PreviousScrollValue and reset by
 * the zooming state's Exit.
 */
using PELMEVEL.Common;
using System.Collections.Generic;
using UnityEngine;

namespace PELMEVEL.Game
{
    public class CameraController : MonoBehaviour
    {
        public enum State
        {
            Idle,
            Zooming
        }

        [Header("Settings")]
        [SerializeField] private Transform _target;
        [SerializeField] private Transform _minOffset;
        [SerializeField] private Transform _maxOffset;

        [SerializeField] private LayerMask _interactableLayer;

        [Header("Balancing")]
        [SerializeField] private Vector3 _positionFollowEquality = Vector3.zero;
        [SerializeField] private Vector3 _zoomFidelityEquality = Vector3.zero;

        [SerializeField] private float _minDistanceToTarget = 20f;
        [SerializeField] private float _maxDistanceToTarget = 30f;

        [SerializeField] private float _followSpeed = 1f;

        [SerializeField] private float _zoomFactor = 1f;
        [SerializeField] private float _zoomDuration = 1f;

        /// <summary>
        /// Sign of the last zoom request. Above zero zooms toward MinOffset and anything else
        /// toward MaxOffset, so the default -1 means a zoom toward MaxOffset.
        /// </summary>
        private float _zoomDirection = -1f;

        private StateMachine _sm;

        public float PreviousScrollValue => _zoomDirection;

        public float ZoomDuration => _zoomDuration;
        public float ZoomFactor => _zoomFactor;

        public Transform MinOffset => _minOffset;
        public Transform MaxOffset => _maxOffset;

        public Vector3 ZoomFidelityEquality => _zoomFidelityEquality;

        public LayerMask InteractableLayer => _interactableLayer;

        private void Awake()
        {
            _sm = new StateMachine();
            _sm.AddStates(new Dictionary<int, AState>() {
                { (int) State.Idle, new CameraIdleState(this) },
                { (int) State.Zooming, new CameraZoomingState(this) }
            });

            _sm.Initialize((int) State.Idle, true);
        }

        private void Update()
        {
            _sm.UpdateState(Time.deltaTime);
        }

        private void OnDestroy()
        {
            _sm = null;
        }

        public void ChangeState(int stateIndex, float scrollDirection = 0f)
        {
            // Stored before the switch so the entered state already sees the new sign. A call that
            // omits the direction stores 0, which the zooming state would also treat as a zoom
            // toward MaxOffset.
            _zoomDirection = scrollDirection;

            _sm.ChangeState(stateIndex);
        }

        public void ResetScrollValue()
        {
            _zoomDirection = -1f;
        }
    }
}
