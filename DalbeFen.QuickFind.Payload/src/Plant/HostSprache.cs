using System;
using System.Globalization;
using System.IO;
using Autodesk.AutoCAD.DatabaseServices;
using DalbeFen.QuickFind.Core;

namespace DalbeFen.QuickFind.Plant;

/// <summary>
/// Determines the interface language of the running AutoCAD from its product registration keys and,
/// where those give only the default, from the host's installed culture folders.
/// </summary>
internal static class HostSprache
{
    private const string PlantOrdner = "PLNT3D";

    private static bool uebernommen;

    /// <summary>
    /// Reads the host once per AutoCAD session and keeps the result afterwards.
    /// </summary>
    public static void Uebernehmen()
    {
        if (uebernommen)
        {
            return;
        }

        // The flag is set before the lookup, so the host is read at most once per session, even
        // when the result is the default.
        uebernommen = true;
        Sprachwahl.Festlegen(Ermitteln());
    }

    private static Sprache Ermitteln()
    {
        try
        {
            var host = HostApplicationServices.Current;
            var machine = Sprachermittlung.AusProduktschluessel(host?.MachineRegistryProductRootKey);
            // The fallback result carries no information here, so the next source is asked.
            if (machine != Sprachermittlung.Rueckfall)
            {
                return machine;
            }

            var user = Sprachermittlung.AusProduktschluessel(host?.UserRegistryProductRootKey);
            if (user != Sprachermittlung.Rueckfall)
            {
                return user;
            }

            // Both registration keys give only the default, so the installed culture folders are
            // consulted before the default is trusted.
            return AusPlantOrdner() ?? machine;
        }
        catch (Exception)
        {
            // An unreadable registration must not take the palette down.
            return Sprachermittlung.Rueckfall;
        }
    }

    /// <summary>
    /// Reads the culture folders under <c>PLNT3D</c> beside the host's database assembly. Folders that
    /// name different languages give no result.
    /// </summary>
    private static Sprache? AusPlantOrdner()
    {
        var hostOrdner = Path.GetDirectoryName(typeof(HostApplicationServices).Assembly.Location);
        if (string.IsNullOrEmpty(hostOrdner))
        {
            return null;
        }

        var ordner = Path.Combine(hostOrdner, PlantOrdner);
        if (!Directory.Exists(ordner))
        {
            return null;
        }

        Sprache? gefunden = null;
        foreach (var verzeichnis in Directory.GetDirectories(ordner))
        {
            var name = Path.GetFileName(verzeichnis);

            // Culture directories are exactly "xx-XX"; anything else in this folder is not a culture.
            if (name.Length != 5 || name[2] != '-')
            {
                continue;
            }

            CultureInfo cultureInfo;
            try
            {
                cultureInfo = CultureInfo.GetCultureInfo(name);
            }
            catch (CultureNotFoundException)
            {
                continue;
            }

            var sprache = Sprachermittlung.AusLcid(cultureInfo.LCID);
            // Two culture folders that map to different languages are ambiguous, so no language is
            // taken from the folders.
            if (gefunden is not null && gefunden != sprache)
            {
                return null;
            }

            gefunden = sprache;
        }

        return gefunden;
    }
}
