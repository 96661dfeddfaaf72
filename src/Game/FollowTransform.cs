/*
 * Eases this object's position toward a target Transform each frame, until the Equality extension,
 * given _equalityFidelity, reports the two positions equal.
 */
using PELMEVEL.Common;
using UnityEngine;

namespace PELMEVEL.Game
{
    public class FollowTransform : MonoBehaviour
    {
        [SerializeField]
        private Vector3 _equalityFidelity = Vector3.one;
        [SerializeField]
        private Transform _target;
        [SerializeField]
        private float _speed = 1f;

        private void Update()
        {
            if(!transform.position.Equality(_target.position, _equalityFidelity))
            {
                // Each frame covers deltaTime times _speed of the remaining gap. At speed 1 and 60
                // frames per second, that is about one sixtieth.
                transform.position = Vector3.Lerp(transform.position, _target.position, Time.deltaTime * _speed);
            }
        }
    }
}
