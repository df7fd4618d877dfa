// Stands in for the Rg.Plugins.Popup package's navigation (Rg.Plugins.Popup.Services, .Contracts,
// .Events, .Extensions) and its Android start-up (Rg.Plugins.Popup.Popup.Init): a stack of open popups,
// the top one drawn above the current page (the launcher's screen reads PopupStack).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static object Context { get; private set; }

        // Called by the Android head's MainActivity with the activity.
        public static void Init(object context) => Context = context;
    }
}

namespace Rg.Plugins.Popup.Events
{
    public class PopupNavigationEventArgs : EventArgs
    {
        public PopupNavigationEventArgs(PopupPage page, bool isAnimated) { Page = page; IsAnimated = isAnimated; }
        public PopupPage Page { get; }
        public bool IsAnimated { get; }
    }
}

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        event EventHandler<PopupNavigationEventArgs> Pushed;
        event EventHandler<PopupNavigationEventArgs> Popped;
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigationImpl();
    }

    // The stack changes on the main thread only, like the platform's popup layer.
    internal sealed class PopupNavigationImpl : IPopupNavigation
    {
        readonly List<PopupPage> _stack = new List<PopupPage>();

        public event EventHandler<PopupNavigationEventArgs> Pushed;
        public event EventHandler<PopupNavigationEventArgs> Popped;

        public IReadOnlyList<PopupPage> PopupStack => _stack.AsReadOnly();

        public Task PushAsync(PopupPage page, bool animate = true) => OnMain(() =>
        {
            // Parented to the app, like a page the platform shows: bindings, resources and alerts reach it.
            page.Parent = Application.Current;
            page.IsPlatformEnabled = true;
            _stack.Add(page);
            Pushed?.Invoke(this, new PopupNavigationEventArgs(page, animate));
        });

        public Task PopAsync(bool animate = true) => OnMain(() =>
        {
            if (_stack.Count > 0) Remove(_stack[_stack.Count - 1], animate);
        });

        public Task PopAllAsync(bool animate = true) => OnMain(() =>
        {
            while (_stack.Count > 0) Remove(_stack[_stack.Count - 1], animate);
        });

        void Remove(PopupPage page, bool animate)
        {
            _stack.Remove(page);
            Popped?.Invoke(this, new PopupNavigationEventArgs(page, animate));
        }

        static Task OnMain(Action action)
        {
            if (!Device.IsInvokeRequired) { action(); return Task.CompletedTask; }
            return Device.InvokeOnMainThreadAsync(action);
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation sender, PopupPage page, bool animate = true)
            => PopupNavigation.Instance.PushAsync(page, animate);
    }
}
