/*
 * Subscribes to Firebase Cloud Messaging token and message events in init, and the handlers only
 * log what arrives; the singleton GameObject is created on first access to the class and survives
 * scene loads.
 */
using UnityEngine;
using Firebase.Messaging;

public class FirebaseManager : MonoBehaviour {
	public static FirebaseManager instance;

	static FirebaseManager () {
		GameObject firebaseManagerObject = new GameObject ();
		instance = firebaseManagerObject.AddComponent<FirebaseManager> ();
		DontDestroyOnLoad (firebaseManagerObject);
	}

	public void init () {
		Log.i ("FirebaseManager init");

		// Debug level makes the Firebase SDK log verbosely.
		Firebase.FirebaseApp.LogLevel = Firebase.LogLevel.Debug;
		// Set a message received handler to read data or notification sent from FCM server.
		FirebaseMessaging.TokenReceived += onTokenReceived;
		FirebaseMessaging.MessageReceived += onMessageReceived;
	}

	public void onTokenReceived (object sender, TokenReceivedEventArgs token) {
		Log.i("FirebaseManager Received Registration Token: " + token.Token);
	}


	public void onMessageReceived (object sender, MessageReceivedEventArgs args)
	{
		Log.i("FirebaseManager Received a new message from: " + args.Message.From);
		Log.i("FirebaseManager Received a new message from: " + args.Message.From);
		Log.i("FirebaseManager Message ID: " + args.Message.MessageId);
		// Data-only messages carry no Notification.
		if (args.Message.Notification != null) {
			Log.i("FirebaseManager Message Badge: " + args.Message.Notification.Badge);
			Log.i("FirebaseManager Message Title: " + args.Message.Notification.Title);
			Log.i("FirebaseManager Message Body: " + args.Message.Notification.Body);
		}
	}
}
