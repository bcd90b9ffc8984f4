// Stand-in for the import/export plugin loaded in AutoCAD Civil 3D 2018, which can't run here:
// the classes that the library's ProgIDs name, doing their work on the stand-in drawing. See
// README.md.
using System;
using System.Collections;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Interop;

namespace SelvatroToCivil3DPlugin
{
    // The wrappers cast to these and call their methods by name, so they declare no members.
    public interface ISelvatroToCivil3DImportExportPlugin
    {
    }

    public interface ISelvatroToCivil3DConnectSession
    {
    }

    public interface ISelvatroToCivil3DSettings
    {
    }

    public class TinSurfaceVertex
    {
        public double N, E, H;
    }
}

namespace SelvatroToCivil3DPlugin2018
{
    using SelvatroToCivil3DPlugin;

    /// <summary>
    /// A session on an open drawing. As in AutoCAD, reading the drawing needs the transaction open
    /// and changing it needs the document lock.
    /// </summary>
    internal class Session
    {
        public AcadDocument Document;
        public bool Locked;
        public bool InTransaction;

        internal static AcadApplication Acad()
        {
            return (AcadApplication)Autodesk.AutoCAD.ApplicationServices.Application.AcadApplication;
        }

        internal static Session Get(int hSession)
        {
            return Acad().Sessions[hSession];
        }

        internal static AcadDocument Reading(int hSession)
        {
            Session session = Get(hSession);
            if (!session.InTransaction)
                throw new InvalidOperationException("No transaction is open in session " + hSession);
            return session.Document;
        }

        internal static AcadDocument Changing(int hSession)
        {
            Session session = Get(hSession);
            if (!session.Locked)
                throw new InvalidOperationException("The drawing of session " + hSession + " is not locked");
            return session.Document;
        }
    }

    public class CSelvatroToCivil3dConnectSessionImpl2018 : ISelvatroToCivil3DConnectSession
    {
        public int OpenSession(string documentName)
        {
            AcadApplication acad = Session.Acad();
            Session session = new Session { Document = acad.Documents.First(d => d.Name == documentName) };
            acad.Sessions.Add(++acad.LastSession, session);
            return acad.LastSession;
        }

        public void CloseSession(int hSession)
        {
            if (!Session.Acad().Sessions.Remove(hSession))
                throw new ArgumentException("No session " + hSession);
        }

        public void OpenDocumentLock(int hSession)
        {
            Session.Get(hSession).Locked = true;
        }

        public void CloseDocumentLock(int hSession)
        {
            Session.Get(hSession).Locked = false;
        }

        public void OpenTransaction(int hSession)
        {
            Session.Get(hSession).InTransaction = true;
        }

        public void CloseTransaction(int hSession)
        {
            Session.Get(hSession).InTransaction = false;
        }
    }

    public class CSelvatroToCivil3DSettingsImpl2018 : ISelvatroToCivil3DSettings
    {
        public void Settings_SetDistanceUnits(int hSession, int units)
        {
            Session.Changing(hSession).DistanceUnits = units;
        }

        public void Settings_SetAngleUnits(int hSession, int units)
        {
            Session.Changing(hSession).AngleUnits = units;
        }

        public void GlobalSettings_SetTextSize(int hSession, double text_size)
        {
            Session.Changing(hSession).TextSize = text_size;
        }

        public void Settings_GetDistanceUnits(int hSession, out int units)
        {
            units = Session.Get(hSession).Document.DistanceUnits;
        }

        public void Settings_GetAngleUnits(int hSession, out int units)
        {
            units = Session.Get(hSession).Document.AngleUnits;
        }
    }

    public class CSelvatroToCivil3DImportExportPluginImpl2018 : ISelvatroToCivil3DImportExportPlugin
    {
        static IEnumerator Handles<T>(int hSession) where T : DBObject
        {
            return Session.Reading(hSession).Objects.OfType<T>().Select(o => (object)o.Handle).ToArray().GetEnumerator();
        }

        // Throws for an unknown handle, and for a handle of another kind.
        static T Get<T>(int hSession, long handle) where T : DBObject
        {
            return (T)Session.Reading(hSession).Objects.Single(o => o.Handle == handle);
        }

        static void Read(Vertex vertex, out double n, out double e, out double h)
        {
            n = vertex.N;
            e = vertex.E;
            h = vertex.H;
        }

