/*
 * Entry subclass that adds no behavior; only its type sets it apart from a plain Entry.
 */
using Microsoft.Maui.Controls;

namespace FENVOVEL.Elements
{
    public class BorderlessEntry : Entry
    {
        public BorderlessEntry()
        {
        }
    }
}
