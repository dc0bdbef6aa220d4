using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Resources;

namespace Telex
{
    public class TelexBox : TextBox
    {
        string[] First, Last;
        string Temp1 = "", Temp2 = "";
        bool telexEnabled;
        string resourceUrl;
        public bool isTelexEnable{
            get{return telexEnabled;}
            set{telexEnabled = value;}
        }
        private String ResourceUrl
        {
            get { return resourceUrl; }
            set { resourceUrl = value; }
        }

        protected override void OnKeyDown( KeyEventArgs e)
        {
            if (isTelexEnable)
            {
                String Char = e.Key.ToString().ToLower();
                // A sequence goes on only while its text still stands just before the caret.
                if (!this.Text.Substring(0, this.SelectionStart).EndsWith(Temp2, StringComparison.OrdinalIgnoreCase)) Temp1 = Temp2 = "";
                Temp1 += Char;
                Temp2 += Char;
                // BinarySearch needs First sorted with the same default comparer, which the
                // Array.Sort call in FillHash provides.
                int i = Array.BinarySearch(First, Temp1);
                if (i >= 0)
                {
                    // The new key is not inserted yet, so select the previous Temp2.Length - 1
                    // characters before the caret. For example, with Temp2 "aa", one character is
                    // replaced.
                    this.Select(this.SelectionStart - Temp2.Length + 1, Temp2.Length - 1);

                    this.SelectedText = "";
                    // Temp2 takes the converted text so a later key can replace it again, while
                    // Temp1 keeps the raw keys.
                    this.SelectedText = Temp2 = Last[i];
                    e.Handled = true;
                }
                else
                {
                    i = ~i;
                    // ~i is the insertion point. If no key there starts with Temp1, no longer
                    // match is possible, so the sequence restarts from this key.
                    if (First.Length == i || First[i].IndexOf(Temp1) != 0)
                    {
                        Temp2 = Temp1 = Char;
                    }
                }
            }
            base.OnKeyDown(e);
       }

        public TelexBox() : base()
        {
            this.isTelexEnable = true;
            ResourceUrl = "/Telex;component/telex2.txt";
            FillHash(ResourceUrl);
           
        }
        public void FillHash(String ResourceUrl)
        {
            
            
            StreamResourceInfo fileResourceStreamInfo = Application.GetResourceStream(new Uri(ResourceUrl, UriKind.Relative));
            Stream stream = fileResourceStreamInfo.Stream;
            StreamReader streamReader = new StreamReader(stream);
            try
            {
                List<string> list = new List<string>();
                while (!streamReader.EndOfStream) list.Add(streamReader.ReadLine());
                list.RemoveAll(line => line.IndexOf('\t') < 0);
                First = new string[list.Count];
                Last = new string[list.Count];
                for (int i = 0; i < list.Count; i++)
                {
                    // Each line is split at its first tab into key and result.
                    int s = list[i].IndexOf('\t');
                    First[i] = list[i].Substring(0, s);
                    Last[i] = list[i].Substring(s + 1);
                }
                // Sorting keys and values together keeps each result paired with its key.
                Array.Sort(First, Last);
            }
            catch (Exception)
            {
                ;
            }
            finally
            {
                stream.Close();
                streamReader.Close();
            }
        }
    }
}
