/*
 * Pages through the user question records from DataStore, ten per page, and lets the list open,
 * remark on or delete a record. Each page move and each delete reloads the current page through
 * ExecuteLoadItemsCommand, which replaces Items and refreshes the static total that NextPage
 * checks. Opening a record, by tap or through SelectedItem, navigates to GuDetailPage with AdminId
 * 0.
 */
using App1.Models;
using App1.Views;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace App1.ViewModels
{
    public class AskGuaListModels : BaseViewModel
    {
        private GuaExample _selectedItem;

        public ObservableCollection<GuaExample> Items { get; }
        public Command LoadItemsCommand { get; }
        public Command<GuaExample> DeleteCommand { get; }
        public Command<GuaExample> RemarkCommand { get; }
        public Command PreviousPageCommand { get; }
        public Command NextPageCommand { get; }
        public Command<GuaExample> ItemTapped { get; }
        /// <summary>
        /// Record count from the last load; it is static, so every instance of this class shares
        /// it.
        /// </summary>
        public static int total;
        int pageSize = 10;
        int pageIndex = 1;
        public AskGuaListModels()
        {
            Title = "用户问卦信息";
            Items = new ObservableCollection<GuaExample>();

            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
            ItemTapped = new Command<GuaExample>(OnItemSelected);
            PreviousPageCommand = new Command(PreviousPage);
            NextPageCommand = new Command(NextPage);
            RemarkCommand = new Command<GuaExample>(UpExampRemark);
            DeleteCommand = new Command<GuaExample>(ExampDelete);
        }

        /// <summary>
        /// Items is cleared before the fetch. When the fetch fails, its exception is caught and
        /// dropped, the list stays empty and total keeps its old value.
        /// </summary>
        public async Task ExecuteLoadItemsCommand()
        {
             
            IsBusy = true;
            try
            {
                Items.Clear();
                var items = await DataStore.GetItemsAsyncAsk(pageIndex,pageSize);
                total = items.total;
                foreach (var item in items.data)
                {
                    Items.Add(item);
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        public void OnAppearing()
        {
            IsBusy = true;
            SelectedItem = null;
        }
      

        public GuaExample SelectedItem
        {
            get => _selectedItem;
            // Every assignment, null included, goes to OnItemSelected, which ignores null;
            // OnAppearing relies on that to clear the selection without navigating.
            set
            {
                SetProperty(ref _selectedItem, value);
                OnItemSelected(value);
            }
        }

      

        public async void PreviousPage(object obj)
        {
            if (pageIndex > 1)
            {
                pageIndex--;
                await ExecuteLoadItemsCommand();
            }
        }

        public async void NextPage(object obj)
        {
            // Advances only while records remain past this page. With total 25, page 1 passes (10
            // < 25) and page 2 passes (20 < 25), but page 3 stays (30 < 25 is false).
            if (pageIndex * pageSize < total)
            {
                pageIndex++;
                await ExecuteLoadItemsCommand();
            }
        }

        public async void  UpExampRemark(GuaExample item)
        {
            var remarkPopupPage = new RemarkPage(item);
            await PopupNavigation.Instance.PushAsync(remarkPopupPage, true);
        }

        public async void ExampDelete(GuaExample item)
        {
            // Deletes through DataStore by the record's id, then reloads the same page index.
            await DataStore.ExampDelete(item.id);
            await ExecuteLoadItemsCommand();
        }

        async void OnItemSelected(GuaExample item)
        {
            // Null returns without navigating; for item id 42 the route becomes
            // GuDetailPage?ItemId=42&AdminId=0.
            if (item == null)
                return;

             
            // This will push the GuDetailPage onto the navigation stack
            await Shell.Current.GoToAsync($"{nameof(GuDetailPage)}?{nameof(GuDetailViewModel.ItemId)}={item.id}"+ $"&{nameof(GuDetailViewModel.AdminId)}={0}");
        }
    }
   
}
