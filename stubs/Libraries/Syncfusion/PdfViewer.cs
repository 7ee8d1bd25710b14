// Stands in for Syncfusion SfPdfViewer (Syncfusion.SfPdfViewer.XForms): reads the document's page count and links and shows them (a link tap raises HyperlinkClicked); the pages are not drawn.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Syncfusion.SfPdfViewer.XForms
{
    public class HyperlinkClickedEventArgs : EventArgs
    {
        internal HyperlinkClickedEventArgs(string uri) => Uri = uri;

        public string Uri { get; }
        public bool Handled { get; set; }
    }

    public class Toolbar
    {
        public bool Enabled { get; set; } = true;
    }

    public class MenuOption
    {
        public bool IsVisible { get; set; } = true;
    }

    public class MenuOptions
    {
        public MenuOption Highlight { get; } = new MenuOption();
        public MenuOption Underline { get; } = new MenuOption();
        public MenuOption Strikethrough { get; } = new MenuOption();
    }

    public class TextSelectionSettings
    {
        public MenuOptions MenuOptions { get; } = new MenuOptions();
    }

    public class SfPdfViewer : ContentView
    {
        public bool AllowHyperlinkNavigation { get; set; } = true;
        public bool IsTextSelectionEnabled { get; set; }
        public Toolbar Toolbar { get; } = new Toolbar();
        public TextSelectionSettings TextSelectionSettings { get; } = new TextSelectionSettings();

        /// <summary>Pages in the loaded document.</summary>
        public int PageCount { get; private set; }

        public event EventHandler<HyperlinkClickedEventArgs> HyperlinkClicked;

        /// <summary>Reads the document: each page object counts, and each link shows as a button.</summary>
        public void LoadDocument(Stream stream)
        {
            var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            // Latin-1 keeps every byte as one character, so the PDF's own syntax can be searched as text.
            string pdf = Encoding.Latin1.GetString(buffer.ToArray());
            PageCount = Regex.Matches(pdf, @"/Type\s*/Page(?![a-zA-Z])").Count;

            var document = new StackLayout { Spacing = 0 };
            document.Children.Add(new Label { Text = PageCount == 1 ? "1 page" : $"{PageCount} pages" });
            foreach (string uri in Regex.Matches(pdf, @"/URI\s*\(([^)]*)\)").Select(m => m.Groups[1].Value).Distinct())
            {
                var link = new Button { Text = uri };
                link.Clicked += (s, e) => FollowLink(uri);
                document.Children.Add(link);
            }
            Content = document;
        }

        void FollowLink(string uri)
        {
            if (!AllowHyperlinkNavigation)
                return;
            HyperlinkClicked?.Invoke(this, new HyperlinkClickedEventArgs(uri));
        }
    }
}
