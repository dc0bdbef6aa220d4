// Stand-in for the phone's Silverlight controls, input and navigation types: only what the app and its
// views use, with the behaviour that they rely on; the screen is text, printed by the device.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Microsoft.Phone.Controls;

namespace System.Windows.Controls
{
    public class StackPanel : FrameworkElement
    {
        public List<FrameworkElement> Children { get; } = new List<FrameworkElement>();
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class Button : FrameworkElement
    {
        public object Content { get; set; }
    }

    public class TextBox : FrameworkElement
    {
        string text = "";
        int selectionLength;

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public int SelectionStart { get; set; }

        public string Text
        {
            get { return text; }
            set { Change(value ?? "", (value ?? "").Length); }
        }

        // Replaces the selection and puts the caret after the new text.
        public string SelectedText
        {
            get { return text.Substring(SelectionStart, selectionLength); }
            set { Change(text.Remove(SelectionStart, selectionLength).Insert(SelectionStart, value), SelectionStart + value.Length); }
        }

        public void Select(int start, int length)
        {
            SelectionStart = start;
            selectionLength = length;
        }

        protected virtual void OnKeyDown(KeyEventArgs e)
        {
        }

        // A typed character goes through OnKeyDown with its key and, unless handled, replaces the selection.
        internal void Press(char character)
        {
            Key key = char.IsAsciiLetter(character) ? Key.A + (char.ToUpper(character) - 'A')
                : char.IsAsciiDigit(character) ? Key.D0 + (character - '0')
                : character == ' ' ? Key.Space : Key.Unknown;
            KeyEventArgs e = new KeyEventArgs { Key = key };
            OnKeyDown(e);
            if (!e.Handled)
            {
                SelectedText = character.ToString();
            }
        }

        void Change(string newText, int caret)
        {
            text = newText;
            Select(caret, 0);
            TextChanged?.Invoke(this, new TextChangedEventArgs());
        }
    }

    public enum SelectionMode { Single, Multiple }

    public class ListBox : FrameworkElement
    {
        IEnumerable itemsSource;

        public ListBox()
        {
            SelectedItems = new Selection(this);
        }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        public string DisplayMemberPath { get; set; }
        public SelectionMode SelectionMode { get; set; }
        public IList SelectedItems { get; }

        public IEnumerable ItemsSource
        {
            get { return itemsSource; }
            set
            {
                itemsSource = value;
                SelectedItems.Clear();
            }
        }

        public int SelectedIndex
        {
            // Read-only here; the real ListBox also lets SelectedIndex be set.
            get { return SelectedItems.Count == 0 ? -1 : Items.IndexOf(SelectedItems[0]); }
        }

        internal List<object> Items
        {
            get { return itemsSource?.Cast<object>().ToList() ?? new List<object>(); }
        }

        // A tap adds the item to the end of SelectedItems, or removes it if it is there.
        internal void Pick(int index)
        {
            // SelectionMode is stored but never read, so a pick toggles as in Multiple mode,
            // whereas the real ListBox in Single mode replaces the selection.
            if (SelectedItems.Contains(Items[index]))
                SelectedItems.Remove(Items[index]);
            else
                SelectedItems.Add(Items[index]);
        }

        class Selection : Collection<object>
        {
            readonly ListBox owner;

            public Selection(ListBox owner)
            {
                this.owner = owner;
            }

            protected override void InsertItem(int index, object item)
            {
                base.InsertItem(index, item);
                Changed(new object[0], new[] { item });
            }

            protected override void RemoveItem(int index)
            {
                object item = this[index];
                base.RemoveItem(index);
                Changed(new[] { item }, new object[0]);
            }

            protected override void ClearItems()
            {
                object[] items = this.ToArray();
                base.ClearItems();
                if (items.Length != 0)
                {
                    Changed(items, new object[0]);
                }
            }

            void Changed(IList removedItems, IList addedItems)
            {
                owner.SelectionChanged?.Invoke(owner, new SelectionChangedEventArgs(removedItems, addedItems));
            }
        }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(IList removedItems, IList addedItems)
        {
            RemovedItems = removedItems;
            AddedItems = addedItems;
        }

        public IList AddedItems { get; }
        public IList RemovedItems { get; }
    }

    public class TextChangedEventArgs : EventArgs
    {
    }
}

namespace System.Windows.Input
{
    public enum Key
    {
        /// <summary>
        /// Only the names carry over from Silverlight's Key: there Unknown is 255 and Space is not
        /// 1.
        /// </summary>
        Unknown, Space, D0, D1, D2, D3, D4, D5, D6, D7, D8, D9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public class KeyEventArgs : EventArgs
    {
        public Key Key { get; internal set; }
        public bool Handled { get; set; }
    }

    public class GestureEventArgs : EventArgs
    {
    }
}

namespace System.Windows.Navigation
{
    public class NavigationService
    {
        readonly PhoneApplicationFrame frame;

        internal NavigationService(PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        public bool Navigate(Uri source)
        {
            return frame.Navigate(source);
        }

        public void GoBack()
        {
            frame.GoBack();
        }
    }

    public class NavigationEventArgs : EventArgs
    {
    }

    public class NavigationFailedEventArgs : EventArgs
    {
    }
}
