using Xamarin.Forms;

namespace App1.Views
{
    public partial class HomePage
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent()
        {
            var borderColor = Color.FromRgb(208, 173, 154);
            var paperColor = Color.FromRgb(253, 245, 230);
            var buttonColor = Color.FromRgb(255, 153, 30);

            var frameLayout = new RelativeLayout();
            frameLayout.Children.Add(new Image { Source = "topl.png" },
                Constraint.Constant(1), Constraint.Constant(1));
            frameLayout.Children.Add(new Image { Source = "topr.png" },
                Constraint.RelativeToParent(p => p.Width - 42), Constraint.Constant(1));
            frameLayout.Children.Add(new Image { Source = "butl.png" },
                Constraint.Constant(1), Constraint.RelativeToParent(p => p.Height - 44));
            frameLayout.Children.Add(new Image { Source = "butr.png" },
                Constraint.RelativeToParent(p => p.Width - 44), Constraint.RelativeToParent(p => p.Height - 44));
            frameLayout.Children.Add(new Image { Source = "titSc2.png", HorizontalOptions = LayoutOptions.Fill },
                Constraint.Constant(0), Constraint.Constant(15), Constraint.RelativeToParent(p => p.Width));

            var board = new RelativeLayout();
            board.Children.Add(new Image { Source = "mc1.png" },
                Constraint.Constant(-18), Constraint.Constant(-18));
            board.Children.Add(new Image { Source = "mc2.png" },
                Constraint.RelativeToParent(p => p.Width - 4), Constraint.Constant(-18));
            board.Children.Add(new Image { Source = "mc3.png" },
                Constraint.Constant(-18), Constraint.RelativeToParent(p => p.Height - 5));
            board.Children.Add(new Image { Source = "mc4.png" },
                Constraint.RelativeToParent(p => p.Width - 4), Constraint.RelativeToParent(p => p.Height - 4));

            var boardStack = new StackLayout();

            var questionGrid = new Grid
            {
                Margin = new Thickness(0, 0),
                RowSpacing = 0,
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.Fill
            };
            questionGrid.RowDefinitions.Add(new RowDefinition { Height = 45 });
            questionGrid.RowDefinitions.Add(new RowDefinition { Height = 45 });
            questionGrid.RowDefinitions.Add(new RowDefinition { Height = 45 });
            questionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 120 });
            questionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });
            questionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            questionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var questionLabel = CaptionLabel("所占何事：");
            questionLabel.Margin = new Thickness(10);
            questionGrid.Children.Add(questionLabel, 0, 0);

            inpzs = new Entry
            {
                VerticalOptions = LayoutOptions.Center,
                Placeholder = "把占卜的事写详细些"
            };
            questionGrid.Children.Add(inpzs, 1, 0);
            Grid.SetColumnSpan(inpzs, 3);

            var timeLabel = CaptionLabel("起卦时间：");
            timeLabel.Margin = new Thickness(10);
            questionGrid.Children.Add(timeLabel, 0, 1);

            qiGuaSj = new DatePicker { Format = "yyyy-MM-dd" };
            questionGrid.Children.Add(qiGuaSj, 1, 1);
            Grid.SetColumnSpan(qiGuaSj, 3);

            var methodLabel = CaptionLabel("起卦方式：");
            methodLabel.Margin = new Thickness(10);
            questionGrid.Children.Add(methodLabel, 0, 2);

            qiGuaFs = new Picker { Title = "电脑模拟摇卦" };
            qiGuaFs.SelectedIndexChanged += qiGuaFs_SelectedIndexChanged;
            questionGrid.Children.Add(qiGuaFs, 1, 2);
            Grid.SetColumnSpan(qiGuaFs, 3);

            boardStack.Children.Add(questionGrid);

            dnmnyg = new StackLayout();

            var coinStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TabIndex = 1
            };
            img1 = new ImageButton { Source = "yao0.png", Margin = new Thickness(10), BackgroundColor = paperColor };
            img1.Clicked += Button3_Clicked;
            coinStack.Children.Add(img1);
            img2 = new ImageButton { Source = "yao1.png", Margin = new Thickness(10), BackgroundColor = paperColor };
            img2.Clicked += Button3_Clicked;
            coinStack.Children.Add(img2);
            img3 = new ImageButton { Source = "yao0.png", Margin = new Thickness(10), BackgroundColor = paperColor };
            img3.Clicked += Button3_Clicked;
            coinStack.Children.Add(img3);
            dnmnyg.Children.Add(coinStack);

            var hintStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Center
            };
            hintStack.Children.Add(new Label
            {
                Text = "集中精力想所占之事，点铜钱开始，再点结束，共6次",
                FontSize = 15,
                TextColor = Color.Red,
                HorizontalOptions = LayoutOptions.Center
            });

            var countStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center
            };
            tossLabel = new Label { Text = "开始第：", FontSize = Device.GetNamedSize(NamedSize.Body, typeof(Label)) };
            countStack.Children.Add(tossLabel);
            tossNumber = new Label { Text = "1", TextColor = Color.Red };
            countStack.Children.Add(tossNumber);
            tossUnit = new Label { Text = "次", FontSize = Device.GetNamedSize(NamedSize.Body, typeof(Label)) };
            countStack.Children.Add(tossUnit);
            hintStack.Children.Add(countStack);
            dnmnyg.Children.Add(hintStack);

            boardStack.Children.Add(dnmnyg);

            sdzd = new StackLayout
            {
                IsVisible = false,
                Margin = new Thickness(20),
                Orientation = StackOrientation.Vertical
            };

            var yaoGrid = new Grid { RowSpacing = 0 };
            yaoGrid.RowDefinitions.Add(new RowDefinition { Height = 50 });
            yaoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            yaoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            yaoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            yaoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            yaoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            yaoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 45 });
            yaoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            yaoGrid.Children.Add(CaptionLabel("上爻"), 0, 0);
            pickerYao6 = new Picker { Title = "请选择" };
            pickerYao6.SelectedIndexChanged += pickerYao6_SelectedIndexChanged;
            yaoGrid.Children.Add(pickerYao6, 1, 0);

            yaoGrid.Children.Add(CaptionLabel("五爻"), 0, 1);
            pickerYao5 = new Picker { Title = "请选择" };
            pickerYao5.SelectedIndexChanged += pickerYao5_SelectedIndexChanged;
            yaoGrid.Children.Add(pickerYao5, 1, 1);

            yaoGrid.Children.Add(CaptionLabel("四爻"), 0, 2);
            pickerYao4 = new Picker { Title = "请选择" };
            pickerYao4.SelectedIndexChanged += pickerYao4_SelectedIndexChanged;
            yaoGrid.Children.Add(pickerYao4, 1, 2);

            yaoGrid.Children.Add(CaptionLabel("三爻"), 0, 3);
            pickerYao3 = new Picker { Title = "请选择" };
            pickerYao3.SelectedIndexChanged += pickerYao3_SelectedIndexChanged;
            yaoGrid.Children.Add(pickerYao3, 1, 3);

            yaoGrid.Children.Add(CaptionLabel("二爻"), 0, 4);
            pickerYao2 = new Picker { Title = "请选择" };
            pickerYao2.SelectedIndexChanged += pickerYao2_SelectedIndexChanged;
            yaoGrid.Children.Add(pickerYao2, 1, 4);

            yaoGrid.Children.Add(CaptionLabel("初爻"), 0, 5);
            pickerYao1 = new Picker { Title = "请选择" };
            pickerYao1.SelectedIndexChanged += pickerYao1_SelectedIndexChanged;
            yaoGrid.Children.Add(pickerYao1, 1, 5);

            sdzd.Children.Add(yaoGrid);
            boardStack.Children.Add(sdzd);

            var buttonStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 0, 0, 0)
            };

            var buttonGrid = new Grid { HorizontalOptions = LayoutOptions.CenterAndExpand };
            buttonGrid.RowDefinitions.Add(new RowDefinition { Height = 45 });
            buttonGrid.RowDefinitions.Add(new RowDefinition { Height = 1 });
            buttonGrid.RowDefinitions.Add(new RowDefinition { Height = 40 });
            buttonGrid.RowDefinitions.Add(new RowDefinition { Height = 200 });
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 20 });
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 120 });
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 20 });
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 120 });

            Button1 = new Button
            {
                Text = "重排",
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.Black,
                FontSize = 20,
                FontAttributes = FontAttributes.Bold,
                CornerRadius = 10,
                BackgroundColor = buttonColor
            };
            Button1.Clicked += Button1_Clicked;
            buttonGrid.Children.Add(Button1, 1, 0);

            Butppan = new Button
            {
                Text = "排盘",
                VerticalOptions = LayoutOptions.End,
                TextColor = Color.Black,
                FontSize = 20,
                FontAttributes = FontAttributes.Bold,
                CornerRadius = 10,
                BackgroundColor = buttonColor,
                IsVisible = false
            };
            Butppan.Clicked += Button2_Clicked;
            buttonGrid.Children.Add(Butppan, 3, 0);

            buttonStack.Children.Add(buttonGrid);
            boardStack.Children.Add(buttonStack);

            board.Children.Add(boardStack, (Constraint)null);

            contentFrame = new Frame
            {
                Margin = new Thickness(15, 59, 15, 50),
                BorderColor = borderColor,
                BackgroundColor = paperColor,
                CornerRadius = 0,
                HeightRequest = 360,
                Content = board
            };
            frameLayout.Children.Add(contentFrame,
                Constraint.Constant(0), Constraint.Constant(0), Constraint.RelativeToParent(p => p.Width));

            Title = "云石子六爻盘";
            Shell.SetNavBarIsVisible(this, false);
            Content = new ScrollView
            {
                Content = new Frame
                {
                    BorderColor = borderColor,
                    Padding = new Thickness(0),
                    BackgroundColor = Color.FromRgb(255, 252, 245),
                    Content = frameLayout
                }
            };
        }

        private static Label CaptionLabel(string text)
        {
            return new Label
            {
                Text = text,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.Black,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center
            };
        }
    }
}
