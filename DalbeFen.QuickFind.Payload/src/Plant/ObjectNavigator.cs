/*
 * Finds a Plant project object in its drawing and brings it into view. GoTo checks its input on
 * the caller's thread and finds the project part by name. It then hands Navigate to the
 * application context, which opens or reuses the drawing, makes it active, locks it, maps the
 * locator's row ids to a drawing object through the data links manager, selects it and zooms to
 * it. Highlight runs only the selection step, and only when the active drawing already has the
 * locator's file name. Navigation failures from GoTo reach the user as a command-line message,
 * while Highlight drops them.
 */
using System;
using System.IO;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using DalbeFen.QuickFind.Core;

namespace DalbeFen.QuickFind.Plant
{
    /// <summary>
    /// Holds no instance state; every helper is static and reads the current project and open
    /// documents at the moment it is called.
    /// </summary>
    public sealed class ObjectNavigator : IObjectNavigator
    {
        /// <summary>
        /// Bounds for the caller's zoom scale, which ZoomTo inverts into a view-size factor: 0.01
        /// gives a view 100 times the object's size, 1.0 a tight fit.
        /// </summary>
        private const double MinimumZoomScale = 0.01;
        private const double MaximumZoomScale = 1.0;

        /// <summary>
        /// Evaluated on every access, so each message is built from whatever Sprachwahl.Texte
        /// returns at that moment.
        /// </summary>
        private static Texte Texte => Sprachwahl.Texte;

        /// <summary>
        /// Only the checks before the ExecuteInApplicationContext call can throw to the caller,
        /// including NavigationException from FindProjectPart; anything raised during navigation is
        /// turned into a message instead.
        /// </summary>
        public void GoTo(ObjectLocator locator, double zoomScale)
        {
            if (locator == null)
            {
                throw new ArgumentNullException("locator");
            }

            Project projectPart = FindProjectPart(locator.ProjectPartName);
            if (projectPart.DataLinksManager == null)
            {
                throw new NavigationException(Texte.KeineObjektverknuepfungen);
            }

            if (string.IsNullOrEmpty(locator.DrawingName))
            {
                throw new NavigationException(Texte.ObjektOhneZeichnung);
            }

            // Opening a drawing and switching the active document are done from the application
            // context; the catch makes sure no exception leaves that callback.
            Application.DocumentManager.ExecuteInApplicationContext(
                delegate(object ignored)
                {
                    try
                    {
                        Navigate(projectPart, locator, zoomScale);
                    }
                    catch (Exception exception)
                    {
                        WriteFailure(exception);
                    }
                },
                null);
        }

