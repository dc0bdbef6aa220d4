using System.Diagnostics;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Net.NetworkInformation;
using System.IO.IsolatedStorage;

namespace Mass_SMS
{
    public partial class App : Application
    {
        /// <summary>
        /// Null until Application_Launching or Application_Activated loads it; pages read GUILang
        /// and TextInputLange from it without a null check.
        /// </summary>
        public Setting CurrentSetting;
        /// <summary>
        /// Semicolon-separated mobile numbers that MainPage copies here just before it navigates to
        /// EditPage, which uses them as the SMS recipients.
        /// </summary>
        public string Address = string.Empty;
        public PhoneApplicationFrame RootFrame { get; private set; }

        /// <summary>
        /// Constructor cho Ứng dụng
        /// </summary>
        public App()
        {
            // Xử lý ngoại lệ không được xử lý toàn cục.
            UnhandledException += Application_UnhandledException;

            // Khởi tạo các Silverlight mặc định
            InitializeComponent();

            // Khởi tạo những điểm số như Windows Phone
            InitializePhoneApplication();

            // Hiển thị thông tin gỡ lỗi đồ họa người sử dụng trong chế độ gỡ lỗi
            if (Debugger.IsAttached)
            {
                // Hiển thị các dòng hiện tại của khuôn khổ.
                Application.Current.Host.Settings.EnableFrameRateCounter = true;

                // Không để chế độ sleep tắt trong khi gỡ lỗi, nhưng giữ cho ứng dụng của bạn sẽ không cho mỗi chế độ ngủ khi chạy.
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
        }

        // Mã để thực thi khi ứng dụng được bắt đầu một lần lúc đầu (về Khởi chạy)
        // Mã này sẽ không được thực hiện khi người sử dụng chuyển về để lại ứng dụng
        // Mã này sẽ không được thực hiện khi người sử dụng chuyển về đến ứng dụng hiển thị trước đó của nó
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            CurrentSetting = Setting.Load();
        }

        // Mã để thực thi khi ứng dụng được kích hoạt (putting mặt trước)
        // Mã này sẽ không được thực thi ở lần đầu tiên nổi lên ứng dụng
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            // After a resume from tombstoning the field is gone, so the settings are reloaded; if
            // the process survived in memory the existing object is kept.
            if (CurrentSetting == null)
            {
                CurrentSetting = Setting.Load();
            }
        }

        // Mã để thực thi khi ứng dụng bị không hoạt động (bị đặt vào nền)
        // Mã này sẽ không được thực hiện khi ứng dụng bị đóng
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
        }

        // Mã để thực thi khi đang đóng ứng dụng (vì dụ, nếu người dùng nhấp nút Trở)
        // Mã này sẽ không được thực hiện khi ứng dụng bị đóng giao diện người dùng
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
            // Closing is the only lifecycle point that saves besides the settings page, so changes
            // made by other means are lost if the app is only deactivated and then ended.
            CurrentSetting.Save();
        }

        // Mã để thực thi nếu một điều hướng không thành công
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                // Điều hướng đã thất bại; ngắt vào trình gỡ lỗi
                Debugger.Break();
            }
        }

        // Mã để thực thi nếu một ngoại lệ chưa được xử lý xao ra
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                // Một ngoại lệ chưa được xử lý xao ra; ngắt vào trình gỡ lỗi
                Debugger.Break();
            }
        }

        #region Khởi tạo ứng dụng điện thoại (code cho điện thoại nguyên bản)

        // Cờ để chắc chắn không có ứng dụng khởi tạo hai lần
        private bool phoneApplicationInitialized = false;

        // Phương pháp này không nên được sử dụng cho những ngoại hình thêm ngoài các trang singleton chính
        // chỉ cần đính kèm nó với khung hình.
        private void InitializePhoneApplication()
        {
            if (phoneApplicationInitialized)
                return;

            // Tạo các khung hình nhưng không đặt nó như điện thoại ứng dụng RootVisual cho đến khi nó được sẵn sàng
            RootFrame = new PhoneApplicationFrame();
            // The frame becomes RootVisual only after its first navigation completes, so no blank
            // frame is shown before the first page exists.
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // Xử lý các ngoại lệ điều hướng
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            // Đảm bảo rằng mã này không được thực hiện lại
            phoneApplicationInitialized = true;
        }

        // Phương pháp này không nên được sử dụng cho những ngoại hình thêm ngoài các trang singleton chính
        // chỉ cần đính kèm nó với khung hình
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Thiết lập khung như điện thoại ứng dụng RootVisual để ứng dụng có thể hiển thị
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Loại bỏ trình xử lý là nó không cần thiết nữa
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        #endregion


    }
}
