/*
 * Typed access to the server's Gua API. Each method builds a query string or a form, sends it
 * through HttpClientHelper with the current bearer token, and turns the JSON reply into a model
 * with Json.NET. Reads are GETs on a path under HomePage.url. Writes go through the private Post
 * helper as multipart forms, except AddItemAsync, which posts the record itself as JSON.
 * UpExampRemark also raises App's change events, so subscribed lists reload once the save is
 * answered.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using App1.Models;
using App1.Views;
using Newtonsoft.Json;

namespace App1.Services
{
    /// <summary>
    /// The records and their replies, kept on the server.
    /// </summary>
    public class GuaDataStore
    {
        public async Task<PageResult<GuaExample>> GetItemsAsync(int pageIndex, int pageSize)
        {
            // pageIndex and pageSize go into the query as given; the reply's total counts all
            // rows, which lets a caller tell when it has reached the last page.
            return JsonConvert.DeserializeObject<PageResult<GuaExample>>(await HttpClientHelper.GetResponseByGet($"/api/Gua/GetGuaExamples?pageIndex={pageIndex}&pageSize={pageSize}"));
        }

        public async Task<PageResult<GuaExample>> GetItemsAsyncAsk(int pageIndex, int pageSize)
        {
            return JsonConvert.DeserializeObject<PageResult<GuaExample>>(await HttpClientHelper.GetResponseByGet($"/api/Gua/GetAskGuaExamples?pageIndex={pageIndex}&pageSize={pageSize}"));
        }

        public async Task<GuaExample> GetItemAsync(int id)
        {
            return JsonConvert.DeserializeObject<GuaExample>(await HttpClientHelper.GetResponseByGet($"/api/Gua/GetGuaExample?id={id}"));
        }

        public async Task<int> AddItemAsync(GuaExample item)
        {
            // The record goes out as a JSON body, not as a form; the content type is set by hand
            // because StringContent otherwise labels its body text/plain.
            var content = new StringContent(JsonConvert.SerializeObject(item));
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
            // The reply is read as the new record's id, which 排盘 then passes to ShowPage.
            return JsonConvert.DeserializeObject<int>(await HttpClientHelper.GetResponseByPost(content, HomePage.url + "/api/Gua/AddGuaExample"));
        }

        public Task<int> ExampDelete(int id)
        {
            return Post<int>("/api/Gua/ExampDelete", ("id", id.ToString()));
        }

        /// <summary>
        /// Saves the remark, then the lists reload so they show it.
        /// </summary>
        public async Task<int> UpExampRemark(int id, string remark)
        {
            // A null remark is sent as an empty string, since StringContent throws on null.
            int result = await Post<int>("/api/Gua/UpExampRemark", ("id", id.ToString()), ("Remark", remark ?? ""));
            App.OnNumChanged();
            App.OnChangeAskChanged();
            return result;
        }

        public async Task<List<Replygua>> GetReplyguasAsync(int guid)
        {
            return JsonConvert.DeserializeObject<List<Replygua>>(await HttpClientHelper.GetResponseByGet($"/api/Gua/GetReplyguas?guid={guid}"));
        }

        /// <summary>
        /// Gives the new reply's id, 0 when it is not allowed, -1 when the ask must be paid first.
        /// </summary>
        public Task<int> AddReplyguaAsync(int guid, string content, string outTradeNo)
        {
            // out_trade_no falls back to an empty string when no order number is given; content
            // has no such fallback, so it must not be null.
            return Post<int>("/api/Gua/AddReplygua", ("guid", guid.ToString()), ("TheContent", content), ("out_trade_no", outTradeNo ?? ""));
        }

        public Task<string> GetPayOrderAsync(int guid)
        {
            return Post<string>("/api/Gua/GetPayOrder", ("guid", guid.ToString()));
        }

        /// <summary>
        /// Each (name, value) pair becomes one form field, in the order given. The path is prefixed
        /// with HomePage.url and the reply is deserialized to T, so for GetPayOrderAsync a JSON
        /// string literal comes back as plain text.
        /// </summary>
        private async Task<T> Post<T>(string path, params (string name, string value)[] fields)
        {
            var formdata = new MultipartFormDataContent();
            foreach (var field in fields)
                formdata.Add(new StringContent(field.value), field.name);
            return JsonConvert.DeserializeObject<T>(await HttpClientHelper.GetResponseByPost(formdata, HomePage.url + path));
        }
    }
}
