using System;
using System.IO;
using Autodesk.AutoCAD.ApplicationServices;
using DalbeFen.QuickFind.Core;

namespace DalbeFen.QuickFind.Plant;

/// <summary>
/// Reports the file name of the active drawing of the live AutoCAD session, without its path.
/// </summary>
public sealed class ActiveDrawingContext : IDrawingContext
{
    public string? ActiveDrawingName
    {
        get
        {
            var document = Application.DocumentManager.MdiActiveDocument;
            if (document is null)
            {
                // Returns null when no drawing is open.
                return null;
            }

            try
            {
                // Only the file name is kept, so a document name of "C:\p\A.dwg" gives "A.dwg".
                return Path.GetFileName(document.Name);
            }
            catch (Exception)
            {
                // An unreadable document name must not throw into UI code.
                return null;
            }
        }
    }
}
