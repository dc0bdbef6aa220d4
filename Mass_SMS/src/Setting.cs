/*
 * Holds the user's language choices and persists them as XML in the app's isolated storage file
 * "setting.xml". The app loads the settings when it launches or is reactivated, and saves them on
 * closing and when the settings page saves. Load falls back to defaults if the file is missing or
 * cannot be deserialized, so callers always get an object.
 */
using System.IO.IsolatedStorage;
using System.Windows;
using System.Xml.Serialization;

namespace Mass_SMS
{
    public class Setting
    {
        /// <summary>
        /// Save and Load must use the same name, otherwise a saved file would never be read back.
        /// </summary>
        const string filename = "setting.xml";

        public string GUILang;
        public string TextInputLange;
        public int DefaultLanguage;

        /// <summary>
        /// XmlSerializer runs this constructor before it fills in fields, so an element missing
        /// from the file keeps these values. Pages match none of their keys against "English", so
        /// they use their default branches.
        /// </summary>
        public Setting()
        {
            GUILang = "English";
            TextInputLange = "English";
        }

        public void Save()
        {
            using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // At least 300 bytes must be free; otherwise nothing is written and the previous
                // file, if any, stays as it was.
                if (storage.AvailableFreeSpace >= 300)
                {
                    // CreateFile replaces an existing file, so each save holds only the latest
                    // values.
                    var stream = storage.CreateFile(filename);
                    var serializer = new XmlSerializer(this.GetType());
                    serializer.Serialize(stream, this);
                    stream.Close();
                    stream.Dispose();
                }
                else
                {
                    string message = @"你的内存不足，以创建保存文件，请删除一些其他的内容，以获得空间.";
                    System.Windows.MessageBox.Show(message, "警告", MessageBoxButton.OK);
                }
            }
        }

        public static Setting Load()
        {
            using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (storage.FileExists(filename))
                {
                    var stream = storage.OpenFile(filename, System.IO.FileMode.Open);
                    var serializer = new XmlSerializer(typeof(Setting));
                    Setting set;
                    // A corrupt or mismatched file gives defaults instead of an exception.
                    try
                    {
                        set = serializer.Deserialize(stream) as Setting;
                    }
                    catch
                    {
                        set = new Setting();
                    }
                    stream.Close();
                    stream.Dispose();
                    return set;
                }
                else
                {
                    return new Setting();
                }
            }
        }
    }
}
