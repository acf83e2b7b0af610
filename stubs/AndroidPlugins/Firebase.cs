// Stand-in for Firebase.Iid (Firebase Instance ID, Android): the app's messaging token, made once
// and kept in the app's data folder; no messaging service is reached.
using System;
using System.IO;
using Android.App;

namespace Firebase.Iid
{
    public class FirebaseInstanceIdService : Service
    {
        public virtual void OnTokenRefresh() { }
    }

    public class FirebaseInstanceId
    {
        static readonly object Gate = new object();

        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        public string Token
        {
            get
            {
                lock (Gate)
                {
                    var path = Path.Combine(Android.Content.Context.DataDirectory, "firebase_iid_token");
                    if (!File.Exists(path))
                        File.WriteAllText(path, Guid.NewGuid().ToString("N"));
                    return File.ReadAllText(path);
                }
            }
        }
    }
}
