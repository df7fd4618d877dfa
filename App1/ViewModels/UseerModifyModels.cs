/*
 * Backs one form that either registers a new account or edits the signed-in user's password and
 * profile, chosen by the UserId that Shell passes in the query. UserId 0 leaves the form blank;
 * any other value copies HomePage.user into the bound properties and sets id, the account id the
 * save methods test. SaveUserPassword validates the input and then either changes an existing
 * account's password or creates an account and stores its new id. OnSaveUseriInf runs that account
 * step first while id is still 0, then posts the profile with the bearer token and, on success,
 * signs in again and goes back.
 */
using App1.Models;
using App1.Views;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace App1.ViewModels
{
    /// <summary>
    /// Shell assigns the UserId query parameter to the UserId property, which runs LoaduserId;
    /// "UseerModifyPage?UserId=0" gives the registration form.
    /// </summary>
    [QueryProperty(nameof(UserId), nameof(UserId))]
    public class UseerModifyModels : BaseViewModel
    {
        private int userId;
        private string userName;
        private string password;
        private string confirmpassword;
        private string nickname;
        private string mobilePhone;
        private string email;
        public int age;
        public int sex;
        public string address;
        public DateTime addDate;
        /// <summary>
        /// Server id of the account being edited. It stays 0 until LoaduserId copies it from
        /// HomePage.user or registration stores the id that AddAdmin returns; both save methods
        /// branch on it.
        /// </summary>
        private int id;

        public Command YszcCommand { get; }

        private async void Yszc(object obj)
        {
            await OpenBrowser(new Uri("https://www.divination-site.example/yszc.html"));
        }
        public UseerModifyModels()
        {
            SaveUseriInfCommand = new Command(OnSaveUseriInf);
            SaveUserPasswordCommand = new Command(async () => await SaveUserPassword());
            CancelCommand = new Command(OnCancel);
            YszcCommand = new Command(Yszc);
            // Every property change re-raises CanExecuteChanged on the profile save command.
            this.PropertyChanged +=
                (_, __) => SaveUseriInfCommand.ChangeCanExecute();
            // The constructor writes the field, not the property, so LoaduserId does not run here;
            // a user id of 5 is turned into 0 before any query value arrives.
            if (UserInf.id == 5)
            {
                userId = 0;
            }
            else
            {
                userId = UserInf.id;
            }

        }

        private bool ValidateSave()
        {
            return !String.IsNullOrWhiteSpace(userName) &&!String.IsNullOrWhiteSpace(password);
        }

      
        public int UserId
        {
            get
            {              
                return userId;
            }
            set
            {                
                SetProperty(ref userId, value);
                LoaduserId(value);
            }
        }

        public string title { get; set; }
        private void LoaduserId(int uid)
        {
           
           // 0 only sets the registration title and keeps every field empty. id stays 0, so saving
           // takes the account-creation path.
           if (uid == 0)
            {
                title = "新用户注册";
                return;
            }

            // The password fields aren't copied, so a password change means typing the password in
            // again.
            id= UserInf.id;
            title = "修改用户信息";
            UserName = UserInf.username;
            Sex = UserInf.Sex;
            Age = UserInf.Age;
            Nickname = UserInf.Nickname;
            MobilePhone = UserInf.MobilePhone;
            Email = UserInf.Email;
            Address = UserInf.Address;
        }
        public UserModel UserInf
        {
            get
            {
                return HomePage.user;
            }
        }
        public string UserName
        {
            get => userName;
            set => SetProperty(ref userName, value);
        }
        public string Password
        {
            get => password;
            set => SetProperty(ref password, value);
        }

        public string ConfirmPassword
        {
            get => confirmpassword;
            set => SetProperty(ref confirmpassword, value);
        }
        public string Nickname
        {
            get => nickname;
            set => SetProperty(ref nickname, value);
        }
        public string MobilePhone
        {
            get => mobilePhone;
            set => SetProperty(ref mobilePhone, value);
        }
        public string Email
        {
            get => email;
            set => SetProperty(ref email, value);
        }
        public int Age
        {
            get => age;
            set => SetProperty(ref age, value);
        }
        public int Sex
        {
            get => sex;
            set => SetProperty(ref sex, value);
        }
        public string Address
        {
            get => address;
            set => SetProperty(ref address, value);
        }

        public Command SaveUserPasswordCommand { get; }
        public Command SaveUseriInfCommand { get; }
        public Command CancelCommand { get; }



        /// <summary>
        /// 取消
        /// </summary>
        async void OnCancel()
        {
            await Shell.Current.GoToAsync("..");
        }
        /// <summary>
        /// 保存修改的账号
        /// </summary>
        async Task SaveUserPassword()
        {
            // Each check shows its message popup and stops, in this order: empty name, empty
            // password, then password and confirmation not equal. A null confirmation also fails
            // against a typed password.
            if (string.IsNullOrEmpty(UserName))
            {
                await PopupNavigation.Instance.PushAsync(new ShowMsg("用户名不能为空"), true);
                return;
            }
            if (string.IsNullOrEmpty(Password))
            {
                await PopupNavigation.Instance.PushAsync(new ShowMsg("密码不能为空"), true);
                return;
            }
            if (Password != confirmpassword)
            {
                await PopupNavigation.Instance.PushAsync(new ShowMsg("密码不一样"), true);
                return;
            }

            var formdata = new MultipartFormDataContent();          
            formdata.Add(new StringContent(UserName), "UserName");
            // A positive id means the account exists and only its password changes; 0 sends the
            // name to IsExist and, if the name is free, registers it.
            if (id>0)//数据库里用户
            {
                formdata.Add(new StringContent(UserInf.id.ToString()), "id");
                formdata.Add(new StringContent(Password), "Password");
                string result = await HttpClientHelper.GetResponseByPost(formdata, HomePage.url + "/api/Account/UpPassword");
                formdata.Dispose();

                // Only a reply above 0 counts as changed; otherwise nothing is stored and no
                // message shows.
                if (JsonConvert.DeserializeObject<int>(result) > 0)
                {
                    // The saved sign-in follows the change, so the next automatic login still works.
                    Application.Current.Properties["UserName"] = UserName;
                    await SecureStorage.SetAsync("Password", Password);
                    await Application.Current.SavePropertiesAsync();
                    await PopupNavigation.Instance.PushAsync(new ShowMsg("修改成功"), true);
                }
            }
            else
            {
                // IsExist receives only the UserName field; GetPost is a synchronous call here,
                // and its reply is read as a bool.
                string isExist = HttpClientHelper.GetPost(formdata, HomePage.url + "/api/Account/IsExist");
                formdata.Dispose();

                bool exists = JsonConvert.DeserializeObject<bool>(isExist);
             
                if (!exists)
                {
                    var postData = new MultipartFormDataContent
                    {
                        { new StringContent(UserName), "UserName" },
                        { new StringContent(Password), "Password" }
                    };

                    string result = HttpClientHelper.GetPost(postData, HomePage.url + "/api/Account/AddAdmin");
                    // The reply becomes the new id, and no message is shown on success. For a
                    // reply of 17, id becomes 17 and OnSaveUseriInf goes on to save the profile
                    // under it; a reply of 0 keeps the form in registration mode.
                    id = JsonConvert.DeserializeObject<int>(result);
                    postData.Dispose();
                }
                else
                {
                    await PopupNavigation.Instance.PushAsync(new ShowMsg("账号已注册"), true);
                }
            }
        }
        /// <summary>
        /// 保存卦师个人信息
        /// </summary>
        async void OnSaveUseriInf()
        {
           // When no account exists yet, it is created first; when that fails, its message shows
           // and no profile is sent.
           if (id==0)//是否先保存账号内容
            {
                await SaveUserPassword();
                // id is still 0 when a check in SaveUserPassword failed, the name was taken or
                // AddAdmin returned 0.
                if (id == 0)
                    return;
            }
            // Nickname, phone number and address are required, in that order; Email and Age are
            // sent unchecked.
            if (string.IsNullOrEmpty(Nickname))
            {
                await PopupNavigation.Instance.PushAsync(new ShowMsg("称呼不能为空"), true);
                return;
            }
            if (string.IsNullOrEmpty(MobilePhone))
            {
                await PopupNavigation.Instance.PushAsync(new ShowMsg("手机号不能为空"), true);
                return;
            }
            if (string.IsNullOrEmpty(Address))
            {
                await PopupNavigation.Instance.PushAsync(new ShowMsg("地址不能为空"), true);
                return;
            }

            // Only id and the profile fields go in the body; the name and password are not part of
            // it.
            UserModel uModel = new UserModel
            {
                id = id,
               
                Sex = Sex,
                Age = Age,
                Nickname = Nickname,
                MobilePhone = MobilePhone,
                Email = Email,
                Address = Address
                };
            var jsonstr = JsonConvert.SerializeObject(uModel);

            // The bearer header is set on the client's DefaultRequestHeaders, so it stays on that
            // client object for later requests through it.
            HttpClient client = HttpClientHelper.HttpClient;
            //授权发送
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", HomePage.tockenStr);

            HttpContent httpContent = new StringContent(jsonstr);
            httpContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            string msg;
            try
            {
                HttpResponseMessage response = await client.PostAsync(HomePage.url + "/api/Account/UpAdmin", httpContent);
                // A failed status or a failed request is a failed save.
                response.EnsureSuccessStatusCode();
                msg = await response.Content.ReadAsStringAsync();
            }
            catch (HttpRequestException)
            {
                // "0" makes the check below fail, so a network or status failure ends in the same
                // alert as a server refusal.
                msg = "0";
            }
            // The reply is parsed as a long, and any value above 0 is success.
            if (JsonConvert.DeserializeObject<long>(msg) > 0)
            {
                // Signs in again so 我的 shows the saved profile.
                await App.AutoLogin();
                App.OnNumChanged();
                await PopupNavigation.Instance.PushAsync(new ShowMsg("保存成功!请登录"), true);
                await Shell.Current.GoToAsync("..");
            }
            else
            {
                await Shell.Current.DisplayAlert("提示", "保存失败", "确定");
            }
        }
    }
}
