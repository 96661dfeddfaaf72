using System.Collections.Generic;
using UnityEngine;

namespace PELMEVEL.Common.Sound
{
    /// <summary>
    /// One sound event and its parameters. There is no audio device here: starting it and changing
    /// a parameter are written to the log.
    /// </summary>
    public class EventInstanceWrapper
    {
        private SndEventType _eventType;
        private bool _isPlaying;
        private Dictionary<SndParameterType, float> _parameters = new Dictionary<SndParameterType, float>();

        #region Constructors
        public EventInstanceWrapper(SndEventType eventType)
        {
            _eventType = eventType;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// An event already playing starts again only when restart is true.
        /// </summary>
        public void StartEvent(bool restart)
        {
            if (_isPlaying && !restart)
            {
                return;
            }

            _isPlaying = true;
            Debug.Log($"Sound: {_eventType} started");
        }

        public void SetParameter(SndParameterType parameterType, float value)
        {
            _parameters[parameterType] = value;
            Debug.Log($"Sound: {_eventType} {parameterType} = {value}");
        }

        /// <summary>
        /// The value set last, 0 before any.
        /// </summary>
        public float GetParameter(SndParameterType parameterType)
        {
            _parameters.TryGetValue(parameterType, out float value);
            return value;
        }
        #endregion
    }
}
