/*
 * Reads drawing entities (points, Aecc points, polylines, layers, polyface meshes, 3D faces, arcs,
 * circles, lines, surfaces and texts) by forwarding each call, by method name, to a plugin object
 * created inside the running AutoCAD application. Every reader packs its inputs and preset outputs
 * into one object array and hands it to Wrapper.WrapperMethodCall. It then reads the outputs back
 * from the same array slots, which reflection fills in for by-reference parameters. Each entity
 * kind has a collection call that yields an enumerator, and a per-item call that takes the session
 * and a long id. Failures are swallowed by the wrapper, so callers see the preset values rather
 * than an exception.
 */
using System;
using System.Collections.Generic;

using SelvatroToCivil3DPlugin;
using SelvatroCivil3DUtils;

namespace PellaNex
{
    /// <summary>
    /// Stateless façade: every method targets the same implementation ProgID and differs only in
    /// the method name and the slot layout of its parameter array.
    /// </summary>
    public static class CSelvatroCivil3DImportWrapper
    {
        /// <summary>
        /// Outputs are preset first for two reasons: C# requires out parameters to be assigned
        /// before they are boxed into the array, and a failed call then returns recognisable
        /// values. For example, with no AutoCAD instance, n, e and h come back NaN, name and
        /// layer_name empty, and color -1.
        /// </summary>
        public static void Point_Get(int hSession, long handle, out string name, out string layer_name, out double n, out double e, out double h, out int color)
        {
            name = System.String.Empty;
            layer_name = System.String.Empty;
            n = System.Double.NaN;
            e = System.Double.NaN;
            h = System.Double.NaN;
            color = -1;
            // Boxing copies each value, so the call updates only these array slots, never the
            // locals, which is why every output is read back below. Slot order must match the
            // plugin method's signature exactly.
            object[] parameters = new object[] {hSession, handle, name, layer_name, n, e, h, color};
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DImportExportPlugin>("SelvatroToCivil3DPlugin2018.CSelvatroToCivil3DImportExportPluginImpl2018", "Point_Get", parameters);
            // An unboxing cast needs the slot to hold exactly the boxed type (string, double or
            // int here). Any other type throws InvalidCastException at this line, outside the
            // wrapper's try.
            name = (System.String)parameters[2];
            layer_name = (System.String)parameters[3];
            n = (System.Double)parameters[4];
            e = (System.Double)parameters[5];
            h = (System.Double)parameters[6];
            color = (System.Int32)parameters[7];
        }

        /// <summary>
        /// The enumerator comes back through slot 1. When the call fails the slot still holds null,
        /// so callers must test array for null before calling MoveNext.
        /// </summary>
        public static void Point_GetObjectIdCollection(int hSession, out System.Collections.IEnumerator array)
        {
            array = null;
            object[] parameters = new object[] {hSession, array};
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DImportExportPlugin>("SelvatroToCivil3DPlugin2018.CSelvatroToCivil3DImportExportPluginImpl2018", "Point_GetObjectIdCollection", parameters);
            array = (System.Collections.IEnumerator)parameters[1];
        }

        /// <summary>
        /// Same layout as Point_Get except that slot 7 carries raw_description, a string preset to
        /// empty, in place of an int color.
        /// </summary>
        public static void AeccPoint_Get(int hSession, long handle, out string name, out string layer_name, out double n, out double e, out double h, out string raw_description)
        {
            name = System.String.Empty;
            layer_name = System.String.Empty;
            n = System.Double.NaN;
            e = System.Double.NaN;
            h = System.Double.NaN;
            raw_description = System.String.Empty;
            // Inputs sit in slots 0–1 and outputs in 2–7, so the read-back starts at index 2.
            object[] parameters = new object[] {hSession, handle, name, layer_name, n, e, h, raw_description};
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DImportExportPlugin>("SelvatroToCivil3DPlugin2018.CSelvatroToCivil3DImportExportPluginImpl2018", "AeccPoint_Get", parameters);
            name = (System.String)parameters[2];
            layer_name = (System.String)parameters[3];
            n = (System.Double)parameters[4];
            e = (System.Double)parameters[5];
            h = (System.Double)parameters[6];
            raw_description = (System.String)parameters[7];
        }

