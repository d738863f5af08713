using System.Drawing;

namespace TelroVan.Properties
{
    /// <summary>
    /// Images the controls of this part show. The icon files are not in the tree, so each is a
    /// blank 16x16 placeholder, created once and shared.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Uses the Bitmap(int, int) constructor, so the pixel format is 32bpp ARGB.
        /// </summary>
        static Bitmap Blank16()
        {
            return new Bitmap(16, 16);
        }

        /// <summary>
        /// Each property has its own backing field, which stays null until the first read. That
        /// read creates the image, and every later read returns the same instance. All callers
        /// share one Bitmap and none of them releases it, so it lives as long as the process. A
        /// caller that disposes it or draws on it changes what every other control showing that
        /// image gets.
        /// </summary>
        static Bitmap _Add_16x;
        /// <summary>
        /// The ?? only creates the image when the field is null, so a later read never replaces an
        /// image that was already handed out.
        /// </summary>
        internal static Bitmap Add_16x { get { return _Add_16x ?? (_Add_16x = Blank16()); } }

        static Bitmap _AddQuery_16x;
        internal static Bitmap AddQuery_16x { get { return _AddQuery_16x ?? (_AddQuery_16x = Blank16()); } }

        static Bitmap _BuildSolution_16x1;
        internal static Bitmap BuildSolution_16x1 { get { return _BuildSolution_16x1 ?? (_BuildSolution_16x1 = Blank16()); } }

        static Bitmap _Cancel_16x;
        internal static Bitmap Cancel_16x { get { return _Cancel_16x ?? (_Cancel_16x = Blank16()); } }

        static Bitmap _Certificate_16x;
        internal static Bitmap Certificate_16x { get { return _Certificate_16x ?? (_Certificate_16x = Blank16()); } }

        static Bitmap _CertificateError_16x;
        internal static Bitmap CertificateError_16x { get { return _CertificateError_16x ?? (_CertificateError_16x = Blank16()); } }

        static Bitmap _CertificateWarning_16x;
        internal static Bitmap CertificateWarning_16x { get { return _CertificateWarning_16x ?? (_CertificateWarning_16x = Blank16()); } }

        static Bitmap _ClearDictionary_16x;
        internal static Bitmap ClearDictionary_16x { get { return _ClearDictionary_16x ?? (_ClearDictionary_16x = Blank16()); } }

        static Bitmap _CollapseLeftGroup_16x;
        internal static Bitmap CollapseLeftGroup_16x { get { return _CollapseLeftGroup_16x ?? (_CollapseLeftGroup_16x = Blank16()); } }

        static Bitmap _DeveloperMode_16x;
        internal static Bitmap DeveloperMode_16x { get { return _DeveloperMode_16x ?? (_DeveloperMode_16x = Blank16()); } }

        static Bitmap _DisableDebugging_16x;
        internal static Bitmap DisableDebugging_16x { get { return _DisableDebugging_16x ?? (_DisableDebugging_16x = Blank16()); } }

        static Bitmap _Download_grey_16x;
        internal static Bitmap Download_grey_16x { get { return _Download_grey_16x ?? (_Download_grey_16x = Blank16()); } }

        static Bitmap _Edit_16x;
        internal static Bitmap Edit_16x { get { return _Edit_16x ?? (_Edit_16x = Blank16()); } }

        static Bitmap _EnableDebugging_16x;
        internal static Bitmap EnableDebugging_16x { get { return _EnableDebugging_16x ?? (_EnableDebugging_16x = Blank16()); } }

        static Bitmap _ExpandArrow_16x;
        internal static Bitmap ExpandArrow_16x { get { return _ExpandArrow_16x ?? (_ExpandArrow_16x = Blank16()); } }

        static Bitmap _ExpandRightGroup_16x;
        internal static Bitmap ExpandRightGroup_16x { get { return _ExpandRightGroup_16x ?? (_ExpandRightGroup_16x = Blank16()); } }

        static Bitmap _ExportFile_16x;
        internal static Bitmap ExportFile_16x { get { return _ExportFile_16x ?? (_ExportFile_16x = Blank16()); } }

        static Bitmap _History_16x;
        internal static Bitmap History_16x { get { return _History_16x ?? (_History_16x = Blank16()); } }

        static Bitmap _ImportCatalogPart_16x;
        internal static Bitmap ImportCatalogPart_16x { get { return _ImportCatalogPart_16x ?? (_ImportCatalogPart_16x = Blank16()); } }

        static Bitmap _InformationSymbol_16x;
        internal static Bitmap InformationSymbol_16x { get { return _InformationSymbol_16x ?? (_InformationSymbol_16x = Blank16()); } }

        static Bitmap _Log_16x;
        internal static Bitmap Log_16x { get { return _Log_16x ?? (_Log_16x = Blank16()); } }

        static Bitmap _NextFrameArrow_16x;
        internal static Bitmap NextFrameArrow_16x { get { return _NextFrameArrow_16x ?? (_NextFrameArrow_16x = Blank16()); } }

