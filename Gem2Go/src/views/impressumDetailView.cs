/*
 * Defines a partial MasterDetailView subclass with an empty parameterless constructor.
 */
using Xamarin.Forms;

namespace Gem2Go.views
{
    public partial class impressumDetailView : MasterDetailView
    {
        /// <summary>
        /// The body adds no setup beyond the implicit base constructor call.
        /// </summary>
        public impressumDetailView()
        {
        }
    }
}
