namespace BraroNix.Forms.Enums
{
    /// <summary>
    /// What an element is to a screen reader.
    /// </summary>
    public enum A11yRole
    {
        None,
        Button,
        Link,
        ExternalLink,
        TappableElement,
        Image,
        Header
    }
}
