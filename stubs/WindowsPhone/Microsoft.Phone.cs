// Stand-in for the phone SDK (Microsoft.Phone) and the toolkit's ListPicker: only what the app and its
// views use. The frame shows pages, the composers print their message, and the contacts come from the
// contact store file that stands in for the phone's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Xml.Linq;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationFrame : FrameworkElement
    {
        readonly Stack<PhoneApplicationPage> backStack = new Stack<PhoneApplicationPage>();
        readonly NavigationService navigationService;

        public PhoneApplicationFrame()
        {
            navigationService = new NavigationService(this);
        }

        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;
        internal PhoneApplicationPage Page { get; private set; }
        internal bool CanGoBack => backStack.Count != 0;

        // "/X.xaml": creates the class that the view's x:Class names, in the app's assembly.
        public bool Navigate(Uri source)
        {
            // Unlike the SDK's frame, which navigates asynchronously, this one builds and shows
            // the new page before Navigate returns, and it always returns true.
            XElement view = XDocument.Load(Application.GetResourceStream(source).Stream).Root;
            string className = view.Attribute(XName.Get("Class", "http://schemas.microsoft.com/winfx/2006/xaml")).Value;
            PhoneApplicationPage page = (PhoneApplicationPage)Activator.CreateInstance(Application.Current.GetType().Assembly.GetType(className, true));
            if (Page != null)
            {
                backStack.Push(Page);
            }
            Show(page);
            return true;
        }

        public void GoBack()
        {
            Show(backStack.Pop());
        }

        void Show(PhoneApplicationPage page)
        {
            Page = page;
            page.NavigationService = navigationService;
            Navigated?.Invoke(this, new NavigationEventArgs());
            // The page being left gets no OnNavigatedFrom call here, as it would in the SDK; only
            // the new page hears of the navigation.
            page.OnNavigatedTo(new NavigationEventArgs());
        }
    }

    public class PhoneApplicationPage : FrameworkElement
    {
        public object Content { get; set; }
        public ApplicationBar ApplicationBar { get; set; }
        public NavigationService NavigationService { get; internal set; }

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }
    }

    // Always holds a selection while it has items.
    public class ListPicker : FrameworkElement
    {
        IEnumerable itemsSource;
        int selectedIndex = -1;

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        public object Header { get; set; }

        public IEnumerable ItemsSource
        {
            get { return itemsSource; }
            set
            {
                itemsSource = value;
                int count = value?.Cast<object>().Count() ?? 0;
                if (count != 0 && (selectedIndex < 0 || selectedIndex >= count))
                {
                    SelectedIndex = 0;
                }
            }
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (selectedIndex != value)
                {
                    selectedIndex = value;
                    // The toolkit's ListPicker passes the removed and added items; this one always
                    // passes two empty lists.
                    SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(new object[0], new object[0]));
                }
            }
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;

        internal void Launch()
        {
            Launching?.Invoke(this, new LaunchingEventArgs());
        }

        internal void Close()
        {
            Closing?.Invoke(this, new ClosingEventArgs());
        }

        // As on the phone, the app is left for a composer, which shows the message, and comes back.
        internal void Leave(string composer)
        {
            // Deactivated, the printed message and Activated all happen inside the composer's
            // Show, whereas on the phone Show returns first and Activated comes only when the user
            // returns.
            Deactivated?.Invoke(this, new DeactivatedEventArgs());
            Console.WriteLine(composer);
            Activated?.Invoke(this, new ActivatedEventArgs());
        }
    }

    public enum IdleDetectionMode { Enabled, Disabled }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    public class ApplicationBar
    {
        public IList Buttons { get; } = new List<object>();
    }

    public class ApplicationBarIconButton
    {
        public string Text { get; set; }
        public event EventHandler Click;

        internal void RaiseClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Microsoft.Phone.Tasks
{
    public class SmsComposeTask
    {
        public string To { get; set; }
        public string Body { get; set; }

        public void Show()
        {
            PhoneApplicationService.Current.Leave("[SMS] To: " + To + Environment.NewLine + "[SMS] Body: " + Body);
        }
    }

    public class EmailComposeTask
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }

        public void Show()
        {
            PhoneApplicationService.Current.Leave("[Email] To: " + To + Environment.NewLine + "[Email] Subject: " + Subject + Environment.NewLine + "[Email] Body: " + Body);
        }
    }
}

namespace Microsoft.Phone.UserData
{
    public enum FilterKind { None, Pinned }

    public enum PhoneNumberKind { Mobile, Home, Work }

    public class ContactPhoneNumber
    {
        public PhoneNumberKind Kind { get; internal set; }
        public string PhoneNumber { get; internal set; }
    }

    public class Contact
    {
        public string DisplayName { get; internal set; }
        public IEnumerable<ContactPhoneNumber> PhoneNumbers { get; internal set; }
    }

    public class ContactsSearchEventArgs : EventArgs
    {
        public IEnumerable<Contact> Results { get; internal set; }
    }

    public class Contacts
    {
        public event EventHandler<ContactsSearchEventArgs> SearchCompleted;

        // Reads the phone's contact store: a contact a line, "name<TAB>pinned or -<TAB>Kind number...".
        public void SearchAsync(string filter, FilterKind filterKind, object state)
        {
            // SearchCompleted is raised before SearchAsync returns, unlike the SDK's asynchronous
            // search, and the state argument is dropped because these event arguments have no
            // State.
            string store = Environment.GetEnvironmentVariable("PHONE_CONTACTS") ?? Path.Combine(AppContext.BaseDirectory, "contacts.txt");
            List<Contact> results = new List<Contact>();
            foreach (string[] fields in File.ReadAllLines(store).Select(line => line.Split('\t')))
            {
                if (filterKind == FilterKind.None || fields[1] == "pinned" && fields[0].Contains(filter, StringComparison.OrdinalIgnoreCase))
                {
                    results.Add(new Contact
                    {
                        DisplayName = fields[0],
                        PhoneNumbers = fields.Skip(2).Select(number => number.Split(' ')).Select(number =>
                            new ContactPhoneNumber { Kind = Enum.Parse<PhoneNumberKind>(number[0]), PhoneNumber = number[1] }).ToList()
                    });
                }
            }
            SearchCompleted?.Invoke(this, new ContactsSearchEventArgs { Results = results });
        }
    }
}
