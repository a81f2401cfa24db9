using GalleVio.Style;
using Service.Models.Workflow;
using Xamarin.Forms;

namespace GalleVio.Models
{
    /// <summary>
    /// A row of the main menu: a title row (IsTitle) for a top node or a detail row (IsDescr) for
    /// one of its children, with the document count in Descr.
    /// </summary>
    public class ListViewItemModel
    {
        public int Id { get; set; }
        public bool IsTitle { get; set; }
        public bool IsDescr { get; set; }
        public ImageSource Icon { get; set; }
        public string Text { get; set; }
        public string Descr { get; set; }
        public MenuNode Node { get; set; }
        public Color MainBack => StyleColor.MainBack;
    }
}
