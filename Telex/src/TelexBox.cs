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
        string[] RuleKeys, RuleResults;
        string TypedKeys = "", ShownText = "";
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
                String key = e.Key.ToString().ToLower();
                // A sequence goes on only while its text still stands just before the caret.
                if (!this.Text.Substring(0, this.SelectionStart).EndsWith(ShownText, StringComparison.OrdinalIgnoreCase)) TypedKeys = ShownText = "";
                TypedKeys += key;
                ShownText += key;
                // BinarySearch needs RuleKeys sorted with the same default comparer, which the
                // Array.Sort call in FillHash provides.
                int i = Array.BinarySearch(RuleKeys, TypedKeys);
                if (i >= 0)
                {
                    // The new key is not inserted yet, so select the previous ShownText.Length - 1
                    // characters before the caret. For example, with ShownText "aa", one character is
                    // replaced.
                    this.Select(this.SelectionStart - ShownText.Length + 1, ShownText.Length - 1);

                    this.SelectedText = "";
                    // ShownText takes the converted text so a later key can replace it again, while
                    // TypedKeys keeps the raw keys.
                    this.SelectedText = ShownText = RuleResults[i];
                    e.Handled = true;
                }
                else
                {
                    i = ~i;
                    // ~i is the insertion point. If no key there starts with TypedKeys, no longer
                    // match is possible, so the sequence restarts from this key.
                    if (RuleKeys.Length == i || RuleKeys[i].IndexOf(TypedKeys) != 0)
                    {
                        ShownText = TypedKeys = key;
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
                RuleKeys = new string[list.Count];
                RuleResults = new string[list.Count];
                for (int i = 0; i < list.Count; i++)
                {
                    // Each line is split at its first tab into key and result.
                    int tab = list[i].IndexOf('\t');
                    RuleKeys[i] = list[i].Substring(0, tab);
                    RuleResults[i] = list[i].Substring(tab + 1);
                }
                // Sorting keys and values together keeps each result paired with its key.
                Array.Sort(RuleKeys, RuleResults);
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
