using App1.Services;
using Xamarin.Forms;

namespace App1.Views
{
    /// <summary>
    /// The chart of a record just saved by 排盘.
    /// </summary>
    [QueryProperty(nameof(ItemId), nameof(ItemId))]
    public class ShowPage : ContentPage
    {
        public ShowPage()
        {
            Title = "排盘结果";
        }

        public int ItemId
        {
            set { Load(value); }
        }

        async void Load(int id)
        {
            Content = new ScrollView { Content = GuaChart.Create(await DependencyService.Get<GuaDataStore>().GetItemAsync(id)) };
        }
    }
}
