// Stands in for Java.Lang and Java.IO of Mono.Android: the root of the Java peers, Class.FromType
// and File (a path; off the phone there is no JVM behind it).
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public virtual void Dispose() { }
    }

    public sealed class Class : Object
    {
        private Class(Type type) => Type = type;

        /// <summary>The .NET type the Java class is registered for.</summary>
        public Type Type { get; }

        public static Class FromType(Type type) => new Class(type);
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) => AbsolutePath = System.IO.Path.GetFullPath(path);

        public string AbsolutePath { get; }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>On the phone this fixes the ids of library resources; here the ids stand as compiled.</summary>
        public static void UpdateIdValues() { }
    }
}
