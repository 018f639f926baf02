/*
 * Loads two assemblies embedded as resources from memory and invokes a static Run in the second,
 * under two command names, and adds shortcuts and a ribbon button once the host is idle.
 * LoadPayload loads Core before Payload and records both by simple name in a shared dictionary,
 * from which the AssemblyResolve handler answers later requests. Initialize sets the language
 * through HostSprache before subscribing to Idle, so the ribbon texts built there are already
 * localised.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows;
using DalbeFen.QuickFind.Core;
using Exception = System.Exception;

using Sprache = DalbeFen.QuickFind.Core.Sprache;

namespace DalbeFen.QuickFind.Bootstrap
{
    /// <summary>
    /// Lädt die eingebetteten Assemblies des Zusatzmoduls und startet dessen Nutzeroberfläche.
    /// </summary>
    public sealed class Commands
    {
        private static readonly object SyncRoot = new();
        private static readonly Dictionary<string, Assembly> loaded = new(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Set only after both loads succeed; while it is null, the next command call repeats the
        /// whole load.
        /// </summary>
        private static Assembly? payload;

        /// <summary>
        /// Exceptions thrown inside Run arrive wrapped in TargetInvocationException, so the first
        /// catch reports the inner one; the second covers failures while loading or looking up the
        /// type.
        /// </summary>
        [CommandMethod("P3D_FIND")]
        public void RunQuickFind()
        {
            try
            {
                var type = LoadPayload().GetType("DalbeFen.QuickFind.PluginEntryPoint", true)!;
                type.GetMethod("Run", BindingFlags.Public | BindingFlags.Static)!.Invoke(null, null);
            }
            catch (TargetInvocationException exception) when (exception.InnerException != null)
            {
                WriteFailure(exception.InnerException);
            }
            catch (Exception exception)
            {
                WriteFailure(exception);
            }
        }

        /// <summary>
        /// Deutscher Befehlsname, führt dasselbe aus wie P3D_FIND.
        /// </summary>
        [CommandMethod("P3D_SUCHE")]
        public void RunQuickFindByGermanName()
        {
            RunQuickFind();
        }

        private static Assembly LoadPayload()
        {
            lock (SyncRoot)
            {
                if (payload != null) return payload;
                // Subscribed before loading, since assemblies loaded from bytes have no file
                // location beside which the runtime could find Core when Payload needs it.
                AppDomain.CurrentDomain.AssemblyResolve += ResolveEmbedded;
                Remember(LoadEmbedded("DalbeFen.QuickFind.Core.dll"));
                payload = Remember(LoadEmbedded("DalbeFen.QuickFind.Payload.dll"));
                return payload;
            }
        }

        private static Assembly Remember(Assembly assembly)
        {
            loaded[assembly.GetName().Name ?? ""] = assembly;
            return assembly;
        }

        private static Assembly? ResolveEmbedded(object? sender, ResolveEventArgs args)
        {
            // Only the simple name is matched, so a request for "DalbeFen.QuickFind.Core,
            // Version=…" finds the stored Core; unknown names return null.
            string simpleName = new AssemblyName(args.Name).Name ?? "";
            return loaded.TryGetValue(simpleName, out var assembly) ? assembly : null;
        }

        private static Assembly LoadEmbedded(string resourceName)
        {
            using var stream = typeof(Commands).Assembly.GetManifestResourceStream(resourceName)
                ?? throw new InvalidOperationException(Starttexte.Aktuell.EingebetteteAssemblyFehlt(resourceName));
            // Read may return fewer bytes than asked, so the loop advances the offset: a 1000-byte
            // resource read as 600 then 400 is complete, while a read of 0 before the end throws.
            byte[] data = new byte[stream.Length];
            int offset = 0;
            while (offset < data.Length)
            {
                int read = stream.Read(data, offset, data.Length - offset);
                if (read == 0)
                    throw new InvalidOperationException(Starttexte.Aktuell.EingebetteteAssemblyUnvollstaendig(resourceName));
                offset += read;
            }
            return Assembly.Load(data);
        }

        private static void WriteFailure(Exception exception)
        {
            // Without an active drawing the failure is not shown; GetBaseException supplies the
            // innermost message.
            Autodesk.AutoCAD.ApplicationServices.Document? document =
                Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            document?.Editor.WriteMessage("\n" + Starttexte.Aktuell.BefehlFehlgeschlagen(
                Starttexte.Aktuell.BefehlName, exception.GetBaseException().Message));
        }
    }

    /// <summary>
    /// Richtet Kürzel und Ribbon-Eintrag ein, sobald AutoCAD bereitsteht.
    /// </summary>
    public sealed class Extension : Autodesk.AutoCAD.Runtime.IExtensionApplication
    {
        private const string PanelId = "DALBEFENDE_PANEL_SUCHE";
        private const string KleinesSymbol = "quickfind_16.png";
        private const string GrossesSymbol = "quickfind_32.png";
        /// <summary>
        /// Path data: two arcs of radius 9 form a circle centred at (14,14), and a line from
        /// (21,21) to (28,28) forms the handle.
        /// </summary>
        private const string MagnifierIcon =
            "M14,5 A9,9 0 1 0 14,23 A9,9 0 1 0 14,5 Z M21,21 L28,28";

        public void Initialize()
        {
            // Die Sprache wird aus dem Produktschlüssel übernommen, bevor Texte angezeigt werden.
            HostSprache.Uebernehmen();

            // Kürzel und Ribbon-Eintrag werden im Idle-Takt nachgetragen, sobald
            // aktive Zeichnung und Ribbon vorhanden sind.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle += OnIdle;
        }

        public void Terminate()
        {
            Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle -= OnIdle;
        }

        /// <summary>
        /// Each flag is set before its task runs, so a task that throws is not retried on later
        /// idle ticks.
        /// </summary>
        private static bool shortcutsDone;
        private static bool ribbonDone;

        /// <summary>
        /// Shortcuts wait for an active drawing and the ribbon for ComponentManager.Ribbon; the two
        /// may become ready on different ticks, so each is checked separately.
        /// </summary>
        private static void OnIdle(object? sender, EventArgs e)
        {
            if (!shortcutsDone)
            {
                var document = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                if (document != null)
                {
                    shortcutsDone = true;
                    ShortcutRegistration.Ensure(document);
                }
            }

            if (!ribbonDone && ComponentManager.Ribbon != null)
            {
                ribbonDone = true;
                var texte = Starttexte.Aktuell;
                DalbeFendeRibbon.Ensure(PanelId, texte.BereichName, new[]
                {
                    new RibbonEntry(texte.KnopfSuchen, texte.BefehlName,
                        texte.KnopfSuchenKuerzel, texte.KnopfSuchenHinweis,
                        MagnifierIcon, KleinesSymbol, GrossesSymbol),
                });
            }

            // Until both flags are set, the handler stays subscribed and runs again on every idle
            // tick.
            if (shortcutsDone && ribbonDone)
                Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle -= OnIdle;
        }
    }

    /// <summary>
    /// Ermittelt die Sprache aus dem Produktschlüssel des laufenden Programms und legt sie für
    /// die Starttexte fest. Der benutzerlokale Schlüssel wird geprüft, wenn der maschinenweite
    /// Englisch ergibt.
    /// </summary>
    internal static class HostSprache
    {
        /// <summary>
        /// Set before the lookup, so later calls return at once even if the first one failed.
        /// </summary>
        private static bool uebernommen;

        public static void Uebernehmen()
        {
            if (uebernommen) return;
            uebernommen = true;
            try
            {
                var service = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current;
                // An unreadable key also yields En, so an En result is checked against the user
                // key: a machine key ending ":409" gives En, then a user key ending ":407" gives
                // De.
                var sprache = Sprachermittlung.AusProduktschluessel(service?.MachineRegistryProductRootKey);
                if (sprache == Sprache.En)
                    sprache = Sprachermittlung.AusProduktschluessel(service?.UserRegistryProductRootKey);
                Starttexte.Festlegen(sprache);
            }
            catch (Exception)
            {
                // Ohne Übernahme bleibt Englisch.
            }
        }
    }
}
