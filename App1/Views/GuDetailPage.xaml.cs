/*
 * Shows one divination record as a chart plus a chat-style reply list, and lets the asker send a
 * message that may need an Alipay payment first. The two Shell query properties store their values
 * on the view model and each calls Load, which fetches the chart, loads the replies and marks the
 * record read. Sending posts the reply; a result of -1 starts a payment, then the reply is posted
 * again with the order's trade number. Pay waits for a "Payed" message from the platform service.
 * Reply rows are built in code from converters in the page resources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using App1.Converter;
using App1.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace App1.Views
{
    [QueryProperty(nameof(ItemId), nameof(ItemId))]
    [QueryProperty(nameof(AdminId), nameof(AdminId))]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuDetailPage : ContentPage
    
    {
        /// <summary>
        /// Created in the constructor before any query property is set, since both properties read
        /// and write through it.
        /// </summary>
        GuDetailViewModel _viewModel;

        public GuDetailPage()
        {
            // Runs first so ReplyList and the page Resources used by the template exist.
            InitializeComponent();
            BindingContext = _viewModel = new GuDetailViewModel();
            ReplyList.ItemTemplate = CreateMessageTemplate();
            // Each ChangeNum event from App reloads the reply list through App_ChangeNum.
            App.ChangeNum += App_ChangeNum;
        }

        public int ItemId
        {
            get => _viewModel.ItemId;
            // Shell sets each query property separately, so Load runs once per value and relies on
            // its own guard.
            set { _viewModel.ItemId = value; Load(); }
        }

        /// <summary>
        /// 1 when the asker opens the record, 0 when the diviner does.
        /// </summary>
        public int AdminId
        {
            get => _viewModel.AdminId;
            set { _viewModel.AdminId = value; Load(); }
        }

        /// <summary>
        /// Once both query values are in: the chart, the replies, and the opener's read flag.
        /// </summary>
        private async void Load()
        {
            // Skips loading while either value is still negative.
            if (ItemId < 0 || AdminId < 0)
                return;
            // The chart is built from the full item fetched by id, apart from the reply list the
            // view model loads next.
            chart.Content = GuaChart.Create(await _viewModel.DataStore.GetItemAsync(ItemId));
            await _viewModel.ExecuteLoadItemsCommand(ItemId);
            await _viewModel.uPRead(ItemId, AdminId, 0);
        }

        private async void App_ChangeNum()
        {
            await _viewModel.ExecuteLoadItemsCommand(ItemId);
        }

        /// <summary>
        /// 发送: the asker's first message asks the diviner; when no free ask is left, the ask is
        /// paid first, and only a completed payment (9000) lets it through.
        /// </summary>
        private async void Send_Clicked(object sender, EventArgs e)
        {
            string text = txtReply.Text;
            if (string.IsNullOrEmpty(text))
                return;
            // A result of -1 means the ask must be paid for, and a result above 0 means the reply
            // was added.
            int result = await _viewModel.DataStore.AddReplyguaAsync(ItemId, text, null);
            if (result == -1)
            {
                string order = await _viewModel.DataStore.GetPayOrderAsync(ItemId);
                if (await Pay(order) != "9000")
                {
                    await PopupNavigation.Instance.PushAsync(new ShowMsg("支付未完成，未能问卦"), true);
                    return;
                }
                // Takes the trade number from the order string: for "a=1&out_trade_no=X7&b=2" the
                // matching part loses its 13-character "out_trade_no=" prefix, giving "X7"; First
                // throws if no such part exists.
                result = await _viewModel.DataStore.AddReplyguaAsync(ItemId, text, order.Split('&').First(p => p.StartsWith("out_trade_no=")).Substring(13));
            }
            if (result > 0)
            {
                // Only a successful send clears the input and notifies App of the changed counts.
                txtReply.Text = "";
                App.OnNumChanged();
                App.OnChangeAskChanged();
            }
        }

        /// <summary>
        /// Pays through the Android head and gives the resultStatus of its "Payed" message.
        /// </summary>
        private static Task<string> Pay(string order)
        {
            var payed = new TaskCompletionSource<string>();
            // A fresh object as subscriber key lets this call unsubscribe only its own handler.
            var subscriber = new object();
            MessagingCenter.Subscribe<object, IDictionary<string, string>>(subscriber, "Payed", (s, result) =>
            {
                // Unsubscribing on the first message means later "Payed" messages do not reach
                // this handler; TrySetResult keeps a repeated completion harmless.
                MessagingCenter.Unsubscribe<object, IDictionary<string, string>>(subscriber, "Payed");
                payed.TrySetResult(result["resultStatus"]);
            });
            DependencyService.Get<IAlipayService>().PayAsync(order);
            // The returned task stays pending until a "Payed" message arrives.
            return payed.Task;
        }
        private DataTemplate CreateMessageTemplate()
        {
            // The factory runs once per displayed row, so each row gets its own views bound to its
            // reply item.
            return new DataTemplate(() =>
            {
                var root = new StackLayout();

                var grid = new Grid { Margin = new Thickness(0, 15, 0, 0) };
                grid.RowDefinitions.Add(new RowDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition());

                var roleLayout = new StackLayout();
                // The whole row's visibility depends on UserInf.Role through the intToBool3
                // converter.
                roleLayout.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("UserInf.Role", converter: (IValueConverter)Resources["intToBool3"]));

                // Message received: icon on the left, bubble on the right.
                var leftLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(0, 0, 40, 0)
                };
                // The received and sent layouts are each shown or hidden from Who, through
                // intToBool and intToBool2.
                leftLayout.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("Who", converter: (IValueConverter)Resources["intToBool"]));

                var leftIconLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                var leftIcon = new Image { WidthRequest = 30, HeightRequest = 30 };
                // Both icons take their image source from Who through IntToStr.
                leftIcon.SetBinding(Image.SourceProperty,
                    new Binding("Who", converter: (IValueConverter)Resources["IntToStr"]));
                leftIconLayout.Children.Add(leftIcon);
                leftLayout.Children.Add(leftIconLayout);

                var leftLabel = new Label();
                leftLabel.SetBinding(Label.TextProperty, new Binding("TheContent"));
                var leftFrame = new Frame { CornerRadius = 20f, Content = leftLabel };
                leftLayout.Children.Add(leftFrame);
                roleLayout.Children.Add(leftLayout);

                // Message sent: bubble on the left, icon on the right.
                var rightLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(40, 0, 0, 0)
                };
                // The 40-unit left padding keeps a sent bubble from spanning the full width, as
                // the right padding does for received ones.
                rightLayout.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("Who", converter: (IValueConverter)Resources["intToBool2"]));

                var rightBubbleLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                var rightLabel = new Label();
                rightLabel.SetBinding(Label.TextProperty, new Binding("TheContent"));
                var rightFrame = new Frame { CornerRadius = 20f, Content = rightLabel };
                rightBubbleLayout.Children.Add(rightFrame);
                rightLayout.Children.Add(rightBubbleLayout);

                var rightIconLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                var rightIcon = new Image { WidthRequest = 30, HeightRequest = 30 };
                rightIcon.SetBinding(Image.SourceProperty,
                    new Binding("Who", converter: (IValueConverter)Resources["IntToStr"]));
                rightIconLayout.Children.Add(rightIcon);
                rightLayout.Children.Add(rightIconLayout);
                roleLayout.Children.Add(rightLayout);

                grid.Children.Add(roleLayout);
                root.Children.Add(grid);
                return root;
            });
        }
    }
}
