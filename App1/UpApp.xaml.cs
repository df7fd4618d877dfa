/*
 * Offers an app update in a popup: the update button asks for read/write permission, shows the
 * progress bar and awaits the version manager's download, which reports progress through an event
 * this page subscribes to, while cancel closes the popups.
 */
using System;
using App1.Models;
using App1.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App1
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpApp : Rg.Plugins.Popup.Pages.PopupPage
    {
        IVersionManager versionM;
        public UpApp(IVersionManager versionManager)
        {
            InitializeComponent();
            CloseWhenBackgroundIsClicked = false;//不允许点击弹出页面以外位置关闭弹窗
            // The bar only moves through this handler, so it is attached here, before any Update
            // call can start.
            versionManager.CountNumberEvent += ShowProgress;//订阅下载进度委托任务
            versionM = versionManager;
        }

        private async void Button_Clicked(object sender, EventArgs e)//更新
        {
            var readWritePermission = DependencyService.Get<IReadWritePermission>();
            if (await readWritePermission.CheckStatusAsync() != PermissionStatus.Granted)
                await readWritePermission.RequestAsync();
            progress.IsVisible = true;
            labMsg.IsVisible = false;
            try
            {
                await versionM.Update(HomePage.url + "/api/Account/DownLoadApp");
            }
            catch (Exception ex)
            {
                // A failed download shows its error in the message's place.
                progress.IsVisible = false;
                labMsg.IsVisible = true;
                labMsg.Text = "更新失败：" + ex.Message;
            }
        }

        private async void But_qx_Clicked(object sender, EventArgs e)//取消
        {
            // Pops every open popup, not just this one.
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync();
        }

        private async void ShowProgress(int s,int count)//下载进度变化
        {
            // The cast to decimal avoids integer division: s=250 and count=1000 give 0.25 instead
            // of 0, while count=0 throws DivideByZeroException.
            decimal fraction = (decimal)s / count;
            await progress.ProgressTo((double)fraction, 1000, Easing.Linear);
        }
    }
}
