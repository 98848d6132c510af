// Stand-in for Prism 4's event aggregator (NuGet serves no Prism): only the members the module calls.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Events
{
    /// <summary>
    /// Hands out the events that publishers and subscribers share.
    /// </summary>
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>
    /// Base of every event the aggregator hands out.
    /// </summary>
    public abstract class EventBase
    {
    }

    /// <summary>
    /// An event whose Publish delivers the payload to each subscriber, in the order they subscribed.
    /// </summary>
    public class CompositePresentationEvent<TPayload> : EventBase
    {
        #region Fields
        private readonly List<Action<TPayload>> m_Subscribers = new List<Action<TPayload>>();
        #endregion

        #region Methods
        public void Subscribe(Action<TPayload> action)
        {
            lock (m_Subscribers)
            {
                m_Subscribers.Add(action);
            }
        }

        public void Publish(TPayload payload)
        {
            Action<TPayload>[] subscribers;
            lock (m_Subscribers)
            {
                subscribers = m_Subscribers.ToArray();
            }
            foreach (Action<TPayload> action in subscribers)
            {
                action(payload);
            }
        }
        #endregion
    }

    /// <summary>
    /// Keeps one instance of each event type.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        #region Fields
        private readonly Dictionary<Type, EventBase> m_Events = new Dictionary<Type, EventBase>();
        #endregion

        #region Methods
        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (m_Events)
            {
                EventBase existing;
                if (!m_Events.TryGetValue(typeof(TEventType), out existing))
                {
                    existing = new TEventType();
                    m_Events.Add(typeof(TEventType), existing);
                }
                return (TEventType)existing;
            }
        }
        #endregion
    }
}
