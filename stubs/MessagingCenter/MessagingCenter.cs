// Stand-in for MAUI's MessagingCenter, which .NET MAUI 10 made internal: the same public calls in Microsoft.Maui.Controls.
using System.Reflection;

namespace Microsoft.Maui.Controls
{
	/// <summary>
	/// Sends named messages from a sender type (and optional argument type) to the subscribers of that
	/// exact message, sender type and argument type. Subscribers are held weakly, so a collected
	/// subscriber drops out on its own.
	/// </summary>
	public interface IMessagingCenter
	{
		void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class;
		void Send<TSender>(TSender sender, string message) where TSender : class;
		void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class;
		void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class;
		void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class;
		void Unsubscribe<TSender>(object subscriber, string message) where TSender : class;
	}

	public class MessagingCenter : IMessagingCenter
	{
		public static IMessagingCenter Instance { get; } = new MessagingCenter();

		private sealed class Subscription
		{
			public WeakReference Subscriber;
			public object Target;        // null for a static callback
			public WeakReference WeakTarget;
			public MethodInfo Method;
			public Func<object, bool> Filter;

			public bool Invoke(object sender, object args)
			{
				if (!Subscriber.IsAlive) return false;
				object target = null;
				if (WeakTarget != null)
				{
					target = WeakTarget.Target;
					if (target == null) return false;
				}
				if (Filter != null && !Filter(sender)) return true;
				var parameters = Method.GetParameters().Length == 1 ? new[] { sender } : new[] { sender, args };
				try
				{
					Method.Invoke(target ?? Target, parameters);
				}
				catch (TargetInvocationException e) when (e.InnerException != null)
				{
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(e.InnerException);
				}
				return true;
			}
		}

		private readonly Dictionary<(string, Type, Type), List<Subscription>> _subscriptions = new();

		public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class
			=> Instance.Send(sender, message, args);

		public static void Send<TSender>(TSender sender, string message) where TSender : class
			=> Instance.Send(sender, message);

		public static void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class
			=> Instance.Subscribe(subscriber, message, callback, source);

		public static void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class
			=> Instance.Subscribe(subscriber, message, callback, source);

		public static void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class
			=> Instance.Unsubscribe<TSender, TArgs>(subscriber, message);

		public static void Unsubscribe<TSender>(object subscriber, string message) where TSender : class
			=> Instance.Unsubscribe<TSender>(subscriber, message);

		void IMessagingCenter.Send<TSender, TArgs>(TSender sender, string message, TArgs args)
		{
			ArgumentNullException.ThrowIfNull(sender);
			InnerSend(message, typeof(TSender), typeof(TArgs), sender, args);
		}

		void IMessagingCenter.Send<TSender>(TSender sender, string message)
		{
			ArgumentNullException.ThrowIfNull(sender);
			InnerSend(message, typeof(TSender), null, sender, null);
		}

		void IMessagingCenter.Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source)
		{
			ArgumentNullException.ThrowIfNull(subscriber);
			ArgumentNullException.ThrowIfNull(callback);
			Func<object, bool> filter = source == null ? null : sender => ReferenceEquals(sender, source);
			InnerSubscribe(subscriber, message, typeof(TSender), typeof(TArgs), callback, filter);
		}

		void IMessagingCenter.Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source)
		{
			ArgumentNullException.ThrowIfNull(subscriber);
			ArgumentNullException.ThrowIfNull(callback);
			Func<object, bool> filter = source == null ? null : sender => ReferenceEquals(sender, source);
			InnerSubscribe(subscriber, message, typeof(TSender), null, callback, filter);
		}

		void IMessagingCenter.Unsubscribe<TSender, TArgs>(object subscriber, string message)
			=> InnerUnsubscribe(message, typeof(TSender), typeof(TArgs), subscriber);

		void IMessagingCenter.Unsubscribe<TSender>(object subscriber, string message)
			=> InnerUnsubscribe(message, typeof(TSender), null, subscriber);

		private void InnerSubscribe(object subscriber, string message, Type senderType, Type argType, Delegate callback, Func<object, bool> filter)
		{
			ArgumentNullException.ThrowIfNull(message);
			// A callback whose target is the subscriber itself is held weakly, so the subscription
			// does not keep the subscriber alive; a closure target is held strongly.
			var subscription = new Subscription
			{
				Subscriber = new WeakReference(subscriber),
				Method = callback.Method,
				Filter = filter,
			};
			if (callback.Target != null && ReferenceEquals(callback.Target, subscriber))
				subscription.WeakTarget = new WeakReference(callback.Target);
			else
				subscription.Target = callback.Target;

			lock (_subscriptions)
			{
				var key = (message, senderType, argType);
				if (!_subscriptions.TryGetValue(key, out var list))
					_subscriptions[key] = list = new List<Subscription>();
				list.Add(subscription);
			}
		}

		private void InnerSend(string message, Type senderType, Type argType, object sender, object args)
		{
			ArgumentNullException.ThrowIfNull(message);
			Subscription[] subscriptions;
			lock (_subscriptions)
			{
				if (!_subscriptions.TryGetValue((message, senderType, argType), out var list)) return;
				subscriptions = list.ToArray();
			}

			foreach (var subscription in subscriptions)
			{
				// A subscriber removed by an earlier callback of this send is skipped.
				bool stillSubscribed;
				lock (_subscriptions) stillSubscribed = _subscriptions.TryGetValue((message, senderType, argType), out var current) && current.Contains(subscription);
				if (!stillSubscribed) continue;
				if (!subscription.Invoke(sender, args))
					lock (_subscriptions) _subscriptions[(message, senderType, argType)].Remove(subscription);
			}
		}

		private void InnerUnsubscribe(string message, Type senderType, Type argType, object subscriber)
		{
			ArgumentNullException.ThrowIfNull(subscriber);
			ArgumentNullException.ThrowIfNull(message);
			lock (_subscriptions)
			{
				var key = (message, senderType, argType);
				if (!_subscriptions.TryGetValue(key, out var list)) return;
				list.RemoveAll(s => !s.Subscriber.IsAlive || ReferenceEquals(s.Subscriber.Target, subscriber));
				if (list.Count == 0) _subscriptions.Remove(key);
			}
		}
	}
}