        /// <summary>
        /// Same pattern as Point_GetObjectIdCollection: null stays in slot 1 if the call does not
        /// run.
        /// </summary>
        public static void AeccPoint_GetObjectIdCollection(int hSession, out System.Collections.IEnumerator array)
        {
            array = null;
            object[] parameters = new object[] {hSession, array};
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DImportExportPlugin>("SelvatroToCivil3DPlugin2018.CSelvatroToCivil3DImportExportPluginImpl2018", "AeccPoint_GetObjectIdCollection", parameters);
            array = (System.Collections.IEnumerator)parameters[1];
        }

        /// <summary>
        /// Enumerator of polyline ids, returned through slot 1 and null on failure.
        /// </summary>
        public static void Polyline_GetObjectIdCollection(int hSession, out System.Collections.IEnumerator array)
        {
            array = null;
            object[] parameters = new object[] {hSession, array};
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DImportExportPlugin>("SelvatroToCivil3DPlugin2018.CSelvatroToCivil3DImportExportPluginImpl2018", "Polyline_GetObjectIdCollection", parameters);
            array = (System.Collections.IEnumerator)parameters[1];
        }

        /// <summary>
        /// Returns header data only; coordinates come one vertex at a time from Polyline_GetPoint.
        /// On failure point_count stays 0, so a loop from 0 to point_count - 1 runs zero times;
        /// color falls back to -1 and style and width to 0.
        /// </summary>
        public static void Polyline_Get(int hSession, long handle, out string name, out string layer_name, out int color, out int style, out int width, out bool is3d, out bool is_closed, out int point_count)
        {
            name = System.String.Empty;
            layer_name = System.String.Empty;
            color = -1;
            style = 0;
            width = 0;
            is3d = false;
            is_closed = false;
            point_count = 0;
            // Ten slots: session and handle in 0–1, then eight outputs in 2–9, mixing strings,
            // ints and bools that must each unbox to their exact type.
            object[] parameters = new object[] {hSession, handle, name, layer_name, color, style, width, is3d, is_closed, point_count};
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DImportExportPlugin>("SelvatroToCivil3DPlugin2018.CSelvatroToCivil3DImportExportPluginImpl2018", "Polyline_Get", parameters);
            name = (System.String)parameters[2];
            layer_name = (System.String)parameters[3];
            color = (System.Int32)parameters[4];
            style = (System.Int32)parameters[5];
            width = (System.Int32)parameters[6];
            is3d = (System.Boolean)parameters[7];
            is_closed = (System.Boolean)parameters[8];
            point_count = (System.Int32)parameters[9];
        }

        /// <summary>
        /// Takes the is3d flag as an input, so the bool reported by Polyline_Get can be passed
        /// straight through. Inputs fill slots 0–3 and outputs 4–7; a failed call leaves n, e, h
        /// and bulge all NaN.
        /// </summary>
        public static void Polyline_GetPoint(int hSession, long handle, int point_id, bool is3d, out double n, out double e, out double h, out double bulge)
        {
            n = System.Double.NaN;
            e = System.Double.NaN;
            h = System.Double.NaN;
            bulge = System.Double.NaN;
            object[] parameters = new object[] {hSession, handle, point_id, is3d, n, e, h, bulge};
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DImportExportPlugin>("SelvatroToCivil3DPlugin2018.CSelvatroToCivil3DImportExportPluginImpl2018", "Polyline_GetPoint", parameters);
            n = (System.Double)parameters[4];
            e = (System.Double)parameters[5];
            h = (System.Double)parameters[6];
            bulge = (System.Double)parameters[7];
        }

