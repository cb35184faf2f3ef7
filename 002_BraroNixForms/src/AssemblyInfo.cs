[assembly: XmlnsDefinition("http://schemas.miritec.nl/2024/maui/braronix", "BraroNix.Forms.Behaviors")]
[assembly: XmlnsDefinition("http://schemas.belastingdienst.nl/2024/maui/braronix", "BraroNix.Forms.Behaviors")]
