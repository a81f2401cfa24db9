/*
 * Mutable value-type position holding longitude, latitude and speed as floats.
 */
namespace Core
{
    public struct GeoLocation
    {
        public float lng;
        public float lat;
        public float speed;
    }
}
