/*
 * Request holding an Rcd key and a flag asking to include a photo.
 */
namespace Service.Models.Link
{
    public class ConRcdReq
    {
        public long Rcd { get; set; }

        public bool IncludePhoto { get; set; }
    }
}
