/*
 * Opens and closes plugin sessions, document locks and transactions, and reads or writes unit and
 * text-size settings, each through the same reflective Wrapper.WrapperMethodCall against one of
 * two fixed ProgIDs. The int returned by Session_Open is the hSession every other call takes.
 * Failures show up only as a trace message and the preset values.
 */
using SelvatroToCivil3DPlugin;

namespace PellaNex
{
    public static class CSelvatroCivil3DSessionWrapper
    {
        const string ProgID = "SelvatroToCivil3DPlugin2018.CSelvatroToCivil3dConnectSessionImpl2018";

        /// <summary>
        /// If the call fails, ?? substitutes the boxed -1, so the result is -1. If the plugin
        /// returns some non-int type, Cast yields 0 instead.
        /// </summary>
        public static int Session_Open(string documentName)
        {
            int hSession = -1;
            object[] parameters = new object[] { documentName };
            hSession = Wrapper.Cast<int>(Wrapper.WrapperMethodCall<ISelvatroToCivil3DConnectSession>(ProgID, "OpenSession", parameters) ?? hSession);
            return hSession;
        }

        public static void Session_Close(int hSession)
        {
            object[] parameters = new object[] {hSession};
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DConnectSession>(ProgID, "CloseSession", parameters);
        }

        /// <summary>
        /// Open and close calls come in matching pairs for both document locks and transactions;
        /// nothing here tracks whether a pair was completed.
        /// </summary>
        public static void Session_OpenDocumentLock(int hSession)
        {
            object[] parameters = new object[] { hSession };
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DConnectSession>(ProgID, "OpenDocumentLock", parameters);
        }

        public static void Session_CloseDocumentLock(int hSession)
        {
            object[] parameters = new object[] { hSession };
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DConnectSession>(ProgID, "CloseDocumentLock", parameters);
        }

        public static void Session_OpenTransaction(int hSession)
        {
            object[] parameters = new object[] { hSession };
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DConnectSession>(ProgID, "OpenTransaction", parameters);
        }

        public static void Session_CloseTransaction(int hSession)
        {
            object[] parameters = new object[] { hSession };
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DConnectSession>(ProgID, "CloseTransaction", parameters);
        }
    }


    public static class CSelvatroCivil3DSettingsWrapper
    {
        const string ProgID = "SelvatroToCivil3DPlugin2018.CSelvatroToCivil3DSettingsImpl2018";

        public static void Settings_SetDistanceUnits(int hSession, int units)
        {
            object[] parameters = new object[] { hSession, units };
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DSettings>(ProgID, "Settings_SetDistanceUnits", parameters);
        }

        public static void Settings_SetAngleUnits(int hSession, int units)
        {
            object[] parameters = new object[] { hSession, units };
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DSettings>(ProgID, "Settings_SetAngleUnits", parameters);
        }

        public static void GlobalSettings_SetTextSize(int hSession, double text_size)
        {
            object[] parameters = new object[] { hSession, text_size };
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DSettings>(ProgID, "GlobalSettings_SetTextSize", parameters);
        }


        /// <summary>
        /// Reads the value back from slot 1; a failed call leaves the preset 0, and the plain (int)
        /// unbox requires the plugin to store an Int32 there.
        /// </summary>
        public static void Settings_GetDistanceUnits(int hSession, out int units)
        {
            units = 0;
            object[] parameters = new object[] { hSession, units };
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DSettings>(ProgID, "Settings_GetDistanceUnits", parameters);
            units = (int)parameters[1];
        }

        public static void Settings_GetAngleUnits(int hSession, out int units)
        {
            units = 0;
            object[] parameters = new object[] { hSession, units };
            Wrapper.WrapperMethodCall<ISelvatroToCivil3DSettings>(ProgID, "Settings_GetAngleUnits", parameters);
            units = (int)parameters[1];
        }
    }
}
