// Stand-in for AutoCAD Civil 3D 2018, which can't run here: the objects of a drawing, with
// exactly the fields that the plugin's readers give out. See README.md.
namespace Autodesk.AutoCAD.DatabaseServices
{
    public abstract class DBObject
    {
        /// <summary>
        /// Here Handle is a writable long that AcadDocument.Add assigns, unlike AutoCAD, where
        /// DBObject.Handle is a read-only Handle struct that the database assigns.
        /// </summary>
        public long Handle;
    }

    public abstract class Entity : DBObject
    {
        public string Name = "";
        public string LayerName = "";
    }

    public class Vertex
    {
        public double N, E, H;
    }

    public class PolylineVertex : Vertex
    {
        public double Bulge;
    }

    public class LayerTableRecord : DBObject
    {
        public string Name = "";
        public int Color, LineStyle, LineWidth, PointSymbol, AreaFillStyle, AreaTransparency;
        public bool IsHidden;
    }

    public class DBPoint : Entity
    {
        public double N, E, H;
        public int Color;
    }

    public class CogoPoint : Entity
    {
        public double N, E, H;
        public string RawDescription = "";
    }

    public class Polyline : Entity
    {
        public int Color, Style, Width;
        public bool Is3d, IsClosed;
        public PolylineVertex[] Vertices = new PolylineVertex[0];
    }

    public class PolyFaceMesh : Entity
    {
        public int Color;
        public Vertex[] Vertices = new Vertex[0];
        // Each face is four indices into Vertices.
        public short[][] Faces = new short[0][];
    }

    public class Face : Entity
    {
        public int Color;
        public Vertex[] Vertices = new Vertex[4];
    }

    public class Arc : Entity
    {
        public double CenterN, CenterE, CenterH, StartAngle, EndAngle, Radius;
        public int Color, Style, Width;
    }

    public class Circle : Entity
    {
        public double CenterN, CenterE, CenterH, Radius;
        public int Color, Style, Width;
    }

    public class Line : Entity
    {
        public double StartN, StartE, StartH, EndN, EndE, EndH;
        public int Color, Style, Width;
    }

    public class TinSurface : Entity
    {
        public Vertex[] Vertices = new Vertex[0];
    }

    public class DBText : DBObject
    {
        public string Text = "";
        public string LayerName = "";
        public double N, E, H, TextHeight, RotationAngle;
        public int InsertionStyle, Color;
    }
}