        /// <summary>
        /// Enumerator of layer ids for Layer_Get, null if the call fails.
        /// </summary>
        public static void Layer_GetObjectIdCollection(int hSession, out System.Collections.IEnumerator array)
        {
            array = null;
            object[] parameters = new object[] {hSession, array};
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DImportExportPlugin>("SelvatroToCivil3DPlugin2018.CSelvatroToCivil3DImportExportPluginImpl2018", "Layer_GetObjectIdCollection", parameters);
            array = (System.Collections.IEnumerator)parameters[1];
        }

        /// <summary>
        /// Keyed by a numeric layer_id, whereas the entity readers report only a layer_name string,
        /// so layer records can be related to entities through the name this returns. Preset
        /// fallbacks are -1 for color, 0 for the style and symbol values, and false for is_hidden.
        /// </summary>
        public static void Layer_Get(int hSession, long layer_id, out string name, out int color, out int line_style, out int line_width, out int point_symbol, out int area_fill_style, out int area_transparency, out bool is_hidden)
        {
            name = System.String.Empty;
            color = -1;
            line_style = 0;
            line_width = 0;
            point_symbol = 0;
            area_fill_style = 0;
            area_transparency = 0;
            is_hidden = false;
            // Outputs occupy slots 2–9 in signature order; reordering this array without changing
            // the read-back indices would shift every value by one.
            object[] parameters = new object[] {hSession, layer_id, name, color, line_style, line_width, point_symbol, area_fill_style, area_transparency, is_hidden};
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DImportExportPlugin>("SelvatroToCivil3DPlugin2018.CSelvatroToCivil3DImportExportPluginImpl2018", "Layer_Get", parameters);
            name = (System.String)parameters[2];
            color = (System.Int32)parameters[3];
            line_style = (System.Int32)parameters[4];
            line_width = (System.Int32)parameters[5];
            point_symbol = (System.Int32)parameters[6];
            area_fill_style = (System.Int32)parameters[7];
            area_transparency = (System.Int32)parameters[8];
            is_hidden = (System.Boolean)parameters[9];
        }

        /// <summary>
        /// Enumerator of mesh ids returned through slot 1, null on failure.
        /// </summary>
        public static void PolyFaceMesh_GetObjectIdCollection(int hSession, out System.Collections.IEnumerator array)
        {
            array = null;
            object[] parameters = new object[] {hSession, array};
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DImportExportPlugin>("SelvatroToCivil3DPlugin2018.CSelvatroToCivil3DImportExportPluginImpl2018", "PolyFaceMesh_GetObjectIdCollection", parameters);
            array = (System.Collections.IEnumerator)parameters[1];
        }

        /// <summary>
        /// vertex_count and face_count are preset 0, so after a failed call, loops bounded by them
        /// over PolyFaceMesh_GetVertex and PolyFaceMesh_GetFace do nothing.
        /// </summary>
        public static void PolyFaceMesh_Get(int hSession, long mesh_id, out string name, out string layer_name, out int vertex_count, out int face_count, out int color)
        {
            name = System.String.Empty;
            layer_name = System.String.Empty;
            vertex_count = 0;
            face_count = 0;
            color = -1;
            object[] parameters = new object[] {hSession, mesh_id, name, layer_name, vertex_count, face_count, color};
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DImportExportPlugin>("SelvatroToCivil3DPlugin2018.CSelvatroToCivil3DImportExportPluginImpl2018", "PolyFaceMesh_Get", parameters);
            name = (System.String)parameters[2];
            layer_name = (System.String)parameters[3];
            vertex_count = (System.Int32)parameters[4];
            face_count = (System.Int32)parameters[5];
            color = (System.Int32)parameters[6];
        }

        /// <summary>
        /// Three inputs (session, mesh_id, vertex_id) put the coordinate outputs at slots 3–5
        /// rather than 4–6.
        /// </summary>
        public static void PolyFaceMesh_GetVertex(int hSession, long mesh_id, int vertex_id, out double n, out double e, out double h)
        {
            n = System.Double.NaN;
            e = System.Double.NaN;
            h = System.Double.NaN;
            object[] parameters = new object[] {hSession, mesh_id, vertex_id, n, e, h};
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DImportExportPlugin>("SelvatroToCivil3DPlugin2018.CSelvatroToCivil3DImportExportPluginImpl2018", "PolyFaceMesh_GetVertex", parameters);
            n = (System.Double)parameters[3];
            e = (System.Double)parameters[4];
            h = (System.Double)parameters[5];
        }

