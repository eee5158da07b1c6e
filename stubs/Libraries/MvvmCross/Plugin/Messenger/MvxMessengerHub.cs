// Stand-in for MvvmCross.Plugin.Messenger: messages delivered at once, on the publishing thread, to strong subscriptions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MvvmCross.Plugin.Messenger
{
    public interface IMvxMessenger
    {
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage;
        void Unsubscribe<TMessage>(MvxSubscriptionToken token) where TMessage : MvxMessage;
        void Publish<TMessage>(TMessage message) where TMessage : MvxMessage;
    }

    public abstract class MvxMessage
    {
        protected MvxMessage(object sender)
        {
            Sender = sender;
        }

        public object Sender { get; }
    }

    public sealed class MvxSubscriptionToken : IDisposable
    {
        private readonly Action _unsubscribe;

        internal MvxSubscriptionToken(Action unsubscribe)
        {
            _unsubscribe = unsubscribe;
        }

        public void Dispose() => _unsubscribe();
    }

    public class MvxMessengerHub : IMvxMessenger
    {
        private readonly Dictionary<MvxSubscriptionToken, (Type Type, Action<object> Deliver)> _subscriptions =
            new Dictionary<MvxSubscriptionToken, (Type, Action<object>)>();

        /// <summary>
        /// The subscription holds deliveryAction strongly until the token is disposed, even if the
        /// token itself is dropped; MvvmCross subscribes weakly by default, so a subscription there
        /// ends once its subscriber and token are collected.
        /// </summary>
        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage
        {
            MvxSubscriptionToken token = null;
            token = new MvxSubscriptionToken(() => Remove(token));
            lock (_subscriptions)
                _subscriptions[token] = (typeof(TMessage), m => deliveryAction((TMessage)m));
            return token;
        }

        public void Unsubscribe<TMessage>(MvxSubscriptionToken token) where TMessage : MvxMessage => Remove(token);

        public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            List<Action<object>> deliveries;
            lock (_subscriptions)
                deliveries = _subscriptions.Values.Where(s => s.Type.IsInstanceOfType(message)).Select(s => s.Deliver).ToList();
            foreach (var deliver in deliveries)
                deliver(message);
        }

        private void Remove(MvxSubscriptionToken token)
        {
            lock (_subscriptions)
                if (token != null)
                    _subscriptions.Remove(token);
        }
    }
}