        public void Point_GetObjectIdCollection(int hSession, out IEnumerator array)
        {
            array = Handles<DBPoint>(hSession);
        }

        public void Point_Get(int hSession, long handle, out string name, out string layer_name, out double n, out double e, out double h, out int color)
        {
            DBPoint point = Get<DBPoint>(hSession, handle);
            name = point.Name;
            layer_name = point.LayerName;
            n = point.N;
            e = point.E;
            h = point.H;
            color = point.Color;
        }

        public void AeccPoint_GetObjectIdCollection(int hSession, out IEnumerator array)
        {
            array = Handles<CogoPoint>(hSession);
        }

        public void AeccPoint_Get(int hSession, long handle, out string name, out string layer_name, out double n, out double e, out double h, out string raw_description)
        {
            CogoPoint point = Get<CogoPoint>(hSession, handle);
            name = point.Name;
            layer_name = point.LayerName;
            n = point.N;
            e = point.E;
            h = point.H;
            raw_description = point.RawDescription;
        }

        public void Polyline_GetObjectIdCollection(int hSession, out IEnumerator array)
        {
            array = Handles<Polyline>(hSession);
        }

        public void Polyline_Get(int hSession, long handle, out string name, out string layer_name, out int color, out int style, out int width, out bool is3d, out bool is_closed, out int point_count)
        {
            Polyline polyline = Get<Polyline>(hSession, handle);
            name = polyline.Name;
            layer_name = polyline.LayerName;
            color = polyline.Color;
            style = polyline.Style;
            width = polyline.Width;
            is3d = polyline.Is3d;
            is_closed = polyline.IsClosed;
            point_count = polyline.Vertices.Length;
        }

        public void Polyline_GetPoint(int hSession, long handle, int point_id, bool is3d, out double n, out double e, out double h, out double bulge)
        {
            Polyline polyline = Get<Polyline>(hSession, handle);
            // A 2D and a 3D polyline are of other kinds, so the caller's is3d has to fit.
            if (polyline.Is3d != is3d)
                throw new InvalidCastException("Polyline " + handle + " is not " + (is3d ? "3D" : "2D"));
            Read(polyline.Vertices[point_id], out n, out e, out h);
            bulge = polyline.Vertices[point_id].Bulge;
        }

        public void Layer_GetObjectIdCollection(int hSession, out IEnumerator array)
        {
            array = Handles<LayerTableRecord>(hSession);
        }

        public void Layer_Get(int hSession, long layer_id, out string name, out int color, out int line_style, out int line_width, out int point_symbol, out int area_fill_style, out int area_transparency, out bool is_hidden)
        {
            LayerTableRecord layer = Get<LayerTableRecord>(hSession, layer_id);
            name = layer.Name;
            color = layer.Color;
            line_style = layer.LineStyle;
            line_width = layer.LineWidth;
            point_symbol = layer.PointSymbol;
            area_fill_style = layer.AreaFillStyle;
            area_transparency = layer.AreaTransparency;
            is_hidden = layer.IsHidden;
        }

        public void PolyFaceMesh_GetObjectIdCollection(int hSession, out IEnumerator array)
        {
            array = Handles<PolyFaceMesh>(hSession);
        }

        public void PolyFaceMesh_Get(int hSession, long mesh_id, out string name, out string layer_name, out int vertex_count, out int face_count, out int color)
        {
            PolyFaceMesh mesh = Get<PolyFaceMesh>(hSession, mesh_id);
            name = mesh.Name;
            layer_name = mesh.LayerName;
            vertex_count = mesh.Vertices.Length;
            face_count = mesh.Faces.Length;
            color = mesh.Color;
        }

        public void PolyFaceMesh_GetVertex(int hSession, long mesh_id, int vertex_id, out double n, out double e, out double h)
        {
            Read(Get<PolyFaceMesh>(hSession, mesh_id).Vertices[vertex_id], out n, out e, out h);
        }

        public void PolyFaceMesh_GetFace(int hSession, long mesh_id, int face_id, out short v0, out short v1, out short v2, out short v3)
        {
            short[] face = Get<PolyFaceMesh>(hSession, mesh_id).Faces[face_id];
            v0 = face[0];
            v1 = face[1];
            v2 = face[2];
            v3 = face[3];
        }

