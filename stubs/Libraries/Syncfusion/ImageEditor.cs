// Stands in for Syncfusion SfImageEditor (Syncfusion.SfImageEditor.XForms): shows its Source; editing tools are not offered.
using Xamarin.Forms;

namespace Syncfusion.SfImageEditor.XForms
{
    public enum PanningMode
    {
        SinglePointPanning
    }

    public class ToolbarSettings
    {
        public bool IsVisible { get; set; } = true;
    }

    public class SfImageEditor : ContentView
    {
        readonly Image image = new Image { Aspect = Aspect.AspectFit };

        public SfImageEditor() => Content = image;

        public ImageSource Source { get => image.Source; set => image.Source = value; }
        public PanningMode PanningMode { get; set; }
        public ToolbarSettings ToolbarSettings { get; } = new ToolbarSettings();
    }
}
