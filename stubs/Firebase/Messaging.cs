// Stands in for Firebase Cloud Messaging (Firebase.Messaging): no push service; the host or a test
// delivers a token or a message with DeliverToken / DeliverMessage.
using System;

namespace Firebase.Messaging
{
	public sealed class FirebaseNotification
	{
		public string Title { get; internal set; }
		public string Body { get; internal set; }
		public string Badge { get; internal set; }
	}

	public sealed class FirebaseMessage
	{
		public string From { get; internal set; }
		public string MessageId { get; internal set; }
		public FirebaseNotification Notification { get; internal set; }
	}

	public sealed class TokenReceivedEventArgs : EventArgs
	{
		public string Token { get; internal set; }
	}

	public sealed class MessageReceivedEventArgs : EventArgs
	{
		public FirebaseMessage Message { get; internal set; }
	}

	public static class FirebaseMessaging
	{
		static int messageCount;

		public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
		public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

		// Host hooks.
		public static void DeliverToken(string token)
		{
			TokenReceived?.Invoke(null, new TokenReceivedEventArgs { Token = token });
		}

		// A null title delivers a data-only message, with no notification.
		public static void DeliverMessage(string title, string body)
		{
			var message = new FirebaseMessage {
				From = "/topics/host",
				MessageId = "host-" + ++messageCount,
				Notification = title == null ? null : new FirebaseNotification { Title = title, Body = body, Badge = "" }
			};
			MessageReceived?.Invoke(null, new MessageReceivedEventArgs { Message = message });
		}
	}
}
