/*
 * Keeps one instance alive across scene loads. At Start it checks Firebase's dependencies and, if
 * they are missing, tries to fix them asynchronously. Once they are available, it turns on
 * analytics collection and subscribes handlers that log incoming push messages and registration
 * tokens.
 */
using UnityEngine;
using Firebase;
using Firebase.Messaging;
using Firebase.Analytics;

public class FirebaseServicesManager : MonoBehaviour
{
    public static FirebaseServicesManager instance;

    void Awake()
    {
        //Singleton
        if (instance != null)
        {
            // A second copy is destroyed, and the return keeps it from overwriting instance.
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        CheckFirebaseDependenciesAndInit();
    }

    void CheckFirebaseDependenciesAndInit()
    {
        Debug.Log(string.Format("Firebase App Dependencies = {0}", FirebaseApp.CheckDependencies()));
        if ( FirebaseApp.CheckDependencies() != DependencyStatus.Available )
        {
            // The status is checked again after the fix instead of reading the task's result. The
            // ContinueWith callback may run on a worker thread rather than Unity's main thread.
            FirebaseApp.FixDependenciesAsync().ContinueWith(task => {
                if ( FirebaseApp.CheckDependencies() == DependencyStatus.Available )
                {
                    //Firebase Essentials Ready!
                    InitializeFirebase();
                }
                else
                {
                    Debug.LogError("Could not resolve all Firebase dependencies: " + FirebaseApp.CheckDependencies());
                }
            });
        }
        else
        {
            //Firebase Essentials Ready!
            InitializeFirebase();
        }
    }
    
    void InitializeFirebase()
    {
        //Initialize Firebase Analytics
        Debug.Log("Enabling Firebase Analytics data collection...");
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
        
        //Initialize FirebaseMessaging
        Debug.Log("Initializing Firebase Cloud Messaging...");
        // Both handlers only write to the log.
        FirebaseMessaging.MessageReceived += OnMessageReceived;
        FirebaseMessaging.TokenReceived += OnTokenReceived;
    }

    public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        Debug.Log("Received a new message");
        var notification = e.Message.Notification;
        if(notification != null)
        {
            Debug.Log("title: " + notification.Title);
            Debug.Log("body: " + notification.Body);
        }
        // The sender, the data pairs and the notification's title and body are each logged only
        // when present.
        if(e.Message.From.Length > 0)
            Debug.Log("from: " + e.Message.From);
        if(e.Message.Data.Count > 0)
        {
            Debug.Log("data:");
            foreach (System.Collections.Generic.KeyValuePair<string, string> iter in
                    e.Message.Data)
            {
                Debug.Log("  " + iter.Key + ": " + iter.Value);
            }
        }
    }

    public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        Debug.Log("Received Registration Token: " + token.Token);
    }
}
