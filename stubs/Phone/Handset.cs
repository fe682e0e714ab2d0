// Stands in for the phone itself: boots Xamarin.Forms on a headless platform, runs the app, and takes the
// user's commands (tap, type, pick, back, link, push) against the screen.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Input;
using Plugin.FirebasePushNotification;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    /// <summary>A command the phone could not carry out (nothing by that name on the screen, ...).</summary>
    public sealed class PhoneException : Exception
    {
        public PhoneException(string message) : base(message) { }
    }

    /// <summary>
    /// The phone. Boot it with a way to create the app, then drive it: Do("tap Next") carries out one
    /// command, runs the phone's loop until idle and returns the screen as text.
    /// </summary>
    public sealed class Handset
    {
        readonly List<object> dialogs = new List<object>();
        List<Page> shown = new List<Page>();
        string promptText;

        public PhoneLoop Loop { get; } = new PhoneLoop();

        public Application App { get; private set; }

        public DeviceServices Services { get; } = new DeviceServices();

        /// <summary>The phone now running (Xamarin.Forms keeps one platform per process).</summary>
        public static Handset Current { get; private set; }

        public static Handset Boot(Func<Application> createApp)
        {
            var phone = new Handset();
            if (Current != null)
            {
                MessagingCenter.Unsubscribe<Page, AlertArguments>(Current, Page.AlertSignalName);
                MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(Current, Page.ActionSheetSignalName);
                MessagingCenter.Unsubscribe<Page, PromptArguments>(Current, Page.PromptSignalName);
            }
            Current = phone;
            if (CultureInfo.CurrentUICulture.Name == "") // a phone always reports a language: English where the machine names none
                CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentUICulture = new CultureInfo("en");
            HttpWatch.Start();
            Device.PlatformServices = new PhonePlatformServices(phone.Loop);
            Ticker.SetDefault(null); // the animation ticker of this phone's loop, made anew
            Device.Info = new PhoneDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, PhoneResources>();
            phone.Services.Register();
            // Alerts, action sheets and prompts are not drawn as on a device: their arguments are
            // kept, and each stays open until a tap, back or prompt answer sets its result.
            MessagingCenter.Subscribe<Page, AlertArguments>(phone, Page.AlertSignalName, (p, a) => phone.dialogs.Add(a));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(phone, Page.ActionSheetSignalName, (p, a) => phone.dialogs.Add(a));
            MessagingCenter.Subscribe<Page, PromptArguments>(phone, Page.PromptSignalName, (p, a) => phone.dialogs.Add(a));
            // PopupNavigation is process-wide, so popups left by an earlier boot are cleared
            // before the app is created and started on this phone's loop.
            phone.Loop.Post(() =>
            {
                PopupNavigation.Instance.PopAllAsync();
                phone.App = createApp();
                Application.Current = phone.App;
                phone.App.SendStart();
            });
            phone.RunUntilIdle();
            return phone;
        }

        /// <summary>Carries out one command, runs until idle and returns the screen. Throws PhoneException
        /// when the command can't be carried out, and rethrows what the app threw meanwhile.</summary>
        public string Do(string command)
        {
            PhoneException error = null;
            Loop.Post(() =>
            {
                try { Execute(command.Trim()); }
                catch (PhoneException e) { error = e; }
            });
            RunUntilIdle();
            if (error != null)
                throw error;
            return Screen();
        }

        public void RunUntilIdle()
        {
            Loop.RunUntilIdle(ShowPages);
            // Exceptions the app threw on the loop are rethrown here with their original stack,
            // where a device would crash the app; only the first is raised.
            var crashes = Loop.TakeCrashes();
            if (crashes.Count > 0)
                ExceptionDispatchInfo.Capture(crashes[0]).Throw();
        }

        /// <summary>The page on top: the last modal page else the main page, through navigation and tabbed pages.</summary>
        public Page TopPage
        {
            get
            {
                var page = App?.MainPage?.Navigation.ModalStack.LastOrDefault() ?? App?.MainPage;
                while (page is IPageContainer<Page> container && container.CurrentPage != null)
                    page = container.CurrentPage;
                return page;
            }
        }

        public IReadOnlyList<Page> Popups => PopupNavigation.Instance.PopupStack;

        object Dialog => dialogs.LastOrDefault(d => d switch
        {
            AlertArguments a => !a.Result.Task.IsCompleted,
            ActionSheetArguments s => !s.Result.Task.IsCompleted,
            PromptArguments p => !p.Result.Task.IsCompleted,
            _ => false,
        });

        /// <summary>The screen as text: an open alert, else the top popup, else the top page.</summary>
        public string Screen() => string.Join(Environment.NewLine, Read().Lines);

        ScreenReader Read()
        {
            var reader = new ScreenReader();
            switch (Dialog)
            {
                case AlertArguments a:
                    reader.Lines.Add($"== alert: {a.Title} ==");
                    reader.Lines.Add(ScreenReader.Clean(a.Message) ?? "");
                    reader.Lines.Add(string.Join(" ", new[] { a.Accept, a.Cancel }.Where(b => b != null).Select(b => $"({b})")));
                    return reader;
                case ActionSheetArguments s:
                    reader.Lines.Add($"== action sheet: {s.Title} ==");
                    reader.Lines.AddRange(SheetButtons(s).Select(b => $"({b})"));
                    return reader;
                case PromptArguments p:
                    reader.Lines.Add($"== prompt: {p.Title} ==");
                    reader.Lines.Add(ScreenReader.Clean(p.Message) ?? "");
                    reader.Lines.Add($"[{p.Placeholder ?? "answer"}: {promptText ?? p.InitialValue}]");
                    reader.Lines.Add($"({p.Accept}) ({p.Cancel})");
                    return reader;
            }
            var popup = Popups.LastOrDefault();
            var page = popup ?? TopPage;
            if (page == null)
                reader.Lines.Add("== (no page) ==");
            else
                reader.Page(page, popup != null ? "popup: " : "");
            return reader;
        }

        static IEnumerable<string> SheetButtons(ActionSheetArguments s) =>
            (s.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { s.Destruction, s.Cancel }).Where(b => b != null);

        /// <summary>What the platform does as pages come and go: Appearing/Disappearing, and a page once
        /// shown is live (its DisplayAlert calls go out).</summary>
        void ShowPages()
        {
            // Appearing and Disappearing come from comparing the chain shown now with the last
            // one, not from each navigation: pages that left it disappear innermost first, new
            // ones appear outermost first.
            var now = new List<Page>();
            for (Page page = App?.MainPage?.Navigation.ModalStack.LastOrDefault() ?? App?.MainPage; page != null; page = (page as IPageContainer<Page>)?.CurrentPage)
                now.Add(page);
            foreach (var gone in shown.Except(now).Reverse())
                gone.SendDisappearing();
            foreach (var page in now)
            {
                page.IsPlatformEnabled = true;
                if (!shown.Contains(page))
                    page.SendAppearing();
            }
            foreach (var popup in Popups)
                popup.IsPlatformEnabled = true;
            shown = now;
        }

        void Execute(string line)
        {
            var verb = line.Split(' ')[0].ToLowerInvariant();
            var rest = line.Substring(verb.Length).Trim();
            switch (verb)
            {
                case "show":
                case "":
                    return;
                case "tap":
                    Tap(rest);
                    return;
                case "type":
                    TypeText(rest);
                    return;
                case "pick":
                    Pick(rest);
                    return;
                case "back":
                    Back();
                    return;
                case "link":
                    // The link reaches the app directly, without the system routing an app link to
                    // it.
                    App.SendOnAppLinkRequestReceived(Uri.TryCreate(rest, UriKind.Absolute, out var uri) ? uri : throw new PhoneException($"'{rest}' is no link"));
                    return;
                case "push":
                    var (title, body) = Head(rest);
                    CrossFirebasePushNotification.Current.RaiseNotificationReceived(new Dictionary<string, object> { ["title"] = title, ["body"] = body });
                    // The user opens it from the tray: the phone's activity hands the notification (its id: none) to the app.
                    MessagingCenter.Send<object, string>(App, "Notification", null);
                    return;
            }
            throw new PhoneException($"unknown command '{verb}' (tap, type, pick, back, link, push, show, quit)");
        }

        void Tap(string what)
        {
            switch (Dialog)
            {
                case AlertArguments a when Same(a.Accept, what) || Same(a.Cancel, what):
                    a.SetResult(Same(a.Accept, what));
                    return;
                case ActionSheetArguments s when SheetButtons(s).Any(b => Same(b, what)):
                    s.SetResult(SheetButtons(s).First(b => Same(b, what)));
                    return;
                case PromptArguments p when Same(p.Accept, what) || Same(p.Cancel, what):
                    p.SetResult(Same(p.Accept, what) ? promptText ?? p.InitialValue : null);
                    promptText = null;
                    return;
                case object _:
                    throw new PhoneException($"no button '{what}' on the dialog");
            }
            // A control showing the text (a button) comes before a text inside a tappable area that shows it too.
            var target = Read().Targets.FirstOrDefault(t => ScreenReader.KindOf(t.Element) == TargetKind.Tap && Same(t.Text, what))
                ?? Find(what, ScreenReader.Actionable) ?? Find(what, t => true) ?? throw new PhoneException($"no '{what}' on the screen");
            // A disabled view takes no touches, nor does anything inside it.
            for (var a = target.Element?.Parent; a != null && !(a is Page); a = a.Parent)
                if (a is VisualElement d && !d.IsEnabled)
                    throw new PhoneException($"'{what}' is disabled");
            // Controls are driven through their Send methods and properties, with no hit test; a
            // disabled one raises an error where a device would ignore the touch.
            switch (target.Element)
            {
                case VisualElement v when !v.IsEnabled:
                    throw new PhoneException($"'{what}' is disabled");
                case Button b:
                    b.SendClicked();
                    return;
                case ImageButton ib:
                    ib.SendClicked();
                    return;
                case CheckBox c:
                    c.IsChecked = !c.IsChecked;
                    return;
                case Switch s:
                    s.IsToggled = !s.IsToggled;
                    return;
                case RadioButton r:
                    r.IsChecked = true;
                    return;
            }
            var fired = false;
            for (var e = target.Element; e != null && !(e is Page) && !fired; e = e == target.ItemRoot ? null : e.Parent)
            {
                if (Overlay(e) is View layer)
                {
                    layer.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(layer);
                    fired = true;
                }
                else if (e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
                {
                    tap.SendTapped(view);
                    fired = true;
                }
                else if (!(e is Layout) && e.GetType().GetProperty("Command")?.GetValue(e) is ICommand command)
                {
                    var parameter = e.GetType().GetProperty("CommandParameter")?.GetValue(e);
                    if (command.CanExecute(parameter))
                        command.Execute(parameter);
                    fired = true;
                }
            }
            if (target.Item != null)
                Select(target);
            else if (!fired)
                throw new PhoneException($"nothing happens on tapping '{what}'");
        }

        // A later child of the same grid that covers the element's cell and takes taps (a tap layer) lies over it: the finger reaches the layer.
        static View Overlay(Element e) =>
            e is View v && v.Parent is Grid g
                ? g.Children.Skip(g.Children.IndexOf(v) + 1).LastOrDefault(o => o.IsVisible && o.GestureRecognizers.OfType<TapGestureRecognizer>().Any()
                    && Grid.GetRow(o) <= Grid.GetRow(v) && Grid.GetRow(o) + Grid.GetRowSpan(o) >= Grid.GetRow(v) + Grid.GetRowSpan(v)
                    && Grid.GetColumn(o) <= Grid.GetColumn(v) && Grid.GetColumn(o) + Grid.GetColumnSpan(o) >= Grid.GetColumn(v) + Grid.GetColumnSpan(v))
                : null;

        static void Select(Target target)
        {
            switch (target.List)
            {
                case ListView list:
                    var index = 0;
                    foreach (var entry in list.ItemsSource)
                    {
                        if (list.IsGroupingEnabled && entry is IEnumerable group)
                        {
                            var inGroup = group.Cast<object>().ToList().IndexOf(target.Item);
                            if (inGroup >= 0)
                            {
                                list.NotifyRowTapped(index, inGroup, target.ItemRoot as Cell);
                                return;
                            }
                        }
                        else if (Equals(entry, target.Item))
                        {
                            list.NotifyRowTapped(index, target.ItemRoot as Cell);
                            return;
                        }
                        index++;
                    }
                    return;
                case SelectableItemsView items when items.SelectionMode == SelectionMode.Single:
                    items.SelectedItem = target.Item;
                    return;
                case SelectableItemsView items when items.SelectionMode == SelectionMode.Multiple:
                    if (!items.SelectedItems.Remove(target.Item))
                        items.SelectedItems.Add(target.Item);
                    return;
            }
        }

        void TypeText(string rest)
        {
            if (Dialog is PromptArguments)
            {
                var words = rest.Split(' ', 2);
                promptText = words.Length > 1 ? words[1] : "";
                return;
            }
            var (target, text) = Split(rest, TargetKind.Text);
            var input = (InputView)target.Element;
            // Focus is set as a renderer would, so Focused and Unfocused handlers run as if the
            // keyboard came and went.
            Focus(input, true);
            // The whole text is set at once and Completed always fires, where a device changes
            // text per keystroke and raises Completed only on the return key.
            input.SetValue(input is SearchBar ? SearchBar.TextProperty : InputView.TextProperty, text);
            (input as Entry)?.SendCompleted();
            (input as Editor)?.SendCompleted();
            Focus(input, false);
        }

        void Pick(string rest)
        {
            var (target, value) = Split(rest, TargetKind.Choice);
            var element = (VisualElement)target.Element;
            Focus(element, true);
            // Values are set directly on the control rather than chosen on a native wheel or
            // dialog, so no picker opens.
            switch (element)
            {
                case Picker p:
                    var index = p.Items.ToList().FindIndex(i => Same(i, value));
                    p.SelectedIndex = index >= 0 ? index : throw new PhoneException($"no '{value}' in {target.Name ?? p.Title}");
                    break;
                case DatePicker d:
                    d.Date = DateTime.Parse(value, CultureInfo.InvariantCulture);
                    break;
                case TimePicker t:
                    t.Time = TimeSpan.Parse(value, CultureInfo.InvariantCulture);
                    break;
                case Switch s:
                    s.IsToggled = Same(value, "on");
                    break;
                case CheckBox c:
                    c.IsChecked = Same(value, "on");
                    break;
                case RadioButton r:
                    r.IsChecked = Same(value, "on");
                    break;
                case Slider sl:
                    sl.Value = double.Parse(value, CultureInfo.InvariantCulture);
                    break;
                case Stepper st:
                    st.Value = double.Parse(value, CultureInfo.InvariantCulture);
                    break;
                case View v when v.GetType().GetProperty("Value")?.PropertyType == typeof(double):
                    v.GetType().GetProperty("Value").SetValue(v, double.Parse(value, CultureInfo.InvariantCulture));
                    break;
                default:
                    var items = (element.GetType().GetProperty("ItemsSource").GetValue(element) as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>();
                    if (items.Any() && items.All(i => i is IEnumerable && !(i is string)))
                    {
                        // Wheels side by side (a list per column): a word for each.
                        var words = value.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        var columns = items.Cast<IEnumerable>().Select(c => c.Cast<object>()).ToList();
                        element.GetType().GetProperty("SelectedItem").SetValue(element, words.Length != columns.Count ? throw new PhoneException($"'{value}': one word for each of the {columns.Count} wheels")
                            : new ObservableCollection<object>(columns.Zip(words, (c, w) => c.FirstOrDefault(i => Same(i?.ToString(), w)) ?? throw new PhoneException($"no '{w}' in {target.Name}"))));
                        break;
                    }
                    element.GetType().GetProperty("SelectedItem").SetValue(element,
                        items.FirstOrDefault(i => Same(i?.ToString(), value)) ?? throw new PhoneException($"no '{value}' in {target.Name}"));
                    break;
            }
            Focus(element, false);
        }

        static void Focus(VisualElement element, bool focused) =>
            ((IVisualElementController)element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, focused);

        /// <summary>Splits "name value" (or "\"name with spaces\" value"): the longest leading words that name a control of the kind.</summary>
        (Target, string) Split(string rest, TargetKind kind)
        {
            if (rest.StartsWith("\""))
            {
                var (name, value) = Head(rest);
                return (FindControl(name, kind) ?? throw new PhoneException($"no '{name}' to {(kind == TargetKind.Text ? "type in" : "pick")}"), value);
            }
            var words = rest.Split(' ');
            for (var n = words.Length; n > 0; n--)
            {
                var target = FindControl(string.Join(" ", words.Take(n)), kind);
                if (target != null)
                    return (target, string.Join(" ", words.Skip(n)));
            }
            throw new PhoneException($"no '{rest}' to {(kind == TargetKind.Text ? "type in" : "pick")}");
        }

        /// <summary>Splits off the first word, or the first "quoted words".</summary>
        static (string, string) Head(string rest)
        {
            var end = rest.StartsWith("\"") ? rest.IndexOf('"', 1) : rest.IndexOf(' ');
            return end < 0 ? (rest.Trim('"'), "") : (rest.Substring(0, end).Trim('"'), rest.Substring(end + 1).Trim());
        }

        /// <summary>A control of the kind by its name or placeholder, else the first one after the text that names it.</summary>
        Target FindControl(string what, TargetKind kind)
        {
            var found = Find(what, t => t.Kind == kind);
            if (found != null)
                return found;
            var targets = Read().Targets;
            var label = targets.FindIndex(t => Same(t.Text, what));
            return label < 0 ? null : targets.Skip(label).FirstOrDefault(t => t.Kind == kind);
        }

        Target Find(string what, Func<Target, bool> filter)
        {
            var targets = Read().Targets.Where(filter).OrderBy(t => t.Covered).ToList();
            return targets.FirstOrDefault(t => Same(t.Text, what)) ?? targets.FirstOrDefault(t => Same(t.Name, what))
                ?? targets.FirstOrDefault(t => Same(t.Placeholder, what))
                ?? targets.FirstOrDefault(t => t.Text?.IndexOf(what, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        static bool Same(string a, string b) => a != null && string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);

        /// <summary>The hardware back button: closes a dialog, else the top popup (unless it refuses), else goes
        /// to the shown page as Android does (a modal page pops, a navigation page pops its top page).</summary>
        void Back()
        {
            switch (Dialog)
            {
                case AlertArguments a:
                    a.SetResult(false);
                    return;
                case ActionSheetArguments s:
                    s.SetResult(s.Cancel);
                    return;
                case PromptArguments p:
                    p.SetResult(null);
                    return;
            }
            var popup = Popups.LastOrDefault();
            if (popup != null)
            {
                if (!popup.SendBackButtonPressed())
                    PopupNavigation.Instance.PopAsync();
                return;
            }
            var page = App?.MainPage?.Navigation.ModalStack.LastOrDefault() ?? App?.MainPage;
            // Unhandled, the Android back button would close the app; here the app keeps running
            // and only a line is printed.
            if (page == null || !page.SendBackButtonPressed())
                Console.WriteLine("[phone] back: nothing to go back to, the app stays as it is");
        }
    }
}
