/*
 * Shows an item's remark in an editable box as a popup; confirm writes the edited text to the data
 * store under the item's id, and either button closes every open popup.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using App1.Models;
using App1.ViewModels;

namespace App1.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RemarkPage : PopupPage
    {
        private int _guid;
    
        private RemarkModels _remark;
    
        public RemarkPage(GuaExample item)
        {
            this.InitializeComponent();
            // Only the id is kept; confirm saves the remark under it.
            this._guid = item.id;
            // The same RemarkModels instance is the binding context and supplies the DataStore
            // used on confirm.
            this.BindingContext = this._remark = new RemarkModels();
            this.txtRemark.Text = item.Remark;
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            this._remark.DataStore.UpExampRemark(this._guid, this.txtRemark.Text);
            PopupNavigation.Instance.PopAllAsync(true);
        }

        private void Button_Clicked_1(object sender, EventArgs e)
        {
            // Closes without saving, so edits in the box are dropped.
            PopupNavigation.Instance.PopAllAsync(true);
        }
    }
}
