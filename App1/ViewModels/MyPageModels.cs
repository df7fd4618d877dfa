/*
 * Pages through question records from DataStore.GetItemsAsync, ten per page, for a list that can
 * open, remark on or delete them. Page moves and deletes reload the current page through
 * ExecuteLoadItemsCommand, which replaces Items and updates the static total that NextPage checks.
 * It differs from AskGuaListModels in its data source, its title and in opening GuDetailPage with
 * AdminId 1.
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
    public class MyPageModels : BaseViewModel
    {
        private GuaExample _selectedItem;

        public ObservableCollection<GuaExample> Items { get; }
        public Command LoadItemsCommand { get; }
        public Command AddItemCommand { get; }
        public Command PreviousPageCommand { get; }
        public Command<GuaExample> DeleteCommand { get; }
        public Command<GuaExample> RemarkCommand { get; }
        public Command NextPageCommand { get; }
        public Command<GuaExample> ItemTapped { get; }
        /// <summary>
        /// Record count from the last load; it is static, so one value serves every instance of
        /// this class, separate from AskGuaListModels' own total.
        /// </summary>
        public static int total;
        int pageSize = 10;
        int pageIndex = 1;
        public MyPageModels()
        {
            Title = "Browse";
            Items = new ObservableCollection<GuaExample>();
          
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
            ItemTapped = new Command<GuaExample>(OnItemSelected);
            AddItemCommand = new Command(OnAddItem);
            PreviousPageCommand = new Command(PreviousPage);
            NextPageCommand = new Command(NextPage);
            RemarkCommand = new Command<GuaExample>(UpExampRemark);
            DeleteCommand = new Command<GuaExample>(ExampDelete);
        }

        /// <summary>
        /// Items is cleared before the fetch. When the fetch fails, the caught exception is
        /// dropped, the list stays empty and total keeps its old value.
        /// </summary>
        public async Task ExecuteLoadItemsCommand()
        {

            IsBusy = true;
            try
            {
                Items.Clear();
                var items = await DataStore.GetItemsAsync(pageIndex,pageSize);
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
            set
            {
                // Any assigned value is passed on to OnItemSelected; null does nothing there,
                // which lets OnAppearing clear the selection.
                SetProperty(ref _selectedItem, value);
                OnItemSelected(value);
            }
        }

        private async void OnAddItem(object obj)
        {
        }

        public async void PreviousPage(object obj)
        {
            // Stops at page 1, so pageIndex never drops below 1.
            if (pageIndex > 1)
            {
                pageIndex--;
                await ExecuteLoadItemsCommand();
            }
        }

        public async void NextPage(object obj)
        {
            // With 30 records, page 2 may advance (20 < 30) but page 3 may not (30 < 30 is false).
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
            // Reloads the same page index after the delete so the list shows the change.
            await DataStore.ExampDelete(item.id);
            await ExecuteLoadItemsCommand();
        }

        async void OnItemSelected(GuaExample item)
        {
            // Null returns without navigating; item id 7 navigates to
            // GuDetailPage?ItemId=7&AdminId=1.
            if (item == null)
                return;

             
            // This will push the GuDetailPage onto the navigation stack
            await Shell.Current.GoToAsync($"{nameof(GuDetailPage)}?{nameof(GuDetailViewModel.ItemId)}={item.id}" + $"&{nameof(GuDetailViewModel.AdminId)}={1}");
        }
    }
   
}
