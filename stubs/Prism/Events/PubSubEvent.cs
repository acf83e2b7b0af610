// Stand-in for Prism.Events.PubSubEvent<TPayload>: publish a payload to every live subscriber, on the publisher's thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Prism.Events
{
    public class PubSubEvent<TPayload> : EventBase
    {
        // A subscriber's object is held weakly, so a view model that is gone stops receiving the
        // event without unsubscribing; a static method is held as it is.
        private sealed class Subscription
        {
            private readonly WeakReference _target;
            private readonly MethodInfo _method;
            private readonly Action<TPayload> _static;

            public Subscription(Action<TPayload> action)
            {
                if (action.Target == null)
                    _static = action;
                else
                    _target = new WeakReference(action.Target);
                _method = action.Method;
            }

            public bool IsAlive => _static != null || _target.IsAlive;

            public bool Matches(Action<TPayload> action)
            {
                return _method == action.Method && (_static != null ? action.Target == null : ReferenceEquals(_target.Target, action.Target));
            }

            public Action<TPayload> GetAction()
            {
                if (_static != null) return _static;
                var target = _target.Target;
                return target == null ? null : (Action<TPayload>)_method.CreateDelegate(typeof(Action<TPayload>), target);
            }
        }

        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        /// <summary>
        /// Subscribe returns nothing in this stub, unlike Prism, whose Subscribe returns a
        /// SubscriptionToken for the new subscription.
        /// </summary>
        public void Subscribe(Action<TPayload> action)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            lock (_subscriptions) _subscriptions.Add(new Subscription(action));
        }

        public void Unsubscribe(Action<TPayload> action)
        {
            lock (_subscriptions)
            {
                var found = _subscriptions.FirstOrDefault(s => s.Matches(action));
                if (found != null) _subscriptions.Remove(found);
            }
        }

        public void Publish(TPayload payload)
        {
            List<Action<TPayload>> actions;
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => !s.IsAlive);
                actions = _subscriptions.Select(s => s.GetAction()).Where(a => a != null).ToList();
            }
            foreach (var action in actions)
                action(payload);
        }
    }
}
