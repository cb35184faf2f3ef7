/*
 * Declares a data type with no members of its own.
 */
namespace FENVOVEL.Models.DataTemplate;

public class DouaneBarData
{ }
