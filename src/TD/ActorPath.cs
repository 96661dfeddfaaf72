/*
 * Tracks an actor along a Path. After Initialize, each call to GetDirectionFromCurrentLocator
 * returns the unit direction of the current segment. It moves to the next segment once the actor
 * is farther from the segment's start than the segment is long. Past the last segment it returns
 * zero, and HasReachLastLocator turns true.
 */
using System;
using UnityEngine;

namespace PELMEVEL.TD
{
    [Serializable]
    public class ActorPath : IDisposable
    {
        private Path _path;
        private bool _isInitialized;
        private int _currentLocatorIndex;

        public bool IsInitialized => _isInitialized;

        public bool HasReachLastLocator => _currentLocatorIndex > _path.Locators.Count - 1;

        public void Dispose()
        {
            _path = null;
        }

        public void Initialize(Path path)
        {
            _path = path;

            _path.TryGetChildsIfNeeded();

            _isInitialized = true;
        }

        public Vector3 GetFirstLocator()
        {
            // Return the Vector position of the first Locator
            if (_path.Locators.Count > 0)
            {
                return _path.Locators[0].Position;
            }

            return Vector3.zero;
        }

        public Vector3 GetDirectionFromCurrentLocator(Vector3 actorPosition)
        {
            if (!IsInitialized)
            {
                return Vector3.zero;
            }

            // End of path or Error
            if ((_path.Locators.Count - 2) < _currentLocatorIndex)
            {
                _currentLocatorIndex++;
                return Vector3.zero;
            }

            // Compute direction
            Vector3 l_direction = (_path.Locators[_currentLocatorIndex + 1].Position - _path.Locators[_currentLocatorIndex].Position);

            // Compute if passed to the next locator
            if (HasReachNextLocator(actorPosition))
            {
                _currentLocatorIndex++;
            }

            // Normalized result
            return l_direction.normalized;
        }

        private bool HasReachNextLocator(Vector3 actorPosition)
        {
            // Use sqrmagntidue for best optimisation
            float l_currentDistanceToCurrentLocator = (_path.Locators[_currentLocatorIndex].Position - actorPosition).sqrMagnitude;

            float l_distanceToReachedNextLocator = _path.Locators[_currentLocatorIndex].DistanceToNext;
            l_distanceToReachedNextLocator *= l_distanceToReachedNextLocator;

            if (l_currentDistanceToCurrentLocator == 0f)
            {
                return false;
            }

            // Squared values are compared: a segment of length 5 gives 25, so the actor has passed
            // once it is more than 5 units from the segment start.
            return (l_currentDistanceToCurrentLocator > l_distanceToReachedNextLocator);
        }
    }
}
