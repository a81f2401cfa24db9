using Xamarin.Forms;

namespace GalleVio.Models
{
    /// <summary>
    /// A participant of the document's route with the ticks for familiarization, agreement and sign.
    /// </summary>
    public class ProcessModel
    {
        public long Id { get; set; }
        public string FIO { get; set; }
        public string Position { get; set; }
        public string Subdivision { get; set; }
        public bool IsFamiliarization { get; set; }
        public bool IsAgreement { get; set; }
        public bool IsSign { get; set; }
        public ImageSource FamiliarizationIcon { get; set; }
        public ImageSource AgreementIcon { get; set; }
        public ImageSource SignIcon { get; set; }
        public Color BorderColor { get; set; }
    }
}
