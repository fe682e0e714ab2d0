// Stands in for the phone's screen: writes the page on top out as text and notes what a command can reach.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace Phone
{
    public enum TargetKind { None, Text, Choice, Tap }

    /// <summary>An element on the screen that a command can name.</summary>
    public sealed class Target
    {
        public Element Element;
        public TargetKind Kind;
        public string Text;
        public string Name;
        public string Placeholder;
        public object Item;
        public Element List;
        public Element ItemRoot;
        /// <summary>Lies under a layer that takes the finger (an open sheet over the page): a tap goes to what is on top first.</summary>
        public bool Covered;
    }

    sealed class ScreenReader
    {
        public readonly List<string> Lines = new List<string>();
        public readonly List<Target> Targets = new List<Target>();
        readonly Dictionary<(Element, TargetKind), int> counts = new Dictionary<(Element, TargetKind), int>();
        static readonly ConditionalWeakTable<Element, Dictionary<object, Element>> itemViews = new ConditionalWeakTable<Element, Dictionary<object, Element>>();

        public void Page(Page page, string layer)
        {
            // An empty Title prints the page's type name, whereas a device's navigation bar would
            // show no title at all.
            var title = string.IsNullOrEmpty(page.Title) ? page.GetType().Name : page.Title;
            Lines.Add($"== {layer}{title} ==");
            Walk(page, null, Lines, false);
        }

        void Walk(Element e, Target item, List<string> output, bool covered)
        {
            if (e is VisualElement v && !v.IsVisible)
                return;
            // Whether an element is covered is judged only from grid rows and columns, not from
            // measured bounds as a device's touch routing is, since no view here is laid out.
            covered = covered || Under(e);
            var t = new Target { Element = e, Kind = KindOf(e), Name = e.StyleId ?? e.AutomationId, Item = item?.Item, List = item?.List, ItemRoot = item?.ItemRoot, Covered = covered };
            Targets.Add(t);
            var line = Describe(e, t);
            if (line != null)
                output.Add(line);
            if (!IsList(e))
            {
                foreach (var child in Children(e))
                    Walk(child, item, output, covered);
                return;
            }
            Part((e as ListView)?.Header ?? (e as StructuredItemsView)?.Header, item, output, covered, e);
            var any = false;
            foreach (var (one, root) in Items(e))
            {
                any = true;
                var lines = new List<string>();
                Walk(root, new Target { Item = one, List = e, ItemRoot = root }, lines, covered);
                if (lines.Count > 0)
                    output.Add("  - " + string.Join(" | ", lines));
            }
            if (!any)
                Part((e as ItemsView)?.EmptyView, item, output, covered, e);
            Part((e as ListView)?.Footer ?? (e as StructuredItemsView)?.Footer, item, output, covered, e);
        }

        /// <summary>A list's header, footer or empty view: a view, or a text. A header, footer or empty view is the list's child (the renderer's part), so it binds to the list's context.</summary>
        void Part(object part, Target item, List<string> output, bool covered, Element list = null)
        {
            if (part is Element view)
            {
                if (list != null && view.Parent == null)
                    view.Parent = list;
                Walk(view, item, output, covered);
            }
            else if (Clean(part?.ToString()) is string text)
                output.Add(text);
        }

        string Describe(Element e, Target t)
        {
            switch (e)
            {
                case Label l:
                    t.Text = Clean(l.FormattedText?.ToString() ?? l.Text);
                    return string.IsNullOrEmpty(t.Text) ? null : t.Text;
                case InputView input:
                    var text = (string)input.GetValue(input is SearchBar ? SearchBar.TextProperty : InputView.TextProperty);
                    t.Placeholder = input.Placeholder;
                    var label = Label(t);
                    var shown = string.IsNullOrEmpty(text) ? (t.Placeholder != null && t.Placeholder != label ? $"({t.Placeholder})" : "")
                        : (input as Entry)?.IsPassword == true ? new string('*', text.Length) : Clean(text);
                    return $"[{label}: {shown}]";
                case Button b:
                    t.Text = Clean(b.Text) ?? ImageName(b.ImageSource);
                    // A toggle or radio button (Syncfusion's) shows its state as a radio button does.
                    if (b.GetType().GetProperty("IsChecked")?.GetValue(b) is bool on)
                        return $"({(on ? "o" : " ")}) {t.Text}".TrimEnd() + (b.IsEnabled ? "" : " disabled");
                    return $"({t.Text})" + (b.IsEnabled ? "" : " disabled");
                case ImageButton ib:
                    t.Text = ImageName(ib.Source);
                    return $"({t.Text ?? t.Name ?? "button"})";
                case Switch s:
                    return $"{Label(t)}: {(s.IsToggled ? "on" : "off")}";
                case CheckBox c:
                    return $"[{(c.IsChecked ? "x" : " ")}] {Label(t)}";
                case RadioButton r:
                    t.Text = r.Content is string content ? content : null;
                    return $"({(r.IsChecked ? "o" : " ")}) {t.Text ?? Label(t)}";
                case Picker p:
                    t.Placeholder = p.Title;
                    var items = string.Join(", ", p.Items.Take(8)) + (p.Items.Count > 8 ? ", ..." : "");
                    return $"<{Label(t)}: {(p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : "-")}> {items}";
                case DatePicker d:
                    return $"<{Label(t)}: {d.Date:yyyy-MM-dd}>";
                case TimePicker tp:
                    return $"<{Label(t)}: {tp.Time:hh\\:mm}>";
                case Image i:
                    t.Text = ImageName(i.Source);
                    return t.Text == null ? null : $"[img {t.Text}]";
                case ActivityIndicator a:
                    return a.IsRunning ? "(loading)" : null;
                case WebView w:
                    return $"[web: {(w.Source as UrlWebViewSource)?.Url}]";
                case View view when t.Kind == TargetKind.Choice && view.GetType().GetProperty("Value")?.PropertyType == typeof(double):
                    return $"<{Label(t)}: {view.GetType().GetProperty("Value").GetValue(view)}>";
                case View view when !(view is Layout):
                    // Other controls (stand-ins of outside libraries): their Text, and a chosen item.
                    var type = view.GetType();
                    if (t.Kind == TargetKind.Choice)
                    {
                        var chosen = type.GetProperty("SelectedItem")?.GetValue(view);
                        return $"<{Label(t)}: {(chosen is IEnumerable wheels && !(chosen is string) ? string.Join(" ", wheels.Cast<object>()) : chosen)}>";
                    }
                    t.Text = Clean(type.GetProperty("Text")?.GetValue(view) as string);
                    return t.Text == null ? null : type.GetProperty("Command")?.PropertyType == typeof(ICommand) ? $"({t.Text})" : t.Text;
            }
            return null;
        }

        /// <summary>Whether a later child of the same grid, shown, taking touches and filling its cells (an open sheet), covers the element's cell.</summary>
        static bool Under(Element e) =>
            e is View v && v.Parent is Grid g
            && g.Children.Skip(g.Children.IndexOf(v) + 1).Any(o => o.IsVisible && !o.InputTransparent && o.WidthRequest < 0 && o.HeightRequest < 0
                && o.HorizontalOptions.Alignment == LayoutAlignment.Fill && o.VerticalOptions.Alignment == LayoutAlignment.Fill
                && Grid.GetRow(o) <= Grid.GetRow(v) && Grid.GetRow(o) + Grid.GetRowSpan(o) >= Grid.GetRow(v) + Grid.GetRowSpan(v)
                && Grid.GetColumn(o) <= Grid.GetColumn(v) && Grid.GetColumn(o) + Grid.GetColumnSpan(o) >= Grid.GetColumn(v) + Grid.GetColumnSpan(v));

        /// <summary>A control's name: the outermost x:Name around it that holds no other control of its kind.</summary>
        string Label(Target t)
        {
            var best = t.Element.StyleId ?? t.Element.AutomationId;
            for (var x = t.Element; x != t.ItemRoot && x.Parent is Element p && !(p is Page) && Count(p, t.Kind) == 1; x = p)
                best = p.StyleId ?? best;
            t.Name = best;
            return best ?? t.Placeholder ?? t.Kind.ToString().ToLowerInvariant();
        }

        int Count(Element e, TargetKind kind)
        {
            if (e is VisualElement v && !v.IsVisible)
                return 0;
            if (counts.TryGetValue((e, kind), out var n))
                return n;
            n = (KindOf(e) == kind ? 1 : 0) + (IsList(e) ? Items(e).Select(i => i.root) : Children(e)).Sum(c => Count(c, kind));
            counts[(e, kind)] = n;
            return n;
        }

        public static TargetKind KindOf(Element e)
        {
            switch (e)
            {
                case InputView _:
                    return TargetKind.Text;
                case Picker _: case DatePicker _: case TimePicker _: case Switch _: case CheckBox _: case RadioButton _: case Slider _: case Stepper _:
                    return TargetKind.Choice;
                case Button _: case ImageButton _:
                    return TargetKind.Tap;
                case View v when !(v is ItemsView) && !(v is ListView) && v.GetType().GetProperty("SelectedItem") != null && v.GetType().GetProperty("ItemsSource") != null:
                    return TargetKind.Choice;
                case View v when v.GetType().GetProperty("Value")?.PropertyType == typeof(double) && v.GetType().GetProperty("ReadOnly")?.GetValue(v) is false:
                    return TargetKind.Choice;
                case View v when v.GestureRecognizers.OfType<TapGestureRecognizer>().Any() || (!(v is Layout) && v.GetType().GetProperty("Command")?.PropertyType == typeof(ICommand)):
                    return TargetKind.Tap;
            }
            return TargetKind.None;
        }

        /// <summary>Whether tapping the target does something: a control, a list item, or inside a tappable view.</summary>
        public static bool Actionable(Target t)
        {
            for (var e = t.Element; e != null && !(e is Page); e = e == t.ItemRoot ? null : e.Parent)
                if (KindOf(e) != TargetKind.None)
                    return true;
            return t.Item != null;
        }

        static bool IsList(Element e) => e is ListView || e is ItemsView;

        static IEnumerable<Element> Children(Element e) =>
            e is ViewCell cell ? (cell.View == null ? Enumerable.Empty<Element>() : new Element[] { cell.View })
            : ((IElementController)e).LogicalChildren;

        /// <summary>The items of a list, each shown through its item template (kept per item, as a list keeps its cells); a group's header first.</summary>
        static IEnumerable<(object item, Element root)> Items(Element list)
        {
            var listView = list as ListView;
            var source = listView != null ? listView.ItemsSource : ((ItemsView)list).ItemsSource;
            if (source == null)
                yield break;
            var template = listView != null ? listView.ItemTemplate : ((ItemsView)list).ItemTemplate;
            var grouped = listView?.IsGroupingEnabled ?? (list as GroupableItemsView)?.IsGrouped ?? false;
            // A device's list makes views only for rows on screen and recycles them, but here
            // every item gets its own view, kept for as long as the list lives.
            var views = itemViews.GetOrCreateValue(list);
            var header = listView?.GroupHeaderTemplate ?? (list as GroupableItemsView)?.GroupHeaderTemplate;
            // A carousel shows the item at its position, which it holds as its current item (the renderer's part).
            if (list is CarouselView carousel)
            {
                var current = source.Cast<object>().ElementAtOrDefault(carousel.Position);
                if (!Equals(carousel.CurrentItem, current))
                    ((IElementController)carousel).SetValueFromRenderer(CarouselView.CurrentItemProperty, current);
                source = current == null ? new object[0] : new[] { current };
            }
            foreach (var entry in source)
            {
                var isGroup = grouped && entry is IEnumerable && !(entry is string);
                foreach (var one in (isGroup && header != null ? new[] { entry } : new object[0]).Concat(isGroup ? ((IEnumerable)entry).Cast<object>() : new[] { entry }))
                {
                    if (one == null)
                        continue;
                    // Views are keyed by the item's Equals, so two equal items in one source share
                    // one view and it is yielded twice, whereas a device list makes a row for
                    // each.
                    if (!views.TryGetValue(one, out var root))
                    {
                        var chosen = one == entry && isGroup ? header : template is DataTemplateSelector selector ? selector.SelectTemplate(one, list) : template;
                        root = chosen?.CreateContent() as Element ?? new Label { Text = one.ToString() };
                        root.BindingContext = one;
                        root.Parent = list;
                        views[one] = root;
                    }
                    yield return (one, root);
                }
            }
        }

        static string ImageName(ImageSource source) => source switch
        {
            FileImageSource f when !string.IsNullOrEmpty(f.File) => Path.GetFileName(f.File),
            UriImageSource u when u.Uri != null => Path.GetFileName(u.Uri.AbsolutePath),
            _ => null,
        };

        public static string Clean(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return null;
            text = string.Join(" / ", text.Split('\n').Select(s => s.Trim()).Where(s => s.Length > 0));
            return text.Length > 120 ? text.Substring(0, 117) + "..." : text;
        }
    }
}
