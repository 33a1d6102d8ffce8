public partial class resources_icons_xaml : System.Windows.ResourceDictionary, System.Windows.Markup.IComponentConnector
{
}
