// Stands in for Xamarin.Forms.Platform.Android's renderer bases (VisualElementRenderer, ViewRenderer and the control renderers) and colour/font extensions.
using System;
using System.ComponentModel;
using AColor = Android.Graphics.Color;
using AButton = Android.Widget.Button;
using AContext = Android.Content.Context;
using AEditText = Android.Widget.EditText;
using ASearchView = Android.Widget.SearchView;
using ATextView = Android.Widget.TextView;
using AView = Android.Views.View;
using AViewGroup = Android.Views.ViewGroup;

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public static class ColorExtensions
    {
        public static AColor ToAndroid(this Color self) => new AColor((byte)(byte.MaxValue * self.R), (byte)(byte.MaxValue * self.G), (byte)(byte.MaxValue * self.B), (byte)(byte.MaxValue * self.A));
    }

    public static class FontExtensions
    {
        public static float ToScaledPixel(this Font self)
        {
            if (self.IsDefault)
                return 14;
            if (self.UseNamedSize)
                switch (self.NamedSize)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 12;
                    case NamedSize.Default:
                    case NamedSize.Medium: return 14;
                    case NamedSize.Large: return 18;
                }
            return (float)self.FontSize;
        }
    }

    public class VisualElementRenderer<TElement> : AViewGroup where TElement : VisualElement
    {
        public VisualElementRenderer(AContext context) : base(context) { }

        public TElement Element { get; private set; }

        /// <summary>Moves the property subscription to the new element, then reports the change.</summary>
        public void SetElement(TElement element)
        {
            var old = Element;
            if (old != null)
                old.PropertyChanged -= OnPropertyChanged;
            Element = element;
            if (element != null)
                element.PropertyChanged += OnPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
        }

        void OnPropertyChanged(object sender, PropertyChangedEventArgs e) => OnElementPropertyChanged(sender, e);

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Element != null)
                Element.PropertyChanged -= OnPropertyChanged;
            base.Dispose(disposing);
        }
    }

    public class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        public ViewRenderer(AContext context) : base(context) { }

        public TNativeView Control { get; private set; }

        protected virtual TNativeView CreateNativeControl() => default;

        /// <summary>Creates the native control for the first element (when this renderer has one to create).</summary>
        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            base.OnElementChanged(e);
            if (Control == null && e.NewElement != null && CreateNativeControl() is TNativeView control)
                SetNativeControl(control);
        }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
            AddView(control);
        }
    }

    public class ButtonRenderer : ViewRenderer<Button, AButton>
    {
        public ButtonRenderer(AContext context) : base(context) { }

        protected override AButton CreateNativeControl() => new AButton(Context);
    }

    public class LabelRenderer : ViewRenderer<Label, ATextView>
    {
        public LabelRenderer(AContext context) : base(context) { }

        protected override ATextView CreateNativeControl() => new ATextView(Context);
    }

    public class EntryRenderer : ViewRenderer<Entry, AEditText>
    {
        public EntryRenderer(AContext context) : base(context) { }

        protected override AEditText CreateNativeControl() => new AEditText(Context);
    }

    public class DatePickerRenderer : ViewRenderer<DatePicker, AEditText>
    {
        public DatePickerRenderer(AContext context) : base(context) { }

        protected override AEditText CreateNativeControl() => new AEditText(Context);
    }

    public class PickerRenderer : ViewRenderer<Picker, AEditText>
    {
        public PickerRenderer(AContext context) : base(context) { }

        protected override AEditText CreateNativeControl() => new AEditText(Context);
    }

    public class SearchBarRenderer : ViewRenderer<SearchBar, ASearchView>
    {
        public SearchBarRenderer(AContext context) : base(context) { }

        protected override ASearchView CreateNativeControl() => new ASearchView(Context);
    }
}
