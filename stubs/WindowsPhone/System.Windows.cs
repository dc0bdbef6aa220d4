// Stand-in for the phone's Silverlight runtime (System.Windows): no phone runs here, so this holds only
// what the app and its views use, and loads the views from their XAML.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Input;
using System.Windows.Resources;
using System.Xml.Linq;

namespace System.Windows
{
    public class Application
    {
        public static Application Current { get; private set; }
        public FrameworkElement RootVisual { get; set; }
        public SilverlightHost Host { get; } = new SilverlightHost();
        public IList ApplicationLifetimeObjects { get; } = new List<object>();
        /// <summary>
        /// Nothing raises this event here, so an exception in a handler leaves Device.Program.Main
        /// instead of reaching the app.
        /// </summary>
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public Application()
        {
            Current = this;
        }

        // "/Asm;component/path" opens the resource path of assembly Asm, "/path" the one of the app's assembly.
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            string path = uriResource.OriginalString.TrimStart('/');
            Assembly assembly = Current?.GetType().Assembly;
            int component = path.IndexOf(";component/");
            if (component >= 0)
            {
                assembly = Assembly.Load(path.Substring(0, component));
                path = path.Substring(component + ";component/".Length);
            }
            Stream stream = assembly.GetManifestResourceStream(path);
            return stream == null ? null : new StreamResourceInfo { Stream = stream };
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XElement root = XDocument.Load(GetResourceStream(resourceLocator).Stream).Root;
            Fill(component, root, component, (component as FrameworkElement)?.Names ?? new Dictionary<string, FrameworkElement>());
        }

        static void Fill(object target, XElement element, object component, Dictionary<string, FrameworkElement> names)
        {
            Type type = target.GetType();
            foreach (XAttribute attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName, value = attribute.Value;
                if (attribute.IsNamespaceDeclaration || name == "Class")
                {
                    continue;
                }
                EventInfo handled = type.GetEvent(name);
                PropertyInfo property = type.GetProperty(name);
                if (name == "Name")
                {
                    names[value] = (FrameworkElement)target;
                    ((FrameworkElement)target).Name = value;
                }
                else if (handled != null)
                {
                    handled.AddEventHandler(target, Delegate.CreateDelegate(handled.EventHandlerType, component, value));
                }
                else if (value == "{Binding}")
                {
                    ((FrameworkElement)target).BoundProperty = property;
                }
                else
                {
                    Type propertyType = property.PropertyType == typeof(object) ? typeof(string) : property.PropertyType;
                    // Markup such as {StaticResource x} also reaches this line and is converted as
                    // plain text, where the XAML parser would resolve it.
                    property.SetValue(target, propertyType.IsEnum ? Enum.Parse(propertyType, value) : Convert.ChangeType(value, propertyType));
                }
            }
            foreach (XElement child in element.Elements())
            {
                // A property element (Type.Property) sets that property, or adds to it where it is a list.
                string[] parts = child.Name.LocalName.Split('.');
                if (parts.Length == 2)
                {
                    PropertyInfo property = type.GetProperty(parts[1]);
                    foreach (XElement item in child.Elements())
                    {
                        if (property.GetValue(target) is IList list)
                            list.Add(Create(item, component, names));
                        else
                            property.SetValue(target, Create(item, component, names));
                    }
                }
                else if (type.GetProperty("Children")?.GetValue(target) is IList children)
                {
                    children.Add(Create(child, component, names));
                }
                else
                {
                    type.GetProperty("Content").SetValue(target, Create(child, component, names));
                }
            }
        }

        // The default xmlns holds System.Windows.Controls; "clr-namespace:NS;assembly=A" names NS in A.
        static object Create(XElement element, object component, Dictionary<string, FrameworkElement> names)
        {
            string[] space = { "System.Windows.Controls", "Microsoft.Phone" };
            if (element.Name.NamespaceName.StartsWith("clr-namespace:"))
            {
                space = element.Name.NamespaceName.Substring("clr-namespace:".Length).Split(new[] { ";assembly=" }, StringSplitOptions.None);
            }
            object target = Activator.CreateInstance(Type.GetType(space[0] + "." + element.Name.LocalName + ", " + space[1], true));
            Fill(target, element, component, names);
            return target;
        }
    }

    public class SilverlightHost
    {
        public HostSettings Settings { get; } = new HostSettings();
    }

    public class HostSettings
    {
        public bool EnableFrameRateCounter { get; set; }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
    }

    public enum MessageBoxButton { OK }

    public enum MessageBoxResult { OK }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, "", MessageBoxButton.OK);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            // Prints the text and returns OK at once, where the phone waits for the user to close
            // the box.
            Console.WriteLine(("[MessageBox] " + caption).Trim() + " " + messageBoxText);
            return MessageBoxResult.OK;
        }
    }

    public class FrameworkElement
    {
        object dataContext;
        // The property whose XAML value is "{Binding}": it follows DataContext.
        internal PropertyInfo BoundProperty;
        internal Dictionary<string, FrameworkElement> Names = new Dictionary<string, FrameworkElement>();

        public string Name { get; set; }
        public event EventHandler<GestureEventArgs> Tap;

        public object DataContext
        {
            get { return dataContext; }
            set
            {
                dataContext = value;
                // Only this element's own bound property follows; unlike Silverlight, children do
                // not inherit the DataContext.
                BoundProperty?.SetValue(this, value);
            }
        }

        public object FindName(string name)
        {
            // Only the root of a LoadComponent call has names filled in, so FindName on any
            // element inside it gives null, unlike Silverlight, where it searches the shared
            // namescope.
            return Names.TryGetValue(name, out FrameworkElement element) ? element : null;
        }

        internal void RaiseTap()
        {
            Tap?.Invoke(this, new GestureEventArgs());
        }
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public Stream Stream { get; internal set; }
    }
}
