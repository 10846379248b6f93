// Part of the plain stand-in of the Unity engine API: Java objects of a device that isn't there.
// Every call is recorded (the stand-in's own AndroidJavaObject.Calls) and answers the default value.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>The stand-in's own: each call made, as "class.method(arg, ...)".</summary>
        public static readonly List<string> Calls = new List<string>();

        protected readonly string className;

        protected AndroidJavaObject(string className) { this.className = className; }

        public void CallStatic(string methodName, params object[] args) { Record(methodName, args); }

        public void Dispose() { }

        void Record(string methodName, object[] args)
        {
            var text = className + "." + methodName + "(" + string.Join(", ", (args ?? new object[0]).Select(Describe)) + ")";
            lock (Calls) Calls.Add(text);
        }

        static string Describe(object arg)
        {
            var list = arg as Array;
            if (list != null) return "[" + string.Join(", ", list.Cast<object>().Select(Describe)) + "]";
            return Convert.ToString(arg, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
