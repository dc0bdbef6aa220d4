// Stand-in for the phone SDK's markup compiler: writes the other half of each view's x:Class, a field
// per x:Name and InitializeComponent, which loads the view and looks each field up by name.
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;

namespace XamlMarkup
{
    [Generator]
    public class XamlGenerator : IIncrementalGenerator
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        public void Initialize(IncrementalGeneratorInitializationContext context)
        {
            var views = context.AdditionalTextsProvider.Where(file => file.Path.EndsWith(".xaml"))
                .Combine(context.CompilationProvider.Select((compilation, _) => compilation.AssemblyName));
            context.RegisterSourceOutput(views, (output, view) =>
            {
                string file = Path.GetFileName(view.Left.Path);
                XElement root = XElement.Parse(view.Left.GetText().ToString());
                string className = (string)root.Attribute(X + "Class");
                StringBuilder fields = new StringBuilder(), lookups = new StringBuilder();
                foreach (XElement element in root.Descendants().Where(e => e.Attribute(X + "Name") != null))
                {
                    // The default xmlns holds System.Windows.Controls; "clr-namespace:NS;assembly=A" names NS.
                    string space = element.Name.NamespaceName.StartsWith("clr-namespace:")
                        ? element.Name.NamespaceName.Substring("clr-namespace:".Length).Split(';')[0] : "System.Windows.Controls";
                    string type = "global::" + space + "." + element.Name.LocalName, name = (string)element.Attribute(X + "Name");
                    fields.AppendLine($"        internal {type} {name};");
                    lookups.AppendLine($"            {name} = ({type})FindName(\"{name}\");");
                }
                // Unlike the SDK's generated code, InitializeComponent has no guard against a
                // second call, so calling it again loads the view again and reassigns every field.
                output.AddSource(file + ".g.cs", $@"namespace {className.Substring(0, className.LastIndexOf('.'))}
{{
    partial class {className.Substring(className.LastIndexOf('.') + 1)}
    {{
{fields}
        public void InitializeComponent()
        {{
            global::System.Windows.Application.LoadComponent(this, new global::System.Uri(""/{view.Right};component/{file}"", global::System.UriKind.Relative));
{lookups}        }}
    }}
}}
");
            });
        }
    }
}