        static Bitmap _Pause_16x;
        internal static Bitmap Pause_16x { get { return _Pause_16x ?? (_Pause_16x = Blank16()); } }

        static Bitmap _Process_16x;
        internal static Bitmap Process_16x { get { return _Process_16x ?? (_Process_16x = Blank16()); } }

        static Bitmap _ProcessOk_16x;
        internal static Bitmap ProcessOk_16x { get { return _ProcessOk_16x ?? (_ProcessOk_16x = Blank16()); } }

        static Bitmap _PublicWebSite_16x;
        internal static Bitmap PublicWebSite_16x { get { return _PublicWebSite_16x ?? (_PublicWebSite_16x = Blank16()); } }

        static Bitmap _Question_16x;
        internal static Bitmap Question_16x { get { return _Question_16x ?? (_Question_16x = Blank16()); } }

        static Bitmap _RecordDot_redNoHalo_16x;
        internal static Bitmap RecordDot_redNoHalo_16x { get { return _RecordDot_redNoHalo_16x ?? (_RecordDot_redNoHalo_16x = Blank16()); } }

        static Bitmap _Refresh_16x;
        internal static Bitmap Refresh_16x { get { return _Refresh_16x ?? (_Refresh_16x = Blank16()); } }

        static Bitmap _Restart_16x;
        internal static Bitmap Restart_16x { get { return _Restart_16x ?? (_Restart_16x = Blank16()); } }

        static Bitmap _ResultToDataGrid_16x;
        internal static Bitmap ResultToDataGrid_16x { get { return _ResultToDataGrid_16x ?? (_ResultToDataGrid_16x = Blank16()); } }

        static Bitmap _Run_16x;
        internal static Bitmap Run_16x { get { return _Run_16x ?? (_Run_16x = Blank16()); } }

        static Bitmap _ScalarFunction_16x;
        internal static Bitmap ScalarFunction_16x { get { return _ScalarFunction_16x ?? (_ScalarFunction_16x = Blank16()); } }

        static Bitmap _ShowAllCode_16x;
        internal static Bitmap ShowAllCode_16x { get { return _ShowAllCode_16x ?? (_ShowAllCode_16x = Blank16()); } }

        static Bitmap _StatusRunOutline_16x;
        internal static Bitmap StatusRunOutline_16x { get { return _StatusRunOutline_16x ?? (_StatusRunOutline_16x = Blank16()); } }

        static Bitmap _StatusWarning_16x;
        internal static Bitmap StatusWarning_16x { get { return _StatusWarning_16x ?? (_StatusWarning_16x = Blank16()); } }

        static Bitmap _StepForward_16x;
        internal static Bitmap StepForward_16x { get { return _StepForward_16x ?? (_StepForward_16x = Blank16()); } }

        static Bitmap _Stop_16x;
        internal static Bitmap Stop_16x { get { return _Stop_16x ?? (_Stop_16x = Blank16()); } }

        static Bitmap _Target_16x;
        internal static Bitmap Target_16x { get { return _Target_16x ?? (_Target_16x = Blank16()); } }

        static Bitmap _TextBox_16x;
        internal static Bitmap TextBox_16x { get { return _TextBox_16x ?? (_TextBox_16x = Blank16()); } }

        static Bitmap _Upload_gray_16x;
        internal static Bitmap Upload_gray_16x { get { return _Upload_gray_16x ?? (_Upload_gray_16x = Blank16()); } }

        static Bitmap _Workflow_16x1;
        internal static Bitmap Workflow_16x1 { get { return _Workflow_16x1 ?? (_Workflow_16x1 = Blank16()); } }

        // Tooltips of the data filter's help icon, one per filter type (0 = SQL Filter and the
        // default).
        internal static readonly string TelroVan_Transformation_SubComponent_DataFilterCore_pictureBoxHelp_0 = "SQL Filter: a filter expression over the columns of the data set, as in a WHERE clause (for example: Amount > 100 AND Country = 'US'). Rows that do not match are removed.";
        /// <summary>
        /// Filter type 1 differs from type 0 only in where the expression runs: on the data set
        /// held in the selected column, not on the rows themselves.
        /// </summary>
        internal static readonly string TelroVan_Transformation_SubComponent_DataFilterCore_pictureBoxHelp_1 = "Column To Data Set SQL Filter: the selected column holds a data set; the SQL filter expression is applied to the rows of that data set.";
        /// <summary>
        /// Types 2 and 3 test only the selected column and keep a row on a match. Types 0 and 1
        /// evaluate an expression over columns instead.
        /// </summary>
        internal static readonly string TelroVan_Transformation_SubComponent_DataFilterCore_pictureBoxHelp_2 = "Column XML/Json Path Filter: the selected column holds XML or JSON; rows are kept when the path expression finds a match in it.";
        /// <summary>
        /// The suffix is the filter type's number, so a new filter type needs a string with the
        /// next number. A type without its own string falls back to 0.
        /// </summary>
        internal static readonly string TelroVan_Transformation_SubComponent_DataFilterCore_pictureBoxHelp_3 = "Column Regular Expression Filter: rows are kept when the selected column matches the regular expression, using the options below.";
    }
}