        /// <summary>
        /// Face corners are shorts preset to -1 and unboxed as Int16, so the plugin must write
        /// Int16 values into slots 3–6. After a failed call all four read -1.
        /// </summary>
        public static void PolyFaceMesh_GetFace(int hSession, long mesh_id, int face_id, out short v0, out short v1, out short v2, out short v3)
        {
            v0 = -1;
            v1 = -1;
            v2 = -1;
            v3 = -1;
            object[] parameters = new object[] {hSession, mesh_id, face_id, v0, v1, v2, v3};
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DImportExportPlugin>("SelvatroToCivil3DPlugin2018.CSelvatroToCivil3DImportExportPluginImpl2018", "PolyFaceMesh_GetFace", parameters);
            v0 = (System.Int16)parameters[3];
            v1 = (System.Int16)parameters[4];
            v2 = (System.Int16)parameters[5];
            v3 = (System.Int16)parameters[6];
        }

        /// <summary>
        /// Enumerator of 3D face ids through slot 1, null on failure.
        /// </summary>
        public static void Face3D_GetObjectIdCollection(int hSession, out System.Collections.IEnumerator array)
        {
            array = null;
            object[] parameters = new object[] {hSession, array};
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DImportExportPlugin>("SelvatroToCivil3DPlugin2018.CSelvatroToCivil3DImportExportPluginImpl2018", "Face3D_GetObjectIdCollection", parameters);
            array = (System.Collections.IEnumerator)parameters[1];
        }

        /// <summary>
        /// Returns no vertex count; corner coordinates are fetched through Face3D_GetVertex.
        /// </summary>
        public static void Face3D_Get(int hSession, long face_id, out string name, out string layer_name, out int color)
        {
            name = System.String.Empty;
            layer_name = System.String.Empty;
            color = -1;
            object[] parameters = new object[] {hSession, face_id, name, layer_name, color};
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DImportExportPlugin>("SelvatroToCivil3DPlugin2018.CSelvatroToCivil3DImportExportPluginImpl2018", "Face3D_Get", parameters);
            name = (System.String)parameters[2];
            layer_name = (System.String)parameters[3];
            color = (System.Int32)parameters[4];
        }

        /// <summary>
        /// vertex_id is a short here, unlike the int index used by the mesh and surface vertex
        /// readers; the boxed short is what reaches the reflective call.
        /// </summary>
        public static void Face3D_GetVertex(int hSession, long face_id, short vertex_id, out double n, out double e, out double h)
        {
            n = System.Double.NaN;
            e = System.Double.NaN;
            h = System.Double.NaN;
            object[] parameters = new object[] {hSession, face_id, vertex_id, n, e, h};
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DImportExportPlugin>("SelvatroToCivil3DPlugin2018.CSelvatroToCivil3DImportExportPluginImpl2018", "Face3D_GetVertex", parameters);
            n = (System.Double)parameters[3];
            e = (System.Double)parameters[4];
            h = (System.Double)parameters[5];
        }

        /// <summary>
        /// Enumerator of arc ids through slot 1, null on failure.
        /// </summary>
        public static void Arc_GetObjectIdCollection(int hSession, out System.Collections.IEnumerator array)
        {
            array = null;
            object[] parameters = new object[] {hSession, array};
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DImportExportPlugin>("SelvatroToCivil3DPlugin2018.CSelvatroToCivil3DImportExportPluginImpl2018", "Arc_GetObjectIdCollection", parameters);
            array = (System.Collections.IEnumerator)parameters[1];
        }

