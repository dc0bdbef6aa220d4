/*
 * Lets the user write an email, with recipient, subject and body typed on this page, and passes
 * them to the phone's email compose screen. On each arrival, the labels and the isTelexEnable
 * flags of both text boxes are set from the current setting. The recipient does not come from the
 * contacts selected on MainPage.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;

namespace Mass_SMS
{
    public partial class Page1 : PhoneApplicationPage
    {
        public Page1()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // This switch has no default branch, so a GUILang matching neither key, such as the
            // constructor default "English", leaves the labels as the page markup defines them.
            switch ((Application.Current as App).CurrentSetting.GUILang)
            {
                case "英语":
                    PageTitle.Text = "发送邮件";
                    this.textBlock1.Text = "发送至:";
                    this.textBlock2.Text = "主题:";
                    button1.Content = "发送";
                    break;
                case "越南语":
                    PageTitle.Text = "Soạn Email";
                    this.textBlock1.Text = "Đến:";
                    this.textBlock2.Text = "Chủ đề:";
                    button1.Content = "Gửi";
                    break;
            }

            // Both the body and subject boxes get the same flag; with an unmatched key neither is
            // changed from its markup value.
            switch ((Application.Current as App).CurrentSetting.TextInputLange)
            {
                case "英语":
                    txtTelex.isTelexEnable = false;
                    this.txtTelexSub.isTelexEnable = false;
                    break;
                case "越南语":
                    txtTelex.isTelexEnable = true;
                    this.txtTelexSub.isTelexEnable = true;
                    break;
            }

            base.OnNavigatedTo(e);
        }

        private void button1_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            EmailComposeTask mail = new EmailComposeTask();
            mail.Subject = this.txtTelexSub.Text;
            mail.Body = this.txtTelex.Text;
            mail.To = this.textBox1.Text;
            mail.Show();
        }
    }
}
