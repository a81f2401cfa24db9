using System;
using Xamarin.Forms;

namespace Components.Interfaces
{
    /// <summary>
    /// The platform's base address of the bundled web assets (pdf.js for the form tab).
    /// </summary>
    public interface IBaseUrl
    {
        string Get();
    }
}

namespace Components
{
    public class ISLabel : Label { }

    public class ISEditor : Editor { }

    public class ISSearchBar : SearchBar { }

    public class PdfWebView : WebView { }

    public class ISButton : Button
    {
        public string TypeButton { get; set; }
    }

    public class ISEntry : Entry
    {
        public static readonly BindableProperty IsDisabledProperty = BindableProperty.Create(nameof(IsDisabled), typeof(bool), typeof(ISEntry), false,
            propertyChanged: (b, o, n) => ((ISEntry)b).IsReadOnly = (bool)n);

        /// <summary>A disabled entry is read-only; the renderer also dims its text.</summary>
        public bool IsDisabled { get => (bool)GetValue(IsDisabledProperty); set => SetValue(IsDisabledProperty, value); }

        /// <summary>Set by the renderer when the native field gains or loses focus.</summary>
        public bool IsSetFocus { get; set; }

        public virtual void OnAndroidFocused(object sender, bool focused) { }
    }

    public class ISDatePicker : DatePicker
    {
        public bool IsDisabled { get => !IsEnabled; set => IsEnabled = !value; }
    }

    /// <summary>
    /// Scales its content with a pinch, never below the natural size.
    /// </summary>
    public class ISPinchToZoomContainer : ContentView
    {
        double startScale = 1;

        public ISPinchToZoomContainer()
        {
            var pinch = new PinchGestureRecognizer();
            pinch.PinchUpdated += OnPinchUpdated;
            GestureRecognizers.Add(pinch);
        }

        void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            if (Content == null)
                return;
            if (e.Status == GestureStatus.Started)
                startScale = Content.Scale;
            else if (e.Status == GestureStatus.Running)
                Content.Scale = Math.Max(1, Content.Scale + (e.Scale - 1) * startScale);
        }
    }

    /// <summary>
    /// A grid column header showing the caption.
    /// </summary>
    public class ISDataTemplate : DataTemplate
    {
        public ISDataTemplate(string caption) : base(() => new ISLabel { Text = caption, FontAttributes = FontAttributes.Bold }) { }
    }

    /// <summary>
    /// A slide-menu button: TypeStr names its action, Descr is an optional second caption line.
    /// </summary>
    public class ISSlideButton : Button
    {
        string caption, descr;

        public string TypeStr { get; set; }
        public string Caption { get => caption; set { caption = value; UpdateText(); } }
        public string Descr { get => descr; set { descr = value; UpdateText(); } }

        void UpdateText() => Text = string.IsNullOrEmpty(descr) ? caption : caption + "\n" + descr;
    }
}

namespace GalleVio.Components
{
    public class ISGridControl : DevExpress.XamarinForms.DataGrid.DataGridView { }

    public class IsImageButton : Image { }

    public class ISPicker : Picker
    {
        public bool IsDisabled { get => !IsEnabled; set => IsEnabled = !value; }
    }
}

namespace GalleVio.Components.Forms
{
    using global::Components;
    using GalleVio.Style;

    /// <summary>
    /// A view's title row: icon and title, plus the Descr link when IsDetailIcon is set; a tap on
    /// the row raises Click.
    /// </summary>
    public class ISTitle : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(ISTitle), null,
            propertyChanged: (b, o, n) => ((ISTitle)b).titleLabel.Text = (string)n);

        readonly Image icon = new Image { Aspect = Aspect.AspectFit, WidthRequest = 34, HeightRequest = 34, VerticalOptions = LayoutOptions.Center };
        readonly ISLabel titleLabel = new ISLabel { FontSize = 15, FontAttributes = FontAttributes.Bold, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.StartAndExpand };
        readonly ISLabel descrLabel = new ISLabel { FontSize = 13, IsVisible = false, VerticalOptions = LayoutOptions.Center, TextColor = StyleColor.TurquoiseText };

        public event Action Click;

        public ISTitle()
        {
            var row = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(15, 10), Children = { icon, titleLabel, descrLabel } };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => Click?.Invoke();
            row.GestureRecognizers.Add(tap);
            Content = row;
        }

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public ImageSource Icon { get => icon.Source; set => icon.Source = value; }
        public string Descr { get => descrLabel.Text; set => descrLabel.Text = value; }
        public bool IsDetailIcon { get => descrLabel.IsVisible; set => descrLabel.IsVisible = value; }
    }
}