        /// <summary>
        /// The match uses only the file name of the active document, compared case-insensitively,
        /// so a drawing with the same name in another folder also passes. The checks return
        /// silently, although the project-part lookup can still throw NavigationException.
        /// </summary>
        public void Highlight(ObjectLocator locator)
        {
            if (locator == null)
            {
                throw new ArgumentNullException("locator");
            }

            Document document = Application.DocumentManager.MdiActiveDocument;
            if (document == null
                || string.IsNullOrEmpty(locator.DrawingName)
                || !string.Equals(Path.GetFileName(document.Name), locator.DrawingName, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            Project projectPart = FindProjectPart(locator.ProjectPartName);
            DataLinksManager dataLinks = projectPart.DataLinksManager;
            if (dataLinks == null)
            {
                return;
            }

            Application.DocumentManager.ExecuteInApplicationContext(
                delegate(object ignored)
                {
                    // Any failure, including a row id with no usable object, is discarded without
                    // a message.
                    try
                    {
                        // Code running in the application context must lock the document before it
                        // reads the database or changes the selection.
                        using (document.LockDocument())
                        {
                            ObjectId objectId = ResolveObjectId(dataLinks, document.Database, locator);
                            document.Editor.SetImpliedSelection(new[] { objectId });
                            document.Editor.UpdateScreen();
                        }
                    }
                    catch (Exception)
                    {
                    }
                },
                null);
        }

        /// <summary>
        /// NavigationException messages are already meant for the user; any other exception is
        /// wrapped with its innermost message. The text goes to whichever document is active at
        /// that point, often the drawing just opened, and is lost if none is open.
        /// </summary>
        private static void WriteFailure(Exception exception)
        {
            string message = exception is NavigationException
                ? exception.Message
                : Texte.SprungFehlgeschlagen(exception.GetBaseException().Message);
            Document document = Application.DocumentManager.MdiActiveDocument;
            if (document != null)
            {
                document.Editor.WriteMessage("\nQuickFind: " + message);
            }
        }

        /// <summary>
        /// Checks the data links again because this runs later than the checks in GoTo. The object
        /// must be resolved against the database of the drawing that OpenDrawing returns, so the
        /// order open, activate, lock, resolve, zoom must be kept.
        /// </summary>
        private static void Navigate(Project projectPart, ObjectLocator locator, double zoomScale)
        {
            DataLinksManager dataLinks = projectPart.DataLinksManager;
            if (dataLinks == null)
            {
                throw new NavigationException(Texte.KeineObjektverknuepfungen);
            }

            Document document = OpenDrawing(projectPart, locator);
            // Making the document active means its editor and view are the ones the user sees when
            // the selection and zoom are applied.
            Application.DocumentManager.MdiActiveDocument = document;

            using (document.LockDocument())
            {
                ObjectId objectId = ResolveObjectId(dataLinks, document.Database, locator);
                SelectAndZoom(document, objectId, zoomScale);
            }
        }

        /// <summary>
        /// Scans the parts in order, skips entries that are not Project, and returns the first
        /// whose PartName matches case-insensitively. It throws when no project is open or nothing
        /// matches.
        /// </summary>
        private static Project FindProjectPart(string projectPartName)
        {
            PlantProject project = PlantApplication.CurrentProject;
            if (project == null)
            {
                throw new NavigationException(Texte.KeinProjektGeoeffnet);
            }

            foreach (object projectPartObject in project.ProjectParts)
            {
                Project projectPart = projectPartObject as Project;
                if (projectPart != null
                    && string.Equals(projectPart.PartName, projectPartName, StringComparison.OrdinalIgnoreCase))
                {
                    return projectPart;
                }
            }

            throw new NavigationException(Texte.ProjektteilNichtGefunden(projectPartName));
        }

        /// <summary>
        /// Reuses an open document only if its full name equals the resolved path, ignoring case.
        /// Otherwise it checks that the file exists and opens it for editing (forReadOnly false),
        /// wrapping any open failure with the drawing name.
        /// </summary>
        private static Document OpenDrawing(Project projectPart, ObjectLocator locator)
        {
            string drawingPath = ResolveDrawingPath(projectPart, locator);
            string drawingName = locator.DrawingName;

            foreach (Document document in Application.DocumentManager)
            {
                if (string.Equals(document.Name, drawingPath, StringComparison.OrdinalIgnoreCase))
                {
                    return document;
                }
            }

            if (!File.Exists(drawingPath))
            {
                throw new NavigationException(Texte.ZeichnungNichtGefunden(drawingPath));
            }

            try
            {
                return Application.DocumentManager.Open(drawingPath, false);
            }
            catch (Exception exception)
            {
                throw new NavigationException(Texte.ZeichnungNichtGeoeffnet(drawingName, exception.GetBaseException().Message), exception);
            }
        }

        /// <summary>
        /// Tries three sources in order. First, the project folder joined with the locator's
        /// relative path, e.g. folder C:\Proj and relative path Dwg\A-100.dwg give
        /// C:\Proj\Dwg\A-100.dwg. Second, the project part's own record for the drawing name.
        /// Third, the part's drawing directory joined with the bare drawing name.
        /// </summary>
        private static string ResolveDrawingPath(Project projectPart, ObjectLocator locator)
        {
            PlantProject project = PlantApplication.CurrentProject;
            if (project != null && !string.IsNullOrEmpty(locator.DrawingRelativePath))
            {
                return Path.Combine(project.ProjectFolderPath, locator.DrawingRelativePath);
            }

            try
            {
                PnPProjectDrawing drawing = projectPart.GetDwgFileByName(locator.DrawingName);
                if (drawing != null)
                {
                    return projectPart.GetLocalResolvedFilePath(drawing);
                }
            }
            catch (Exception)
            {
                // Fall back to the conventional project drawing path below.
            }

            return Path.Combine(projectPart.ResolvedProjectDwgDirectory, locator.DrawingName);
        }

        /// <summary>
        /// Tries each candidate row id in turn, and the first link that converts to a usable id
        /// wins. If no candidate had links, the object is reported as not in the drawing. If links
        /// existed but none were usable, a conversion error gives the unreadable-link message, and
        /// otherwise the object is reported as deleted. Example: row 42 has two links, the first
        /// throws during conversion and the second is erased, so VerknuepfungUnlesbar is thrown
        /// with the first error.
        /// </summary>
        private static ObjectId ResolveObjectId(DataLinksManager dataLinks, Database database, ObjectLocator locator)
        {
            Exception firstConversionFailure = null;
            bool foundLink = false;

            foreach (long candidate in Candidates(locator))
            {
                PpObjectIdArray links;
                try
                {
                    // The lookup takes an int, so the long row id is narrowed; a lookup that
                    // throws is treated like a row with no links.
                    links = dataLinks.FindAcPpObjectIds((int)candidate);
                }
                catch (Exception)
                {
                    continue;
                }

                if (links == null || links.Count == 0)
                {
                    continue;
                }

                foundLink = true;
                foreach (PpObjectId ppObjectId in links)
                {
                    ObjectId objectId;
                    try
                    {
                        objectId = dataLinks.MakeAcDbObjectId(ppObjectId, database);
                    }
                    catch (Exception exception)
                    {
                        if (firstConversionFailure == null)
                        {
                            firstConversionFailure = exception;
                        }

                        continue;
                    }

                    // An id can convert without error yet point to nothing or to an erased object,
                    // so all three tests are needed.
                    if (!objectId.IsNull && objectId.IsValid && !objectId.IsErased)
                    {
                        return objectId;
                    }
                }
            }

            if (!foundLink)
            {
                throw new NavigationException(Texte.KeinObjektInZeichnung);
            }

            throw firstConversionFailure == null
                ? new NavigationException(Texte.ObjektGeloescht)
                : new NavigationException(Texte.VerknuepfungUnlesbar, firstConversionFailure);
        }

        private static System.Collections.Generic.IEnumerable<long> Candidates(ObjectLocator locator)
        {
            yield return locator.RowId;
            foreach (long standInRowId in locator.StandInRowIds)
            {
                yield return standInRowId;
            }
        }

        /// <summary>
        /// Reads the extents in a short read-only transaction; Extents3d is a value, so it is still
        /// usable after the transaction ends. Objects that are not entities, or whose extents
        /// cannot be computed, become NavigationExceptions before any selection happens.
        /// </summary>
        private static void SelectAndZoom(Document document, ObjectId objectId, double zoomScale)
        {
            Editor editor = document.Editor;
            Extents3d extents;
            using (Transaction transaction = document.Database.TransactionManager.StartTransaction())
            {
                Entity entity = transaction.GetObject(objectId, OpenMode.ForRead) as Entity;
                if (entity == null)
                {
                    throw new NavigationException(Texte.KeineZeichenbareEntitaet);
                }

                try
                {
                    extents = entity.GeometricExtents;
                }
                catch (Exception exception)
                {
                    throw new NavigationException(Texte.AusdehnungUnbekannt, exception);
                }

                transaction.Commit();
            }

            editor.SetImpliedSelection(new[] { objectId });
            ZoomTo(editor, extents, zoomScale);
        }

        private static void ZoomTo(Editor editor, Extents3d extents, double zoomScale)
        {
            using (ViewTableRecord view = editor.GetCurrentView())
            {
                // Builds the eye-to-world transform of the current view from its direction, target
                // and twist; its inverse is applied so the extents are measured in view
                // coordinates, matching the 2D centre, width and height a view record expects.
                Matrix3d eyeToWorld = Matrix3d.PlaneToWorld(view.ViewDirection);
                eyeToWorld = eyeToWorld.PreMultiplyBy(Matrix3d.Displacement(view.Target - Point3d.Origin));
                eyeToWorld = eyeToWorld.PreMultiplyBy(Matrix3d.Rotation(-view.ViewTwist, view.ViewDirection, view.Target));
                Matrix3d worldToEye = eyeToWorld.Inverse();
                extents.TransformBy(worldToEye);

                // Width and height are now in view coordinates, so they match the units of the
                // view record built below.
                double width = extents.MaxPoint.X - extents.MinPoint.X;
                double height = extents.MaxPoint.Y - extents.MinPoint.Y;
                double aspect = view.Width / view.Height;
                // A point-like object has zero width and height; a 1 x 1 box keeps the height
                // non-zero for the width-to-height ratio and the zoom below. A flat object, such as
                // a horizontal line, takes its height from its width and the viewport's aspect ratio.
                if (width == 0.0 && height == 0.0)
                {
                    width = 1.0;
                    height = 1.0;
                }
                else if (height == 0.0)
                {
                    height = width / aspect;
                }

                // Widens the box to the viewport's ratio so the zoom keeps the view's shape, e.g.
                // width 2, height 4, aspect 1.5 gives 0.5 < 1.5, so width becomes 6. Only the
                // width is ever changed; a box wider than the viewport's ratio keeps its height.
                if (width / height < aspect)
                {
                    width = height * aspect;
                }

                // Clamps the scale to 0.01..1 and inverts it, e.g. 0.25 gives a factor of 4 so the
                // view is four times the object's size, while 2.0 is clamped to 1 and fits the
                // object exactly.
                double scaleFactor = 1.0 / Math.Min(Math.Max(zoomScale, MinimumZoomScale), MaximumZoomScale);
                using (ViewTableRecord zoomView = new ViewTableRecord
                {
                    ViewDirection = view.ViewDirection,
                    // The centre below is measured from the current target, so the target is kept.
                    Target = view.Target,
                    ViewTwist = view.ViewTwist,
                    Height = height * scaleFactor,
                    Width = width * scaleFactor,
                    CenterPoint = new Point2d(
                        (extents.MinPoint.X + extents.MaxPoint.X) / 2.0,
                        (extents.MinPoint.Y + extents.MaxPoint.Y) / 2.0)
                })
                {
                    editor.SetCurrentView(zoomView);
                }
            }
        }
    }
}
