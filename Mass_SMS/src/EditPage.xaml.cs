/*
 * Lets the user type a message and hands it to the phone's SMS compose screen, addressed to the
 * numbers that MainPage stored in App.Address before navigating here. Page labels and the text
 * box's isTelexEnable flag are set on every arrival from the current setting's GUILang and
 * TextInputLange, so a change saved on the settings page shows up the next time this page is
 * reached.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;

namespace Mass_SMS
{
    public partial class EditPage : PhoneApplicationPage
    {
        public EditPage()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // Only the two keys written by the settings page are matched; any other value, such as
            // the "English" that a fresh Setting starts with, gets the same labels as the first
            // key.
            switch ((Application.Current as App).CurrentSetting.GUILang)
            {
                case "英语":
                    PageTitle.Text = "输入短信";
                    button1.Content = "发送";
                    break;
                case "越南语":
                    PageTitle.Text = "Soạn tin";
                    button1.Content = "Gửi";
                    break;
                default:
                    PageTitle.Text = "输入短信";
                    button1.Content = "发送";
                    break;
            }

            // isTelexEnable is switched on only for the second key; every other value leaves it
            // off.
            switch ((Application.Current as App).CurrentSetting.TextInputLange)
            {
                case "英语":
                    txtTelex.isTelexEnable = false;
                    break;
                case "越南语":
                    txtTelex.isTelexEnable = true;
                    break;
                default:
                    txtTelex.isTelexEnable = false;
                    break;
            }

            base.OnNavigatedTo(e);
        }

        /// <summary>
        /// The recipient string is used as stored, e.g. "111;222;" for two selected numbers; if
        /// nothing was selected it is empty and the compose screen opens with no recipient.
        /// </summary>
        private void button1_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            SmsComposeTask sms = new SmsComposeTask();
            sms.Body = this.txtTelex.Text;
            sms.To = (Application.Current as App).Address;
            sms.Show();
        }
    }
}
