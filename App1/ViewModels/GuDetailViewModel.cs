/*
 * Loads one question record's replies into ReplyguaItems for binding and posts read-state updates
 * to the server. A successful update raises the app-wide ask and count change notifications.
 */
using App1.Models;
using App1.Views;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace App1.ViewModels
{

    public class GuDetailViewModel : BaseViewModel
    {
        public ObservableCollection<Replygua> ReplyguaItems { get; }

        /// <summary>
        /// The record and the opener's side, from the detail page's query; -1 until set.
        /// </summary>
        public int ItemId { get; set; } = -1;
        public int AdminId { get; set; } = -1;

        public GuDetailViewModel()
        {          
          

            ReplyguaItems = new ObservableCollection<Replygua>();
        }

        /// <summary>
        /// Sends guid, who and read as multipart form fields and reads the reply as an integer; any
        /// value above 0 counts as updated. For example, a reply of 1 returns true after
        /// App.OnChangeAskChanged and App.OnNumChanged run, and 0 returns false with no
        /// notifications.
        /// </summary>
        public async Task<bool> uPRead(int guid,int who,int read)
        {
            bool updated = false;
            var formdata = new MultipartFormDataContent();
            formdata.Add(new StringContent(guid.ToString()), "guid");
            formdata.Add(new StringContent(who.ToString()), "who");
            formdata.Add(new StringContent(read.ToString()), "read");
            string result = await HttpClientHelper.GetResponseByPost(formdata, HomePage.url + "/api/Gua/UpReadReplygua");
            formdata.Dispose();

            if (JsonConvert.DeserializeObject<int>(result) > 0)
            {
                updated = true;

                App.OnChangeAskChanged();
                App.OnNumChanged();
            }
            return updated;
        }

        /// <summary>
        /// Empties the list first, so a failed fetch, whose exception is dropped, leaves it empty;
        /// IsBusy is reset in finally either way.
        /// </summary>
        public async Task ExecuteLoadItemsCommand(int guid)
        {
            IsBusy = true;

            try
            {
                ReplyguaItems.Clear();
                var items = await DataStore.GetReplyguasAsync(guid);
                foreach (var item in items)
                {
                    ReplyguaItems.Add(item);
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

      
    }
}
