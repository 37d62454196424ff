using System.Windows;

// The base windows set DefaultStyleKey to their own type; WPF finds those styles in themes/generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
