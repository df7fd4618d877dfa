/*
 * Empty view model: only an empty constructor and what BaseViewModel provides.
 */
using App1.Models;
using App1.Views;
using Newtonsoft.Json;
using System.Net.Http;
using Xamarin.Forms;

namespace App1.ViewModels
{
    public class RemarkModels:BaseViewModel
    {
        public RemarkModels()
        {
        }

 
    }
}
