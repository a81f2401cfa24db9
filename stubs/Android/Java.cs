// Stands in for Mono.Android's Java.Lang.Object, Java.Util.Locale and Java.IO.File.
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) { }
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        public Locale(string language) { Language = (language ?? "").ToLowerInvariant(); }

        public string Language { get; }

        public override string ToString() => Language;
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        readonly string path;

        public File(string path) { this.path = path; }

        public string CanonicalPath => System.IO.Path.GetFullPath(path);
    }
}
