// Stand-in for Unity's Java bridge (UnityEngine.AndroidJavaClass/AndroidJavaObject), only for the
// files-dir call (UnityPlayer.currentActivity.getFilesDir().getAbsolutePath()): it answers the
// device's files folder, Application.persistentDataPath. Any other Java call throws.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string mWhat;
        internal AndroidJavaObject(string what) { mWhat = what; }

        public T Call<T>(string methodName, params object[] args)
        {
            object r = null;
            if (mWhat == "activity" && methodName == "getFilesDir" && typeof(T) == typeof(AndroidJavaObject)) r = new AndroidJavaObject("filesDir");
            else if (mWhat == "filesDir" && methodName == "getAbsolutePath" && typeof(T) == typeof(string)) r = Application.persistentDataPath;
            else throw new InvalidOperationException("No Java here: " + mWhat + "." + methodName);
            return (T)r;
        }

        public T GetStatic<T>(string fieldName)
        {
            if (mWhat == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject("activity");
            throw new InvalidOperationException("No Java here: " + mWhat + "." + fieldName);
        }

        /// <summary>
        /// Releases nothing, since no Java reference is held, whereas Unity's Dispose frees the
        /// object's JNI reference.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