        /// <summary>
        /// Unlike the point, polyline, layer, mesh, face and text readers, color is preset 0 rather
        /// than -1. A failed call is therefore recognisable only by its NaN geometry and empty
        /// name.
        /// </summary>
        public static void Arc_Get(int hSession, long id, out string name, out string layer_name, out double center_n, out double center_e, out double center_h, out double start_angle, out double end_angle, out double radius, out int color, out int style, out int width)
        {
            name = System.String.Empty;
            layer_name = System.String.Empty;
            center_n = System.Double.NaN;
            center_e = System.Double.NaN;
            center_h = System.Double.NaN;
            start_angle = System.Double.NaN;
            end_angle = System.Double.NaN;
            radius = System.Double.NaN;
            color = 0;
            style = 0;
            width = 0;
            // Layout: session and id in 0–1, strings in 2–3, six doubles in 4–9, three ints in
            // 10–12.
            object[] parameters = new object[] {hSession, id, name, layer_name, center_n, center_e, center_h, start_angle, end_angle, radius, color, style, width};
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DImportExportPlugin>("SelvatroToCivil3DPlugin2018.CSelvatroToCivil3DImportExportPluginImpl2018", "Arc_Get", parameters);
            name = (System.String)parameters[2];
            layer_name = (System.String)parameters[3];
            center_n = (System.Double)parameters[4];
            center_e = (System.Double)parameters[5];
            center_h = (System.Double)parameters[6];
            start_angle = (System.Double)parameters[7];
            end_angle = (System.Double)parameters[8];
            radius = (System.Double)parameters[9];
            color = (System.Int32)parameters[10];
            style = (System.Int32)parameters[11];
            width = (System.Int32)parameters[12];
        }

        /// <summary>
        /// Enumerator of circle ids through slot 1, null on failure.
        /// </summary>
        public static void Circle_GetObjectIdCollection(int hSession, out System.Collections.IEnumerator array)
        {
            array = null;
            object[] parameters = new object[] {hSession, array};
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DImportExportPlugin>("SelvatroToCivil3DPlugin2018.CSelvatroToCivil3DImportExportPluginImpl2018", "Circle_GetObjectIdCollection", parameters);
            array = (System.Collections.IEnumerator)parameters[1];
        }

        /// <summary>
        /// Arc_Get without the two angles, so radius moves to slot 7 and the ints to 8–10.
        /// </summary>
        public static void Circle_Get(int hSession, long id, out string name, out string layer_name, out double center_n, out double center_e, out double center_h, out double radius, out int color, out int style, out int width)
        {
            name = System.String.Empty;
            layer_name = System.String.Empty;
            center_n = System.Double.NaN;
            center_e = System.Double.NaN;
            center_h = System.Double.NaN;
            radius = System.Double.NaN;
            color = 0;
            style = 0;
            width = 0;
            object[] parameters = new object[] {hSession, id, name, layer_name, center_n, center_e, center_h, radius, color, style, width};
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DImportExportPlugin>("SelvatroToCivil3DPlugin2018.CSelvatroToCivil3DImportExportPluginImpl2018", "Circle_Get", parameters);
            name = (System.String)parameters[2];
            layer_name = (System.String)parameters[3];
            center_n = (System.Double)parameters[4];
            center_e = (System.Double)parameters[5];
            center_h = (System.Double)parameters[6];
            radius = (System.Double)parameters[7];
            color = (System.Int32)parameters[8];
            style = (System.Int32)parameters[9];
            width = (System.Int32)parameters[10];
        }

        /// <summary>
        /// Enumerator of line ids through slot 1, null on failure.
        /// </summary>
        public static void Line_GetObjectIdCollection(int hSession, out System.Collections.IEnumerator array)
        {
            array = null;
            object[] parameters = new object[] {hSession, array};
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DImportExportPlugin>("SelvatroToCivil3DPlugin2018.CSelvatroToCivil3DImportExportPluginImpl2018", "Line_GetObjectIdCollection", parameters);
            array = (System.Collections.IEnumerator)parameters[1];
        }

