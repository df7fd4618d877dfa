// Stands in for the phone's touch: the launcher's commands, each run on the main thread and
// delivered as the Android platform would deliver the tap, the typing, the choice, the tab or the back key.
using System;
using System.Globalization;
using System.Linq;
using Android.OS;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Launcher
{
    public static partial class Screen
    {
        // Runs one command (`tap TEXT [N]`, `type FIELD TEXT`, `pick FIELD N`, `tab TITLE`, `back`, `quit`):
        // null when done, else the error text ("no such: ...").
        public static string Do(string command)
        {
            var words = command.Trim().Split(' ', 2);
            var rest = words.Length > 1 ? words[1].Trim() : "";
            string error = null;
            Looper.Invoke(() => error = words[0] switch
            {
                "tap" => Tap(rest),
                "type" => Type(rest),
                "pick" => Pick(rest),
                "tab" => Tab(rest),
                "back" => Back(),
                "quit" => Quit(),
                _ => "no such: " + command,
            });
            return error;
        }

        static string Quit() { System.Environment.Exit(0); return null; }

        static string Tap(string text)
        {
            var last = text.LastIndexOf(' ');
            if (last <= 0 || !int.TryParse(text.Substring(last + 1), out var n)) n = 1;
            else text = text.Substring(0, last).Trim();
            var s = Draw();
            if (s.Alert != null)  // an alert is modal: only its buttons answer
                return text == s.Alert.Accept ? Answer(s.Alert, true) : text == s.Alert.Cancel ? Answer(s.Alert, false) : "no such: " + text;
            var hit = s.Touchable.Where(t => t.Key == text && (t.El is Button || t.El is ImageButton || t.El is SwipeItem || t.El is RefreshView || Gesture(t.El).tap != null))
                .Skip(n - 1).FirstOrDefault();
            switch (hit?.El)
            {
                case null: return "no such: " + text + (n > 1 ? " " + n : "");
                case IButtonController b: b.SendClicked(); break;  // Button, ImageButton
                case SwipeItem si: si.OnInvoked(); break;          // Command(CommandParameter), Clicked, Invoked
                case RefreshView rv: rv.IsRefreshing = true; break; // a pull: the view runs its Command
                case Element e: var (owner, tap) = Gesture(e); tap.SendTapped(owner); break;
            }
            return null;
        }

        // The nearest TapGestureRecognizer on the element or an ancestor, where a touch bubbles up to.
        static (View owner, TapGestureRecognizer tap) Gesture(Element e)
        {
            for (; e != null && !(e is Page); e = e.Parent)
                if (e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer t)
                    return (v, t);
            return (null, null);
        }

        static string Answer(AlertArguments alert, bool result)
        {
            lock (Alerts) Alerts.Remove(alert);
            alert.SetResult(result);
            return null;
        }

        static string Type(string rest)
        {
            var parts = rest.Split(' ', 2);
            var node = Draw().Touchable.FirstOrDefault(t => t.El is InputView iv && (iv.Placeholder == parts[0] || Named(t, parts[0])));
            if (node == null) return "no such: " + parts[0];
            ((InputView)node.El).Text = parts.Length > 1 ? parts[1] : "";
            return null;
        }

        static string Pick(string rest)
        {
            var parts = rest.Split(' ', 2);
            var value = parts.Length > 1 ? parts[1].Trim() : "";
            foreach (var t in Draw().Touchable)
            {
                if (t.El is Picker p && (p.Title == parts[0] || Named(t, parts[0])) && int.TryParse(value, out var i))
                    p.SelectedIndex = i;
                else if (t.El is DatePicker d && Named(t, parts[0]))
                    d.Date = DateTime.ParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                else continue;
                return null;
            }
            return "no such: " + parts[0];
        }

        static string Tab(string title)
        {
            var item = Shell.Current?.CurrentItem;
            var section = item?.Items.FirstOrDefault(s => s.Title == title);
            if (section == null) return "no such: " + title;
            ((IShellItemController)item).ProposeSection(section);  // what the tab bar does on a tap
            return null;
        }

        static string Back()
        {
            var s = Draw();
            if (s.Alert != null) return Answer(s.Alert, false);
            if (s.Popup != null) PopupNavigation.Instance.PopAsync();
            else if (Shell.Current?.CurrentItem.CurrentItem.Stack.Count > 1) Shell.Current.GoToAsync("..");
            else return "no such: back";
            return null;
        }
    }
}
