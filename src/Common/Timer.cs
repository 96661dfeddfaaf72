using UnityEngine;

namespace PELMEVEL.Common
{
    /// <summary>
    /// Counts Time.deltaTime up to a duration on each Update, then raises OnStopCallback and stops,
    /// or starts again when stopAtEnd is false.
    /// </summary>
    public class Timer
    {
        private float _duration;
        private bool _stopAtEnd;
        private float _elapsed;
        private bool _isRunning;

        public event System.Action OnStopCallback;

        #region Properties
        public bool IsRunning => _isRunning;

        /// <summary>
        /// From 0 to exactly 1 once the duration is reached.
        /// </summary>
        public float Progress => _duration > 0f ? System.Math.Min(_elapsed / _duration, 1f) : 1f;
        #endregion

        #region Constructors
        public Timer() { }

        public Timer(float duration, bool stopAtEnd)
        {
            Set(duration, stopAtEnd);
        }
        #endregion

        #region Public Methods
        public void Set(float duration, bool stopAtEnd)
        {
            _duration = duration;
            _stopAtEnd = stopAtEnd;
        }

        public void Start()
        {
            _elapsed = 0f;
            _isRunning = true;
        }

        public void Update()
        {
            if (!_isRunning)
            {
                return;
            }

            _elapsed += Time.deltaTime;

            if (_elapsed >= _duration)
            {
                if (_stopAtEnd)
                {
                    _isRunning = false;
                }
                else
                {
                    _elapsed = 0f;
                }

                OnStopCallback?.Invoke();
            }
        }
        #endregion
    }
}
