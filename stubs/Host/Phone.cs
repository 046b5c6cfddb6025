// Part of the console host that stands in for the phone: it starts an app and shows its page,
// hands the user's input to the views (typing and Enter, button presses, taps, focus) and prints
// what the page on top shows.
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZenleRia;

namespace Host
{
    public class Phone
    {
        static readonly MainThread mainThread = new MainThread();
        readonly HashSet<VisualElement> attached = new HashSet<VisualElement>();
        VisualElement focused;

        public readonly OnScreenKeyboard Keyboard = new OnScreenKeyboard();
        public Application App { get; private set; }

        static Phone()
        {
            Device.PlatformServices = new PlatformServices(mainThread);
            Device.Info = new PhoneInfo();
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
        }

        public Phone()
        {
            DependencyService.RegisterSingleton<IVirtualKeyboard>(Keyboard);
            DependencyService.RegisterSingleton<ISoftwareKeyboardService>(Keyboard);
        }

        public Page TopPage => App.MainPage.Navigation.ModalStack.LastOrDefault() ?? (App.MainPage as NavigationPage)?.CurrentPage ?? App.MainPage;

        /// <summary>
        /// Creates the app, lays its page out on the screen and shows it; returns once the app has
        /// finished with what that started.
        /// </summary>
        public void Start(Func<Application> create)
        {
            mainThread.Run(() =>
            {
                App = create();
                Attach(App.MainPage);
                App.MainPage.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
                App.MainPage.SendAppearing();
            });
        }

        /// <summary>
        /// "name=value" types value into the view named name, "name" presses or taps it, and any
        /// other line is typed into the focused field followed by Enter, as a barcode scanner does.
        /// </summary>
        public void Input(string line)
        {
            mainThread.Run(() =>
            {
                Attach(TopPage);
                string[] parts = line.Split('=', 2);
                string value = parts.Length > 1 ? parts[1] : null;
                switch (TopPage.FindByName<object>(parts[0]))
                {
                    case Entry entry when value != null:
                        Type(entry, value);
                        break;
                    case EntryCell cell when value != null:
                        cell.Text = value;
                        cell.SendCompleted();
                        break;
                    case SwitchCell cell when value != null:
                        cell.On = value == "on";
                        break;
                    case Button button when value == null:
                        button.SendClicked();
                        break;
                    case ImageButton button when value == null:
                        button.SendClicked();
                        break;
                    case View view when value == null:
                        foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                            tap.SendTapped(view);
                        break;
                    default:
                        if (focused is Entry field)
                            Type(field, line);
                        break;
                }
            });
        }

        static void Type(Entry entry, string text)
        {
            entry.Text = text;
            entry.SendCompleted();
        }

        /// <summary>
        /// Stands in for the renderer of every view of the page: the view may be laid out, and its
        /// Focus() and Unfocus() are answered.
        /// </summary>
        void Attach(Element element)
        {
            if (element is VisualElement view && attached.Add(view))
            {
                view.IsPlatformEnabled = true;
                view.FocusChangeRequested += (sender, e) =>
                {
                    SetFocus(view, e.Focus);
                    e.Result = true;
                };
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
                Attach(child);
        }

        void SetFocus(VisualElement view, bool focus)
        {
            if (focus && focused != null && focused != view)
                SetFocus(focused, false);
            focused = focus ? view : null;
            view.SetValue(VisualElement.IsFocusedPropertyKey, focus);
            if (!(view is Entry))
                return;
            if (!focus && Keyboard.IsKeyboardVisible)
                Keyboard.HideKeyboard();
            else if (focus && !(view is ExtendedEntry entry && !entry.ShowVirtualKeyboardOnFocus))
                Keyboard.ShowKeyboard();
        }

        /// <summary>
        /// What the page on top shows: each named label's, field's and switch's value and picture,
        /// the field that has focus and the keyboard.
        /// </summary>
        public string Screen()
        {
            var page = TopPage;
            var views = page.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                .Where(field => field.IsDefined(typeof(GeneratedCodeAttribute)))
                .ToDictionary(field => field.GetValue(page), field => field.Name);
            var lines = new List<string> { "== " + page.GetType().Name };
            foreach (var (view, name) in views)
            {
                string shown = view switch
                {
                    Label label => label.Text,
                    Entry entry => $"[{entry.Text}]",
                    EntryCell cell => $"[{cell.Text}]",
                    SwitchCell cell => cell.On ? "on" : "off",
                    Image image => Picture(image.Source),
                    ImageButton button => Picture(button.Source),
                    _ => null,
                };
                if (shown != null)
                    lines.Add($"{name}: {shown}");
            }
            string focus = focused != null && views.TryGetValue(focused, out string focusedName) ? focusedName : "-";
            lines.Add($"focus: {focus}; keyboard: {(Keyboard.IsKeyboardVisible ? "shown" : "hidden")}");
            return string.Join(Environment.NewLine, lines);
        }

        static string Picture(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file:
                    return file.File;
                case StreamImageSource picture:
                    using (var stream = picture.Stream(CancellationToken.None).Result)
                    using (var bytes = new MemoryStream())
                    {
                        stream.CopyTo(bytes);
                        return $"{bytes.Length} bytes";
                    }
                default:
                    return "-";
            }
        }

        /// <summary>
        /// What the chart on the page shows: the value axis' range, and for each category the
        /// stacked series' values and the label above its stack.
        /// </summary>
        public string Chart()
        {
            var chart = TopPage.FindByName<SfChart>("chart");
            var points = chart.Series.Select(series => series.Points().ToDictionary(p => p.Key, p => p.Value)).ToList();
            if (points[0].Count == 0)
                return "chart: empty";
            var axis = chart.SecondaryAxis;
            var lines = new List<string> { $"axis: {axis.PointToValue(new Point(0, chart.Height)):0.##} .. {axis.PointToValue(Point.Zero):0.##}" };
            foreach (var category in points[0].Keys)
                lines.Add($"{category}: {string.Join(" + ", points.Select(p => p[category]))}, label {chart.Series.Last().Labels[category]}");
            return string.Join(Environment.NewLine, lines);
        }
    }
}
