// Stands in for the device's screen and touch: prints the visible page as plain text whenever it changes, and reads
// taps, typing, back and quit from standard input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Activity = Android.App.Activity;
using Instrumentation = Android.App.Instrumentation;
using Handler = Android.OS.Handler;
using Looper = Android.OS.Looper;
using Xamarin.Forms;

namespace DroidHost
{
    /// <summary>
    /// Commands, one a line: "tap TEXT" (a button, row, cell or switch whose text is, or else contains, TEXT), "type
    /// FIELD=TEXT" (the entry whose placeholder, or the picker whose title, is or else contains FIELD), "swipe left|right"
    /// (a pan over the first view that takes one), "back", "quit".
    /// "pause" and "resume" send the app to the background and back. Each waits until the screen has settled.
    /// </summary>
    public sealed class TextScreen
    {
        readonly Activity activity;
        readonly Handler main = new Handler(Looper.MainLooper);
        readonly List<(string Text, Action Act)> taps = new List<(string, Action)>();
        readonly List<(string Text, Action<string> Type)> fields = new List<(string, Action<string>)>();
        readonly ConditionalWeakTable<object, View> rows = new ConditionalWeakTable<object, View>();
        string shown;
        int icons, still;
        volatile bool settled;

        public TextScreen(Activity activity) { this.activity = activity; }

        /// <summary>Refreshes the screen every 100 ms on the main thread while the app it was attached to runs.</summary>
        public void Attach()
        {
            main.Post(() =>
            {
                var app = Application.Current;
                Device.StartTimer(TimeSpan.FromMilliseconds(100), () => { Refresh(); return Application.Current == app; });
            });
        }

        /// <summary>Runs the commands of standard input; its end closes the app.</summary>
        public void ReadCommands()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                if (line.Trim().Length > 0)
                    Do(line);
            WaitSettled();
            main.Post(activity.Finish);
        }

        /// <summary>Runs one command once the screen has settled, as the user does, and returns the screen it leads to.</summary>
        public string Do(string command)
        {
            WaitSettled();
            Console.WriteLine("> " + command);
            using (var done = new ManualResetEventSlim())
            {
                main.Post(() => { Run(command.Trim()); settled = false; still = 0; done.Set(); });
                done.Wait();
            }
            WaitSettled();
            return shown;
        }

        // The screen has not changed for 0.4 s and no page is busy (at most a minute).
        void WaitSettled()
        {
            for (int i = 0; i < 1200 && !settled; i++)
                Thread.Sleep(50);
        }

        void Run(string command)
        {
            string verb = command.Split(' ')[0].ToLowerInvariant(), arg = command.Substring(verb.Length).Trim();
            if (verb == "quit")
                activity.Finish();
            else if (verb == "back")
                activity.OnBackPressed();
            else if (verb == "pause")
                new Instrumentation().CallActivityOnPause(activity);
            else if (verb == "resume")
                new Instrumentation().CallActivityOnResume(activity);
            else if (verb == "tap")
                (Find(taps, arg) ?? (() => Console.WriteLine("nothing to tap: " + arg)))();
            else if (verb == "type" && arg.IndexOf('=') >= 0)
            {
                var field = Find(fields, arg.Substring(0, arg.IndexOf('=')).Trim());
                if (field == null)
                    Console.WriteLine("no such field: " + arg);
                else
                    field(arg.Substring(arg.IndexOf('=') + 1));
            }
            else if (verb == "swipe" && Pan(Top(Application.Current?.MainPage)) is View view)
            {
                IPanGestureController pan = view.GestureRecognizers.OfType<PanGestureRecognizer>().First();
                pan.SendPan(view, arg == "left" ? -100 : 100, 0, 1);
                pan.SendPanCompleted(view, 1);
            }
            else
                Console.WriteLine("commands: tap TEXT | type FIELD=TEXT | swipe left|right | pause | resume | back | quit");
        }

        static View Pan(Element e) => e is View v && v.GestureRecognizers.OfType<PanGestureRecognizer>().Any() ? v
            : e?.LogicalChildren.Select(Pan).FirstOrDefault(p => p != null);

        static T Find<T>(List<(string Text, T Value)> list, string text) where T : class =>
            list.FirstOrDefault(t => string.Equals(t.Text, text, StringComparison.CurrentCultureIgnoreCase)).Value
            ?? list.FirstOrDefault(t => t.Text.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0).Value;

        void Refresh()
        {
            var page = Top(Application.Current?.MainPage);
            var text = Render(page);
            if (text != shown)
            {
                Console.Write(text);
                shown = text;
                still = 0;
            }
            settled = ++still >= 4 && page?.IsBusy != true;
        }

        static Page Top(Page page)
        {
            var modal = page?.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
                return Top(modal);
            return page is IPageContainer<Page> container && container.CurrentPage != null ? Top(container.CurrentPage) : page;
        }

        string Render(Page page)
        {
            taps.Clear();
            fields.Clear();
            icons = 0;
            var lines = new List<string> { "----- " + page?.Title };
            if (page != null)
                Block(page, lines, null);
            return string.Join(Environment.NewLine, lines) + Environment.NewLine;
        }

