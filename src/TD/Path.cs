/*
 * Builds a path from its child transforms. TryGetChildsIfNeeded wraps each child in a Locator in
 * sibling order and stores each locator's distance to the next one, and GetTotalLength sums those
 * distances. In the editor, OnDrawGizmos draws the segments in magenta when enabled and can pin
 * chosen local axes of the locators to zero. Locators read their positions live from the
 * transforms, but distances are only computed when the list is rebuilt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PELMEVEL.TD
{
    // A way of doing path whith locator you place in the scene
    public class Path : MonoBehaviour
    {
        [SerializeField] private bool _freezeXPos = false;
        [SerializeField] private bool _freezeYPos = false;
        [SerializeField] private bool _freezeZPos = false;

        [SerializeField] private bool _showPath = false;

        /// <summary>
        /// Serialized, but rebuilt from the children whenever its count differs from the child
        /// count.
        /// </summary>
        [SerializeField] private List<Locator> _locators;

        private float _totalLength;

        public List<Locator> Locators => _locators;

        private void OnDestroy()
        {
            if (_locators != null)
            {
                foreach (Locator l_loc in _locators)
                {
                    if (l_loc != null)
                    {
                        l_loc.Dispose();
                    }
                }

                _locators = null;
            }
        }

        private void OnDrawGizmos()
        {
            if (!_showPath)
            {
                return;
            }

            // Rebuilding here keeps the drawn path in step with children that are added or removed
            // while editing.
            TryGetChildsIfNeeded();

            // Starts at 1 so each pass draws the segment from the previous locator. Only a
            // segment's end point has its axes frozen, which leaves the first locator untouched.
            for (int i = 1, c = _locators.Count; i < c; i++)
            {
                Transform from = _locators[i - 1].Transform;
                Transform to = _locators[i].Transform;

                if (_freezeXPos)
                {
                    Vector3 l_currentPos = to.localPosition;
                    l_currentPos.x = 0;
                    to.localPosition = l_currentPos;
                }

                if (_freezeYPos)
                {
                    Vector3 l_currentPos = to.localPosition;
                    l_currentPos.y = 0;
                    to.localPosition = l_currentPos;
                }

                if (_freezeZPos)
                {
                    Vector3 l_currentPos = to.localPosition;
                    l_currentPos.z = 0;
                    to.localPosition = l_currentPos;
                }

                Gizmos.color = Color.magenta;
                Gizmos.DrawLine(from.position, to.position);
            }
        }

        public void TryGetChildsIfNeeded()
        {
            // The list is rebuilt only on a count mismatch, so moving or reordering children while
            // the count stays the same keeps the old order and distances.
            if (_locators == null || transform.childCount != _locators.Count)
            {
                if (_locators == null)
                {
                    _locators = new List<Locator>();
                }
                else
                {
                    _locators.Clear();
                }

                for (int i = 0, c = transform.childCount; i < c; i++)
                {
                    _locators.Add(new Locator(transform.GetChild(i)));

                    // The last locator never gets a distance set, so its DistanceToNext stays 0
                    // and adds nothing to the total.
                    if (i > 0)
                    {
                        _locators[i - 1].SetDistanceToNext(_locators[i]);
                    }
                }

                _totalLength = 0;
                GetTotalLength();
            }
        }

        /// <summary>
        /// Zero means not computed yet, so a rebuilt list is summed again; a path whose length is
        /// really zero is summed on every call.
        /// </summary>
        public float GetTotalLength()
        {
            if (_totalLength == 0)
            {
                _totalLength = 0;

                for (int i = 0, c = _locators.Count; i < c; i++)
                {
                    // Example: locators at (0,0,0), (3,4,0) and (3,4,10) hold 5, 10 and 0, so the
                    // total is 15.
                    _totalLength += _locators[i].DistanceToNext;
                }
            }

            return _totalLength;
        }

        // Sub Class

        // Locator that represent a point in the world of the Path
        public class Locator : IDisposable
        {
            private Transform _transform;
            private float _distanceToNext;

            public Transform Transform => _transform;
            public Vector3 Position => _transform.position;
            public float DistanceToNext => _distanceToNext;

            public Locator(Transform transform)
            {
                _transform = transform;
            }

            public void SetDistanceToNext(Locator nextLocator)
            {
                // Uses world positions, so parent scaling is included in the distance.
                _distanceToNext = Vector3.Distance(_transform.position, nextLocator.Position);
            }

            public void Dispose()
            {
                _transform = null;
            }
        }
    }
}
