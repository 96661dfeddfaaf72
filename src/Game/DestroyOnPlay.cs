/*
 * Destroys its own GameObject when it wakes, if the Inspector flag _destroyOnPlay is set.
 */
using UnityEngine;

namespace PELMEVEL.Game
{
    public class DestroyOnPlay : MonoBehaviour
    {
        [SerializeField]
        private bool _destroyOnPlay;

        private void Awake()
        {
            if(_destroyOnPlay)
            {
                Destroy(gameObject);
            }
        }
    }
}
