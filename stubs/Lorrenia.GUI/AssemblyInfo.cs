// Stand-in for the maker's Lorrenia.GUI: the default styles of its controls are in
// Themes/Generic.xaml of this assembly.
using System.Windows;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
