namespace BraroNix.Forms.Configuration
{
    /// <summary>
    /// Settings of BraroNix.Forms, handed to <see cref="BraroNixForms.Initialize"/>.
    /// </summary>
    public class BraroNixFormsConfiguration
    {
    }
}
