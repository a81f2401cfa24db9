/*
 * Code-behind for a resource dictionary whose constructor loads the resources declared in its
 * paired XAML.
 */
using Xamarin.Forms;

namespace GalleVio.Resources
{
	public partial class CollectionViewResources : ResourceDictionary
	{
		public CollectionViewResources()
		{
			InitializeComponent();
		}
	}
}
