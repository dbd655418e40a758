// Stand-in for the maker's Lorrenia.GUI: ListItem, an option of a list such as RadioButtonList, with
// its shown text, the value it stands for and a longer description.
namespace Lorrenia.GUI
{
    public class ListItem
    {
        public ListItem(string text, object value, string description)
        {
            Text = text;
            Value = value;
            Description = description;
        }

        public string Text { get; }

        public object Value { get; }

        public string Description { get; }

        public override string ToString()
        {
            return Text;
        }
    }
}
