// Stands in for Mono.Android's Android.Manifest, Android.Runtime and Android.Util (display metrics of a 1080x1920 phone at density 3).
using System;
using Android.Content.Res;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string Camera = "android.permission.CAMERA";
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace Android.Util
{
    public enum ComplexUnitType { Px, Dip, Sp, Pt, In, Mm }

    public class DisplayMetrics : Java.Lang.Object
    {
        readonly Configuration configuration;

        internal DisplayMetrics(Configuration configuration) { this.configuration = configuration; }

        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
        public float Density { get; set; } = 3;
        public float ScaledDensity => Density * configuration.FontScale;
    }

    public static class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            // Pt, In and Mm come back unscaled here; Android converts them by xdpi.
            return unit == ComplexUnitType.Dip ? value * metrics.Density : unit == ComplexUnitType.Sp ? value * metrics.ScaledDensity : value;
        }
    }

    public static class Log
    {
        public static int Info(string tag, string msg)
        {
            Console.Error.WriteLine($"I/{tag}: {msg}");
            return 0;
        }
    }
}
