using System;
using System.Collections;
using System.Diagnostics;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Interop;
using PellaNex;

namespace PellaNex.Example
{
    /// <summary>
    /// Reads a drawing through the PellaNex calls, with the stand-in AutoCAD of stubs/ running.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Every value printed here comes from the drawing built in the first statement, so the
        /// console output can be checked against those literals.
        /// </summary>
        static void Main()
        {
            // The host's part: AutoCAD runs with one drawing open, and the trace goes to the console.
            AcadApplication acad = new AcadApplication();
            // AcadDocument.Add numbers objects in argument order from 0x201 upward, so the layer
            // record gets 0x201, BM1 0x202, and so on up to the text at 0x20B. Add returns the
            // document, which is why it can be chained straight into Documents.Add.
            acad.Documents.Add(new AcadDocument("Site.dwg").Add(
                new LayerTableRecord { Name = "Survey", Color = 3, LineWidth = 25 },
                new DBPoint { Name = "BM1", LayerName = "Survey", N = 5200.5, E = 1300.25, H = 98.4, Color = 1 },
                new CogoPoint { Name = "101", LayerName = "Survey", N = 5210, E = 1310, H = 99.1, RawDescription = "TREE" },
                new Polyline { Name = "Kerb", LayerName = "Survey", Color = 2, Vertices = new[] { new PolylineVertex { N = 5200, E = 1300, Bulge = 0.25 }, new PolylineVertex { N = 5220, E = 1300 } } },
                new PolyFaceMesh { Name = "Pad", LayerName = "Survey", Color = 4, Vertices = new[] { new Vertex { N = 0, E = 0, H = 1 }, new Vertex { N = 1, E = 0, H = 1 }, new Vertex { N = 0, E = 1, H = 2 } }, Faces = new[] { new short[] { 1, 2, 3, 0 } } },
                new Face { Name = "Roof", LayerName = "Survey", Color = 5, Vertices = new[] { new Vertex { H = 10 }, new Vertex { N = 4, H = 10 }, new Vertex { N = 4, E = 4, H = 12 }, new Vertex { E = 4, H = 12 } } },
                new Arc { Name = "Bend", LayerName = "Survey", CenterN = 5205, CenterE = 1305, StartAngle = 0, EndAngle = 1.5708, Radius = 5, Color = 6 },
                new Circle { Name = "Manhole", LayerName = "Survey", CenterN = 5215, CenterE = 1315, CenterH = 97, Radius = 0.6, Color = 7 },
                new Line { Name = "Fence", LayerName = "Survey", StartN = 5200, StartE = 1320, EndN = 5230, EndE = 1320, Color = 8 },
                new TinSurface { Name = "EG", LayerName = "Survey", Vertices = new[] { new Vertex { N = 5200, E = 1300, H = 98 }, new Vertex { N = 5230, E = 1300, H = 99 }, new Vertex { N = 5200, E = 1330, H = 100 } } },
                new DBText { Text = "Station 0+00", LayerName = "Survey", N = 5201, E = 1301, H = 98, TextHeight = 2.5, RotationAngle = 0.5, InsertionStyle = 1, Color = 9 }));
            // This must be set before Session_Open. Services.GetAcadInstance reads this property,
            // and while it is null the tests show the calls only leave their sentinel outputs.
            Autodesk.AutoCAD.ApplicationServices.Application.AcadApplication = acad;
            // Failures are written through System.Diagnostics.Trace, so without this listener the
            // failing call at the end would print nothing.
            Trace.Listeners.Add(new ConsoleTraceListener());

            // Session numbers count up from 1 on each AcadApplication, so this first session on a
            // fresh one is 1. A drawing that is not open gives -1.
            int hSession = CSelvatroCivil3DSessionWrapper.Session_Open("Site.dwg");
            Console.WriteLine("Session " + hSession + " on Site.dwg");
            CSelvatroCivil3DSessionWrapper.Session_OpenDocumentLock(hSession);
            CSelvatroCivil3DSessionWrapper.Session_OpenTransaction(hSession);

            // The unit codes are stored as given. The two getters below echo back 2 and 1.
            CSelvatroCivil3DSettingsWrapper.Settings_SetDistanceUnits(hSession, 2);
            CSelvatroCivil3DSettingsWrapper.Settings_SetAngleUnits(hSession, 1);
            CSelvatroCivil3DSettingsWrapper.GlobalSettings_SetTextSize(hSession, 2.5);
            CSelvatroCivil3DSettingsWrapper.Settings_GetDistanceUnits(hSession, out int distanceUnits);
            CSelvatroCivil3DSettingsWrapper.Settings_GetAngleUnits(hSession, out int angleUnits);
            Console.WriteLine("Distance units " + distanceUnits + ", angle units " + angleUnits + ", text size set to 2.5");

            // One enumerator variable is reused for every kind. Each *_GetObjectIdCollection call
            // replaces it with a fresh enumerator over a snapshot array of that kind's handles.
            IEnumerator array;
            CSelvatroCivil3DImportWrapper.Layer_GetObjectIdCollection(hSession, out array);
            while (array.MoveNext())
            {
                // The enumerator yields boxed long handles, so the cast unboxes them.
                CSelvatroCivil3DImportWrapper.Layer_Get(hSession, (long)array.Current, out string name, out int color, out int lineStyle, out int lineWidth, out int pointSymbol, out int fillStyle, out int transparency, out bool hidden);
                Console.WriteLine($"Layer {name}: color {color}, line style {lineStyle}, line width {lineWidth}, point symbol {pointSymbol}, fill style {fillStyle}, transparency {transparency}, hidden {hidden}");
            }
            // Only DBPoint objects are listed here. CogoPoint is a separate type, so 101 appears
            // only in the AeccPoint loop and BM1 only here.
            CSelvatroCivil3DImportWrapper.Point_GetObjectIdCollection(hSession, out array);
            while (array.MoveNext())
            {
                CSelvatroCivil3DImportWrapper.Point_Get(hSession, (long)array.Current, out string name, out string layer, out double n, out double e, out double h, out int color);
                Console.WriteLine($"Point {name} on {layer}: {n}, {e}, {h}, color {color}");
            }
            CSelvatroCivil3DImportWrapper.AeccPoint_GetObjectIdCollection(hSession, out array);
            while (array.MoveNext())
            {
                CSelvatroCivil3DImportWrapper.AeccPoint_Get(hSession, (long)array.Current, out string name, out string layer, out double n, out double e, out double h, out string description);
                Console.WriteLine($"COGO point {name} on {layer}: {n}, {e}, {h}, {description}");
            }
            CSelvatroCivil3DImportWrapper.Polyline_GetObjectIdCollection(hSession, out array);
            while (array.MoveNext())
            {
                // The handle is kept because both Polyline_Get and every Polyline_GetPoint call
                // need it.
                long handle = (long)array.Current;
                CSelvatroCivil3DImportWrapper.Polyline_Get(hSession, handle, out string name, out string layer, out int color, out int style, out int width, out bool is3d, out bool closed, out int count);
                Console.WriteLine($"Polyline {name} on {layer}: color {color}, style {style}, width {width}, 3D {is3d}, closed {closed}, {count} vertices");
                for (int i = 0; i < count; i++)
                {
                    CSelvatroCivil3DImportWrapper.Polyline_GetPoint(hSession, handle, i, is3d, out double n, out double e, out double h, out double bulge);
                    Console.WriteLine($"  vertex {i}: {n}, {e}, {h}, bulge {bulge}");
                }
            }
            CSelvatroCivil3DImportWrapper.PolyFaceMesh_GetObjectIdCollection(hSession, out array);
            while (array.MoveNext())
            {
                long handle = (long)array.Current;
                // For Pad this gives 3 vertices and 1 face, which bound the two loops below.
                CSelvatroCivil3DImportWrapper.PolyFaceMesh_Get(hSession, handle, out string name, out string layer, out int vertexCount, out int faceCount, out int color);
                Console.WriteLine($"Polyface mesh {name} on {layer}: {vertexCount} vertices, {faceCount} faces, color {color}");
                for (int i = 0; i < vertexCount; i++)
                {
                    CSelvatroCivil3DImportWrapper.PolyFaceMesh_GetVertex(hSession, handle, i, out double n, out double e, out double h);
                    Console.WriteLine($"  vertex {i}: {n}, {e}, {h}");
                }
                for (int i = 0; i < faceCount; i++)
                {
                    CSelvatroCivil3DImportWrapper.PolyFaceMesh_GetFace(hSession, handle, i, out short v0, out short v1, out short v2, out short v3);
                    Console.WriteLine($"  face {i}: {v0} {v1} {v2} {v3}");
                }
            }
            CSelvatroCivil3DImportWrapper.Face3D_GetObjectIdCollection(hSession, out array);
            while (array.MoveNext())
            {
                long handle = (long)array.Current;
                CSelvatroCivil3DImportWrapper.Face3D_Get(hSession, handle, out string name, out string layer, out int color);
                Console.WriteLine($"3D face {name} on {layer}: color {color}");
                // Face3D_Get returns no count, so the four corners are read by a fixed loop. The
                // index is a short because Face3D_GetVertex takes one.
                for (short i = 0; i < 4; i++)
                {
                    CSelvatroCivil3DImportWrapper.Face3D_GetVertex(hSession, handle, i, out double n, out double e, out double h);
                    Console.WriteLine($"  vertex {i}: {n}, {e}, {h}");
                }
            }
            CSelvatroCivil3DImportWrapper.Arc_GetObjectIdCollection(hSession, out array);
            while (array.MoveNext())
            {
                // Bend sets no CenterH, so its centre height prints as 0.
                CSelvatroCivil3DImportWrapper.Arc_Get(hSession, (long)array.Current, out string name, out string layer, out double n, out double e, out double h, out double start, out double end, out double radius, out int color, out int style, out int width);
                Console.WriteLine($"Arc {name} on {layer}: center {n}, {e}, {h}, angles {start} to {end}, radius {radius}, color {color}, style {style}, width {width}");
            }
            CSelvatroCivil3DImportWrapper.Circle_GetObjectIdCollection(hSession, out array);
            while (array.MoveNext())
            {
                CSelvatroCivil3DImportWrapper.Circle_Get(hSession, (long)array.Current, out string name, out string layer, out double n, out double e, out double h, out double radius, out int color, out int style, out int width);
                Console.WriteLine($"Circle {name} on {layer}: center {n}, {e}, {h}, radius {radius}, color {color}, style {style}, width {width}");
            }
            CSelvatroCivil3DImportWrapper.Line_GetObjectIdCollection(hSession, out array);
            while (array.MoveNext())
            {
                // Fence sets neither StartH nor EndH, so both heights print as 0.
                CSelvatroCivil3DImportWrapper.Line_Get(hSession, (long)array.Current, out string name, out string layer, out double sn, out double se, out double sh, out double en, out double ee, out double eh, out int color, out int style, out int width);
                Console.WriteLine($"Line {name} on {layer}: {sn}, {se}, {sh} to {en}, {ee}, {eh}, color {color}, style {style}, width {width}");
            }
            CSelvatroCivil3DImportWrapper.Surface_GetObjectIdCollection(hSession, out array);
            while (array.MoveNext())
            {
                long handle = (long)array.Current;
                // The count bounds the per-index loop. It should match the length of the array
                // Surface_GetVertices returns below.
                CSelvatroCivil3DImportWrapper.Surface_Get(hSession, handle, out string name, out string layer, out int count);
                Console.WriteLine($"TIN surface {name} on {layer}: {count} vertices");
                for (int i = 0; i < count; i++)
                {
                    CSelvatroCivil3DImportWrapper.Surface_GetVertex(hSession, handle, i, out double n, out double e, out double h);
                    Console.WriteLine($"  vertex {i}: {n}, {e}, {h}");
                }
                // This returns every vertex in one call as TinSurfaceVertex objects. The printed
                // values should repeat the per-index lines above.
                foreach (SelvatroToCivil3DPlugin.TinSurfaceVertex v in CSelvatroCivil3DImportWrapper.Surface_GetVertices(hSession, handle))
                    Console.WriteLine($"  all at once: {v.N}, {v.E}, {v.H}");
            }
            CSelvatroCivil3DImportWrapper.Text_GetObjectIdCollection(hSession, out array);
            while (array.MoveNext())
            {
                // The first output is the text content, not a name.
                CSelvatroCivil3DImportWrapper.Text_Get(hSession, (long)array.Current, out string text, out string layer, out double n, out double e, out double h, out double height, out double rotation, out int insertion, out int color);
                Console.WriteLine($"Text \"{text}\" on {layer}: {n}, {e}, {h}, height {height}, rotation {rotation}, insertion style {insertion}, color {color}");
            }

            CSelvatroCivil3DSessionWrapper.Session_CloseTransaction(hSession);
            CSelvatroCivil3DSessionWrapper.Session_CloseDocumentLock(hSession);
            CSelvatroCivil3DSessionWrapper.Session_Close(hSession);
            // hSession is only an int, so it can still be printed after the session is closed.
            Console.WriteLine("Session " + hSession + " closed");

            // A harmless mistake: the drawing isn't open, so the call is traced and gives -1.
            Console.WriteLine("Session on Other.dwg: " + CSelvatroCivil3DSessionWrapper.Session_Open("Other.dwg"));
        }
    }
}
