/*
 * Wraps a single command; the private setter fixes it once the constructor returns.
 */
using System.Windows.Input;

namespace FENVOVEL.Models.DataTemplate
{
    public class WorldMapButtonData
    {
        public WorldMapButtonData(ICommand command)
        {
            Command = command;
        }

        public ICommand Command { get; private set; }
    }
}
