// Stand-in for the Android device's Java classes (the engine's AndroidJavaClass and
// AndroidJavaObject): they keep the calls made on them, and startActivity prints what would be shared.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public readonly string className;
        public readonly object[] args;
        public readonly List<string> calls = new List<string>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            this.args = args;
        }

        public void Call(string methodName, params object[] args)
        {
            calls.Add(methodName + "(" + string.Join(", ", args) + ")");
            // A chooser holds its intent and its title.
            if (methodName == "startActivity" && args[0] is AndroidJavaObject chooser)
                Console.WriteLine(chooser.args[1] + "\n  " + string.Join("\n  ", ((AndroidJavaObject)chooser.args[0]).calls));
        }

        // A setter of the intent, which hands the intent back.
        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return (T)(object)this;
        }

        public T GetStatic<T>(string fieldName) => (T)(typeof(T) == typeof(string) ? className + "." + fieldName : (object)new AndroidJavaObject(className + "." + fieldName));

        public T CallStatic<T>(string methodName, params object[] args) => (T)(object)new AndroidJavaObject(className + "." + methodName, args);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
