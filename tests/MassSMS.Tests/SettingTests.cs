/*
 * Checks that Setting survives a Save/Load round trip through per-user isolated storage, then
 * overwrites the stored setting.xml and checks that Load falls back to English for both languages.
 */
using System.IO;
using System.IO.IsolatedStorage;
using Mass_SMS;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MassSMS.Tests
{
    public class SettingTests
    {
        [Fact]
        public void LoadGivesBackWhatSaveStoredAndDefaultsForAnUnreadableFile()
        {
            new Setting { GUILang = "越南语", TextInputLange = "英语" }.Save();
            Setting loaded = Setting.Load();
            Assert.Equal(("越南语", "英语"), (loaded.GUILang, loaded.TextInputLange));

            using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())
            using (StreamWriter writer = new StreamWriter(storage.CreateFile("setting.xml")))
            {
                // The XML is left unclosed, so the file cannot be read and Load must return its
                // defaults.
                writer.Write("<Setting><GUILang>");
            }
            loaded = Setting.Load();
            Assert.Equal(("English", "English"), (loaded.GUILang, loaded.TextInputLange));
        }
    }
}
