// Stand-in for AutoCAD Civil 3D 2018, which can't run here: the running application and the
// drawings open in it, with no more than the plugin and the library call. See README.md.
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public static class Application
    {
        /// <summary>
        /// The AutoCAD that runs now, null while none runs. Whoever starts the stand-in sets it.
        /// </summary>
        public static object AcadApplication { get; set; }
    }
}

namespace Autodesk.AutoCAD.Interop
{
    public class AcadApplication
    {
        public readonly List<AcadDocument> Documents = new List<AcadDocument>();

        // Each GetInterfaceObject call makes a new plugin object, so the plugin's sessions are
        // kept here, as long as this AutoCAD runs.
        internal readonly Dictionary<int, SelvatroToCivil3DPlugin2018.Session> Sessions = new Dictionary<int, SelvatroToCivil3DPlugin2018.Session>();
        internal int LastSession;

        /// <summary>
        /// A new object of the loaded class whose full name is the ProgID, ignoring case as COM
        /// does. Throws when no class answers it.
        /// </summary>
        public object GetInterfaceObject(string progId)
        {
            return Activator.CreateInstance(Type.GetType(progId, true, true));
        }
    }

    /// <summary>
    /// A drawing open in AutoCAD: its settings and its objects, each with a handle unique in it.
    /// </summary>
    public class AcadDocument
    {
        public string Name;
        public int DistanceUnits;
        public int AngleUnits;
        public double TextSize;
        public readonly List<Autodesk.AutoCAD.DatabaseServices.DBObject> Objects = new List<Autodesk.AutoCAD.DatabaseServices.DBObject>();
        long lastHandle = 0x200;

        public AcadDocument(string name)
        {
            Name = name;
        }

        public AcadDocument Add(params Autodesk.AutoCAD.DatabaseServices.DBObject[] objects)
        {
            foreach (Autodesk.AutoCAD.DatabaseServices.DBObject o in objects)
            {
                o.Handle = ++lastHandle;
                Objects.Add(o);
            }
            return this;
        }
    }
}
