using KeyMusic;

namespace ChordEdit
{
    /// <summary>
    /// A key in the key hint list; a null key is the blank "no key" item.
    /// </summary>
    public class KeyComboItem
    {
        public KeyInfo Item { get; private set; }

        public KeyComboItem(KeyInfo ki)
        {
            Item = ki;
        }

        public override string ToString()
        {
            return Item == null ? string.Empty : Item.Name;
        }
    }
}
