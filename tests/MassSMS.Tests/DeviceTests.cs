/*
 * Runs Device.Program.Main end to end for each test and checks the text it prints. Each run may
 * first save a Setting (interface language and typing mode), then feeds the given commands through
 * Console.In and collects Console.Out. Main returns when the input runs out or when "back" is
 * given on the first page. Assertions match the lines Print writes ("=== Page", "name: value",
 * "bar i: text") and the lines printed by the message box and composer stubs. Contacts come from
 * the store file read by the Contacts stub. Settings stay in isolated storage from one run to the
 * next.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using Mass_SMS;
using Xunit;

namespace MassSMS.Tests
{
    public class DeviceTests
    {
        // Starts the device with the given settings and input lines and returns its screen.
        static string Run(string guiLang, string textInputLange, params string[] lines)
        {
            // A null guiLang saves nothing, so the run starts from whatever setting.xml holds, or
            // from the defaults if there is none.
            if (guiLang != null)
            {
                new Setting { GUILang = guiLang, TextInputLange = textInputLange }.Save();
            }
            TextWriter screen = new StringWriter(), console = Console.Out;
            // After the last line ReadLine gives null, so Main leaves its loop and calls Close
            // even without a final "back".
            Console.SetIn(new StringReader(string.Join("\n", lines)));
            Console.SetOut(screen);
            try
            {
                Device.Program.Main();
            }
            finally
            {
                // Restored in finally so that a failing Main does not leave later output captured.
                Console.SetOut(console);
            }
            return screen.ToString();
        }

        [Fact]
        public void StartShowsTheDefaultLabelsAndBackClosesSavingTheSettings()
        {
            using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // Without a stored file the app starts on its default labels, which are the
                // Chinese ones checked below.
                storage.DeleteFile("setting.xml");
                // "back" on the first page finds no back stack, so Program calls Close, and only
                // after that is setting.xml expected to exist.
                string screen = Run(null, null, "back");
                Assert.Contains("PageTitle: 发送至\n", screen);
                Assert.Contains("button1: 清除\n", screen);
                Assert.Contains("bar 0: 输入短信\nbar 1: 发送邮件\nbar 2: 设置\n", screen);
                Assert.True(storage.FileExists("setting.xml"));
            }
        }

        [Fact]
        public void BarButtonsOpenEachPageAndBackReturns()
        {
            // The first screen plus one for each of the next six commands gives seven headers; the
            // second "back" on MainPage closes the app and returns, so the final "bar 0" is never
            // read.
            string screen = Run("English", "English", "bar 0", "back", "bar 1", "back", "bar 2", "back", "back", "bar 0");
            string[] pages = screen.Split('\n').Where(line => line.StartsWith("=== ")).ToArray();
            Assert.Equal(new[] { "=== MainPage", "=== EditPage", "=== MainPage", "=== Page1", "=== MainPage", "=== SettingPage", "=== MainPage" }, pages);
        }

        [Fact]
        public void ListShowsEveryContactAndSearchThePinnedMatches()
        {
            // Each typed letter raises TextChanged. The first screen lists every contact, and once
            // "BI" is typed only the pinned contacts whose names contain it, ignoring case,
            // remain.
            string screen = Run("English", "English", "type searchTextBox BI");
            Assert.Contains("contactList: 0 Nguyen Van An | 1 Tran Thi Binh | 2 Le Hoang Cuong | 3 Pham Minh Duc | 4 Vo Thi Em Ngoc\n", screen);
            // Cutting just after the last contactList line makes EndsWith check the list on the
            // final screen.
            Assert.EndsWith("contactList: 0 Tran Thi Binh\n", screen.Substring(0, screen.LastIndexOf("\ntoAdd") + 1));
        }

        [Fact]
        public void PickingTakesMobileNumbersAndRefusesAContactWithNone()
        {
            // Contact 3 has no mobile number, so it is refused with the Vietnamese message and
            // stays unticked. Two contacts give three numbers, so every mobile number of a contact
            // is taken.
            string screen = Run("越南语", "英语", "pick contactList 0", "pick contactList 1", "pick contactList 3", "bar 0", "tap button1");
            Assert.Contains("[MessageBox] Đối tác vừa chọn không có số di động.\n", screen);
            Assert.Contains("contactList: *0 Nguyen Van An | *1 Tran Thi Binh | 2 Le Hoang Cuong | 3 Pham Minh Duc", screen);
            Assert.Contains("toAdd: Nguyen Van An; Tran Thi Binh; \n", screen);
            Assert.Contains("[SMS] To: 0901111111;0902222222;0912222222;\n", screen);

            // An untick takes the contact off the To line and the address, the last one too.
            screen = Run("English", "English", "pick contactList 0", "pick contactList 1", "pick contactList 0", "pick contactList 1", "pick contactList 2", "bar 0", "tap button1");
            string[] toLines = screen.Split('\n').Where(line => line.StartsWith("toAdd: ")).ToArray();
            Assert.Equal(new[] { "toAdd: ", "toAdd: Nguyen Van An; ", "toAdd: Nguyen Van An; Tran Thi Binh; ", "toAdd: Tran Thi Binh; ", "toAdd: ", "toAdd: Le Hoang Cuong; " }, toLines);
            Assert.Contains("[SMS] To: 0903333333;\n", screen);
        }

        [Fact]
        public void ToLineIsCutToFortySevenCharactersAndThreeDots()
        {
            // The three names make 46 characters; adding "Vo Thi Em Ngoc; " makes 62, which is cut
            // to its first 47 characters (the 46 plus "V") followed by "...".
            string screen = Run("English", "English", "pick contactList 0", "pick contactList 1", "pick contactList 2", "pick contactList 4");
            Assert.Contains("toAdd: Nguyen Van An; Tran Thi Binh; Le Hoang Cuong; \n", screen);
            Assert.Contains("toAdd: Nguyen Van An; Tran Thi Binh; Le Hoang Cuong; V...\n", screen);
        }

        [Fact]
        public void ClearEmptiesTheToLineTheAddressAndTheSelection()
        {
            // On MainPage button1 clears; on EditPage it sends.
            string screen = Run("English", "English", "pick contactList 0", "tap button1", "bar 0", "tap button1");
            // Searching from index 20 skips the first screen's header at 0, so the untouched list
            // of the first screen cannot satisfy the check.
            Assert.Contains("contactList: 0 Nguyen Van An | 1 Tran Thi Binh | 2 Le Hoang Cuong | 3 Pham Minh Duc | 4 Vo Thi Em Ngoc\ntoAdd: \n", screen.Substring(screen.IndexOf("=== MainPage", 20)));
            Assert.Contains("[SMS] To: \n", screen);
        }

        [Fact]
        public void TapOnTheToLineAppendsTheChosenNames()
        {
            // Tapping toAdd appends the chosen display names themselves to the address, after
            // their numbers.
            string screen = Run("English", "English", "pick contactList 0", "pick contactList 1", "tap toAdd", "bar 0", "tap button1");
            Assert.Contains("[SMS] To: 0901111111;0902222222;0912222222;Nguyen Van An;Tran Thi Binh;\n", screen);
        }

        [Fact]
        public void SmsTakesTheTextInTelexUnderVietnameseTyping()
        {
            // With Vietnamese typing, Telex turns "ee" into ê, "s" into the acute tone and "j"
            // into the dot below, so "Tieesng Vieejt" becomes "Tiếng Việt".
            string screen = Run("英语", "越南语", "pick contactList 1", "pick contactList 4", "bar 0", "type txtTelex Tieesng Vieejt", "tap button1");
            Assert.Contains("[SMS] To: 0902222222;0912222222;0905555555;\n[SMS] Body: Tiếng Việt\n", screen);
        }

        [Fact]
        public void TelexPutsAToneOnAChangedVowelAndAnotherKeyBreaksTheSequence()
        {
            // "aa" gives â and "s" tones it (ấ); in "ans" the n breaks the sequence, so s stays a
            // letter; "dd" gives đ.
            string screen = Run("英语", "越南语", "bar 0", "type txtTelex aas ans ddaa");
            Assert.Contains("txtTelex: ấ ans đâ\n", screen);
        }

        [Fact]
        public void EmailTakesToSubjectAndBodyTypedPlainByDefault()
        {
            // The default typing mode is plain, so Telex keys in Subject and Body stay as typed.
            string screen = Run("English", "English", "bar 1", "type textBox1 an@mail.com", "type txtTelexSub Chaof", "type txtTelex Tieesng Vieejt", "tap button1");
            Assert.Contains("[Email] To: an@mail.com\n[Email] Subject: Chaof\n[Email] Body: Tieesng Vieejt\n", screen);
        }

        [Fact]
        public void SavedSettingsRelabelThePagesAndSwitchTelex()
        {
            // Picking listPicker1 relabels SettingPage at once, and bar 0 there saves and returns.
            // EditPage then shows Vietnamese labels, and "ee" becomes ê.
            string screen = Run("English", "English", "bar 2", "pick listPicker1 1", "pick listPicker2 1", "bar 0", "bar 0", "type txtTelex ee", "back", "bar 1");
            Assert.Contains("PageTitle: Cài đặt\nlistPicker1: 页面语言 0 英语 | *1 越南语\nlistPicker2: Chế độ gõ *0 Tiếng Anh | 1 Tiếng Việt\n", screen);
            Assert.Contains("=== MainPage\nPageTitle: Gửi đến\n", screen);
            Assert.Contains("=== EditPage\nPageTitle: Soạn tin\ntxtTelex: ê\nbutton1: Gửi\n", screen);
            Assert.Contains("=== Page1\nPageTitle: Soạn Email\n", screen);
        }

        [Fact]
        public void CancelStoresNothing()
        {
            string screen = Run("English", "English", "bar 2", "pick listPicker1 1", "bar 1");
            // Bar 1 on SettingPage leaves without saving: MainPage keeps the title it had before
            // the pick, and the stored GUILang is still the one Run saved.
            Assert.EndsWith("=== MainPage\nPageTitle: 发送至\n", screen.Substring(0, screen.LastIndexOf("searchTextBox")));
            Assert.Equal("English", Setting.Load().GUILang);
        }

        [Fact]
        public void SavedChoiceIsThereOnTheNextStart()
        {
            // The first run saves through bar 0 on SettingPage. The second run passes null, so it
            // starts from that stored choice.
            Run("English", "English", "bar 2", "pick listPicker1 1", "pick listPicker2 1", "bar 0");
            string screen = Run(null, null, "bar 2");
            Assert.StartsWith("=== MainPage\nPageTitle: Gửi đến\n", screen);
            Assert.Contains("listPicker2: Chế độ gõ 0 Tiếng Anh | *1 Tiếng Việt\n", screen);
        }
    }
}