        /// <summary>
        /// Start point in slots 4–6, end point in 7–9, ints in 10–12; color, style and width fall
        /// back to 0, as in the arc and circle readers.
        /// </summary>
        public static void Line_Get(int hSession, long id, out string name, out string layer_name, out double start_n, out double start_e, out double start_h, out double end_n, out double end_e, out double end_h, out int color, out int style, out int width)
        {
            name = System.String.Empty;
            layer_name = System.String.Empty;
            start_n = System.Double.NaN;
            start_e = System.Double.NaN;
            start_h = System.Double.NaN;
            end_n = System.Double.NaN;
            end_e = System.Double.NaN;
            end_h = System.Double.NaN;
            color = 0;
            style = 0;
            width = 0;
            object[] parameters = new object[] {hSession, id, name, layer_name, start_n, start_e, start_h, end_n, end_e, end_h, color, style, width};
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DImportExportPlugin>("SelvatroToCivil3DPlugin2018.CSelvatroToCivil3DImportExportPluginImpl2018", "Line_Get", parameters);
            name = (System.String)parameters[2];
            layer_name = (System.String)parameters[3];
            start_n = (System.Double)parameters[4];
            start_e = (System.Double)parameters[5];
            start_h = (System.Double)parameters[6];
            end_n = (System.Double)parameters[7];
            end_e = (System.Double)parameters[8];
            end_h = (System.Double)parameters[9];
            color = (System.Int32)parameters[10];
            style = (System.Int32)parameters[11];
            width = (System.Int32)parameters[12];
        }

        /// <summary>
        /// Enumerator of surface ids through slot 1, null on failure.
        /// </summary>
        public static void Surface_GetObjectIdCollection(int hSession, out System.Collections.IEnumerator array)
        {
            array = null;
            object[] parameters = new object[] {hSession, array};
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DImportExportPlugin>("SelvatroToCivil3DPlugin2018.CSelvatroToCivil3DImportExportPluginImpl2018", "Surface_GetObjectIdCollection", parameters);
            array = (System.Collections.IEnumerator)parameters[1];
        }

        /// <summary>
        /// vertex_count preset 0, so a failed call yields an empty vertex range for
        /// Surface_GetVertex.
        /// </summary>
        public static void Surface_Get(int hSession, long id, out string name, out string layer_name, out int vertex_count)
        {
            name = System.String.Empty;
            layer_name = System.String.Empty;
            vertex_count = 0;
            object[] parameters = new object[] {hSession, id, name, layer_name, vertex_count};
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DImportExportPlugin>("SelvatroToCivil3DPlugin2018.CSelvatroToCivil3DImportExportPluginImpl2018", "Surface_Get", parameters);
            name = (System.String)parameters[2];
            layer_name = (System.String)parameters[3];
            vertex_count = (System.Int32)parameters[4];
        }

        /// <summary>
        /// Fetches a single vertex per call; slots 3–5 carry n, e and h, each NaN if the call
        /// fails.
        /// </summary>
        public static void Surface_GetVertex(int hSession, long id, int vertex_id, out double n, out double e, out double h)
        {
            n = System.Double.NaN;
            e = System.Double.NaN;
            h = System.Double.NaN;
            object[] parameters = new object[] {hSession, id, vertex_id, n, e, h};
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DImportExportPlugin>("SelvatroToCivil3DPlugin2018.CSelvatroToCivil3DImportExportPluginImpl2018", "Surface_GetVertex", parameters);
            n = (System.Double)parameters[3];
            e = (System.Double)parameters[4];
            h = (System.Double)parameters[5];
        }

        /// <summary>
        /// The only reader that uses the reflective call's return value instead of by-ref slots.
        /// The 'as' cast turns both a failed call (null) and a result of any other type into null,
        /// so the caller gets either the whole vertex array or null.
        /// </summary>
        public static TinSurfaceVertex[] Surface_GetVertices(int hSession, long id)
        {
            object[] parameters = new object[] {hSession, id};
            return Wrapper.WrapperMethodCall<ISelvatroToCivil3DImportExportPlugin>("SelvatroToCivil3DPlugin2018.CSelvatroToCivil3DImportExportPluginImpl2018", "Surface_GetVertices", parameters) as TinSurfaceVertex[];
        }

