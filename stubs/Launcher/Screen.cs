// Stands in for the phone's screen: starts MainActivity as Android does and draws what the Forms
// platform would show, as text lines: alerts, the top popup, then the Shell's tabs and current page.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Android.OS;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Launcher
{
    // One device per process (Application.Current is static), so the screen is static too.
    public static partial class Screen
    {
        static readonly List<AlertArguments> Alerts = new List<AlertArguments>();
        static readonly Dictionary<ItemsView, List<(object item, View row)>> Rows = new Dictionary<ItemsView, List<(object, View)>>();
        static readonly object AlertSubscriber = new object();
        static bool _subscribed;

        // Starts the app on the shared main thread: a new MainActivity, then its OnCreate(null).
        public static void Start()
        {
            Looper.StartMainThread();
            Looper.Invoke(() =>
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0) PopupNavigation.Instance.PopAllAsync(false);
                lock (Alerts) Alerts.Clear();
                Rows.Clear();
                if (!_subscribed)  // Page.DisplayAlert sends its AlertArguments to the platform this way
                    MessagingCenter.Subscribe<Page, AlertArguments>(AlertSubscriber, Page.AlertSignalName, (p, a) => { lock (Alerts) Alerts.Add(a); });
                _subscribed = true;
                var onCreate = typeof(App1.Droid.MainActivity).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
                    .First(m => m.Name == "OnCreate" && m.GetParameters().Length == 1);
                try { onCreate.Invoke(new App1.Droid.MainActivity(), new object[] { null }); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            });
        }

        public static string Render()
        {
            string text = null;
            Looper.Invoke(() => text = Draw().Text);
            return text;
        }

        // Polls the screen until it shows the text.
        public static bool WaitFor(string text, int timeoutMs = 10000)
        {
            for (var end = DateTime.UtcNow.AddMilliseconds(timeoutMs); !Render().Contains(text); Thread.Sleep(100))
                if (DateTime.UtcNow > end) return false;
            return true;
        }

        class Node { public Element El; public string Text, Key; public Page Root; }  // Key: what `tap` matches

        class Snapshot
        {
            public AlertArguments Alert;
            public PopupPage Popup;
            public List<Node> Touchable = new List<Node>();  // the top popup's, else the page's: a popup covers the page
            public string Text;
        }

        static Snapshot Draw()
        {
            var s = new Snapshot();
            var lines = new List<string>();
            lock (Alerts)
                foreach (var a in Enumerable.Reverse(Alerts))
                {
                    s.Alert ??= a;
                    lines.Add($"alert: {a.Title} | {a.Message}" + (a.Accept != null ? $" [{a.Accept}]" : "") + $" [{a.Cancel}]");
                }
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
            {
                s.Popup = popups[popups.Count - 1];
                lines.Add("popup: " + s.Popup.GetType().Name);
                new Canvas(s.Popup, "  ", lines, s.Touchable).Walk(s.Popup.Content);
            }
            var page = Application.Current?.MainPage;
            if (page is Shell shell)
            {
                shell.IsPlatformEnabled = true;
                var section = shell.CurrentItem.CurrentItem;
                lines.Add("tabs: " + string.Join(" ", ((IShellItemController)shell.CurrentItem).GetItems().Select(t => t == section ? $"*{t.Title}*" : t.Title)));
                // The root page of a tab is made when first shown, as the Shell renderer does.
                page = section.Stack.Count > 1 ? section.Stack.Last() : ((IShellContentController)section.CurrentItem).GetOrCreateContent();
            }
            if (page != null)
            {
                page.IsPlatformEnabled = true;  // as its renderer would: alerts the page held back go out now
                lines.Add("title: " + page.Title);
                new Canvas(page, "", lines, s.Popup == null ? s.Touchable : new List<Node>()).Walk(page is ContentPage cp ? cp.Content : page);
            }
            s.Text = string.Join("\n", lines) + "\n";
            return s;
        }

        // The page's field that holds the element (x:Name and code-built pages alike).
        static string NameOf(Element e, Page root)
        {
            for (var t = root.GetType(); t != null && t.Assembly != typeof(Page).Assembly && t != typeof(PopupPage); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(root) == e) return f.Name;
            return null;
        }

        static bool Named(Node n, string name) => NameScope.GetNameScope(n.Root)?.FindByName(name) == n.El || NameOf(n.El, n.Root) == name;

        // Draws one page's visible elements in tree order, one a line; a horizontal StackLayout shares one line.
        class Canvas
        {
            readonly Page _root;
            readonly List<string> _lines;
            readonly List<Node> _nodes;
            string _indent;
            int _horizontal;
            bool _newLine = true;

            public Canvas(Page root, string indent, List<string> lines, List<Node> nodes) => (_root, _indent, _lines, _nodes) = (root, indent, lines, nodes);

            void Add(Element e, string text, string key = null)
            {
                (text, key) = (Glyphs(text), Glyphs(key));
                if (_newLine || _horizontal == 0) _lines.Add(_indent + text);
                else _lines[_lines.Count - 1] += "  " + text;
                _newLine = false;
                _nodes.Add(new Node { El = e, Text = text, Key = key, Root = _root });
            }

            // The icon font's glyphs that the pages use, drawn as the shapes they show.
            static string Glyphs(string text) => text == null ? null : string.Concat(text.Select(c => c switch
            {
                '\uf0aa' => "▲", '\uf0ab' => "▼", '\uf0a2' => "🔔", '\uf27b' => "💬", '\uf111' => "●", '\uf073' => "📅",
                '\uf007' => "👤", '\uf0ca' => "☰", '\uf2bc' => "📇", '\uf013' => "⚙", '\uf105' => "›", _ => c.ToString(),
            }));

            string Field(string placeholder, Element e) => string.IsNullOrEmpty(placeholder) ? NameOf(e, _root) : placeholder;

            public void Walk(Element e)
            {
                if (e == null || e is VisualElement v && !v.IsVisible) return;
                switch (e)
                {
                    case Label l:
                        var text = l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(sp => sp.Text)) : l.Text;
                        if (!string.IsNullOrEmpty(text)) Add(l, text, text);
                        break;
                    case InputView iv:  // Entry, Editor
                        var secret = iv is Entry { IsPassword: true } && !string.IsNullOrEmpty(iv.Text);
                        Add(iv, $"<{Field(iv.Placeholder, iv)}: {(secret ? "***" : iv.Text)}>");
                        break;
                    case Button b: Add(b, $"[{b.Text}]", b.Text); break;
                    case ImageButton ib: Add(ib, $"[img:{Source(ib.Source)}]", Source(ib.Source)); break;
                    case Image im: Add(im, $"(img:{Source(im.Source)})"); break;
                    case Picker p:
                        Add(p, $"{{{Field(p.Title, p)}: {(p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : "")}}}");
                        break;
                    case DatePicker d: Add(d, $"{{{d.Date.ToString(d.Format)}}}"); break;
                    case Switch sw: Add(sw, $"{{switch: {(sw.IsToggled ? "on" : "off")}}}"); break;
                    case ProgressBar pb: Add(pb, $"progress {pb.Progress:0.00}"); break;
                    case WebView w: Add(w, w.Source is HtmlWebViewSource h ? h.Html : $"(web:{(w.Source as UrlWebViewSource)?.Url})"); break;
                    case ListView lv:
                        foreach (var cell in ((ITemplatedItemsView<Cell>)lv).TemplatedItems)
                            Row(() => { if (cell is ViewCell vc) Walk(vc.View); else if (cell is TextCell tc) Add(tc, tc.Text, tc.Text); });
                        break;
                    case ItemsView items:
                        foreach (var row in RowsOf(items)) Row(() => Walk(row));
                        break;
                    case SwipeView sv:  // its swipe items as buttons on the row's first line
                        Horizontal(() =>
                        {
                            foreach (var side in new[] { sv.LeftItems, sv.RightItems, sv.TopItems, sv.BottomItems })
                                foreach (var si in side.OfType<SwipeItem>().Where(si => si.IsVisible)) Add(si, $"[{si.Text}]", si.Text);
                        });
                        Walk(sv.Content);
                        break;
                    case RefreshView rv:
                        Add(rv, rv.IsRefreshing ? "(refreshing)" : "(pull to refresh)", "pull to refresh");
                        Walk(rv.Content);
                        break;
                    case StackLayout { Orientation: StackOrientation.Horizontal } sl:
                        Horizontal(() => { foreach (var c in sl.Children) Walk(c); });
                        break;
                    default:
                        foreach (var c in e.LogicalChildren) Walk(c);
                        break;
                }
            }

            void Horizontal(Action draw)
            {
                if (_horizontal++ == 0) _newLine = true;
                draw();
                if (--_horizontal == 0) _newLine = true;
            }

            void Row(Action draw)
            {
                var (indent, horizontal) = (_indent, _horizontal);
                (_indent, _horizontal, _newLine) = (_indent + "  ", 0, true);
                draw();
                (_indent, _horizontal, _newLine) = (indent, horizontal, true);
            }
        }

        static string Source(ImageSource src) => src switch
        {
            FileImageSource f => f.File,
            UriImageSource u => u.Uri?.ToString(),
            null => "",
            _ => src.GetType().Name,
        };

        // A CollectionView's rows, built as its renderer does: the ItemTemplate's view with the item as
        // BindingContext, parented to the view (RelativeSource AncestorType bindings find the page's
        // view model); a row is kept while its item stays in ItemsSource.
        static List<View> RowsOf(ItemsView iv)
        {
            var old = Rows.TryGetValue(iv, out var r) ? r : new List<(object item, View row)>();
            var rows = new List<(object item, View row)>();
            foreach (var item in iv.ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>())
            {
                var i = old.FindIndex(o => ReferenceEquals(o.item, item));
                if (i >= 0) { rows.Add(old[i]); old.RemoveAt(i); continue; }
                var template = iv.ItemTemplate is DataTemplateSelector sel ? sel.SelectTemplate(item, iv) : iv.ItemTemplate;
                var view = template?.CreateContent() as View ?? new Label { Text = item?.ToString() };
                view.BindingContext = item;
                iv.AddLogicalChild(view);
                rows.Add((item, view));
            }
            foreach (var gone in old) iv.RemoveLogicalChild(gone.row);
            Rows[iv] = rows;
            return rows.Select(x => x.row).ToList();
        }
    }
}
