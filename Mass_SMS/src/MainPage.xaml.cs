/*
 * Shows the phone's contacts, lets the user tick several of them, and builds a semicolon-separated
 * string of their mobile numbers in tempAddress. Contact searches run asynchronously and always
 * finish in Contacts_SearchCompleted, which replaces ListContact and rebinds the list. Each
 * selection change rebuilds tempAddress and the shortened name line from the current selection.
 * The address is copied into App.Address only when the SMS button is pressed, and EditPage reads
 * it from there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.UserData;

namespace Mass_SMS
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// None asks for every contact; the filter string passed with it is empty.
        /// </summary>
        FilterKind contactFilterKind = FilterKind.None;
        public List<Contact> ListContact { get; set; }
        public List<Contact> ListContactToSend { get; set; }
        
        public MainPage()
        {
            InitializeComponent();

            ListContact = new List<Contact>();
            ListContactToSend = new List<Contact>();
            Microsoft.Phone.UserData.Contacts cons = new Microsoft.Phone.UserData.Contacts();
            cons.SearchCompleted +=
            new EventHandler<ContactsSearchEventArgs>(Contacts_SearchCompleted);
            // Results arrive later on Contacts_SearchCompleted, so the list stays empty until the
            // search returns.
            cons.SearchAsync(string.Empty, contactFilterKind, "联系人搜索");




        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // Application bar buttons are relabelled only for the two known keys; otherwise they
            // keep the text from the page markup.
            switch ((Application.Current as App).CurrentSetting.GUILang)
            {
                case "英语":
                    PageTitle.Text = "发送至";
                    button1.Content = "清除";
                    (ApplicationBar.Buttons[1] as ApplicationBarIconButton).Text = "发送邮件"; 
                    (ApplicationBar.Buttons[0] as ApplicationBarIconButton).Text = "输入短信";
                    (ApplicationBar.Buttons[2] as ApplicationBarIconButton).Text = "设置";                    
                    break;
                case "越南语":
                    PageTitle.Text = "Gửi đến";
                    button1.Content = "Xóa hết";
                    (ApplicationBar.Buttons[1] as ApplicationBarIconButton).Text = "Gửi Email";
                    (ApplicationBar.Buttons[0] as ApplicationBarIconButton).Text = "Soạn tin SMS";
                    (ApplicationBar.Buttons[2] as ApplicationBarIconButton).Text = "Cài đặt";
                    break;
                default:
                    PageTitle.Text = "发送至";
                    button1.Content = "清除";
                    break;
            }
            base.OnNavigatedTo(e);
        }
        /// <summary>
        /// Each completed search, whether from the constructor or from typing, swaps in a new
        /// result list and binds it. Any exception here is swallowed, so a failed result simply
        /// leaves the list as it was.
        /// </summary>
        void Contacts_SearchCompleted(object sender, ContactsSearchEventArgs e)
        {
            try
            {
                ListContact.Clear();
                ListContact = e.Results.ToList();
                contactList.DataContext = ListContact;
            }
            catch (Exception)
            {
            }
        }

        private void searchTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Unbinding first empties the list while the new search runs; the early return in
            // contactList_SelectionChanged keeps this from wiping the address.
            contactList.DataContext = null;
            Microsoft.Phone.UserData.Contacts cons = new Microsoft.Phone.UserData.Contacts();
            cons.SearchCompleted +=
                new EventHandler<ContactsSearchEventArgs>(Contacts_SearchCompleted);
            cons.SearchAsync(searchTextBox.Text, FilterKind.Pinned, "Contacts Test #1");

        }

        private void OnPMtaped(object sender, System.Windows.Input.GestureEventArgs e)
        {
            if (ListContact.Count != 0)
            {
                foreach (Contact con in ListContactToSend)
                {
                    tempAddress += con.DisplayName + ";";
                }
            }
        }

        string tempAddress = string.Empty;

        private void contactList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A list emptied for a new search keeps the address; an untick of the last contact
            // does not.
            if (contactList.SelectedIndex == -1 && contactList.ItemsSource == null)
            {
                return;
            }

            // Becomes true when the ticked contact has at least one mobile number, or when nothing
            // was added, as with an untick.
            bool checkKindOfContact = false;
            string displayContactName = string.Empty;
            Contact addedContact;

            if (e.AddedItems.Count != 0)
            {
                addedContact = (Contact)e.AddedItems[0];
            }
            else
            {
                // An untick adds no contact to check; the address is rebuilt below from those left.
                addedContact = null;
                checkKindOfContact = true;
                ListContactToSend.Clear();
            }
            if (addedContact != null)
            foreach (ContactPhoneNumber pn in addedContact.PhoneNumbers)
            {
                if (pn.Kind == PhoneNumberKind.Mobile)
                {
                    checkKindOfContact = true;
                }
            }

            // A newly ticked contact with no mobile number is rejected with a message in the GUI
            // language. The last entry of SelectedItems is then removed; that removal raises this
            // handler again with no added items and so takes the untick path.
            if (!checkKindOfContact)
            {
                string msg = string.Empty;
                switch ((Application.Current as App).CurrentSetting.GUILang)
                {
                    case "越南语":
                        msg = "Đối tác vừa chọn không có số di động.";
                        break;
                    default:
                        msg = "没有选择联系人手机号码.";
                        break;
                }
                MessageBox.Show(msg);
                contactList.SelectedItems.RemoveAt(contactList.SelectedItems.Count - 1);
                return;
            }

            // The send list is always rebuilt from the whole current selection, not changed one
            // contact at a time.
            if (contactList.SelectedItems.Count != 0)
            {
                ListContactToSend.Clear();
            }

            // Rebuilding from empty means an unticked contact's numbers disappear. For example, A
            // with mobiles 111 and 222 plus B with 111 gives "111;222;", because the Contains
            // check skips a number already present.
            tempAddress = string.Empty;
            foreach (Contact con in contactList.SelectedItems)
            {
                ListContactToSend.Add(con);
            }
            if (ListContact.Count != 0)
            {
                foreach (Contact con in ListContactToSend)
                {
                    foreach (ContactPhoneNumber pn in con.PhoneNumbers)
                    {
                        if (pn.Kind == PhoneNumberKind.Mobile)
                            if (!tempAddress.Contains(pn.PhoneNumber + ";"))
                            {
                                tempAddress += pn.PhoneNumber + ";";
                            }
                        // Each name is added once; because this sits inside the phone-number loop,
                        // a name is only added for a contact that has at least one number.
                        if (!displayContactName.Contains(con.DisplayName + "; "))
                        {
                            displayContactName += con.DisplayName + "; ";
                        }
                    }
                }
            }
            else
            {
                tempAddress = string.Empty;
            }
            
            this.toAdd.Text = displayContactName;
            // Long name lines are cut to 47 characters plus "...", so a 60-character line is shown
            // as 50 characters.
            if (this.toAdd.Text.Length >= 50)
            {
                this.toAdd.Text = this.toAdd.Text.Remove(47) + "...";
            }

        }

        /// <summary>
        /// The address handed over is whatever the last selection change built.
        /// </summary>
        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {            
            (Application.Current as App).Address = tempAddress;
            NavigationService.Navigate(new Uri("/EditPage.xaml", UriKind.Relative));
        }

        /// <summary>
        /// On return, OnNavigatedTo runs again and applies any newly saved GUILang.
        /// </summary>
        private void ApplicationBarIconButton_Click_1(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/SettingPage.xaml", UriKind.Relative));
        }

        private void button1_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Clearing SelectedItems raises SelectionChanged, which rebuilds the address, now empty.
            tempAddress = string.Empty;
            this.toAdd.Text = string.Empty;
            this.ListContactToSend.Clear();
            this.contactList.SelectedItems.Clear();
        }

        private void EmailIconBarClick(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/EmailPage.xaml", UriKind.Relative));
        }
    }
}