        static bool Hidden(Element e) => e is VisualElement v && (!v.IsVisible || v.Opacity == 0);

        static Action TapOf(Element e, Action inherited) =>
            e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap ? () => tap.SendTapped(v) : inherited;

        // Vertical containers give a line per child; a horizontal stack, a grid row or a list row is one line.
        void Block(Element e, List<string> lines, Action tap)
        {
            if (Hidden(e))
                return;
            tap = TapOf(e, tap);
            if (e is ItemsView items)
                Rows(items, lines);
            else if (e is Grid grid && grid.ColumnDefinitions.Count > 1)
                foreach (var row in grid.Children.Where(c => !Hidden(c)).GroupBy(Grid.GetRow).OrderBy(g => g.Key))
                    Line(lines, row.OrderBy(Grid.GetColumn), tap, false);
            else if (e is Image || Leaf(e) != null || e is StackLayout { Orientation: StackOrientation.Horizontal })
                Line(lines, new[] { e }, tap, false);
            else
                foreach (var child in e.LogicalChildren)
                    Block(child, lines, tap);
        }

        void Rows(ItemsView items, List<string> lines)
        {
            var source = (items.ItemsSource as IEnumerable)?.Cast<object>().Where(i => i != null).ToList() ?? new List<object>();
            foreach (var item in source)
            {
                Action select = items is SelectableItemsView s && s.SelectionMode != SelectionMode.None ? () => s.SelectedItem = item : null;
                var template = items.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, items) : items.ItemTemplate;
                if (template == null)
                    Add(lines, new List<string> { item.ToString() }, select, true);
                else
                    Line(lines, new[] { rows.GetValue(item, i => Row(items, template, i)) }, select, true);
            }
            if (source.Count == 0 && items.EmptyView is string empty)
                lines.Add(empty);
        }

        // The row's view, made from the template once per item, under the list as on a device.
        static View Row(ItemsView items, DataTemplate template, object item)
        {
            var view = (View)template.CreateContent();
            view.Parent = items;
            view.BindingContext = item;
            return view;
        }

        void Line(List<string> lines, IEnumerable<Element> elements, Action tap, bool row)
        {
            var parts = new List<string>();
            Action first = null;
            foreach (var e in elements)
                Inline(e, parts, tap, ref first);
            Add(lines, parts, first, row || parts.Count > 1);
        }

        void Add(List<string> lines, List<string> parts, Action act, bool tappable)
        {
            if (parts.Count == 0)
                return;
            var line = string.Join("  ", parts);
            lines.Add(line);
            if (act != null && tappable)
                taps.Add((line, act));
        }

        void Inline(Element e, List<string> parts, Action tap, ref Action first)
        {
            if (Hidden(e))
                return;
            tap = TapOf(e, tap);
            var text = Leaf(e);
            if (text == null)
            {
                foreach (var child in e.LogicalChildren)
                    Inline(child, parts, tap, ref first);
                return;
            }
            if (text.Length == 0)
                return;
            parts.Add(text);
            var act = e is Button b && b.IsEnabled ? b.SendClicked : e is ImageButton ib && ib.IsEnabled ? ib.SendClicked
                : e is Switch sw && sw.IsEnabled ? () => sw.IsToggled = !sw.IsToggled : tap;
            if (e is InputView input)
                fields.Add((input.Placeholder ?? "", value => input.Text = value));
            else if (e is Picker picker)
                fields.Add((picker.Title ?? "", value => picker.SelectedItem = picker.Items.FirstOrDefault(i => i == value)));
            else if (act != null)
            {
                taps.Add((text.Trim('(', ')'), act));
                first ??= act;
            }
        }

        // The text a leaf shows ("" when none); null for containers.
        string Leaf(Element e)
        {
            switch (e)
            {
                case Label l:
                    var text = l.Text ?? l.FormattedText?.ToString() ?? "";
                    return l.TextTransform == TextTransform.Uppercase ? text.ToUpper() : l.TextTransform == TextTransform.Lowercase ? text.ToLower() : text;
                case Button b: return "(" + b.Text + ")";
                case ImageButton _: return "(icon" + ++icons + ")";
                case Entry en: return "[" + en.Placeholder + ": " + (en.IsPassword ? new string('*', en.Text?.Length ?? 0) : en.Text) + "]";
                case InputView iv: return "[" + iv.Placeholder + ": " + iv.Text + "]";
                case Switch sw: return sw.IsToggled ? "[on]" : "[off]";
                case CheckBox cb: return cb.IsChecked ? "[x]" : "[ ]";
                case Picker p: return "<" + p.Title + ": " + p.SelectedItem + ">";
                case DatePicker d: return "<" + d.Date.ToString(d.Format) + ">";
                case ActivityIndicator a: return a.IsRunning ? "(busy)" : "";
                case Image i: return TapOf(i, null) != null || i.Parent is ContentView c && TapOf(c, null) != null ? "(icon" + ++icons + ")" : "";
                default: return null;
            }
        }
    }
}
