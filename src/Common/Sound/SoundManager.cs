using System.Collections.Generic;

namespace PELMEVEL.Common.Sound
{
    /// <summary>
    /// Holds one event instance per sound event, made on first ask.
    /// </summary>
    public class SoundManager : Singleton<SoundManager>
    {
        private Dictionary<SndEventType, EventInstanceWrapper> _events = new Dictionary<SndEventType, EventInstanceWrapper>();

        #region Public Methods
        public EventInstanceWrapper GetEvent(SndEventType eventType)
        {
            if (!_events.TryGetValue(eventType, out EventInstanceWrapper eventInstance))
            {
                eventInstance = new EventInstanceWrapper(eventType);
                _events.Add(eventType, eventInstance);
            }

            return eventInstance;
        }
        #endregion
    }
}
