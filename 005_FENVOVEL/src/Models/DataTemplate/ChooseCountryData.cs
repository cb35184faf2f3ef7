/*
 * Template data that carries only a command, which is fixed at construction.
 */
using System.Windows.Input;

namespace FENVOVEL.Models.DataTemplate;

public class ChooseCountryData
{
    public ChooseCountryData(ICommand command)
    {
        Command = command;
    }

    public ICommand Command { get; private set; }
}
