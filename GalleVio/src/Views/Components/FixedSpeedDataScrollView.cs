using Xamarin.Forms;

namespace GalleVio.Views.Components
{
    public class FixedSpeedDataScrollView : ListView { }
}
