namespace SelvatroCivil3DUtils
{
    public static class Services
    {
        /// <summary>
        /// The AutoCAD application object that runs now, or null while none runs.
        /// </summary>
        public static Autodesk.AutoCAD.Interop.AcadApplication GetAcadInstance()
        {
            return Autodesk.AutoCAD.ApplicationServices.Application.AcadApplication as Autodesk.AutoCAD.Interop.AcadApplication;
        }
    }
}
