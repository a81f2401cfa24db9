/*
 * Pairs a display name with an integer priority value.
 */
namespace Service.Models.BPM
{
    public class Priority
    {
        public string Name { get; set; }

        public int Value { get; set; }
    }
}
