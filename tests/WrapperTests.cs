using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Interop;
using SelvatroToCivil3DPlugin;
using Xunit;

// The running AutoCAD and the trace listeners are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PellaNex.Tests
{
    public class WrapperTests : IDisposable
    {
        /// <summary>
        /// The drawing is kept as a field so that tests can inspect its settings directly after the
        /// wrappers change them.
        /// </summary>
        readonly AcadDocument drawing = new AcadDocument("Site.dwg");
        /// <summary>
        /// Everything the wrappers trace during one test collects here, so tests can assert on the
        /// exact text.
        /// </summary>
        readonly StringWriter trace = new StringWriter();
        readonly TextWriterTraceListener listener;

        public WrapperTests()
        {
            listener = new TextWriterTraceListener(trace);
            // Trace.Listeners is process-wide, which is why the listener is removed in Dispose and
            // test parallelization is off.
            Trace.Listeners.Add(listener);
        }

        public void Dispose()
        {
            Trace.Listeners.Remove(listener);
            // Clearing the application means the next test starts with no AutoCAD running unless
            // it calls Start. WithNoAutoCadRunningCallsLeaveTheirSentinels depends on that.
            Application.AcadApplication = null;
        }

        // Starts the stand-in AutoCAD with the drawing open, then opens a session on it and its
        // transaction, as a caller does.
        int Start(params DBObject[] objects)
        {
            // Sessions and LastSession live on the application object, so each Start numbers
            // sessions from 1 again.
            AcadApplication acad = new AcadApplication();
            // drawing.Add assigns the handles before the document is listed, so the objects'
            // Handle fields are set by the time the test reads them.
            acad.Documents.Add(drawing.Add(objects));
            Application.AcadApplication = acad;
            int hSession = CSelvatroCivil3DSessionWrapper.Session_Open("Site.dwg");
            // No document lock is opened here. Reader tests need only the transaction, and
            // StartLocked adds the lock for setter tests.
            CSelvatroCivil3DSessionWrapper.Session_OpenTransaction(hSession);
            return hSession;
        }

        int StartLocked()
        {
            int hSession = Start();
            CSelvatroCivil3DSessionWrapper.Session_OpenDocumentLock(hSession);
            return hSession;
        }

        // Checks that the collection enumerates exactly the handles of the objects.
        static void AssertHandles(IEnumerable<DBObject> objects, IEnumerator array)
        {
            // The handles are collected into a list so that Assert.Equal can check both the order
            // and the count against the objects' handles.
            List<long> handles = new List<long>();
            while (array.MoveNext())
                handles.Add((long)array.Current);
            Assert.Equal(objects.Select(o => o.Handle), handles);
        }

        static Vertex V(double n, double e, double h)
        {
            return new Vertex { N = n, E = e, H = h };
        }

        [Fact]
        public void SessionOpensOnAnOpenDrawingAndCloses()
        {
            // This is set before Start, so the drawing already holds the value when the session
            // opens.
            drawing.DistanceUnits = 2;
            int hSession = Start();
            Assert.Equal(1, hSession);
            // A second session on the same drawing is allowed and gets the next number, 2.
            Assert.Equal(2, CSelvatroCivil3DSessionWrapper.Session_Open("Site.dwg"));
            CSelvatroCivil3DSettingsWrapper.Settings_GetDistanceUnits(hSession, out int units);
            Assert.Equal(2, units);
            CSelvatroCivil3DSessionWrapper.Session_Close(hSession);
            // After Session_Close the number no longer resolves. The test expects units to come
            // back as 0, not the earlier 2, and expects no exception.
            CSelvatroCivil3DSettingsWrapper.Settings_GetDistanceUnits(hSession, out units);
            Assert.Equal(0, units);
        }

        [Fact]
        public void DocumentLockAllowsChangesUntilUnlocked()
        {
            int hSession = StartLocked();
            CSelvatroCivil3DSettingsWrapper.Settings_SetAngleUnits(hSession, 3);
            CSelvatroCivil3DSessionWrapper.Session_CloseDocumentLock(hSession);
            CSelvatroCivil3DSettingsWrapper.Settings_SetAngleUnits(hSession, 4);
            Assert.Equal(3, drawing.AngleUnits);
        }

        [Fact]
        public void TransactionAllowsReadsUntilClosed()
        {
            int hSession = Start(new DBPoint(), new DBPoint());
            CSelvatroCivil3DSessionWrapper.Session_CloseTransaction(hSession);
            CSelvatroCivil3DImportWrapper.Point_GetObjectIdCollection(hSession, out IEnumerator array);
            Assert.Null(array);
            CSelvatroCivil3DSessionWrapper.Session_OpenTransaction(hSession);
            CSelvatroCivil3DImportWrapper.Point_GetObjectIdCollection(hSession, out array);
            // Reopening the transaction makes reads work again. drawing.Objects holds just the two
            // points, so the handles are 0x201 and 0x202.
            AssertHandles(drawing.Objects, array);
        }

        [Fact]
        public void SetsAndReadsDistanceUnits()
        {
            int hSession = StartLocked();
            // Setting needs the lock, which is why this test uses StartLocked.
            CSelvatroCivil3DSettingsWrapper.Settings_SetDistanceUnits(hSession, 5);
            CSelvatroCivil3DSettingsWrapper.Settings_GetDistanceUnits(hSession, out int units);
            Assert.Equal(5, units);
        }

        [Fact]
        public void SetsAndReadsAngleUnits()
        {
            int hSession = StartLocked();
            CSelvatroCivil3DSettingsWrapper.Settings_SetAngleUnits(hSession, 7);
            CSelvatroCivil3DSettingsWrapper.Settings_GetAngleUnits(hSession, out int units);
            Assert.Equal(7, units);
        }

        [Fact]
        public void SetsTheGlobalTextSize()
        {
            int hSession = StartLocked();
            CSelvatroCivil3DSettingsWrapper.GlobalSettings_SetTextSize(hSession, 2.5);
            // The assertion goes straight to the drawing because the settings calls here offer no
            // getter for text size.
            Assert.Equal(2.5, drawing.TextSize);
        }

        [Fact]
        public void ReadsPlainPoints()
        {
            // The second point uses a negative N and a different colour so that any altered value
            // shows up in the comparison.
            DBPoint[] points = { new DBPoint { Name = "P1", LayerName = "Survey", N = 1.5, E = 2.5, H = 3.5, Color = 1 }, new DBPoint { Name = "P2", LayerName = "0", N = -4, E = 5, H = 6, Color = 256 } };
            int hSession = Start(points);
            CSelvatroCivil3DImportWrapper.Point_GetObjectIdCollection(hSession, out IEnumerator array);
            AssertHandles(points, array);
            foreach (DBPoint p in points)
            {
                CSelvatroCivil3DImportWrapper.Point_Get(hSession, p.Handle, out string name, out string layer, out double n, out double e, out double h, out int color);
                // Comparing tuples checks all six outputs in one assertion and reports the whole
                // mismatch.
                Assert.Equal((p.Name, p.LayerName, p.N, p.E, p.H, p.Color), (name, layer, n, e, h, color));
            }
        }

        [Fact]
        public void ReadsCogoPoints()
        {
            CogoPoint[] points = { new CogoPoint { Name = "101", LayerName = "Points", N = 10, E = 20, H = 30, RawDescription = "TREE" }, new CogoPoint { Name = "102", LayerName = "Points", N = 11, E = 21, H = 31, RawDescription = "MH" } };
            int hSession = Start(points);
            CSelvatroCivil3DImportWrapper.AeccPoint_GetObjectIdCollection(hSession, out IEnumerator array);
            AssertHandles(points, array);
            foreach (CogoPoint p in points)
            {
                CSelvatroCivil3DImportWrapper.AeccPoint_Get(hSession, p.Handle, out string name, out string layer, out double n, out double e, out double h, out string description);
                Assert.Equal((p.Name, p.LayerName, p.N, p.E, p.H, p.RawDescription), (name, layer, n, e, h, description));
            }
        }

        [Fact]
        public void ReadsPolylinesWithTheirVertices()
        {
            // Kerb is 2D with a bulge on its first vertex. Ridge is 3D and closed, and its bulges
            // stay at the default 0.
            Polyline[] polylines =
            {
                new Polyline { Name = "Kerb", LayerName = "Roads", Color = 2, Style = 1, Width = 3, Vertices = new[] { new PolylineVertex { N = 0, E = 0, H = 5, Bulge = 0.5 }, new PolylineVertex { N = 1, E = 2, H = 5 } } },
                new Polyline { Name = "Ridge", LayerName = "Terrain", Is3d = true, IsClosed = true, Vertices = new[] { new PolylineVertex { N = 1, E = 1, H = 1 }, new PolylineVertex { N = 2, E = 3, H = 4 }, new PolylineVertex { N = 5, E = 1, H = 2 } } },
            };
            int hSession = Start(polylines);
            CSelvatroCivil3DImportWrapper.Polyline_GetObjectIdCollection(hSession, out IEnumerator array);
            AssertHandles(polylines, array);
            foreach (Polyline p in polylines)
            {
                CSelvatroCivil3DImportWrapper.Polyline_Get(hSession, p.Handle, out string name, out string layer, out int color, out int style, out int width, out bool is3d, out bool closed, out int count);
                Assert.Equal((p.Name, p.LayerName, p.Color, p.Style, p.Width, p.Is3d, p.IsClosed, p.Vertices.Length), (name, layer, color, style, width, is3d, closed, count));
                for (int i = 0; i < count; i++)
                {
                    CSelvatroCivil3DImportWrapper.Polyline_GetPoint(hSession, p.Handle, i, is3d, out double n, out double e, out double h, out double bulge);
                    Assert.Equal((p.Vertices[i].N, p.Vertices[i].E, p.Vertices[i].H, p.Vertices[i].Bulge), (n, e, h, bulge));
                }
            }
        }

        [Fact]
        public void ReadsLayers()
        {
            // The second layer gives every field a different value, so two outputs swapped by
            // position would fail the comparison.
            LayerTableRecord[] layers = { new LayerTableRecord { Name = "0", Color = 7 }, new LayerTableRecord { Name = "Hidden", Color = 1, LineStyle = 2, LineWidth = 3, PointSymbol = 4, AreaFillStyle = 5, AreaTransparency = 60, IsHidden = true } };
            int hSession = Start(layers);
            CSelvatroCivil3DImportWrapper.Layer_GetObjectIdCollection(hSession, out IEnumerator array);
            AssertHandles(layers, array);
            foreach (LayerTableRecord l in layers)
            {
                CSelvatroCivil3DImportWrapper.Layer_Get(hSession, l.Handle, out string name, out int color, out int style, out int width, out int symbol, out int fill, out int transparency, out bool hidden);
                Assert.Equal((l.Name, l.Color, l.LineStyle, l.LineWidth, l.PointSymbol, l.AreaFillStyle, l.AreaTransparency, l.IsHidden), (name, color, style, width, symbol, fill, transparency, hidden));
            }
        }

        [Fact]
        public void ReadsPolyfaceMeshes()
        {
            PolyFaceMesh[] meshes =
            {
                new PolyFaceMesh { Name = "M1", LayerName = "Mesh", Color = 3, Vertices = new[] { V(0, 0, 0), V(1, 0, 1), V(0, 1, 2) }, Faces = new[] { new short[] { 1, 2, 3, 0 } } },
                new PolyFaceMesh { Name = "M2", LayerName = "Mesh", Color = 4, Vertices = new[] { V(0, 0, 5), V(2, 0, 5), V(2, 2, 6), V(0, 2, 6) }, Faces = new[] { new short[] { 1, 2, 3, 0 }, new short[] { 1, 3, 4, 0 } } },
            };
            int hSession = Start(meshes);
            CSelvatroCivil3DImportWrapper.PolyFaceMesh_GetObjectIdCollection(hSession, out IEnumerator array);
            AssertHandles(meshes, array);
            foreach (PolyFaceMesh m in meshes)
            {
                CSelvatroCivil3DImportWrapper.PolyFaceMesh_Get(hSession, m.Handle, out string name, out string layer, out int vertices, out int faces, out int color);
                Assert.Equal((m.Name, m.LayerName, m.Vertices.Length, m.Faces.Length, m.Color), (name, layer, vertices, faces, color));
                for (int i = 0; i < vertices; i++)
                {
                    CSelvatroCivil3DImportWrapper.PolyFaceMesh_GetVertex(hSession, m.Handle, i, out double n, out double e, out double h);
                    Assert.Equal((m.Vertices[i].N, m.Vertices[i].E, m.Vertices[i].H), (n, e, h));
                }
                for (int i = 0; i < faces; i++)
                {
                    CSelvatroCivil3DImportWrapper.PolyFaceMesh_GetFace(hSession, m.Handle, i, out short v0, out short v1, out short v2, out short v3);
                    // The four shorts are compared as an array with the stored face, element by
                    // element.
                    Assert.Equal(m.Faces[i], new[] { v0, v1, v2, v3 });
                }
            }
        }

        [Fact]
        public void Reads3DFaces()
        {
            Face[] faces =
            {
                new Face { Name = "F1", LayerName = "Faces", Color = 5, Vertices = new[] { V(0, 0, 0), V(1, 0, 0), V(1, 1, 1), V(0, 1, 1) } },
                new Face { Name = "F2", LayerName = "Faces", Color = 6, Vertices = new[] { V(2, 2, 2), V(3, 2, 2), V(3, 3, 3), V(3, 3, 3) } },
            };
            int hSession = Start(faces);
            CSelvatroCivil3DImportWrapper.Face3D_GetObjectIdCollection(hSession, out IEnumerator array);
            AssertHandles(faces, array);
            foreach (Face f in faces)
            {
                CSelvatroCivil3DImportWrapper.Face3D_Get(hSession, f.Handle, out string name, out string layer, out int color);
                Assert.Equal((f.Name, f.LayerName, f.Color), (name, layer, color));
                // The index is a short because Face3D_GetVertex takes one. There are always four
                // corners.
                for (short i = 0; i < 4; i++)
                {
                    CSelvatroCivil3DImportWrapper.Face3D_GetVertex(hSession, f.Handle, i, out double n, out double e, out double h);
                    Assert.Equal((f.Vertices[i].N, f.Vertices[i].E, f.Vertices[i].H), (n, e, h));
                }
            }
        }

        [Fact]
        public void ReadsArcs()
        {
            // Each arc gives each field a different value, so swapped outputs such as start and
            // end angle would be caught.
            Arc[] arcs = { new Arc { Name = "A1", LayerName = "Arcs", CenterN = 1, CenterE = 2, CenterH = 3, StartAngle = 0.1, EndAngle = 1.2, Radius = 4, Color = 1, Style = 2, Width = 3 }, new Arc { Name = "A2", LayerName = "0", CenterN = -1, CenterE = -2, CenterH = 0, StartAngle = 3, EndAngle = 6, Radius = 0.5, Color = 4, Style = 5, Width = 6 } };
            int hSession = Start(arcs);
            CSelvatroCivil3DImportWrapper.Arc_GetObjectIdCollection(hSession, out IEnumerator array);
            AssertHandles(arcs, array);
            foreach (Arc a in arcs)
            {
                CSelvatroCivil3DImportWrapper.Arc_Get(hSession, a.Handle, out string name, out string layer, out double n, out double e, out double h, out double start, out double end, out double radius, out int color, out int style, out int width);
                Assert.Equal((a.Name, a.LayerName, a.CenterN, a.CenterE, a.CenterH, a.StartAngle, a.EndAngle, a.Radius, a.Color, a.Style, a.Width), (name, layer, n, e, h, start, end, radius, color, style, width));
            }
        }

        [Fact]
        public void ReadsCircles()
        {
            Circle[] circles = { new Circle { Name = "C1", LayerName = "Circles", CenterN = 1, CenterE = 2, CenterH = 3, Radius = 4, Color = 1, Style = 2, Width = 3 }, new Circle { Name = "C2", LayerName = "0", CenterN = 5, CenterE = 6, CenterH = 7, Radius = 8, Color = 4, Style = 5, Width = 6 } };
            int hSession = Start(circles);
            CSelvatroCivil3DImportWrapper.Circle_GetObjectIdCollection(hSession, out IEnumerator array);
            AssertHandles(circles, array);
            foreach (Circle c in circles)
            {
                CSelvatroCivil3DImportWrapper.Circle_Get(hSession, c.Handle, out string name, out string layer, out double n, out double e, out double h, out double radius, out int color, out int style, out int width);
                Assert.Equal((c.Name, c.LayerName, c.CenterN, c.CenterE, c.CenterH, c.Radius, c.Color, c.Style, c.Width), (name, layer, n, e, h, radius, color, style, width));
            }
        }

        [Fact]
        public void ReadsLines()
        {
            Line[] lines = { new Line { Name = "L1", LayerName = "Lines", StartN = 1, StartE = 2, StartH = 3, EndN = 4, EndE = 5, EndH = 6, Color = 1, Style = 2, Width = 3 }, new Line { Name = "L2", LayerName = "0", StartN = -1, StartE = -2, StartH = -3, EndN = 7, EndE = 8, EndH = 9, Color = 4, Style = 5, Width = 6 } };
            int hSession = Start(lines);
            CSelvatroCivil3DImportWrapper.Line_GetObjectIdCollection(hSession, out IEnumerator array);
            AssertHandles(lines, array);
            foreach (Line l in lines)
            {
                CSelvatroCivil3DImportWrapper.Line_Get(hSession, l.Handle, out string name, out string layer, out double sn, out double se, out double sh, out double en, out double ee, out double eh, out int color, out int style, out int width);
                Assert.Equal((l.Name, l.LayerName, l.StartN, l.StartE, l.StartH, l.EndN, l.EndE, l.EndH, l.Color, l.Style, l.Width), (name, layer, sn, se, sh, en, ee, eh, color, style, width));
            }
        }

        [Fact]
        public void ReadsTinSurfaces()
        {
            // The surfaces have 3 and 4 vertices, so the count comes from each surface rather than
            // a fixed number.
            TinSurface[] surfaces = { new TinSurface { Name = "EG", LayerName = "Surfaces", Vertices = new[] { V(0, 0, 10), V(10, 0, 11), V(0, 10, 12) } }, new TinSurface { Name = "FG", LayerName = "Design", Vertices = new[] { V(1, 1, 1), V(2, 1, 2), V(1, 2, 3), V(2, 2, 4) } } };
            int hSession = Start(surfaces);
            CSelvatroCivil3DImportWrapper.Surface_GetObjectIdCollection(hSession, out IEnumerator array);
            AssertHandles(surfaces, array);
            foreach (TinSurface s in surfaces)
            {
                CSelvatroCivil3DImportWrapper.Surface_Get(hSession, s.Handle, out string name, out string layer, out int count);
                Assert.Equal((s.Name, s.LayerName, s.Vertices.Length), (name, layer, count));
                // The whole-array read must agree in length with the count and, in the loop, with
                // each per-index read.
                TinSurfaceVertex[] all = CSelvatroCivil3DImportWrapper.Surface_GetVertices(hSession, s.Handle);
                Assert.Equal(count, all.Length);
                for (int i = 0; i < count; i++)
                {
                    CSelvatroCivil3DImportWrapper.Surface_GetVertex(hSession, s.Handle, i, out double n, out double e, out double h);
                    Assert.Equal((s.Vertices[i].N, s.Vertices[i].E, s.Vertices[i].H), (n, e, h));
                    Assert.Equal((n, e, h), (all[i].N, all[i].E, all[i].H));
                }
            }
        }

        [Fact]
        public void ReadsTexts()
        {
            DBText[] texts = { new DBText { Text = "Station 1+00", LayerName = "Annotation", N = 1, E = 2, H = 3, TextHeight = 2.5, RotationAngle = 0.7, InsertionStyle = 1, Color = 2 }, new DBText { Text = "EG", LayerName = "0", N = 4, E = 5, H = 6, TextHeight = 1, RotationAngle = 0, InsertionStyle = 4, Color = 256 } };
            int hSession = Start(texts);
            CSelvatroCivil3DImportWrapper.Text_GetObjectIdCollection(hSession, out IEnumerator array);
            AssertHandles(texts, array);
            foreach (DBText t in texts)
            {
                CSelvatroCivil3DImportWrapper.Text_Get(hSession, t.Handle, out string text, out string layer, out double n, out double e, out double h, out double height, out double rotation, out int insertion, out int color);
                Assert.Equal((t.Text, t.LayerName, t.N, t.E, t.H, t.TextHeight, t.RotationAngle, t.InsertionStyle, t.Color), (text, layer, n, e, h, height, rotation, insertion, color));
            }
        }

        [Fact]
        public void WithNoAutoCadRunningCallsLeaveTheirSentinels()
        {
            // No Start here, so no AutoCAD runs. Session 1 and handle 0x201 are just plausible
            // values the calls never get to use.
            CSelvatroCivil3DImportWrapper.Point_GetObjectIdCollection(1, out IEnumerator array);
            Assert.Null(array);
            CSelvatroCivil3DImportWrapper.Point_Get(1, 0x201, out string name, out string layer, out double n, out double e, out double h, out int color);
            // ValueTuple equality compares doubles with Equals, which treats NaN as equal to NaN,
            // so the NaN sentinels can be asserted this way. Point_Get's colour sentinel is -1.
            Assert.Equal(("", "", double.NaN, double.NaN, double.NaN, -1), (name, layer, n, e, h, color));
            CSelvatroCivil3DImportWrapper.PolyFaceMesh_GetFace(1, 0x201, 0, out short v0, out short v1, out short v2, out short v3);
            Assert.Equal(new short[] { -1, -1, -1, -1 }, new[] { v0, v1, v2, v3 });
            // When no AutoCAD runs, the all-at-once reader is expected to return null rather than
            // an empty array.
            Assert.Null(CSelvatroCivil3DImportWrapper.Surface_GetVertices(1, 0x201));
            CSelvatroCivil3DSettingsWrapper.Settings_GetDistanceUnits(1, out int units);
            Assert.Equal(0, units);
            // No AutoCAD running is expected to produce no trace at all, unlike a failed call.
            Assert.Equal("", trace.ToString());
        }

        [Fact]
        public void AFailedCallIsTracedWithItsNameAndLeavesTheSentinels()
        {
            // The only object is a Line, which gets handle 0x201.
            int hSession = Start(new Line { Name = "L1", StartN = 1 });
            CSelvatroCivil3DImportWrapper.Arc_Get(hSession, drawing.Objects[0].Handle, out string name, out string layer, out double n, out double e, out double h, out double start, out double end, out double radius, out int color, out int style, out int width);
            // Here the int sentinels are 0, unlike Point_Get's -1 colour, so each wrapper method
            // has its own sentinel values.
            Assert.Equal(("", "", double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, 0, 0, 0), (name, layer, n, e, h, start, end, radius, color, style, width));
            // StartsWith works because this is the first line traced in the test, and it carries
            // the wrapper method's name.
            Assert.StartsWith("Arc_Get failed: ", trace.ToString());
            Assert.Equal(-1, CSelvatroCivil3DSessionWrapper.Session_Open("NotOpen.dwg"));
            // This failure comes second in the trace, hence Contains. It is named after the
            // plugin's OpenSession method, not Session_Open.
            Assert.Contains("OpenSession failed: ", trace.ToString());
        }
    }
}