        public void Face3D_GetObjectIdCollection(int hSession, out IEnumerator array)
        {
            array = Handles<Face>(hSession);
        }

        public void Face3D_Get(int hSession, long face_id, out string name, out string layer_name, out int color)
        {
            Face face = Get<Face>(hSession, face_id);
            name = face.Name;
            layer_name = face.LayerName;
            color = face.Color;
        }

        public void Face3D_GetVertex(int hSession, long face_id, short vertex_id, out double n, out double e, out double h)
        {
            Read(Get<Face>(hSession, face_id).Vertices[vertex_id], out n, out e, out h);
        }

        public void Arc_GetObjectIdCollection(int hSession, out IEnumerator array)
        {
            array = Handles<Arc>(hSession);
        }

        public void Arc_Get(int hSession, long id, out string name, out string layer_name, out double center_n, out double center_e, out double center_h, out double start_angle, out double end_angle, out double radius, out int color, out int style, out int width)
        {
            Arc arc = Get<Arc>(hSession, id);
            name = arc.Name;
            layer_name = arc.LayerName;
            center_n = arc.CenterN;
            center_e = arc.CenterE;
            center_h = arc.CenterH;
            start_angle = arc.StartAngle;
            end_angle = arc.EndAngle;
            radius = arc.Radius;
            color = arc.Color;
            style = arc.Style;
            width = arc.Width;
        }

        public void Circle_GetObjectIdCollection(int hSession, out IEnumerator array)
        {
            array = Handles<Circle>(hSession);
        }

        public void Circle_Get(int hSession, long id, out string name, out string layer_name, out double center_n, out double center_e, out double center_h, out double radius, out int color, out int style, out int width)
        {
            Circle circle = Get<Circle>(hSession, id);
            name = circle.Name;
            layer_name = circle.LayerName;
            center_n = circle.CenterN;
            center_e = circle.CenterE;
            center_h = circle.CenterH;
            radius = circle.Radius;
            color = circle.Color;
            style = circle.Style;
            width = circle.Width;
        }

        public void Line_GetObjectIdCollection(int hSession, out IEnumerator array)
        {
            array = Handles<Line>(hSession);
        }

        public void Line_Get(int hSession, long id, out string name, out string layer_name, out double start_n, out double start_e, out double start_h, out double end_n, out double end_e, out double end_h, out int color, out int style, out int width)
        {
            Line line = Get<Line>(hSession, id);
            name = line.Name;
            layer_name = line.LayerName;
            start_n = line.StartN;
            start_e = line.StartE;
            start_h = line.StartH;
            end_n = line.EndN;
            end_e = line.EndE;
            end_h = line.EndH;
            color = line.Color;
            style = line.Style;
            width = line.Width;
        }

        public void Surface_GetObjectIdCollection(int hSession, out IEnumerator array)
        {
            array = Handles<TinSurface>(hSession);
        }

        public void Surface_Get(int hSession, long id, out string name, out string layer_name, out int vertex_count)
        {
            TinSurface surface = Get<TinSurface>(hSession, id);
            name = surface.Name;
            layer_name = surface.LayerName;
            vertex_count = surface.Vertices.Length;
        }

        public void Surface_GetVertex(int hSession, long id, int vertex_id, out double n, out double e, out double h)
        {
            Read(Get<TinSurface>(hSession, id).Vertices[vertex_id], out n, out e, out h);
        }

        public TinSurfaceVertex[] Surface_GetVertices(int hSession, long id)
        {
            return Get<TinSurface>(hSession, id).Vertices.Select(v => new TinSurfaceVertex { N = v.N, E = v.E, H = v.H }).ToArray();
        }

        public void Text_GetObjectIdCollection(int hSession, out IEnumerator array)
        {
            array = Handles<DBText>(hSession);
        }

        public void Text_Get(int hSession, long id, out string text, out string layer_name, out double n, out double e, out double h, out double text_height, out double rotation_angle, out int insertion_style, out int color)
        {
            DBText dbText = Get<DBText>(hSession, id);
            text = dbText.Text;
            layer_name = dbText.LayerName;
            n = dbText.N;
            e = dbText.E;
            h = dbText.H;
            text_height = dbText.TextHeight;
            rotation_angle = dbText.RotationAngle;
            insertion_style = dbText.InsertionStyle;
            color = dbText.Color;
        }
    }
}
