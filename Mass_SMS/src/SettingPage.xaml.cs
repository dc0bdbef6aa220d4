/*
 * Lets the user pick the interface language and the text input language from two list pickers.
 * Both pickers start from the current setting. Changing the first picker swaps the second picker's
 * header, items and the page title to match. Save writes the chosen indices back as keys and
 * persists the setting at once, while cancel goes back without changing anything.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace Mass_SMS
{
    public partial class SettingPage : PhoneApplicationPage
    {
        /// <summary>
        /// Eng holds the exact keys that the other pages switch on; Vie is only shown and must keep
        /// the same order, since index 0 and index 1 are mapped back through Eng.
        /// </summary>
        List<string> Eng = new List<string>() { "英语", "越南语" };
        List<string> Vie = new List<string>() { "Tiếng Anh", "Tiếng Việt" };

        public SettingPage()
        {
            InitializeComponent();
            switch ((Application.Current as App).CurrentSetting.GUILang)
            {
                case "英语":
                    listPicker1.Header = "界面语言";
                    listPicker1.ItemsSource = Eng;
                    listPicker2.Header = "文本输入语言";
                    listPicker2.ItemsSource = Eng;
                    PageTitle.Text = "设置页面";
                    // The first picker's index is set only for a known key; in the default branch
                    // it is left as the picker initialises it.
                    listPicker1.SelectedIndex = 0;
                    break;
                case "越南语":
                    listPicker1.Header = "界面语言";
                    listPicker1.ItemsSource = Eng;
                    listPicker2.Header = "Chế độ gõ";
                    listPicker2.ItemsSource = Vie;
                    PageTitle.Text = "Cài đặt";
                    listPicker1.SelectedIndex = 1;
                    break;
                default:
                    listPicker1.Header = "页面语言";
                    listPicker1.ItemsSource = Eng;
                    listPicker2.Header = "文本输入语言";
                    listPicker2.ItemsSource = Eng;
                    PageTitle.Text = "设置页面";
                    break;
            }

            // Any unknown input key selects index 0, the same as the first key.
            switch ((Application.Current as App).CurrentSetting.TextInputLange)
            {
                case "英语":
                    listPicker2.SelectedIndex = 0;
                    break;
                case "越南语":
                    listPicker2.SelectedIndex = 1;
                    break;
                default:
                    listPicker2.SelectedIndex = 0;
                    break;
            }
        }

        /// <summary>
        /// This previews the chosen interface language on this page only; the other pages change
        /// only after saving.
        /// </summary>
        private void listPicker1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listPicker1.SelectedIndex == -1)
            {
                return;
            }

            if (listPicker1.SelectedIndex == 1)
            {
                listPicker2.Header = "Chế độ gõ";
                listPicker2.ItemsSource = Vie;
                PageTitle.Text = "Cài đặt";
            }
            else
            {
                listPicker2.Header = "文本输入语言";
                listPicker2.ItemsSource = Eng;
                PageTitle.Text = "设置页面";
            }
        }

        private void listPicker2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listPicker2.SelectedIndex == -1)
            {
                return;
            }
        }

        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            (Application.Current as App).CurrentSetting.GUILang = Eng[listPicker1.SelectedIndex];
            (Application.Current as App).CurrentSetting.TextInputLange = Eng[listPicker2.SelectedIndex];

            (Application.Current as App).CurrentSetting.Save();
            // The page returned to reads the setting again in OnNavigatedTo, so new labels appear
            // there.
            NavigationService.GoBack();
        }

        /// <summary>
        /// Leaving without saving keeps CurrentSetting untouched, because the pickers write to it
        /// only in the save handler.
        /// </summary>
        private void ApplicationBarIconButton_Click_1(object sender, EventArgs e)
        {
            NavigationService.GoBack();
        }
    }
}
