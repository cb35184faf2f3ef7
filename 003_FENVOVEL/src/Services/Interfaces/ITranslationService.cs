/*
 * Declares translation of strings by id, loading a resource file by its Type, and a settable
 * CultureInfo.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace FENVOVEL.Services.Interfaces
{
    public interface ITranslationService
    {
        void LoadResourceFile(Type resourceFileType);
        string Translate(string id);

        CultureInfo CultureInfo
        {
            get;
            set;
        }
    }
}