        /// <summary>
        /// Enumerator of text ids through slot 1, null on failure.
        /// </summary>
        public static void Text_GetObjectIdCollection(int hSession, out System.Collections.IEnumerator array)
        {
            array = null;
            object[] parameters = new object[] {hSession, array};
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DImportExportPlugin>("SelvatroToCivil3DPlugin2018.CSelvatroToCivil3DImportExportPluginImpl2018", "Text_GetObjectIdCollection", parameters);
            array = (System.Collections.IEnumerator)parameters[1];
        }

        /// <summary>
        /// The first string slot is the text content rather than a name. Fallbacks are NaN for
        /// position, height and rotation, 0 for insertion_style and -1 for color.
        /// </summary>
        public static void Text_Get(int hSession, long id, out string text, out string layer_name, out double n, out double e, out double h, out double text_height, out double rotation_angle, out int insertion_style, out int color)
        {
            text = System.String.Empty;
            layer_name = System.String.Empty;
            n = System.Double.NaN;
            e = System.Double.NaN;
            h = System.Double.NaN;
            text_height = System.Double.NaN;
            rotation_angle = System.Double.NaN;
            insertion_style = 0;
            color = -1;
            object[] parameters = new object[] {hSession, id, text, layer_name, n, e, h, text_height, rotation_angle, insertion_style, color};
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DImportExportPlugin>("SelvatroToCivil3DPlugin2018.CSelvatroToCivil3DImportExportPluginImpl2018", "Text_Get", parameters);
            text = (System.String)parameters[2];
            layer_name = (System.String)parameters[3];
            n = (System.Double)parameters[4];
            e = (System.Double)parameters[5];
            h = (System.Double)parameters[6];
            text_height = (System.Double)parameters[7];
            rotation_angle = (System.Double)parameters[8];
            insertion_style = (System.Int32)parameters[9];
            color = (System.Int32)parameters[10];
        }
    }

    /// <summary>
    /// Shared plumbing for all the wrapper classes: one reflective invoker and one tolerant cast
    /// helper, with no state kept between calls.
    /// </summary>
    public static class Wrapper 
    {
        /// <summary>
        /// Looks up the running AutoCAD application on every call and asks it, through
        /// GetInterfaceObject, for the object registered under prog_id. It casts that object to
        /// PluginInterface and invokes method_name on it by reflection with args. InvokeMember
        /// writes by-ref results back into args, which the callers' read-backs depend on. Returns
        /// the method's own return value, or null when anything fails.
        /// </summary>
        public static object WrapperMethodCall<PluginInterface>(string prog_id, string method_name, object[] args) where PluginInterface : class        
        {
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication AcadObject = SelvatroCivil3DUtils.Services.GetAcadInstance();
                // Without an AutoCAD instance the method returns null with no trace message, and
                // args keeps its preset values.
                if (AcadObject!=null)
                {
                    object obj = AcadObject.GetInterfaceObject(prog_id);
                    if (obj!=null)
                    {
                        // The cast checks that the created object implements the expected
                        // interface. A mismatch throws InvalidCastException, which the catch turns
                        // into a trace message and a null result.
                        PluginInterface object_ptr =(PluginInterface)obj;
                        // Binding is by name at runtime, so an unknown method_name or arguments
                        // that cannot bind throw here and are handled by the catch below.
                        return object_ptr.GetType().InvokeMember(method_name,  System.Reflection.BindingFlags.InvokeMethod,  null, object_ptr, args);
                    }
                }
            }
            catch (System.Exception e) {
                // When the plugin method itself throws, reflection wraps it in
                // TargetInvocationException, so the logged message is the wrapper's rather than
                // the inner exception's.
                SelvatroToCivil3DIEPlugin.Trace.Message(method_name + " failed: " + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Returns value when it is a T, otherwise default(T). For example, Cast&lt;int&gt;(null)
        /// and Cast&lt;int&gt;(5L) both give 0, because a boxed long is not an int.
        /// </summary>
        public static T Cast<T>(object value)
        {
            if (value is T)
                return (T)value;
            return default(T);
        }
    }
}
