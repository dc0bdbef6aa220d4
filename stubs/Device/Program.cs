// Stand-in for the phone itself: starts the app, takes taps and keys as text, one command a line on
// standard input, and prints the screen as text after each.
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Mass_SMS;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Device
{
    public static class Program
    {
        public static void Main()
        {
            App app = new App();
            PhoneApplicationService.Current.Launch();
            XDocument manifest = XDocument.Load(Application.GetResourceStream(new Uri("/WMAppManifest.xml", UriKind.Relative)).Stream);
            app.RootFrame.Navigate(new Uri("/" + manifest.Descendants("DefaultTask").First().Attribute("NavigationPage").Value, UriKind.Relative));
            PhoneApplicationFrame frame = (PhoneApplicationFrame)app.RootVisual;
            Print(frame.Page);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Split(' ', 3);
                PhoneApplicationPage page = frame.Page;
                object element = words.Length > 1 ? page.FindName(words[1]) : null;
                int number = words.Length > 1 && int.TryParse(words.Last(), out int n) ? n : -1;
                switch (words[0])
                {
                    case "tap" when element != null:
                        ((FrameworkElement)element).RaiseTap();
                        break;
                    case "type" when element is TextBox box:
                        foreach (char character in words.Length > 2 ? words[2] : "")
                            box.Press(character);
                        break;
                    case "pick" when element is ListBox list && number >= 0 && number < list.Items.Count:
                        list.Pick(number);
                        break;
                    case "pick" when element is ListPicker picker && number >= 0 && number < picker.ItemsSource.Cast<object>().Count():
                        picker.SelectedIndex = number;
                        break;
                    case "bar" when number >= 0 && number < (page.ApplicationBar?.Buttons.Count ?? 0):
                        ((ApplicationBarIconButton)page.ApplicationBar.Buttons[number]).RaiseClick();
                        break;
                    case "back" when frame.CanGoBack:
                        frame.GoBack();
                        break;
                    case "back":
                        PhoneApplicationService.Current.Close();
                        return;
                    default:
                        Console.WriteLine("unknown command or name: " + line);
                        continue;
                }
                Print(frame.Page);
            }
            PhoneApplicationService.Current.Close();
        }

        static void Print(PhoneApplicationPage page)
        {
            Console.WriteLine("=== " + page.GetType().Name);
            foreach (var named in page.Names)
            {
                Console.WriteLine(named.Key + ": " + named.Value switch
                {
                    TextBlock block => block.Text,
                    TextBox box => box.Text,
                    Button button => button.Content,
                    ListPicker picker => picker.Header + " " + Items(picker.ItemsSource, (item, index) => index == picker.SelectedIndex, null),
                    ListBox list => Items(list.ItemsSource, (item, index) => list.SelectedItems.Contains(item), list.DisplayMemberPath),
                    _ => ""
                });
            }
            for (int i = 0; i < (page.ApplicationBar?.Buttons.Count ?? 0); i++)
            {
                Console.WriteLine("bar " + i + ": " + ((ApplicationBarIconButton)page.ApplicationBar.Buttons[i]).Text);
            }
        }

        // The items by their member to display, the selected ones marked with *.
        static string Items(IEnumerable items, Func<object, int, bool> selected, string member)
        {
            return string.Join(" | ", (items ?? new object[0]).Cast<object>().Select((item, index) =>
                (selected(item, index) ? "*" : "") + index + " " + (member == null ? item : item.GetType().GetProperty(member).GetValue(item))));
        }
    }
}
