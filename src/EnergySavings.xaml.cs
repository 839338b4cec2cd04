/*
 * Runs a WPF window that compares yearly running cost and lifecycle cost for eight dryer types
 * under one set of customer conditions, and exports the comparison to PDF. Window_Loaded builds
 * five XML catalogue paths. butCalculate_Click validates the form, loads each catalogue into a
 * DataSet, picks the first catalogue row that passes that type's suitability test, and fills a
 * 27-row, 9-column DataTable bound to dgrdEnergySavings. Purchase prices are read back from row 25
 * of the grid bound by the previous calculation; dgrdEnergySavings_BeginningEdit makes that the
 * only editable row. btnExportToPDF_Click copies the bound view, ExportToPdfNew writes
 * EnergySaving.pdf, and Generate_PDF merges it into a file the user names before temporary files
 * are deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using MelronixComponents;
using System.Printing;
using System.Windows.Xps.Packaging;

using System.Drawing.Imaging;
using BLL_MELRONIXClient;
using iTextSharp;
using iTextSharp.text.pdf;
using System.Diagnostics;
using iTextSharp.text;
using PdfSharp;
using PdfSharp.Pdf.IO;
using PdfSharp.Pdf;
using PdfSharp.Drawing;


namespace DalroVia
{
    /// <summary>
    /// Interaction logic for EnergySavings.xaml
    /// </summary>
    public partial class EnergySavings : System.Windows.Window
    {
        /// <summary>
        /// Shared settings object for this window. It supplies the error-log, logger, catalogue and
        /// temporary-folder paths, the project name used as one message caption, and SendLogs.
        /// Window_Loaded uses its own local instance instead of this field.
        /// </summary>
        GlobalModule gcGlobalConfiguration = new GlobalModule();
        /// <summary>
        /// Business-layer object whose GetDataSetFromXML turns each catalogue path into the DataSet
        /// the calculation walks. The constructor creates it, so it exists before any event handler
        /// runs.
        /// </summary>
        private BLL_MELRONIX BLL_MELRONIX;
        /// <summary>
        /// Each of these DataSets holds the catalogue most recently loaded by butCalculate_Click.
        /// During a calculation, its table 0 has derived columns written in place on every row
        /// visited. Nothing else in this class reads them between calculations.
        /// </summary>
        DataSet ds_EnergySavings;
        DataSet ds_EnergySavingsDessicant;
        DataSet ds_EnergySavingsHeatedPurge;
        DataSet ds_EnergySavingsBlowerPurge;
        DataSet ds_EnergySavingsNonCyclic;
        /// <summary>
        /// Catalogue file paths. They stay empty until Window_Loaded joins strEnergySaving with a
        /// fixed file name. butCalculate_Click therefore depends on the Loaded event having run
        /// first.
        /// </summary>
        private string sl_XMLEnergySavings = string.Empty;
        private string sl_XMLEnergySavingsNonCyclic = string.Empty;
        private string sl_XMLEnergySavingsDessicant = string.Empty;
        private string sl_XMLds_EnergySavingsHeatedPurge = string.Empty;
        private string sl_XMLds_EnergySavingsBlowerPurge = string.Empty;
        /// <summary>
        /// Caption used for nearly every message box in this window. The two inlet-temperature
        /// messages use strProjectName instead.
        /// </summary>
        string strVersion = "MELRONIXPro 3.1";

        public EnergySavings()
        {
            InitializeComponent();
            // Built after InitializeComponent with the logger path taken from the field
            // initializer of gcGlobalConfiguration, which has already run when the constructor
            // body starts.
            BLL_MELRONIX = new BLL_MELRONIX(gcGlobalConfiguration.strLoggerPath);
        }

        /// <summary>
        /// To validate the Textbox values if doesn't contain any data
        /// </summary>
        /// <returns></returns>
        private bool TextBoxValidation()
        {
            // Checks only the direct children of grdMainGrid. The first TextBox whose text is
            // exactly empty gets a message and the focus, and the method returns false. TextBoxes
            // nested inside other panels are not visited.
            try
            {
                TextBox txtControl = new TextBox();
                // The foreach casts every child to Control. A child that is not a Control, such as
                // a panel or border, throws InvalidCastException, which the catch below logs and
                // turns into false.
                foreach (System.Windows.Controls.Control ctrl in grdMainGrid.Children)
                {
                    if (ctrl is TextBox)
                    {
                        txtControl = (TextBox)ctrl;
                        // Only an exactly empty string fails here. A box holding a single space
                        // passes and would throw later when converted to a number.
                        if (txtControl.Text == string.Empty)
                        {
                            System.Windows.MessageBox.Show("Invalid data.", strVersion, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                            txtControl.Focus();
                            return false;
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
                // Any exception counts as failed validation, so the caller treats it like an empty
                // box, with no message shown.
                return false;
            }
        }

        /// <summary>
        /// To validate the Textbox values if doesn't contain any data
        /// </summary>
        /// <returns></returns>
        private bool GetblValidation()
        {
            if (txtKWCost.Text == string.Empty || txtiflow.Text == string.Empty || txtipressure.Text == string.Empty || txtipressureavg.Text == string.Empty
                || txtipressuremin.Text == string.Empty || txtiAirtemp.Text == string.Empty || txtiAirtempavg.Text == string.Empty || txtambienttemp.Text == string.Empty
                || txtambienttempmin.Text == string.Empty || txtWeekDays1.Text == string.Empty || txtWeekDays2.Text == string.Empty || txtWeekDays3.Text == string.Empty
                || txtSaturday1.Text == string.Empty || txtSaturday2.Text == string.Empty || txtSaturday3.Text == string.Empty
                || txtSunday1.Text == string.Empty || txtSunday2.Text == string.Empty || txtSunday3.Text == string.Empty || txtShiftHours1.Text == string.Empty
                || txtShiftHours2.Text == string.Empty || txtShiftHours3.Text == string.Empty || txtlifecycleyears.Text == string.Empty)
            {
                System.Windows.MessageBox.Show("Please enter Values in all fields", strVersion, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                return false;
            }
            else { return true; }
        }

        /// <summary>
        /// To Raise Messgebox if the value entered is not valid number
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NumberValidationTextBox(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // Matches any run of characters other than digits, space and dot. Text such as "12.5"
            // is allowed through, and so are "1..2" and "1 2", which only fail later when
            // converted.
            Regex regex = new Regex("[^0-9 .]+"); //regex that matches disallowed text
            // Setting Handled to true stops the typed text reaching the TextBox. For example,
            // typing "a" is swallowed, and the message below is shown.
            e.Handled = regex.IsMatch(e.Text);
            // Keyboard.IsKeyDown reads the live key state. While Return is held, the numeric
            // warning is suppressed and focus moves on instead.
            bool isEnterKey = System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.Return);
            if (e.Handled && !isEnterKey)
            {
                System.Windows.MessageBox.Show("Please enter Numeric Values only", strVersion, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
            }
            if (isEnterKey)
            {
                UIElement element = sender as UIElement;
                // MoveFocus with FocusNavigationDirection.Next moves along the tab order. Enter
                // therefore advances through the fields like Tab. A sender that is not a UIElement
                // is ignored.
                if (element != null) element.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));
            }
        }

        /// <summary>
        /// To validate the usage profile against the maximum flow and the hours in a day
        /// </summary>
        /// <returns></returns>
        public bool GetUsageProfile()
        {
            double dSCFM = Convert.ToDouble(txtiflow.Text);
            //////// WEEKDAYS
            double dWeekdays1 = Convert.ToDouble(txtWeekDays1.Text);
            double dWeekdays2 = Convert.ToDouble(txtWeekDays2.Text);
            double dWeekdays3 = Convert.ToDouble(txtWeekDays3.Text);
            /////// SATurday
            double dSaturday1 = Convert.ToDouble(txtSaturday1.Text);
            double dSaturday2 = Convert.ToDouble(txtSaturday2.Text);
            double dSaturday3 = Convert.ToDouble(txtSaturday3.Text);
            /////// Sunday
            double dSunday1 = Convert.ToDouble(txtSunday1.Text);
            double dSunday2 = Convert.ToDouble(txtSunday2.Text);
            double dSunday3 = Convert.ToDouble(txtSunday3.Text);
            //////Shift Hours
            double dShifthours1 = Convert.ToDouble(txtShiftHours1.Text);
            double dShifthours2 = Convert.ToDouble(txtShiftHours2.Text);
            double dShifthours3 = Convert.ToDouble(txtShiftHours3.Text);
            double totalweekdays1 = 0;
            double totalweekdays2 = 0;
            double totalweekdays3 = 0;
            double totalSaturday1 = 0;
            double totalSaturday2 = 0;
            double totalSaturday3 = 0;
            double totalSunday1 = 0;
            double totalSunday2 = 0;
            double totalSunday3 = 0;


            // Each usage entry is turned into a percentage of the maximum flow. For example, 400
            // SCFM of weekday use against a 500 SCFM maximum gives 400 / 500 * 100 = 80.
            totalweekdays1 = dWeekdays1 / dSCFM * 100;
            totalweekdays2 = dWeekdays2 / dSCFM * 100;
            totalweekdays3 = dWeekdays3 / dSCFM * 100;
            totalSaturday1 = dSaturday1 / dSCFM * 100;
            totalSaturday2 = dSaturday2 / dSCFM * 100;
            totalSaturday3 = dSaturday3 / dSCFM * 100;
            totalSunday1 = dSunday1 / dSCFM * 100;
            totalSunday2 = dSunday2 / dSCFM * 100;
            totalSunday3 = dSunday3 / dSCFM * 100;

            // Any one of the nine percentages above 100 rejects the profile. For example, 600
            // against 500 gives 120. With a maximum flow of 0, a positive entry divides to
            // Infinity and fails, while an entry of 0 gives NaN, which compares false and passes.
            if (totalweekdays1 > 100 || totalweekdays2 > 100 || totalweekdays3 > 100 ||
                totalSaturday1 > 100 || totalSaturday2 > 100 || totalSaturday3 > 100 ||
                totalSunday1 > 100 || totalSunday2 > 100 || totalSunday3 > 100)
            {
                string strMessage = "Maximum Flow Rate for dryer must be greater than maximum flow rate indicated in Usage Profile";
                System.Windows.MessageBox.Show(strMessage, strVersion, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                // The maximum-flow box is cleared, not the usage box, so the user must re-enter
                // the maximum before the next attempt passes GetblValidation.
                txtiflow.Text = string.Empty;
                txtiflow.Focus();
                return false;
            }
            else if (dShifthours1 + dShifthours2 + dShifthours3 > 24)
            {
                // Reached only when the flows passed. The three shift lengths are summed, so 8 + 8
                // + 8 = 24 passes and 8 + 8 + 9 = 25 is rejected. Negative or fractional hours are
                // not checked here.
                System.Windows.MessageBox.Show("Number of hours in a day cannot exceed 24.", strVersion, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                txtShiftHours1.Focus();
                return false;
            }
            else
            {
                // True only when every usage percentage is at most 100 and the shifts total no
                // more than 24 hours.
                return true;
            }
        }
        /// <summary>
        /// Calculation event of the button calculate
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butCalculate_Click(object sender, RoutedEventArgs e)
        {
            // The whole calculation runs inside this try. Any parse error, missing catalogue
            // column or out-of-range grid index is logged and shown to the user, and the grid
            // keeps whatever it held before.
            try
            {
                // SendLogs marks the start. The matching end entry at the bottom is written only
                // when a table is actually produced.
                gcGlobalConfiguration.SendLogs("Start of Energy Calculation-Button Calculate event");

                // The && short-circuits: the usage profile is parsed only after every field is
                // known to be non-empty, so GetUsageProfile never sees an empty string.
                if (GetblValidation() && GetUsageProfile())
                {
                    // All inputs are parsed again here, independently of GetUsageProfile, and are
                    // used unchanged by every dryer column below.
                    double dKWCOST = Convert.ToDouble(txtKWCost.Text);
                    double dSCFM = Convert.ToDouble(txtiflow.Text);
                    double dipressure = Convert.ToDouble(txtipressure.Text);
                    double dipressureavg = Convert.ToDouble(txtipressureavg.Text);
                    double dipressuremin = Convert.ToDouble(txtipressuremin.Text);
                    double diAirtemp = Convert.ToDouble(txtiAirtemp.Text);
                    double diAirtempavg = Convert.ToDouble(txtiAirtempavg.Text);
                    double dambienttemp = Convert.ToDouble(txtambienttemp.Text);
                    double dambienttempmin = Convert.ToDouble(txtambienttempmin.Text);
                    //////// WEEKDAYS
                    double dWeekdays1 = Convert.ToDouble(txtWeekDays1.Text);
                    double dWeekdays2 = Convert.ToDouble(txtWeekDays2.Text);
                    double dWeekdays3 = Convert.ToDouble(txtWeekDays3.Text);
                    /////// SATurday
                    double dSaturday1 = Convert.ToDouble(txtSaturday1.Text);
                    double dSaturday2 = Convert.ToDouble(txtSaturday2.Text);
                    double dSaturday3 = Convert.ToDouble(txtSaturday3.Text);
                    /////// Sunday
                    double dSunday1 = Convert.ToDouble(txtSunday1.Text);
                    double dSunday2 = Convert.ToDouble(txtSunday2.Text);
                    double dSunday3 = Convert.ToDouble(txtSunday3.Text);
                    //////Shift Hours
                    double dShifthours1 = Convert.ToDouble(txtShiftHours1.Text);
                    double dShifthours2 = Convert.ToDouble(txtShiftHours2.Text);
                    double dShifthours3 = Convert.ToDouble(txtShiftHours3.Text);
                    //////lifecycle years
                    double dlifecycleyears = Convert.ToDouble(txtlifecycleyears.Text);

                    // One formulas object serves every column. All cost and factor values below
                    // come from its methods, and this method only rounds and arranges them.
                    MelronixComponents.MelronixFormulas.MELRONIXFormulas objMELRONIXFormulas = new MelronixComponents.MelronixFormulas.MELRONIXFormulas();
                    // Compressed air cost, derived from the kWh cost and rounded to two decimals.
                    // It is shown in txtCompAirCost even when a range check below fails, and it is
                    // reused as the air price for every purge column.
                    double C31 = objMELRONIXFormulas.GetCmpressedAirCost(dKWCOST);
                    C31 = Math.Round(C31, 2);
                    txtCompAirCost.Text = Convert.ToString(C31);
                    ////// CUSTOMER CONDITIONS

                    if (dipressuremin < 75)
                    {
                        // These range checks run in a fixed order, and only the first failure is
                        // reported. Its field is cleared and focused, and no table is built. For
                        // example, a minimum pressure of 70 is caught here even if the ambient
                        // temperature is also out of range.
                        System.Windows.MessageBox.Show("Minimum inlet pressure is 75 psig", strVersion, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                        txtipressuremin.Text = string.Empty;
                        txtipressuremin.Focus();
                    }
                    else if (dipressure < 75)
                    {
                        System.Windows.MessageBox.Show("Minimum inlet pressure is 75 psig", strVersion, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                        txtipressure.Text = string.Empty;
                        txtipressure.Focus();
                    }
                    else if (dipressureavg < 75)
                    {
                        System.Windows.MessageBox.Show("Minimum inlet pressure is 75 psig", strVersion, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                        txtipressureavg.Text = string.Empty;
                        txtipressureavg.Focus();
                    }
                    else if (dambienttempmin < 45)
                    {
                        // Ambient limits are checked one-sided: the minimum ambient must be at
                        // least 45 F and the maximum ambient at most 113 F. A minimum above the
                        // maximum is not rejected.
                        System.Windows.MessageBox.Show("Minimum Ambient temperature is 45 F.", strVersion, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                        txtambienttempmin.Text = string.Empty;
                        txtambienttempmin.Focus();
                    }
                    else if (dambienttemp > 113)
                    {
                        System.Windows.MessageBox.Show("Maximum Ambient temperature is 113 F.", strVersion, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                        txtambienttemp.Text = string.Empty;
                        txtambienttemp.Focus();
                    }
                    else if (diAirtemp > 120)
                    {
                        // Both inlet-temperature limits use strProjectName as the caption, unlike
                        // the other messages in this method.
                        string msg = "Maximum inlet temperature is 120 F. Consult Factory for temperature requirements exceeding 120 F.";
                        string caption = gcGlobalConfiguration.strProjectName;
                        System.Windows.MessageBox.Show(msg, caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                        txtiAirtemp.Text = string.Empty;
                        txtiAirtemp.Focus();
                    }
                    else if (diAirtempavg > 120)
                    {
                        string msg = "Maximum inlet temperature is 120 F. Consult Factory for temperature requirements exceeding 120 F.";
                        string caption = gcGlobalConfiguration.strProjectName;
                        System.Windows.MessageBox.Show(msg, caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                        txtiAirtempavg.Text = string.Empty;
                        txtiAirtempavg.Focus();
                    }

                    else
                    {
                        // Reached only when every limit passes. The grid is made visible and
                        // editable, so that the purchase price row can be typed into after this
                        // run.
                        dgrdEnergySavings.Visibility = Visibility.Visible;
                        dgrdEnergySavings.IsReadOnly = false;
                        //// CREATE DATA TABLE FOR COLUMNS
                        DataTable table = new DataTable();
                        // The column names become the grid headers. ExportToPdfNew later matches
                        // grid headers back to these names to drop hidden columns, so renaming one
                        // must keep both sides equal.
                        DataColumn column = new DataColumn("DRYER SELECTION");
                        table.Columns.Add(column);
                        column = new DataColumn("HeatSink");
                        table.Columns.Add(column);
                        column = new DataColumn("NonCycle");
                        table.Columns.Add(column);
                        column = new DataColumn("Heatless");
                        table.Columns.Add(column);
                        column = new DataColumn("Heatless MLC");
                        table.Columns.Add(column);
                        column = new DataColumn("Heated Purge");
                        table.Columns.Add(column);
                        column = new DataColumn("Heated Purge MLC");
                        table.Columns.Add(column);
                        column = new DataColumn("Blower Purge");
                        table.Columns.Add(column);
                        column = new DataColumn("Blower Purge MLC");
                        table.Columns.Add(column);

                        // Each Add sets only column 0, giving 27 rows indexed 0 to 26. The code
                        // below writes by index: 5 Usage Factor, 9 Refrigeration, 19 to 23 costs,
                        // 24 annual, 25 purchase price, 26 cost of ownership. Inserting a row here
                        // would shift them all, including the Items[25] reads and the edit rule.
                        DataRowCollection rows = table.Rows;
                        rows.Add("           Dryer Model:");
                        rows.Add("           Dryer Flow (SCFM):");
                        rows.Add("           Nominal Outlet Dew Point (°F):");
                        rows.Add("FACTORS");
                        rows.Add("           Compressor Load Factor:");
                        rows.Add("           Usage Factor:");
                        rows.Add("           Ambient Factor:");
                        rows.Add("           Load Factor:");
                        rows.Add("DRYER DATA");
                        rows.Add("           Refrigeration (kW):");
                        rows.Add("           Control Power (kW):");
                        rows.Add("           Purge Air Flow (SCFM):");
                        rows.Add("           Heater (kW):");
                        rows.Add("           Blower (HP):");
                        rows.Add("           A/C Blower Flow Rate (SCFM):");
                        rows.Add("CALCULATIONS");
                        rows.Add("           Average Heater Utilized (kW):");
                        rows.Add("           Average Blower kW:");
                        rows.Add("ENERGY COSTS");
                        rows.Add("           Refrigeration Cost:");
                        rows.Add("           Dryer Controls:");
                        rows.Add("           Compressed Air Purge Cost:");
                        rows.Add("           Heater Electrical Cost:");
                        rows.Add("           Blower Electric Cost:");
                        rows.Add("ANNUAL OPERATING COST:");
                        rows.Add("PURCHASE PRICE:");
                        // The lifecycle years text is appended as typed, so 10 gives the label
                        // "COST OF OWNERSHIP:10 YEARS".
                        rows.Add("COST OF OWNERSHIP:" + txtlifecycleyears.Text + " YEARS");

                        // Catalogue for the HeatSink column. Each row's derived columns are
                        // recomputed in place, and the first row that qualifies fills table column
                        // 1.
                        ds_EnergySavings = BLL_MELRONIX.GetDataSetFromXML(sl_XMLEnergySavings);
                        DataTable dtApplicationAirflow = ds_EnergySavings.Tables[0];
                        // j counts the rows already visited. It lets the loop read column 4 of the
                        // row at position j - 1, which this loop has already recomputed.
                        int j = 0;
                        // Rows are tried in order. The first row whose column 0 becomes 2 is
                        // written to column 1 and ends the loop. Every row that fails rewrites the
                        // column with N/A, so if none qualifies the column ends as N/A apart from
                        // the factors and price.
                        foreach (DataRow DataRowDryer in dtApplicationAirflow.Select())
                        {
                            double dPOWER_FACTOR;
                            double dNOMINAL_DRAW;
                            double dRATED_KW;
                            double dCONTROL_KW;
                            double dREFRIGERATION;
                            double dprevREFRIGERATION;

                            // Catalogue columns are read by position. Columns 14, 13, 3 and 7 must
                            // be numeric in every row, or Convert throws and the whole calculation
                            // stops.
                            dRATED_KW = System.Convert.ToDouble(DataRowDryer[14]);
                            dCONTROL_KW = System.Convert.ToDouble(DataRowDryer[13]);
                            dNOMINAL_DRAW = System.Convert.ToDouble(DataRowDryer[3]);
                            dPOWER_FACTOR = System.Convert.ToDouble(DataRowDryer[7]);
                            // The first row has no predecessor, so its previous value is 0, which
                            // is below any positive flow. That makes column 6 equal 5 for the
                            // first row.
                            if (j > 0)
                                dprevREFRIGERATION = System.Convert.ToDouble(dtApplicationAirflow.Rows[j - 1][4]);
                            else
                                dprevREFRIGERATION = 0;

                            // Column 12 gets column 14 minus column 13. That difference is what
                            // the HeatSink column shows as Refrigeration (kW), and it reaches
                            // GetRefrigerationcost as dREFRIGERATION_KW. Column 13
                            // itself is shown as Control Power and prices the dryer controls.
                            DataRowDryer[12] = dRATED_KW - dCONTROL_KW;
                            //FORMULA FOR CALCULATE REFRIGERATION 
                            DataRowDryer[4] = dNOMINAL_DRAW * (-0.0165 * dambienttemp + 2.6535 - 0.003) * (20758 * Math.Pow((diAirtemp), -2.1535)) * (0.00000002 * Math.Pow((dipressuremin), 3) - 0.00002 * dipressuremin * dipressuremin + 0.0065 * dipressuremin + 0.52999); //CALCULATE REFRIGERATION
                            // Column 4 was just set from the row's nominal draw (column 3), the
                            // maximum ambient, the inlet temperature and the minimum pressure. Its
                            // value is compared with the required flow in the two tests below.
                            dREFRIGERATION = System.Convert.ToDouble(DataRowDryer[4]);
                            // Column 8 scales column 7 by the square of flow over nominal draw.
                            // For example, flow 400, draw 500, column 7 = 1, 100 F and 100 psig
                            // gives 0.64 * 1 * (560 / 114.7) * 0.2048 = 0.64. A zero draw divides
                            // to Infinity.
                            DataRowDryer[8] = Math.Pow(dSCFM / dNOMINAL_DRAW, 2) * dPOWER_FACTOR * ((diAirtemp + 460) / (dipressuremin + 14.7)) * 0.20482142857142857142857142857143;   //CALCULATE POWER FACTOR
                            // Column 5 is 5 when this row's column 4 exceeds the required flow,
                            // otherwise 1.
                            if (dREFRIGERATION > dSCFM)
                            {
                                DataRowDryer[5] = 5;    //DRYER FAN CONTROL  
                            }
                            else
                            {
                                DataRowDryer[5] = 1;
                            }
                            // Column 6 is 5 when the previous row's column 4 is below the required
                            // flow, otherwise 9.
                            if (dprevREFRIGERATION < dSCFM)  //CALCULATE DRYERS 
                            {
                                DataRowDryer[6] = 5;
                            }
                            else { DataRowDryer[6] = 9; }

                            // The sum of columns 5 and 6 is 6, 10 or 14. It is 6 only when this
                            // row's column 4 is at most the flow and the previous row's is below
                            // it, so every other case passes the > 9 test. Column 8 must also be
                            // at most 5. For example, 5 + 5 = 10 with column 8 at 0.64 selects the
                            // row.
                            if (System.Convert.ToDouble(DataRowDryer[6]) + System.Convert.ToDouble(DataRowDryer[5]) > 9 && System.Convert.ToDouble(DataRowDryer[8]) <= 5)
                            {
                                DataRowDryer[0] = 2;
                            }
                            else
                            {
                                DataRowDryer[0] = 0;
                            }

                            // Incremented before a possible break, so j always equals the number
                            // of rows whose column 4 has been rewritten.
                            ++j;
                            // Read back from the row as text and rounded to two decimals. This
                            // same value is shown in row 9 and priced in GetRefrigerationcost.
                            double dREFRIGERATION_KW = Convert.ToDouble(DataRowDryer[12].ToString());
                            dREFRIGERATION_KW = Math.Round(dREFRIGERATION_KW, 2);
                            double dPURCHASEPRICE = 0.0;
                            string strPURCHASEPRICE = string.Empty;

                            // The same cell is read on every pass, so the loop leaves the value of
                            // a single read. It needs the grid to already hold at least 26 items,
                            // which a previous calculation's table provides. With one column or
                            // none the body never runs and the price stays 0.
                            for (int x = 1; x < dgrdEnergySavings.Columns.Count; x++)
                            {
                                // Row 25 of the bound view is PURCHASE PRICE, and Row[1] is the
                                // HeatSink column of the previous table. That cell holds either
                                // text the user typed or "$ x" written by the last run.
                                strPURCHASEPRICE = (dgrdEnergySavings.Items[25] as DataRowView).Row[1].ToString();
                                if (strPURCHASEPRICE.Contains("$"))
                                    strPURCHASEPRICE = (dgrdEnergySavings.Items[25] as DataRowView).Row[1].ToString().Substring(1);
                                else
                                    strPURCHASEPRICE = (dgrdEnergySavings.Items[25] as DataRowView).Row[1].ToString().Substring(0);
                                dPURCHASEPRICE = System.Convert.ToDouble(strPURCHASEPRICE);
                            }
                            //Calculate Total hours of operation

                            double C59 = objMELRONIXFormulas.GetC59(dWeekdays1, dWeekdays2, dWeekdays3, dSaturday1, dSaturday2, dSaturday3, dSunday1, dSunday2, dSunday3, dShifthours1, dShifthours2, dShifthours3);
                            C59 = Math.Round(C59, 2);
                            double C58 = objMELRONIXFormulas.GetC58(dSCFM);
                            C58 = Math.Round(C58, 2);
                            double C23 = objMELRONIXFormulas.GetUsageFactor(C59, C58);
                            // AwayFromZero makes a midpoint round up, so 0.25 becomes 0.3. The
                            // Math.Round(x, 2) calls in this file use the default to-even rule
                            // instead, under which 2.125 becomes 2.12.
                            C23 = Math.Round(C23, 1, MidpointRounding.AwayFromZero);

                            // The ambient factor is built from a chain of MELRONIXFormulas calls
                            // on the minimum and maximum ambient temperatures. The load factor is
                            // built the same way from the average pressure and average inlet
                            // temperature, each rounded to one decimal.
                            double D74 = objMELRONIXFormulas.GetC74(dambienttempmin, dambienttemp);
                            double E74 = objMELRONIXFormulas.GetE74(D74);
                            double C74 = objMELRONIXFormulas.GetD74(D74);
                            double E24 = objMELRONIXFormulas.GetAmbientAirFactor(E74, C74);
                            E24 = Math.Round(E24, 1, MidpointRounding.AwayFromZero);
                            double E63 = objMELRONIXFormulas.GetE63(dipressureavg);
                            double E64 = objMELRONIXFormulas.GetE64(diAirtempavg);
                            double E22 = objMELRONIXFormulas.GetC32(E63, E64);
                            E22 = Math.Round(E22, 1, MidpointRounding.AwayFromZero);
                            // Refrigeration cost from the kWh cost, the three rounded factors and
                            // the kW difference held in dREFRIGERATION_KW.
                            double C63 = objMELRONIXFormulas.GetRefrigerationcost(dKWCOST, E22, E24, C23, dREFRIGERATION_KW);
                            // Rounded to cents before being shown and before being added into the
                            // annual cost.
                            C63 = Math.Round(C63, 2);


                            // Control cost uses the row's unrounded column 13 control power. The
                            // non-cyclic loop rounds that value first.
                            double C62 = objMELRONIXFormulas.GetDryerControls(dKWCOST, dCONTROL_KW);
                            C62 = Math.Round(C62, 2);

                            // The annual cost combines the two rounded costs. Cost of ownership
                            // then adds the lifecycle years and the purchase price read above, and
                            // each result is rounded to cents.
                            double C65 = objMELRONIXFormulas.GetAnnualOperatingCost(C62, C63);
                            C65 = Math.Round(C65, 2);
                            double C64 = objMELRONIXFormulas.GetCostofOwnerShip(dlifecycleyears, C65, dPURCHASEPRICE);
                            C64 = Math.Round(C64, 2);

                            // Column 0 was set to 2 above when the row qualified. Any other value
                            // falls to the N/A branch.
                            if (System.Convert.ToDouble(DataRowDryer[0]) == 2)
                            {

                                // Model comes from catalogue column 1, flow from column 3 and dew
                                // point from column 2. Currency cells are formatted "$ x", which
                                // the price parser and the PDF alignment both expect.
                                table.Rows[0][1] = DataRowDryer[1];
                                table.Rows[1][1] = DataRowDryer[3];
                                table.Rows[2][1] = DataRowDryer[2];
                                table.Rows[3][1] = string.Empty;

                                table.Rows[4][1] = string.Empty;
                                table.Rows[5][1] = C23;
                                table.Rows[6][1] = E24;
                                table.Rows[7][1] = E22;
                                table.Rows[8][1] = string.Empty;
                                table.Rows[9][1] = dREFRIGERATION_KW;

                                table.Rows[10][1] = dCONTROL_KW;
                                table.Rows[11][1] = string.Empty;
                                table.Rows[12][1] = string.Empty;
                                table.Rows[13][1] = string.Empty;
                                table.Rows[14][1] = string.Empty;
                                table.Rows[15][1] = string.Empty;
                                table.Rows[16][1] = "N/A";
                                table.Rows[17][1] = "N/A";
                                table.Rows[18][1] = string.Empty;
                                table.Rows[19][1] = string.Format("$ {0}", C63);
                                table.Rows[20][1] = string.Format("$ {0}", C62);
                                table.Rows[21][1] = string.Empty;
                                table.Rows[22][1] = string.Empty;
                                table.Rows[23][1] = string.Empty;
                                table.Rows[24][1] = string.Format("$ {0}", C65);
                                table.Rows[25][1] = string.Format("$ {0}", dPURCHASEPRICE);
                                table.Rows[26][1] = string.Format("$ {0}", C64);
                                // Leaving here keeps this row's values in column 1. Later rows in
                                // the catalogue are neither recomputed nor considered.
                                break;
                            }
                            else
                            {
                                // Written for every row that fails. The factors and the purchase
                                // price are still filled in, so a column with no matching dryer
                                // keeps the user's price.
                                table.Rows[0][1] = "N/A";
                                table.Rows[1][1] = "N/A";
                                table.Rows[2][1] = "N/A";
                                table.Rows[3][1] = string.Empty;

                                table.Rows[4][1] = string.Empty;
                                table.Rows[5][1] = C23;
                                table.Rows[6][1] = E24;
                                table.Rows[7][1] = E22;
                                table.Rows[8][1] = string.Empty;
                                table.Rows[9][1] = "N/A";
                                table.Rows[10][1] = "N/A";
                                table.Rows[11][1] = string.Empty;
                                table.Rows[12][1] = string.Empty;
                                table.Rows[13][1] = string.Empty;
                                table.Rows[14][1] = string.Empty;
                                table.Rows[15][1] = string.Empty;
                                table.Rows[16][1] = "N/A";
                                table.Rows[17][1] = "N/A";
                                table.Rows[18][1] = string.Empty;
                                table.Rows[19][1] = "N/A";
                                table.Rows[20][1] = "N/A";
                                table.Rows[21][1] = string.Empty;
                                table.Rows[22][1] = string.Empty;
                                table.Rows[23][1] = string.Empty;
                                table.Rows[24][1] = "N/A";
                                table.Rows[25][1] = string.Format("$ {0}", dPURCHASEPRICE);
                                table.Rows[26][1] = "N/A";
                            }
                        }

                        //Non Cyclic
                        ds_EnergySavingsNonCyclic = BLL_MELRONIX.GetDataSetFromXML(sl_XMLEnergySavingsNonCyclic);
                        // Catalogue for the NonCycle column (table column 2). It follows the same
                        // selection as the HeatSink loop, with its own counter h, and writes the
                        // non-cyclic cost results.
                        DataTable dtApplicationAirflowNonCyclic = ds_EnergySavingsNonCyclic.Tables[0];
                        int h = 0;

                        // The selection tests and break match the HeatSink loop. Only the first
                        // qualifying row is shown.
                        foreach (DataRow DataRowDryer in dtApplicationAirflowNonCyclic.Select())
                        {
                            double dPOWER_FACTOR;
                            double dNOMINAL_DRAW;
                            double dRATED_KW;
                            double dCONTROL_KW;
                            double dREFRIGERATION;
                            double dprevREFRIGERATION;

                            dRATED_KW = System.Convert.ToDouble(DataRowDryer[14]);
                            dCONTROL_KW = System.Convert.ToDouble(DataRowDryer[13]);
                            // Control power is rounded to one decimal, away from zero, before
                            // anything uses it. For example, 0.25 becomes 0.3, so refrigeration kW
                            // = rated kW - 0.3 here, and that rounded value is what rows 9 and 10
                            // show.
                            dCONTROL_KW = Math.Round(dCONTROL_KW, 1, MidpointRounding.AwayFromZero);
                            dNOMINAL_DRAW = System.Convert.ToDouble(DataRowDryer[3]);
                            dPOWER_FACTOR = System.Convert.ToDouble(DataRowDryer[7]);
                            // As in the HeatSink loop, the first row compares against 0, so its
                            // column 6 is 5 for any positive flow.
                            if (h > 0)
                                dprevREFRIGERATION = System.Convert.ToDouble(dtApplicationAirflowNonCyclic.Rows[h - 1][4]);
                            else
                                dprevREFRIGERATION = 0;

                            DataRowDryer[12] = dRATED_KW - dCONTROL_KW;
                            //FORMULA FOR CALCULATE REFRIGERATION 
                            DataRowDryer[4] = dNOMINAL_DRAW * (-0.0165 * dambienttemp + 2.6535 - 0.003) * (20758 * Math.Pow((diAirtemp), -2.1535)) * (0.00000002 * Math.Pow((dipressuremin), 3) - 0.00002 * dipressuremin * dipressuremin + 0.0065 * dipressuremin + 0.52999); //CALCULATE REFRIGERATION
                            dREFRIGERATION = System.Convert.ToDouble(DataRowDryer[4]);
                            DataRowDryer[8] = Math.Pow(dSCFM / dNOMINAL_DRAW, 2) * dPOWER_FACTOR * ((diAirtemp + 460) / (dipressuremin + 14.7)) * 0.20482142857142857142857142857143;   //CALCULATE POWER FACTOR
                            if (dREFRIGERATION > dSCFM)
                            {
                                DataRowDryer[5] = 5;    //DRYER FAN CONTROL  
                            }
                            else
                            {
                                DataRowDryer[5] = 1;
                            }
                            if (dprevREFRIGERATION < dSCFM)  //CALCULATE DRYERS 
                            {
                                DataRowDryer[6] = 5;
                            }
                            else { DataRowDryer[6] = 9; }

                            // Same sum-and-limit test as the HeatSink loop: any combination other
                            // than 1 + 5, together with column 8 at most 5, marks the row with 2.
                            if (System.Convert.ToDouble(DataRowDryer[6]) + System.Convert.ToDouble(DataRowDryer[5]) > 9 && System.Convert.ToDouble(DataRowDryer[8]) <= 5)
                            {
                                DataRowDryer[0] = 2;
                            }
                            else
                            {
                                DataRowDryer[0] = 0;
                            }

                            ++h;
                            double dREFRIGERATION_KW = Convert.ToDouble(DataRowDryer[12].ToString());
                            dREFRIGERATION_KW = Math.Round(dREFRIGERATION_KW, 2);
                            double dPURCHASEPRICE = 0.0;
                            string strPURCHASEPRICE = string.Empty;
                            // Reads Row[2] of the PURCHASE PRICE row, the NonCycle cell of the
                            // previous table, with the same "$" handling and the same 26-item
                            // precondition.
                            for (int x = 1; x < dgrdEnergySavings.Columns.Count; x++)
                            {
                                strPURCHASEPRICE = (dgrdEnergySavings.Items[25] as DataRowView).Row[2].ToString();
                                if (strPURCHASEPRICE.Contains("$"))
                                    strPURCHASEPRICE = (dgrdEnergySavings.Items[25] as DataRowView).Row[2].ToString().Substring(1);
                                else
                                    strPURCHASEPRICE = (dgrdEnergySavings.Items[25] as DataRowView).Row[2].ToString().Substring(0);
                                dPURCHASEPRICE = System.Convert.ToDouble(strPURCHASEPRICE);
                            }

                            //Calculate Total hours of operation
                            double C59 = objMELRONIXFormulas.GetC59(dWeekdays1, dWeekdays2, dWeekdays3, dSaturday1, dSaturday2, dSaturday3, dSunday1, dSunday2, dSunday3, dShifthours1, dShifthours2, dShifthours3);
                            C59 = Math.Round(C59, 2);
                            double C58 = objMELRONIXFormulas.GetC58(dSCFM);
                            C58 = Math.Round(C58, 2);
                            double C23 = objMELRONIXFormulas.GetUsageFactor(C59, C58);
                            C23 = Math.Round(C23, 1, MidpointRounding.AwayFromZero);
                            double C74 = objMELRONIXFormulas.GetC74(dambienttempmin, dambienttemp);

                            double D74 = objMELRONIXFormulas.GetC74(dambienttempmin, dambienttemp);
                            double E74 = objMELRONIXFormulas.GetE74(D74);
                            double C35 = objMELRONIXFormulas.GetD74(D74);
                            double E24 = objMELRONIXFormulas.GetAmbientAirFactor(E74, C35);
                            E24 = Math.Round(E24, 1, MidpointRounding.AwayFromZero);

                            // Shown as the Ambient Factor: GetE74 of the minimum-to-maximum
                            // ambient result, rounded to one decimal. It is a different value from
                            // the E24 computed just above.
                            double C36 = objMELRONIXFormulas.GetE74(C74);
                            C36 = Math.Round(C36, 1, MidpointRounding.AwayFromZero);

                            double E63 = objMELRONIXFormulas.GetE63(dipressureavg);
                            double E64 = objMELRONIXFormulas.GetE64(diAirtempavg);
                            double E22 = objMELRONIXFormulas.GetC32(E63, E64);
                            // Shown as the Load Factor: GetLoadFactorNonCyclic of the unrounded
                            // load value, rounded to one decimal.
                            double C34 = objMELRONIXFormulas.GetLoadFactorNonCyclic(E22);
                            C34 = Math.Round(C34, 1, MidpointRounding.AwayFromZero);

                            double C63 = objMELRONIXFormulas.GetRefrigerationcost(dKWCOST, E22, E24, C23, dREFRIGERATION_KW);
                            C63 = Math.Round(C63, 2);

                            // This non-cyclic refrigeration cost takes the load and ambient values
                            // but no usage factor. That matches row 5 showing N/A for this column.
                            double NCC63 = objMELRONIXFormulas.GetRefrigerationcostNoncyclic(dKWCOST, C34, C36, dREFRIGERATION_KW);
                            NCC63 = Math.Round(NCC63, 2);

                            double C62 = objMELRONIXFormulas.GetDryerControls(dKWCOST, dCONTROL_KW);
                            C62 = Math.Round(C62, 2);

                            double C65 = objMELRONIXFormulas.GetAnnualOperatingCost(C62, NCC63);
                            C65 = Math.Round(C65, 2);
                            // The non-cyclic annual cost and its cost of ownership (NCC64) are the
                            // values written to rows 24 and 26.
                            double NCC65 = objMELRONIXFormulas.GetAnnualOperatingCostNonCyclic(C62, NCC63);
                            NCC65 = Math.Round(NCC65, 2);
                            double C64 = objMELRONIXFormulas.GetCostofOwnerShip(dlifecycleyears, C65, dPURCHASEPRICE);
                            C64 = Math.Round(C64, 2);
                            double NCC64 = objMELRONIXFormulas.GetCostofOwnerShip(dlifecycleyears, NCC65, dPURCHASEPRICE);
                            NCC64 = Math.Round(NCC64, 2);
                            // Written on a match. The usage factor cell is N/A, and the ambient
                            // and load cells hold C36 and C34.
                            if (System.Convert.ToDouble(DataRowDryer[0]) == 2)
                            {

                                table.Rows[0][2] = DataRowDryer[1];
                                table.Rows[1][2] = DataRowDryer[3];
                                table.Rows[2][2] = DataRowDryer[2];
                                table.Rows[3][2] = string.Empty;

                                table.Rows[4][2] = string.Empty;
                                table.Rows[5][2] = "N/A";
                                table.Rows[6][2] = C36;
                                table.Rows[7][2] = C34;
                                table.Rows[8][2] = string.Empty;
                                table.Rows[9][2] = dREFRIGERATION_KW;

                                table.Rows[10][2] = dCONTROL_KW;
                                table.Rows[11][2] = string.Empty;
                                table.Rows[12][2] = string.Empty;
                                table.Rows[13][2] = string.Empty;
                                table.Rows[14][2] = string.Empty;
                                table.Rows[15][2] = string.Empty;
                                table.Rows[16][2] = "N/A";
                                table.Rows[17][2] = "N/A";
                                table.Rows[18][2] = string.Empty;
                                table.Rows[19][2] = string.Format("$ {0}", NCC63);
                                table.Rows[20][2] = string.Format("$ {0}", C62);
                                table.Rows[21][2] = string.Empty;
                                table.Rows[22][2] = string.Empty;
                                table.Rows[23][2] = string.Empty;
                                table.Rows[24][2] = string.Format("$ {0}", NCC65);
                                table.Rows[25][2] = string.Format("$ {0}", dPURCHASEPRICE);
                                table.Rows[26][2] = string.Format("$ {0}", NCC64);
                                // Stops at the first qualifying non-cyclic row.
                                break;
                            }
                            else
                            {

                                // A row that fails still writes C36 and C34 into the factor rows,
                                // so they appear even when no dryer qualifies.
                                table.Rows[0][2] = "N/A";
                                table.Rows[1][2] = "N/A";
                                table.Rows[2][2] = "N/A";
                                table.Rows[3][2] = string.Empty;

                                table.Rows[4][2] = string.Empty;
                                table.Rows[5][2] = "N/A";
                                table.Rows[6][2] = C36;
                                table.Rows[7][2] = C34;
                                table.Rows[8][2] = string.Empty;
                                table.Rows[9][2] = "N/A";
                                table.Rows[10][2] = "N/A";
                                table.Rows[11][2] = string.Empty;
                                table.Rows[12][2] = string.Empty;
                                table.Rows[13][2] = string.Empty;
                                table.Rows[14][2] = string.Empty;
                                table.Rows[15][2] = string.Empty;
                                table.Rows[16][2] = "N/A";
                                table.Rows[17][2] = "N/A";
                                table.Rows[18][2] = string.Empty;
                                table.Rows[19][2] = "N/A";
                                table.Rows[20][2] = "N/A";
                                table.Rows[21][2] = string.Empty;
                                table.Rows[22][2] = string.Empty;
                                table.Rows[23][2] = string.Empty;
                                table.Rows[24][2] = "N/A";
                                table.Rows[25][2] = string.Format("$ {0}", dPURCHASEPRICE);
                                table.Rows[26][2] = "N/A";
                            }
                        }

                        //Heatless
                        ds_EnergySavingsDessicant = BLL_MELRONIX.GetDataSetFromXML(sl_XMLEnergySavingsDessicant);
                        // Catalogue for the Heatless column (table column 3). Unlike the two loops
                        // above, there is no previous-row comparison. Each row is judged on its
                        // own columns.
                        DataTable dtApplicationAirflow3 = ds_EnergySavingsDessicant.Tables[0];
                        // The first row marked GOOD fills column 3 and ends the loop. Rows that
                        // fail write N/A, keeping only the control power, controls cost and price.
                        foreach (DataRow DataRowDryer in dtApplicationAirflow3.Select())
                        {
                            double dNOMINALAIRFLOW;
                            double dMAXFLOW;
                            double dMOISTURECALCLOAD;
                            double dMOISTURECALCPWR;

                            // Nominal airflow is column 2 here, unlike column 3 in the first two
                            // catalogues. Columns 6, 8 and 10 and the named column BlowerBlowerHP
                            // must be numeric.
                            dNOMINALAIRFLOW = Convert.ToDouble(DataRowDryer[2]);
                            dMAXFLOW = Convert.ToDouble(DataRowDryer[6]);
                            dMOISTURECALCLOAD = Convert.ToDouble(DataRowDryer[8]);
                            dMOISTURECALCPWR = Convert.ToDouble(DataRowDryer[10]);
                            // Five derived columns are written back. For example, nominal flow 500
                            // gives column 12 = 500 * 0.000391875 = 0.196 and column 14 = 0.147 *
                            // 500 = 73.5.
                            DataRowDryer[7] = dNOMINALAIRFLOW / 7.8 / dMAXFLOW;
                            // Column 9 example: flow 500, 100 psig and 100 F give 500 * (14.7 /
                            // 114.7) * (560 / 530) = 67.7, divided by column 8. With a column 8 of
                            // 1.5 that is 45.1, below the 66 limit.
                            DataRowDryer[9] = dSCFM * (14.7 / (14.7 + dipressuremin)) * ((460 + diAirtemp) / 530) / dMOISTURECALCLOAD;
                            DataRowDryer[11] = Math.Pow((dSCFM / dNOMINALAIRFLOW), 2) * dMOISTURECALCPWR * ((diAirtemp + 460) / (dipressuremin + 14.7)) * 0.20482142857142857142857142857143;
                            DataRowDryer[12] = dNOMINALAIRFLOW * 0.000391875;
                            DataRowDryer[14] = 0.147 * dNOMINALAIRFLOW;
                            double dLOADFACTOR = System.Convert.ToDouble(DataRowDryer[9]);
                            double dBLENDEDPOWERFACTORDE = System.Convert.ToDouble(DataRowDryer[11]);
                            double dTOTHEATUSED = System.Convert.ToDouble(DataRowDryer[12]);
                            // BlowerBlowerHP is read by name, so the desiccant catalogue must
                            // contain that column. A missing column throws ArgumentException and
                            // aborts the calculation.
                            double dBLOWERBLOWERHP = System.Convert.ToDouble(DataRowDryer["BlowerBlowerHP"]);
                            double dPURCHASEPRICEDE = 0.0;
                            string strPURCHASEPRICE = string.Empty;

                            for (int x = 1; x < dgrdEnergySavings.Columns.Count; x++)
                            {
                                // Purchase price for Heatless, column 3 of the PURCHASE PRICE row,
                                // read as for HeatSink. It is held in dPURCHASEPRICEDE and is
                                // added once to the lifecycle total.
                                strPURCHASEPRICE = (dgrdEnergySavings.Items[25] as DataRowView).Row[3].ToString();
                                if (strPURCHASEPRICE.Contains("$"))
                                    strPURCHASEPRICE = (dgrdEnergySavings.Items[25] as DataRowView).Row[3].ToString().Substring(1);
                                else
                                    strPURCHASEPRICE = (dgrdEnergySavings.Items[25] as DataRowView).Row[3].ToString().Substring(0);
                                dPURCHASEPRICEDE = System.Convert.ToDouble(strPURCHASEPRICE);
                            }

                            // The inlet temperature and minimum pressure go through a chain of
                            // formulas, each call fed by the one before, ending in
                            // GetCalculatedMoisture for the required flow.
                            double C47 = objMELRONIXFormulas.GetI93(diAirtemp);
                            double C45 = objMELRONIXFormulas.GetI94(dipressuremin);

                            double C14 = objMELRONIXFormulas.GetF106(C47);

                            double D14 = objMELRONIXFormulas.GetF105(C47);

                            double C13 = objMELRONIXFormulas.GetF108(diAirtemp, C14, D14);

                            double D16 = objMELRONIXFormulas.GetF109(C13, C45, C47);

                            double D15 = objMELRONIXFormulas.GetF111(D16, C45);

                            double dCalculatedMoisture = objMELRONIXFormulas.GetCalculatedMoisture(dSCFM, D15);

                            // The calculated moisture is stored in column 13 of the catalogue row,
                            // alongside the derived columns written above.
                            DataRowDryer[13] = dCalculatedMoisture;

                            // GOOD needs all three: column 9 at most 66, column 11 at most 5, and
                            // column 12 no less than the moisture minus 0.01. For example, column
                            // 12 = 0.196 passes a moisture of 0.20 because 0.196 >= 0.19.
                            if (dLOADFACTOR <= 66 && dBLENDEDPOWERFACTORDE <= 5 && dTOTHEATUSED >= dCalculatedMoisture - 0.01)
                            {
                                DataRowDryer[0] = "GOOD";
                            }
                            else
                            {
                                DataRowDryer[0] = "BAD";
                            }

                            // Load factor from the average inlet temperature and average pressure.
                            // The Heatless column does not display it, but the MLC columns do.
                            double dLOADFACTORSUC = objMELRONIXFormulas.GetLoadFactorDesiccant(diAirtempavg, dipressureavg);

                            //Calculate Total hours of operation  
                            double C59 = objMELRONIXFormulas.GetC59(dWeekdays1, dWeekdays2, dWeekdays3, dSaturday1, dSaturday2, dSaturday3, dSunday1, dSunday2, dSunday3, dShifthours1, dShifthours2, dShifthours3);
                            // Hours and usage factor are computed without rounding here, unlike
                            // the HeatSink and NonCycle loops.
                            double C58 = objMELRONIXFormulas.GetC58(dSCFM);

                            double dUSAGE_FACTOR = objMELRONIXFormulas.GetUsageFactor(C59, C58);
                            // Purge flow from the nominal airflow, rounded to cents. It is shown
                            // in row 11 and priced at the compressed air cost C31.
                            double dPURGEAIRFLOW = objMELRONIXFormulas.GetPurgeAirFlow(dNOMINALAIRFLOW);
                            dPURGEAIRFLOW = Math.Round(dPURGEAIRFLOW, 2);
                            double dACBLOWERFLOWRATE = objMELRONIXFormulas.GetACBlowerFlowRate(dNOMINALAIRFLOW);
                            double dAVERAGEHEATERHP = objMELRONIXFormulas.GetAverageHeaterHP(dPURGEAIRFLOW, diAirtemp);
                            double dAVERAGEHEATERHPWMLC = objMELRONIXFormulas.GetAverageHeaterHPWMLC(dLOADFACTORSUC, dUSAGE_FACTOR, diAirtemp, dPURGEAIRFLOW);
                            double dAVERAGEHEATERBP = objMELRONIXFormulas.GetAverageHeaterBP(dambienttemp, dACBLOWERFLOWRATE);
                            double dAVERAGEHEATERBPMLC = objMELRONIXFormulas.GetAverageHeaterBPMLC(dambienttemp, dACBLOWERFLOWRATE, dLOADFACTORSUC, dUSAGE_FACTOR);
                            //Compress Air
                            double dCOMPRESSEDAIRCOSTH = objMELRONIXFormulas.GetCompressedAirCostH(dPURGEAIRFLOW, C31);
                            // Rounded to cents, so the displayed purge cost and the annual total
                            // below use the same value.
                            dCOMPRESSEDAIRCOSTH = Math.Round(dCOMPRESSEDAIRCOSTH, 2);
                            double dUSAGEFACWITHMLC = objMELRONIXFormulas.GetUsageFacHWMLC(C59, dNOMINALAIRFLOW);
                            double dCOMPRESSEDAIRCOSTHWMLC = objMELRONIXFormulas.GetCompressedAirCostHWLC(dCOMPRESSEDAIRCOSTH, dLOADFACTORSUC, dUSAGEFACWITHMLC);

                            // Controls are costed at a fixed 0.1 kW for every desiccant column.
                            // That matches the 0.1 written to row 10.
                            double dDRYERCONTROLS = objMELRONIXFormulas.GetDryerControls(dKWCOST, 0.1);
                            dDRYERCONTROLS = Math.Round(dDRYERCONTROLS, 2);
                            double dHEATERELECTRICCOST = objMELRONIXFormulas.GetHeatedElectricCost(dAVERAGEHEATERHP, dKWCOST);
                            double dHEATERELECTRICCOSTMLC = objMELRONIXFormulas.GetHeatedElectricCost(dAVERAGEHEATERHPWMLC, dKWCOST);
                            double dHEATERELECTRICCOSTBP = objMELRONIXFormulas.GetHeatedElectricCost(dAVERAGEHEATERBP, dKWCOST);
                            double dHEATERELECTRICCOSTMLCBP = objMELRONIXFormulas.GetHeatedElectricCost(dAVERAGEHEATERBPMLC, dKWCOST);
                            //Average Blwer
                            double dAVERAGEBLOWER = objMELRONIXFormulas.GetAverageBlower(dBLOWERBLOWERHP);

                            double dAVERAGEBLOWERWMLC = objMELRONIXFormulas.GetAverageBlowerWMLC(dAVERAGEBLOWER, dLOADFACTORSUC, dUSAGE_FACTOR);

                            double dBLOWERELECTRICCOST = objMELRONIXFormulas.GetBlowerElectricCost(dAVERAGEBLOWER, dKWCOST);

                            double dBLOWERELECTRICCOSTMLC = objMELRONIXFormulas.GetBlowerElectricCost(dAVERAGEBLOWERWMLC, dKWCOST);

                            // Despite its name, this is the lifecycle figure shown as COST OF
                            // OWNERSHIP: yearly controls plus purge cost, times the years, plus
                            // the purchase price once. For example, (100 + 900) * 10 + 5000 =
                            // 15000.
                            double dANNUALOPERCOST = (dDRYERCONTROLS + dCOMPRESSEDAIRCOSTH) * dlifecycleyears + dPURCHASEPRICEDE;
                            dANNUALOPERCOST = Math.Round(dANNUALOPERCOST, 2);
                            double dANNUALOPERCOSTWMLC = (dDRYERCONTROLS + dCOMPRESSEDAIRCOSTHWMLC) * dlifecycleyears;
                            // The == compares an object with a string, which C# does by reference.
                            // It is true here because column 0 was just given the literal "GOOD",
                            // and identical literals share one interned instance. Assigning a
                            // computed string would make this test false.
                            if (DataRowDryer[0] == "GOOD")
                            {

                                // Model is catalogue column 1, flow is column 2 and the dew point
                                // is read by the column name DewPoint.
                                table.Rows[0][3] = DataRowDryer[1];
                                table.Rows[1][3] = DataRowDryer[2];
                                table.Rows[2][3] = DataRowDryer["DewPoint"];
                                table.Rows[3][3] = string.Empty;

                                table.Rows[4][3] = "N/A";
                                table.Rows[5][3] = "N/A";
                                table.Rows[6][3] = "N/A";
                                table.Rows[7][3] = "N/A";
                                table.Rows[8][3] = string.Empty;
                                table.Rows[9][3] = string.Empty;
                                table.Rows[10][3] = 0.1;
                                table.Rows[11][3] = dPURGEAIRFLOW;
                                table.Rows[12][3] = "N/A";
                                table.Rows[13][3] = "N/A";
                                table.Rows[14][3] = "N/A";
                                table.Rows[15][3] = string.Empty;
                                table.Rows[16][3] = "N/A";
                                table.Rows[17][3] = "N/A";
                                table.Rows[18][3] = string.Empty;
                                table.Rows[19][3] = string.Empty;
                                table.Rows[20][3] = string.Format("$ {0}", dDRYERCONTROLS);
                                table.Rows[21][3] = string.Format("$ {0}", dCOMPRESSEDAIRCOSTH);
                                table.Rows[22][3] = "N/A";
                                table.Rows[23][3] = "N/A";
                                // Row 24 sums controls and purge cost directly, so it always
                                // matches the yearly part of the row 26 total.
                                table.Rows[24][3] = string.Format("$ {0}", Math.Round(dDRYERCONTROLS + dCOMPRESSEDAIRCOSTH, 2));
                                table.Rows[25][3] = string.Format("$ {0}", dPURCHASEPRICEDE);
                                // The break keeps the first GOOD Heatless row.
                                table.Rows[26][3] = string.Format("$ {0}", dANNUALOPERCOST);
                                break;
                            }
                            else
                            {
                                // A row that fails shows N/A except the 0.1 kW control power, the
                                // controls cost and the purchase price.
                                table.Rows[0][3] = "N/A";
                                table.Rows[1][3] = "N/A";
                                table.Rows[2][3] = "N/A";
                                table.Rows[3][3] = string.Empty;
                                table.Rows[4][3] = "N/A";
                                table.Rows[5][3] = "N/A";
                                table.Rows[6][3] = "N/A";
                                table.Rows[7][3] = "N/A";
                                table.Rows[8][3] = string.Empty;
                                table.Rows[9][3] = string.Empty;
                                table.Rows[10][3] = 0.1;
                                table.Rows[11][3] = "N/A";
                                table.Rows[12][3] = "N/A";
                                table.Rows[13][3] = "N/A";
                                table.Rows[14][3] = "N/A";
                                table.Rows[15][3] = string.Empty;
                                table.Rows[16][3] = "N/A";
                                table.Rows[17][3] = "N/A";
                                table.Rows[18][3] = string.Empty;
                                table.Rows[19][3] = string.Empty;
                                table.Rows[20][3] = string.Format("$ {0}", dDRYERCONTROLS);
                                table.Rows[21][3] = "N/A";
                                table.Rows[22][3] = "N/A";
                                table.Rows[23][3] = "N/A";
                                table.Rows[24][3] = "N/A";
                                table.Rows[25][3] = string.Format("$ {0}", dPURCHASEPRICEDE);
                                table.Rows[26][3] = "N/A";
                            }
                        }

                        //Heatless With MLC
                        ds_EnergySavingsDessicant = BLL_MELRONIX.GetDataSetFromXML(sl_XMLEnergySavingsDessicant);
                        // Heatless MLC (table column 4) reloads the desiccant file, but it loops
                        // over dtApplicationAirflow3, the table the Heatless pass already visited.
                        // Its derived columns are recomputed from the same inputs, so the GOOD
                        // test gives the same result as before.
                        foreach (DataRow DataRowDryer in dtApplicationAirflow3.Select())
                        {
                            double dNOMINALAIRFLOW;
                            double dMAXFLOW;
                            double dMOISTURECALCLOAD;
                            double dMOISTURECALCPWR;

                            dNOMINALAIRFLOW = Convert.ToDouble(DataRowDryer[2]);
                            dMAXFLOW = Convert.ToDouble(DataRowDryer[6]);
                            dMOISTURECALCLOAD = Convert.ToDouble(DataRowDryer[8]);
                            dMOISTURECALCPWR = Convert.ToDouble(DataRowDryer[10]);
                            // The same five derived columns and the same GOOD test as the Heatless
                            // loop. Only the costing below differs.
                            DataRowDryer[7] = dNOMINALAIRFLOW / 7.8 / dMAXFLOW;
                            DataRowDryer[9] = dSCFM * (14.7 / (14.7 + dipressuremin)) * ((460 + diAirtemp) / 530) / dMOISTURECALCLOAD;
                            DataRowDryer[11] = Math.Pow((dSCFM / dNOMINALAIRFLOW), 2) * dMOISTURECALCPWR * ((diAirtemp + 460) / (dipressuremin + 14.7)) * 0.20482142857142857142857142857143;
                            DataRowDryer[12] = dNOMINALAIRFLOW * 0.000391875;
                            DataRowDryer[14] = 0.147 * dNOMINALAIRFLOW;
                            double dLOADFACTOR = System.Convert.ToDouble(DataRowDryer[9]);
                            double dBLENDEDPOWERFACTORHO = System.Convert.ToDouble(DataRowDryer[11]);
                            double dTOTHEATUSED = System.Convert.ToDouble(DataRowDryer[12]);
                            double dBLOWERBLOWERHP = System.Convert.ToDouble(DataRowDryer["BlowerBlowerHP"]);
                            double dPURCHASEPRICEHO = 0.0;
                            string strPURCHASEPRICE = string.Empty;

                            for (int x = 1; x < dgrdEnergySavings.Columns.Count; x++)
                            {
                                // Purchase price for Heatless MLC, column 4 of the PURCHASE PRICE
                                // row, held in dPURCHASEPRICEHO.
                                strPURCHASEPRICE = (dgrdEnergySavings.Items[25] as DataRowView).Row[4].ToString();
                                // Reads Row[4] of PURCHASE PRICE, the Heatless MLC cell, with the
                                // same "$" handling.
                                if (strPURCHASEPRICE.Contains("$"))
                                    strPURCHASEPRICE = (dgrdEnergySavings.Items[25] as DataRowView).Row[4].ToString().Substring(1);
                                else
                                    strPURCHASEPRICE = (dgrdEnergySavings.Items[25] as DataRowView).Row[4].ToString().Substring(0);
                                dPURCHASEPRICEHO = System.Convert.ToDouble(strPURCHASEPRICE);
                            }
                            double C43 = objMELRONIXFormulas.GetI93(diAirtemp);
                            double C39 = objMELRONIXFormulas.GetI94(dipressuremin);

                            double C6 = objMELRONIXFormulas.GetF106(C43);

                            double D6 = objMELRONIXFormulas.GetF105(C43);

                            double C5 = objMELRONIXFormulas.GetF108(diAirtemp, C6, D6);

                            double D17 = objMELRONIXFormulas.GetF109(C5, C39, C43);

                            double D9 = objMELRONIXFormulas.GetF111(D17, C39);

                            double dCalculatedMoisture = objMELRONIXFormulas.GetCalculatedMoisture(dSCFM, D9);

                            DataRowDryer[13] = dCalculatedMoisture;

                            if (dLOADFACTOR <= 66 && dBLENDEDPOWERFACTORHO <= 5 && dTOTHEATUSED >= dCalculatedMoisture - 0.01)
                            {
                                DataRowDryer[0] = "GOOD";
                            }
                            else
                            {
                                DataRowDryer[0] = "BAD";
                            }

                            double dLOADFACTORSUC = objMELRONIXFormulas.GetLoadFactorDesiccant(diAirtempavg, dipressureavg);
                            // The load factor and the MLC usage factor are rounded to two decimals
                            // before use. Those are the values shown in rows 7 and 5.
                            dLOADFACTORSUC = Math.Round(dLOADFACTORSUC, 2);
                            //Calculate Total hours of operation  
                            double C59 = objMELRONIXFormulas.GetC59(dWeekdays1, dWeekdays2, dWeekdays3, dSaturday1, dSaturday2, dSaturday3, dSunday1, dSunday2, dSunday3, dShifthours1, dShifthours2, dShifthours3);
                            double C58 = objMELRONIXFormulas.GetC58(dSCFM);
                            double dUSAGE_FACTOR = objMELRONIXFormulas.GetUsageFactor(C59, C58);
                            // The MLC usage factor is based on the hours and the dryer's own
                            // nominal airflow, not on the required flow.
                            double dUSAGEFACWITHMLC = objMELRONIXFormulas.GetUsageFacHWMLC(C59, dNOMINALAIRFLOW);
                            dUSAGEFACWITHMLC = Math.Round(dUSAGEFACWITHMLC, 2);
                            double dPURGEAIRFLOW = objMELRONIXFormulas.GetPurgeAirFlow(dNOMINALAIRFLOW);
                            dPURGEAIRFLOW = Math.Round(dPURGEAIRFLOW, 2);
                            double dACBLOWERFLOWRATE = objMELRONIXFormulas.GetACBlowerFlowRate(dNOMINALAIRFLOW);
                            double dAVERAGEHEATERHP = objMELRONIXFormulas.GetAverageHeaterHP(dPURGEAIRFLOW, diAirtemp);
                            double dAVERAGEHEATERHPWMLC = objMELRONIXFormulas.GetAverageHeaterHPWMLC(dLOADFACTORSUC, dUSAGE_FACTOR, diAirtemp, dPURGEAIRFLOW);
                            double dAVERAGEHEATERBP = objMELRONIXFormulas.GetAverageHeaterBP(dambienttemp, dACBLOWERFLOWRATE);
                            double dAVERAGEHEATERBPMLC = objMELRONIXFormulas.GetAverageHeaterBPMLC(dambienttemp, dACBLOWERFLOWRATE, dLOADFACTORSUC, dUSAGE_FACTOR);
                            //Compress Air
                            double dCOMPRESSEDAIRCOSTH = objMELRONIXFormulas.GetCompressedAirCostH(dPURGEAIRFLOW, C31);
                            // The MLC purge cost scales the unrounded purge cost by the load and
                            // MLC usage factors, then rounds to cents.
                            double dCOMPRESSEDAIRCOSTHWMLC = objMELRONIXFormulas.GetCompressedAirCostHWLC(dCOMPRESSEDAIRCOSTH, dLOADFACTORSUC, dUSAGEFACWITHMLC);
                            dCOMPRESSEDAIRCOSTHWMLC = Math.Round(dCOMPRESSEDAIRCOSTHWMLC, 2);
                            double dDRYERCONTROLS = objMELRONIXFormulas.GetDryerControls(dKWCOST, 0.1);
                            dDRYERCONTROLS = Math.Round(dDRYERCONTROLS, 2);
                            double dHEATERELECTRICCOST = objMELRONIXFormulas.GetHeatedElectricCost(dAVERAGEHEATERHP, dKWCOST);
                            double dHEATERELECTRICCOSTMLC = objMELRONIXFormulas.GetHeatedElectricCost(dAVERAGEHEATERHPWMLC, dKWCOST);
                            double dHEATERELECTRICCOSTBP = objMELRONIXFormulas.GetHeatedElectricCost(dAVERAGEHEATERBP, dKWCOST);
                            double dHEATERELECTRICCOSTMLCBP = objMELRONIXFormulas.GetHeatedElectricCost(dAVERAGEHEATERBPMLC, dKWCOST);
                            //Average Blwer
                            double dAVERAGEBLOWER = objMELRONIXFormulas.GetAverageBlower(dBLOWERBLOWERHP);

                            double dAVERAGEBLOWERWMLC = objMELRONIXFormulas.GetAverageBlowerWMLC(dAVERAGEBLOWER, dLOADFACTORSUC, dUSAGE_FACTOR);

                            double dBLOWERELECTRICCOST = objMELRONIXFormulas.GetBlowerElectricCost(dAVERAGEBLOWER, dKWCOST);

                            double dBLOWERELECTRICCOSTMLC = objMELRONIXFormulas.GetBlowerElectricCost(dAVERAGEBLOWERWMLC, dKWCOST);

                            double dANNUALOPERCOST = (dDRYERCONTROLS + dCOMPRESSEDAIRCOSTH) * dlifecycleyears;
                            // Lifecycle figure for this column: (controls + MLC purge cost) times
                            // the years, plus the Heatless MLC price once.
                            double dANNUALOPERCOSTWMLC = (dDRYERCONTROLS + dCOMPRESSEDAIRCOSTHWMLC) * dlifecycleyears + dPURCHASEPRICEHO;
                            dANNUALOPERCOSTWMLC = Math.Round(dANNUALOPERCOSTWMLC, 2);
                            // Same reference comparison against the interned "GOOD" literal as the
                            // Heatless loop.
                            if (DataRowDryer[0] == "GOOD")
                            {

                                table.Rows[0][4] = DataRowDryer[1];
                                table.Rows[1][4] = DataRowDryer[2];
                                table.Rows[2][4] = DataRowDryer["DewPoint"];
                                table.Rows[3][4] = string.Empty;
                                table.Rows[4][4] = "N/A";
                                // Only the MLC columns fill Usage Factor and Load Factor, with the
                                // two-decimal MLC values.
                                table.Rows[5][4] = dUSAGEFACWITHMLC;
                                table.Rows[6][4] = "N/A";
                                table.Rows[7][4] = dLOADFACTORSUC;
                                table.Rows[8][4] = string.Empty;
                                table.Rows[9][4] = string.Empty;
                                table.Rows[10][4] = 0.1;
                                table.Rows[11][4] = dPURGEAIRFLOW;
                                table.Rows[12][4] = "N/A";
                                table.Rows[13][4] = "N/A";
                                table.Rows[14][4] = "N/A";
                                table.Rows[15][4] = string.Empty;
                                table.Rows[16][4] = "N/A";
                                table.Rows[17][4] = "N/A";
                                table.Rows[18][4] = string.Empty;
                                table.Rows[19][4] = string.Empty;
                                table.Rows[20][4] = string.Format("$ {0}", dDRYERCONTROLS);
                                table.Rows[21][4] = string.Format("$ {0}", dCOMPRESSEDAIRCOSTHWMLC);
                                table.Rows[22][4] = "N/A";
                                table.Rows[23][4] = "N/A";
                                table.Rows[24][4] = string.Format("$ {0}", Math.Round(dDRYERCONTROLS + dCOMPRESSEDAIRCOSTHWMLC, 2));
                                table.Rows[25][4] = string.Format("$ {0}", dPURCHASEPRICEHO);
                                table.Rows[26][4] = string.Format("$ {0}", dANNUALOPERCOSTWMLC);
                                break;
                            }
                            else
                            {
                                table.Rows[0][4] = "N/A";
                                table.Rows[1][4] = "N/A";
                                table.Rows[2][4] = "N/A";
                                table.Rows[3][4] = string.Empty;
                                table.Rows[4][4] = "N/A";
                                table.Rows[5][4] = "N/A";
                                table.Rows[6][4] = "N/A";
                                table.Rows[7][4] = "N/A";
                                table.Rows[8][4] = string.Empty;
                                table.Rows[9][4] = string.Empty;
                                table.Rows[10][4] = 0.1;
                                table.Rows[11][4] = "N/A";
                                table.Rows[12][4] = "N/A";
                                table.Rows[13][4] = "N/A";
                                table.Rows[14][4] = "N/A";
                                table.Rows[15][4] = string.Empty;
                                table.Rows[16][4] = "N/A";
                                table.Rows[17][4] = "N/A";
                                table.Rows[18][4] = string.Empty;
                                table.Rows[19][4] = string.Empty;
                                table.Rows[20][4] = string.Format("$ {0}", dDRYERCONTROLS);
                                table.Rows[21][4] = "N/A";
                                table.Rows[22][4] = "N/A";
                                table.Rows[23][4] = "N/A";
                                table.Rows[24][4] = "N/A";
                                table.Rows[25][4] = string.Format("$ {0}", dPURCHASEPRICEHO);
                                table.Rows[26][4] = "N/A";
                            }
                        }

                        //Heated Purge
                        ds_EnergySavingsHeatedPurge = BLL_MELRONIX.GetDataSetFromXML(sl_XMLds_EnergySavingsHeatedPurge);
                        // Catalogue for Heated Purge (table column 5). The same GOOD test applies,
                        // and HeatedHeaterKW and BlowerHeaterKW are also read by name.
                        DataTable dtApplicationAirflow4 = ds_EnergySavingsHeatedPurge.Tables[0];
                        // The first GOOD row fills column 5 and stops the loop.
                        foreach (DataRow DataRowDryer in dtApplicationAirflow4.Select())
                        {
                            double dNOMINALAIRFLOW;
                            double dMAXFLOW;
                            double dMOISTURECALCLOAD;
                            double dMOISTURECALCPWR;

                            dNOMINALAIRFLOW = Convert.ToDouble(DataRowDryer[2]);
                            dMAXFLOW = Convert.ToDouble(DataRowDryer[6]);
                            dMOISTURECALCLOAD = Convert.ToDouble(DataRowDryer[8]);
                            dMOISTURECALCPWR = Convert.ToDouble(DataRowDryer[10]);
                            DataRowDryer[7] = dNOMINALAIRFLOW / 7.8 / dMAXFLOW;
                            DataRowDryer[9] = dSCFM * (14.7 / (14.7 + dipressuremin)) * ((460 + diAirtemp) / 530) / dMOISTURECALCLOAD;
                            DataRowDryer[11] = Math.Pow((dSCFM / dNOMINALAIRFLOW), 2) * dMOISTURECALCPWR * ((diAirtemp + 460) / (dipressuremin + 14.7)) * 0.20482142857142857142857142857143;
                            DataRowDryer[12] = dNOMINALAIRFLOW * 0.000391875;
                            DataRowDryer[14] = 0.147 * dNOMINALAIRFLOW;
                            double dLOADFACTOR = System.Convert.ToDouble(DataRowDryer[9]);
                            double dBLENDEDPOWERFACTORHP = System.Convert.ToDouble(DataRowDryer[11]);
                            double dTOTHEATUSED = System.Convert.ToDouble(DataRowDryer[12]);
                            double dBLOWERBLOWERHP = System.Convert.ToDouble(DataRowDryer["BlowerBlowerHP"]);
                            // HeatedHeaterKW is shown as Heater (kW). BlowerHeaterKW is read here
                            // but not shown for this column. Both names must exist in the file.
                            double dHTHEATUSED = System.Convert.ToDouble(DataRowDryer["HeatedHeaterKW"]);
                            double dBLOWERHEATERKW = System.Convert.ToDouble(DataRowDryer["BlowerHeaterKW"]);
                            double dPURCHASEPRICEHP = 0.0;
                            string strPURCHASEPRICE = string.Empty;

                            for (int x = 1; x < dgrdEnergySavings.Columns.Count; x++)
                            {
                                // Purchase price for Heated Purge, column 5 of the PURCHASE PRICE
                                // row, held in dPURCHASEPRICEHP.
                                strPURCHASEPRICE = (dgrdEnergySavings.Items[25] as DataRowView).Row[5].ToString();
                                if (strPURCHASEPRICE.Contains("$"))
                                    strPURCHASEPRICE = (dgrdEnergySavings.Items[25] as DataRowView).Row[5].ToString().Substring(1);
                                else
                                    strPURCHASEPRICE = (dgrdEnergySavings.Items[25] as DataRowView).Row[5].ToString().Substring(0);
                                dPURCHASEPRICEHP = System.Convert.ToDouble(strPURCHASEPRICE);
                            }

                            double C47 = objMELRONIXFormulas.GetI93(diAirtemp);

                            double C45 = objMELRONIXFormulas.GetI94(dipressuremin);

                            double C6 = objMELRONIXFormulas.GetF106(C47);

                            double D6 = objMELRONIXFormulas.GetF105(C47);

                            double C5 = objMELRONIXFormulas.GetF108(diAirtemp, C6, D6);

                            double D17 = objMELRONIXFormulas.GetF109(C5, C45, C47);

                            double D9 = objMELRONIXFormulas.GetF111(D17, C45);

                            double dCalculatedMoisture = objMELRONIXFormulas.GetCalculatedMoisture(dSCFM, D9);

                            DataRowDryer[13] = dCalculatedMoisture;

                            if (dLOADFACTOR <= 66 && dBLENDEDPOWERFACTORHP <= 5 && dTOTHEATUSED >= dCalculatedMoisture - 0.01)
                            {
                                DataRowDryer[0] = "GOOD";
                            }
                            else
                            {
                                DataRowDryer[0] = "BAD";
                            }

                            double dLOADFACTORSUC = objMELRONIXFormulas.GetLoadFactorDesiccant(diAirtempavg, dipressureavg);

                            //Calculate Total hours of operation  
                            double C59 = objMELRONIXFormulas.GetC59(dWeekdays1, dWeekdays2, dWeekdays3, dSaturday1, dSaturday2, dSaturday3, dSunday1, dSunday2, dSunday3, dShifthours1, dShifthours2, dShifthours3);
                            double C58 = objMELRONIXFormulas.GetC58(dSCFM);

                            double dUSAGE_FACTOR = objMELRONIXFormulas.GetUsageFactor(C59, C58);
                            double dUSAGEFACWITHMLC = objMELRONIXFormulas.GetUsageFacHWMLC(C59, dNOMINALAIRFLOW);
                            // Heated purge flow is a fixed 7.5 percent of nominal airflow, not the
                            // GetPurgeAirFlow value used for Heatless. For example, 500 gives
                            // 37.5.
                            double dPURGEAIRFLOW = dNOMINALAIRFLOW * 0.075;
                            dPURGEAIRFLOW = Math.Round(dPURGEAIRFLOW, 2);

                            double dACBLOWERFLOWRATE = objMELRONIXFormulas.GetACBlowerFlowRate(dNOMINALAIRFLOW);

                            double dAVERAGEHEATERHP = objMELRONIXFormulas.GetAverageHeaterHP(dPURGEAIRFLOW, diAirtemp);
                            // Rounded to two decimals, so the value shown in row 16 is the one
                            // priced in GetHeatedElectricCost.
                            dAVERAGEHEATERHP = Math.Round(dAVERAGEHEATERHP, 2);

                            // The heated MLC heater value uses the MLC usage factor, here
                            // unrounded.
                            double dAVERAGEHEATERHPWMLC = objMELRONIXFormulas.GetAverageHeaterHPWMLC(dLOADFACTORSUC, dUSAGEFACWITHMLC, diAirtemp, dPURGEAIRFLOW);

                            double dAVERAGEHEATERBP = objMELRONIXFormulas.GetAverageHeaterBP(dambienttemp, dACBLOWERFLOWRATE);

                            double dAVERAGEHEATERBPMLC = objMELRONIXFormulas.GetAverageHeaterBPMLC(dambienttemp, dACBLOWERFLOWRATE, dLOADFACTORSUC, dUSAGE_FACTOR);
                            //Compress Air
                            double dCOMPRESSEDAIRCOSTH = objMELRONIXFormulas.GetCompressedAirCostH(dPURGEAIRFLOW, C31);
                            dCOMPRESSEDAIRCOSTH = Math.Round(dCOMPRESSEDAIRCOSTH, 2);
                            double dCOMPRESSEDAIRCOSTHWMLC = objMELRONIXFormulas.GetCompressedAirCostHWLC(dCOMPRESSEDAIRCOSTH, dLOADFACTORSUC, dUSAGEFACWITHMLC);

                            double dDRYERCONTROLS = objMELRONIXFormulas.GetDryerControls(dKWCOST, 0.1);
                            dDRYERCONTROLS = Math.Round(dDRYERCONTROLS, 2);

                            double dHEATERELECTRICCOST = objMELRONIXFormulas.GetHeatedElectricCost(dAVERAGEHEATERHP, dKWCOST);
                            // The heater cost is rounded to cents and becomes the third part of
                            // the annual cost for this column.
                            dHEATERELECTRICCOST = Math.Round(dHEATERELECTRICCOST, 2);

                            double dHEATERELECTRICCOSTMLC = objMELRONIXFormulas.GetHeatedElectricCost(dAVERAGEHEATERHPWMLC, dKWCOST);

                            double dHEATERELECTRICCOSTBP = objMELRONIXFormulas.GetHeatedElectricCost(dAVERAGEHEATERBP, dKWCOST);

                            double dHEATERELECTRICCOSTMLCBP = objMELRONIXFormulas.GetHeatedElectricCost(dAVERAGEHEATERBPMLC, dKWCOST);
                            //Average Blwer
                            double dAVERAGEBLOWER = objMELRONIXFormulas.GetAverageBlower(dBLOWERBLOWERHP);

                            double dAVERAGEBLOWERWMLC = objMELRONIXFormulas.GetAverageBlowerWMLC(dAVERAGEBLOWER, dLOADFACTORSUC, dUSAGE_FACTOR);

                            double dBLOWERELECTRICCOST = objMELRONIXFormulas.GetBlowerElectricCost(dAVERAGEBLOWER, dKWCOST);

                            double dBLOWERELECTRICCOSTMLC = objMELRONIXFormulas.GetBlowerElectricCost(dAVERAGEBLOWERWMLC, dKWCOST);

                            // Lifecycle figure for Heated Purge: (controls + purge air + heater
                            // cost) times the years, plus the price once.
                            double dANNUALOPERCOST = (dDRYERCONTROLS + dCOMPRESSEDAIRCOSTH + dHEATERELECTRICCOST) * dlifecycleyears + dPURCHASEPRICEHP;
                            dANNUALOPERCOST = Math.Round(dANNUALOPERCOST, 2);
                            double dANNUALOPERCOSTWMLC = (dDRYERCONTROLS + dCOMPRESSEDAIRCOSTHWMLC + dHEATERELECTRICCOSTMLC) * dlifecycleyears;

                            if (DataRowDryer[0] == "GOOD")
                            {

                                // On a match, the model, flow and dew point come from the same
                                // catalogue columns as the other desiccant families.
                                table.Rows[0][5] = DataRowDryer[1];
                                table.Rows[1][5] = DataRowDryer[2];
                                table.Rows[2][5] = DataRowDryer["DewPoint"];
                                table.Rows[3][5] = string.Empty;
                                table.Rows[4][5] = "N/A";
                                table.Rows[5][5] = "N/A";
                                table.Rows[6][5] = "N/A";
                                table.Rows[7][5] = "N/A";
                                table.Rows[8][5] = string.Empty;
                                table.Rows[9][5] = string.Empty;
                                table.Rows[10][5] = 0.1;
                                table.Rows[11][5] = dPURGEAIRFLOW;
                                // Heater (kW) shows the catalogue HeatedHeaterKW. Average heater
                                // utilized (row 16) shows the rounded computed value.
                                table.Rows[12][5] = dHTHEATUSED;
                                table.Rows[13][5] = "N/A";
                                table.Rows[14][5] = "N/A";
                                table.Rows[15][5] = string.Empty;
                                table.Rows[16][5] = dAVERAGEHEATERHP;
                                table.Rows[17][5] = "N/A";
                                table.Rows[18][5] = string.Empty;
                                table.Rows[19][5] = string.Empty;
                                table.Rows[20][5] = string.Format("$ {0}", dDRYERCONTROLS);
                                table.Rows[21][5] = string.Format("$ {0}", dCOMPRESSEDAIRCOSTH);
                                // The heater cost appears in row 22, and row 24 adds all three
                                // costs.
                                table.Rows[22][5] = string.Format("$ {0}", dHEATERELECTRICCOST);
                                table.Rows[23][5] = "N/A";
                                table.Rows[24][5] = string.Format("$ {0}", Math.Round(dDRYERCONTROLS + dCOMPRESSEDAIRCOSTH + dHEATERELECTRICCOST, 2));
                                table.Rows[25][5] = string.Format("$ {0}", dPURCHASEPRICEHP);
                                table.Rows[26][5] = string.Format("$ {0}", dANNUALOPERCOST);
                                break;
                            }
                            else
                            {
                                table.Rows[0][5] = "N/A";
                                table.Rows[1][5] = "N/A";
                                table.Rows[2][5] = "N/A";
                                table.Rows[3][5] = string.Empty;
                                table.Rows[4][5] = "N/A";
                                table.Rows[5][5] = "N/A";
                                table.Rows[6][5] = "N/A";
                                table.Rows[7][5] = "N/A";
                                table.Rows[8][5] = string.Empty;
                                table.Rows[9][5] = string.Empty;
                                table.Rows[10][5] = 0.1;
                                table.Rows[11][5] = "N/A";
                                table.Rows[12][5] = "N/A";
                                table.Rows[13][5] = "N/A";
                                table.Rows[14][5] = "N/A";
                                table.Rows[15][5] = string.Empty;
                                table.Rows[16][5] = "N/A";
                                table.Rows[17][5] = "N/A";
                                table.Rows[18][5] = string.Empty;
                                table.Rows[19][5] = string.Empty;
                                table.Rows[20][5] = string.Format("$ {0}", dDRYERCONTROLS);
                                table.Rows[21][5] = "N/A";
                                table.Rows[22][5] = "N/A";
                                table.Rows[23][5] = "N/A";
                                table.Rows[24][5] = "N/A";
                                table.Rows[25][5] = string.Format("$ {0}", dPURCHASEPRICEHP);
                                table.Rows[26][5] = "N/A";
                            }
                        }

                        //Heated Purge With MLC
                        ds_EnergySavingsHeatedPurge = BLL_MELRONIX.GetDataSetFromXML(sl_XMLds_EnergySavingsHeatedPurge);
                        // Heated Purge MLC (table column 6) loops over dtApplicationAirflow4
                        // again, recomputing the same derived columns and GOOD result as the
                        // previous loop.
                        foreach (DataRow DataRowDryer in dtApplicationAirflow4.Select())
                        {
                            double dNOMINALAIRFLOW;
                            double dMAXFLOW;
                            double dMOISTURECALCLOAD;
                            double dMOISTURECALCPWR;

                            dNOMINALAIRFLOW = Convert.ToDouble(DataRowDryer[2]);
                            dMAXFLOW = Convert.ToDouble(DataRowDryer[6]);
                            dMOISTURECALCLOAD = Convert.ToDouble(DataRowDryer[8]);
                            dMOISTURECALCPWR = Convert.ToDouble(DataRowDryer[10]);
                            DataRowDryer[7] = dNOMINALAIRFLOW / 7.8 / dMAXFLOW;
                            DataRowDryer[9] = dSCFM * (14.7 / (14.7 + dipressuremin)) * ((460 + diAirtemp) / 530) / dMOISTURECALCLOAD;
                            DataRowDryer[11] = Math.Pow((dSCFM / dNOMINALAIRFLOW), 2) * dMOISTURECALCPWR * ((diAirtemp + 460) / (dipressuremin + 14.7)) * 0.20482142857142857142857142857143;
                            DataRowDryer[12] = dNOMINALAIRFLOW * 0.000391875;
                            DataRowDryer[14] = 0.147 * dNOMINALAIRFLOW;
                            double dLOADFACTOR = System.Convert.ToDouble(DataRowDryer[9]);
                            double dBLENDEDPOWERFACTORHP = System.Convert.ToDouble(DataRowDryer[11]);
                            double dTOTHEATUSED = System.Convert.ToDouble(DataRowDryer[12]);
                            double dBLOWERBLOWERHP = System.Convert.ToDouble(DataRowDryer["BlowerBlowerHP"]);
                            // The named heater columns are read again from each row. A row lacking
                            // them throws, as in the previous loop.
                            double dHTHEATUSED = System.Convert.ToDouble(DataRowDryer["HeatedHeaterKW"]);
                            double dBLOWERHEATERKW = System.Convert.ToDouble(DataRowDryer["BlowerHeaterKW"]);
                            double dPURCHASEPRICEHO = 0.0;
                            string strPURCHASEPRICE = string.Empty;

                            for (int x = 1; x < dgrdEnergySavings.Columns.Count; x++)
                            {
                                strPURCHASEPRICE = (dgrdEnergySavings.Items[25] as DataRowView).Row[6].ToString();
                                if (strPURCHASEPRICE.Contains("$"))
                                    strPURCHASEPRICE = (dgrdEnergySavings.Items[25] as DataRowView).Row[6].ToString().Substring(1);
                                else
                                    strPURCHASEPRICE = (dgrdEnergySavings.Items[25] as DataRowView).Row[6].ToString().Substring(0);
                                dPURCHASEPRICEHO = System.Convert.ToDouble(strPURCHASEPRICE);
                            }

                            double C47 = objMELRONIXFormulas.GetI93(diAirtemp);
                            double C45 = objMELRONIXFormulas.GetI94(dipressuremin);
                            double C6 = objMELRONIXFormulas.GetF106(C47);
                            double D6 = objMELRONIXFormulas.GetF105(C47);
                            double C5 = objMELRONIXFormulas.GetF108(diAirtemp, C6, D6);
                            double D17 = objMELRONIXFormulas.GetF109(C5, C45, C47);
                            double D9 = objMELRONIXFormulas.GetF111(D17, C45);

                            double dCalculatedMoisture = objMELRONIXFormulas.GetCalculatedMoisture(dSCFM, D9);

                            DataRowDryer[13] = dCalculatedMoisture;

                            if (dLOADFACTOR <= 66 && dBLENDEDPOWERFACTORHP <= 5 && dTOTHEATUSED >= dCalculatedMoisture - 0.01)
                            {
                                DataRowDryer[0] = "GOOD";
                            }
                            else
                            {
                                DataRowDryer[0] = "BAD";
                            }

                            double dLOADFACTORSUC = objMELRONIXFormulas.GetLoadFactorDesiccant(diAirtempavg, dipressureavg);
                            dLOADFACTORSUC = Math.Round(dLOADFACTORSUC, 2);

                            //Calculate Total hours of operation  
                            double C59 = objMELRONIXFormulas.GetC59(dWeekdays1, dWeekdays2, dWeekdays3, dSaturday1, dSaturday2, dSaturday3, dSunday1, dSunday2, dSunday3, dShifthours1, dShifthours2, dShifthours3);
                            double C58 = objMELRONIXFormulas.GetC58(dSCFM);

                            double dUSAGE_FACTOR = objMELRONIXFormulas.GetUsageFactor(C59, C58);
                            double dUSAGEFACWITHMLC = objMELRONIXFormulas.GetUsageFacHWMLC(C59, dNOMINALAIRFLOW);

                            dUSAGEFACWITHMLC = Math.Round(dUSAGEFACWITHMLC, 2);
                            // The same 7.5 percent purge flow as Heated Purge, so both heated
                            // columns show the same purge flow for the same dryer.
                            double dPURGEAIRFLOW = dNOMINALAIRFLOW * 0.075;
                            dPURGEAIRFLOW = Math.Round(dPURGEAIRFLOW, 2);

                            double dACBLOWERFLOWRATE = objMELRONIXFormulas.GetACBlowerFlowRate(dNOMINALAIRFLOW);

                            double dAVERAGEHEATERHP = objMELRONIXFormulas.GetAverageHeaterHP(dPURGEAIRFLOW, diAirtemp);
                            double dAVERAGEHEATERHPWMLC = objMELRONIXFormulas.GetAverageHeaterHPWMLC(dLOADFACTORSUC, dUSAGEFACWITHMLC, diAirtemp, dPURGEAIRFLOW);
                            // Rounded to two decimals. This MLC heater value is shown in row 16
                            // and priced just below.
                            dAVERAGEHEATERHPWMLC = Math.Round(dAVERAGEHEATERHPWMLC, 2);

                            double dAVERAGEHEATERBP = objMELRONIXFormulas.GetAverageHeaterBP(dambienttemp, dACBLOWERFLOWRATE);

                            double dAVERAGEHEATERBPMLC = objMELRONIXFormulas.GetAverageHeaterBPMLC(dambienttemp, dACBLOWERFLOWRATE, dLOADFACTORSUC, dUSAGE_FACTOR);
                            //Compress Air
                            double dCOMPRESSEDAIRCOSTH = objMELRONIXFormulas.GetCompressedAirCostH(dPURGEAIRFLOW, C31);
                            double dCOMPRESSEDAIRCOSTHWMLC = objMELRONIXFormulas.GetCompressedAirCostHWLC(dCOMPRESSEDAIRCOSTH, dLOADFACTORSUC, dUSAGEFACWITHMLC);
                            dCOMPRESSEDAIRCOSTHWMLC = Math.Round(dCOMPRESSEDAIRCOSTHWMLC, 2);

                            double dDRYERCONTROLS = objMELRONIXFormulas.GetDryerControls(dKWCOST, 0.1);
                            dDRYERCONTROLS = Math.Round(dDRYERCONTROLS, 2);
                            double dHEATERELECTRICCOST = objMELRONIXFormulas.GetHeatedElectricCost(dAVERAGEHEATERHP, dKWCOST);
                            double dHEATERELECTRICCOSTMLC = objMELRONIXFormulas.GetHeatedElectricCost(dAVERAGEHEATERHPWMLC, dKWCOST);
                            // The MLC heater cost is rounded to cents before it enters the annual
                            // and lifecycle totals.
                            dHEATERELECTRICCOSTMLC = Math.Round(dHEATERELECTRICCOSTMLC, 2);
                            double dHEATERELECTRICCOSTBP = objMELRONIXFormulas.GetHeatedElectricCost(dAVERAGEHEATERBP, dKWCOST);
                            double dHEATERELECTRICCOSTMLCBP = objMELRONIXFormulas.GetHeatedElectricCost(dAVERAGEHEATERBPMLC, dKWCOST);
                            //Average Blwer
                            double dAVERAGEBLOWER = objMELRONIXFormulas.GetAverageBlower(dBLOWERBLOWERHP);

                            double dAVERAGEBLOWERWMLC = objMELRONIXFormulas.GetAverageBlowerWMLC(dAVERAGEBLOWER, dLOADFACTORSUC, dUSAGE_FACTOR);

                            double dBLOWERELECTRICCOST = objMELRONIXFormulas.GetBlowerElectricCost(dAVERAGEBLOWER, dKWCOST);

                            double dBLOWERELECTRICCOSTMLC = objMELRONIXFormulas.GetBlowerElectricCost(dAVERAGEBLOWERWMLC, dKWCOST);

                            double dANNUALOPERCOST = (dDRYERCONTROLS + dCOMPRESSEDAIRCOSTH + dHEATERELECTRICCOST) * dlifecycleyears;
                            // Lifecycle figure: (controls + MLC purge + MLC heater cost) times the
                            // years, plus the column 6 price once.
                            double dANNUALOPERCOSTWMLC = (dDRYERCONTROLS + dCOMPRESSEDAIRCOSTHWMLC + dHEATERELECTRICCOSTMLC) * dlifecycleyears + dPURCHASEPRICEHO;

                            dANNUALOPERCOSTWMLC = Math.Round(dANNUALOPERCOSTWMLC, 2);
                            if (DataRowDryer[0] == "GOOD")
                            {

                                table.Rows[0][6] = DataRowDryer[1];
                                table.Rows[1][6] = DataRowDryer[2];
                                table.Rows[2][6] = DataRowDryer["DewPoint"];
                                table.Rows[3][6] = string.Empty;
                                table.Rows[4][6] = "N/A";
                                table.Rows[5][6] = dUSAGEFACWITHMLC;
                                table.Rows[6][6] = "N/A";
                                table.Rows[7][6] = dLOADFACTORSUC;
                                table.Rows[8][6] = string.Empty;
                                table.Rows[9][6] = string.Empty;
                                table.Rows[10][6] = 0.1;
                                table.Rows[11][6] = dPURGEAIRFLOW;
                                table.Rows[12][6] = dHTHEATUSED;
                                table.Rows[13][6] = "N/A";
                                table.Rows[14][6] = "N/A";
                                table.Rows[15][6] = string.Empty;
                                // Row 16 shows the MLC heater value, where the Heated Purge column
                                // shows its non-MLC counterpart.
                                table.Rows[16][6] = dAVERAGEHEATERHPWMLC;
                                table.Rows[17][6] = "N/A";
                                table.Rows[18][6] = string.Empty;
                                table.Rows[19][6] = string.Empty;
                                table.Rows[20][6] = string.Format("$ {0}", dDRYERCONTROLS);
                                table.Rows[21][6] = string.Format("$ {0}", dCOMPRESSEDAIRCOSTHWMLC);
                                table.Rows[22][6] = string.Format("$ {0}", dHEATERELECTRICCOSTMLC);
                                table.Rows[23][6] = "N/A";
                                table.Rows[24][6] = string.Format("$ {0}", Math.Round(dDRYERCONTROLS + dCOMPRESSEDAIRCOSTHWMLC + dHEATERELECTRICCOSTMLC, 2));
                                table.Rows[25][6] = string.Format("$ {0}", dPURCHASEPRICEHO);
                                table.Rows[26][6] = string.Format("$ {0}", dANNUALOPERCOSTWMLC);
                                break;
                            }
                            else
                            {
                                table.Rows[0][6] = "N/A";
                                table.Rows[1][6] = "N/A";
                                table.Rows[2][6] = "N/A";
                                table.Rows[3][6] = string.Empty;
                                table.Rows[4][6] = "N/A";
                                table.Rows[5][6] = "N/A";
                                table.Rows[6][6] = "N/A";
                                // This N/A branch still writes the rounded load factor to row 7,
                                // unlike the Heatless MLC branch.
                                table.Rows[7][6] = dLOADFACTORSUC;
                                table.Rows[8][6] = string.Empty;
                                table.Rows[9][6] = string.Empty;
                                table.Rows[10][6] = 0.1;
                                table.Rows[11][6] = "N/A";
                                table.Rows[12][6] = "N/A";
                                table.Rows[13][6] = "N/A";
                                table.Rows[14][6] = "N/A";
                                table.Rows[15][6] = string.Empty;
                                table.Rows[16][6] = "N/A";
                                table.Rows[17][6] = "N/A";
                                table.Rows[18][6] = string.Empty;
                                table.Rows[19][6] = string.Empty;
                                table.Rows[20][6] = string.Format("$ {0}", dDRYERCONTROLS);
                                table.Rows[21][6] = "N/A";
                                table.Rows[22][6] = "N/A";
                                table.Rows[23][6] = "N/A";
                                table.Rows[24][6] = "N/A";
                                table.Rows[25][6] = string.Format("$ {0}", dPURCHASEPRICEHO);
                                table.Rows[26][6] = "N/A";
                            }
                        }

                        //Blower Purge
                        ds_EnergySavingsBlowerPurge = BLL_MELRONIX.GetDataSetFromXML(sl_XMLds_EnergySavingsBlowerPurge);
                        // Catalogue for Blower Purge (table column 7). It is costed on blower and
                        // blower-heater energy, not purge air, so row 21 stays N/A.
                        DataTable dtApplicationAirflow5 = ds_EnergySavingsBlowerPurge.Tables[0];
                        foreach (DataRow DataRowDryer in dtApplicationAirflow5.Select())
                        {
                            double dNOMINALAIRFLOW;
                            double dMAXFLOW;
                            double dMOISTURECALCLOAD;
                            double dMOISTURECALCPWR;

                            dNOMINALAIRFLOW = Convert.ToDouble(DataRowDryer[2]);
                            dMAXFLOW = Convert.ToDouble(DataRowDryer[6]);
                            dMOISTURECALCLOAD = Convert.ToDouble(DataRowDryer[8]);
                            dMOISTURECALCPWR = Convert.ToDouble(DataRowDryer[10]);
                            DataRowDryer[7] = dNOMINALAIRFLOW / 7.8 / dMAXFLOW;
                            DataRowDryer[9] = dSCFM * (14.7 / (14.7 + dipressuremin)) * ((460 + diAirtemp) / 530) / dMOISTURECALCLOAD;
                            DataRowDryer[11] = Math.Pow((dSCFM / dNOMINALAIRFLOW), 2) * dMOISTURECALCPWR * ((diAirtemp + 460) / (dipressuremin + 14.7)) * 0.20482142857142857142857142857143;
                            DataRowDryer[12] = dNOMINALAIRFLOW * 0.000391875;
                            DataRowDryer[14] = 0.147 * dNOMINALAIRFLOW;
                            double dLOADFACTOR = System.Convert.ToDouble(DataRowDryer[9]);
                            double dBLENDEDPOWERFACTORBP = System.Convert.ToDouble(DataRowDryer[11]);
                            double dTOTHEATUSED = System.Convert.ToDouble(DataRowDryer[12]);
                            double dBLOWERBLOWERHP = System.Convert.ToDouble(DataRowDryer["BlowerBlowerHP"]);
                            double dHTHEATUSED = System.Convert.ToDouble(DataRowDryer["HeatedHeaterKW"]);
                            // BlowerHeaterKW and BlowerBlowerHP are shown in rows 12 and 13 when a
                            // row is GOOD.
                            double dBLOWERHEATERKW = System.Convert.ToDouble(DataRowDryer["BlowerHeaterKW"]);

                            double dPURCHASEPRICEBP = 0.0;
                            string strPURCHASEPRICE = string.Empty;

                            for (int x = 1; x < dgrdEnergySavings.Columns.Count; x++)
                            {
                                // Purchase price for Blower Purge, column 7 of the PURCHASE PRICE
                                // row, held in dPURCHASEPRICEBP.
                                strPURCHASEPRICE = (dgrdEnergySavings.Items[25] as DataRowView).Row[7].ToString();
                                if (strPURCHASEPRICE.Contains("$"))
                                    strPURCHASEPRICE = (dgrdEnergySavings.Items[25] as DataRowView).Row[7].ToString().Substring(1);
                                else
                                    strPURCHASEPRICE = (dgrdEnergySavings.Items[25] as DataRowView).Row[7].ToString().Substring(0);
                                dPURCHASEPRICEBP = System.Convert.ToDouble(strPURCHASEPRICE);
                            }

                            double C47 = objMELRONIXFormulas.GetI93(diAirtemp);
                            double C45 = objMELRONIXFormulas.GetI94(dipressuremin);
                            double C6 = objMELRONIXFormulas.GetF106(C47);
                            double D6 = objMELRONIXFormulas.GetF105(C47);
                            double C5 = objMELRONIXFormulas.GetF108(diAirtemp, C6, D6);
                            double D17 = objMELRONIXFormulas.GetF109(C5, C45, C47);
                            double D9 = objMELRONIXFormulas.GetF111(D17, C45);

                            double dCalculatedMoisture = objMELRONIXFormulas.GetCalculatedMoisture(dSCFM, D9);

                            DataRowDryer[13] = dCalculatedMoisture;

                            if (dLOADFACTOR <= 66 && dBLENDEDPOWERFACTORBP <= 5 && dTOTHEATUSED >= dCalculatedMoisture - 0.01)
                            {
                                DataRowDryer[0] = "GOOD";
                            }
                            else
                            {
                                DataRowDryer[0] = "BAD";
                            }

                            double dLOADFACTORSUC = objMELRONIXFormulas.GetLoadFactorDesiccant(diAirtempavg, dipressureavg);

                            //Calculate Total hours of operation  
                            double C59 = objMELRONIXFormulas.GetC59(dWeekdays1, dWeekdays2, dWeekdays3, dSaturday1, dSaturday2, dSaturday3, dSunday1, dSunday2, dSunday3, dShifthours1, dShifthours2, dShifthours3);
                            double C58 = objMELRONIXFormulas.GetC58(dSCFM);

                            double dUSAGE_FACTOR = objMELRONIXFormulas.GetUsageFactor(C59, C58);
                            double dUSAGEFACWITHMLC = objMELRONIXFormulas.GetUsageFacHWMLC(C59, dNOMINALAIRFLOW);
                            // The purge flow is computed but not rounded in this loop. It is not
                            // shown for blower columns.
                            double dPURGEAIRFLOW = dNOMINALAIRFLOW * 0.075;
                            double dACBLOWERFLOWRATE = objMELRONIXFormulas.GetACBlowerFlowRate(dNOMINALAIRFLOW);
                            // The blower flow rate is rounded to two decimals before it is shown
                            // in row 14 and fed to the heater formulas.
                            dACBLOWERFLOWRATE = Math.Round(dACBLOWERFLOWRATE, 2);
                            double dAVERAGEHEATERHP = objMELRONIXFormulas.GetAverageHeaterHP(dPURGEAIRFLOW, diAirtemp);
                            double dAVERAGEHEATERHPWMLC = objMELRONIXFormulas.GetAverageHeaterHPWMLC(dLOADFACTORSUC, dUSAGE_FACTOR, diAirtemp, dPURGEAIRFLOW);
                            double dAVERAGEHEATERBP = objMELRONIXFormulas.GetAverageHeaterBP(dambienttemp, dACBLOWERFLOWRATE);
                            // The blower heater value is rounded and shown in row 16. Its cost
                            // below is rounded to cents.
                            dAVERAGEHEATERBP = Math.Round(dAVERAGEHEATERBP, 2);
                            double dAVERAGEHEATERBPMLC = objMELRONIXFormulas.GetAverageHeaterBPMLC(dambienttemp, dACBLOWERFLOWRATE, dLOADFACTORSUC, dUSAGEFACWITHMLC);
                            //Compress Air
                            double dCOMPRESSEDAIRCOSTH = objMELRONIXFormulas.GetCompressedAirCostH(dPURGEAIRFLOW, C31);
                            // The MLC purge cost here is built from the unrounded load factor and
                            // the plain usage factor. It is not displayed for blower columns.
                            double dCOMPRESSEDAIRCOSTHWMLC = objMELRONIXFormulas.GetCompressedAirCostHWLC(dCOMPRESSEDAIRCOSTH, dLOADFACTORSUC, dUSAGE_FACTOR);

                            double dDRYERCONTROLS = objMELRONIXFormulas.GetDryerControls(dKWCOST, 0.1);
                            dDRYERCONTROLS = Math.Round(dDRYERCONTROLS, 2);
                            double dHEATERELECTRICCOST = objMELRONIXFormulas.GetHeatedElectricCost(dAVERAGEHEATERHP, dKWCOST);
                            double dHEATERELECTRICCOSTMLC = objMELRONIXFormulas.GetHeatedElectricCost(dAVERAGEHEATERHPWMLC, dKWCOST);
                            double dHEATERELECTRICCOSTBP = objMELRONIXFormulas.GetHeatedElectricCost(dAVERAGEHEATERBP, dKWCOST);
                            dHEATERELECTRICCOSTBP = Math.Round(dHEATERELECTRICCOSTBP, 2);
                            double dHEATERELECTRICCOSTMLCBP = objMELRONIXFormulas.GetHeatedElectricCost(dAVERAGEHEATERBPMLC, dKWCOST);
                            //Average Blwer
                            double dAVERAGEBLOWER = objMELRONIXFormulas.GetAverageBlower(dBLOWERBLOWERHP);
                            // The blower average is rounded and shown in row 17. The blower cost
                            // is then rounded to cents.
                            dAVERAGEBLOWER = Math.Round(dAVERAGEBLOWER, 2);
                            double dAVERAGEBLOWERWMLC = objMELRONIXFormulas.GetAverageBlowerWMLC(dAVERAGEBLOWER, dLOADFACTORSUC, dUSAGEFACWITHMLC);

                            double dBLOWERELECTRICCOST = objMELRONIXFormulas.GetBlowerElectricCost(dAVERAGEBLOWER, dKWCOST);
                            dBLOWERELECTRICCOST = Math.Round(dBLOWERELECTRICCOST, 2);
                            double dBLOWERELECTRICCOSTMLC = objMELRONIXFormulas.GetBlowerElectricCost(dAVERAGEBLOWERWMLC, dKWCOST);
                            // Lifecycle figure: (controls + blower cost + blower heater cost)
                            // times the years, plus the Blower Purge price once.
                            double dANNUALOPERCOST = (dDRYERCONTROLS + dBLOWERELECTRICCOST + dHEATERELECTRICCOSTBP) * dlifecycleyears + dPURCHASEPRICEBP;
                            dANNUALOPERCOST = Math.Round(dANNUALOPERCOST, 2);
                            double dANNUALOPERCOSTMLC = (dDRYERCONTROLS + dBLOWERELECTRICCOSTMLC + dHEATERELECTRICCOSTMLCBP) * dlifecycleyears;

                            if (DataRowDryer[0] == "GOOD")
                            {

                                table.Rows[0][7] = DataRowDryer[1];
                                table.Rows[1][7] = DataRowDryer[2];
                                table.Rows[2][7] = DataRowDryer["DewPoint"];
                                table.Rows[3][7] = string.Empty;
                                table.Rows[4][7] = "N/A";
                                table.Rows[5][7] = "N/A";
                                table.Rows[6][7] = "N/A";
                                table.Rows[7][7] = "N/A";
                                table.Rows[8][7] = string.Empty;
                                table.Rows[9][7] = string.Empty;
                                table.Rows[10][7] = 0.1;
                                table.Rows[11][7] = "N/A";
                                // Catalogue heater kW, blower HP and the computed blower flow fill
                                // the DRYER DATA rows. Rows 16 and 17 take the computed averages.
                                table.Rows[12][7] = dBLOWERHEATERKW;
                                table.Rows[13][7] = dBLOWERBLOWERHP;
                                table.Rows[14][7] = dACBLOWERFLOWRATE;
                                table.Rows[15][7] = string.Empty;
                                table.Rows[16][7] = dAVERAGEHEATERBP;
                                table.Rows[17][7] = dAVERAGEBLOWER;
                                table.Rows[18][7] = string.Empty;
                                table.Rows[19][7] = string.Empty;
                                table.Rows[20][7] = string.Format("$ {0}", dDRYERCONTROLS);
                                table.Rows[21][7] = "N/A";
                                table.Rows[22][7] = string.Format("$ {0}", dHEATERELECTRICCOSTBP);
                                table.Rows[23][7] = string.Format("$ {0}", dBLOWERELECTRICCOST);
                                table.Rows[24][7] = string.Format("$ {0}", Math.Round(dDRYERCONTROLS + dBLOWERELECTRICCOST + dHEATERELECTRICCOSTBP, 2));
                                table.Rows[25][7] = string.Format("$ {0}", dPURCHASEPRICEBP);
                                table.Rows[26][7] = string.Format("$ {0}", dANNUALOPERCOST);
                                break;
                            }
                            else
                            {

                                table.Rows[0][7] = "N/A";
                                table.Rows[1][7] = "N/A";
                                table.Rows[2][7] = "N/A";
                                table.Rows[3][7] = string.Empty;
                                table.Rows[4][7] = "N/A";
                                table.Rows[5][7] = "N/A";
                                table.Rows[6][7] = "N/A";
                                table.Rows[7][7] = "N/A";
                                table.Rows[8][7] = string.Empty;
                                table.Rows[9][7] = string.Empty;
                                table.Rows[10][7] = 0.1;
                                table.Rows[11][7] = "N/A";
                                table.Rows[12][7] = "N/A";
                                table.Rows[13][7] = "N/A";
                                table.Rows[14][7] = "N/A";
                                table.Rows[15][7] = string.Empty;
                                table.Rows[16][7] = "N/A";
                                table.Rows[17][7] = "N/A";
                                table.Rows[18][7] = string.Empty;
                                table.Rows[19][7] = string.Empty;
                                table.Rows[20][7] = string.Format("$ {0}", dDRYERCONTROLS);
                                table.Rows[21][7] = "N/A";
                                table.Rows[22][7] = "N/A";
                                table.Rows[23][7] = "N/A";
                                table.Rows[24][7] = "N/A";
                                table.Rows[25][7] = string.Format("$ {0}", dPURCHASEPRICEBP);
                                table.Rows[26][7] = "N/A";
                            }
                        }

                        //Blower WITH MLC
                        ds_EnergySavingsBlowerPurge = BLL_MELRONIX.GetDataSetFromXML(sl_XMLds_EnergySavingsBlowerPurge);
                        // Blower Purge MLC (table column 8) walks dtApplicationAirflow5 again,
                        // with the same GOOD test and MLC costing.
                        foreach (DataRow DataRowDryer in dtApplicationAirflow5.Select())
                        {
                            double dNOMINALAIRFLOW;
                            double dMAXFLOW;
                            double dMOISTURECALCLOAD;
                            double dMOISTURECALCPWR;

                            dNOMINALAIRFLOW = Convert.ToDouble(DataRowDryer[2]);
                            dMAXFLOW = Convert.ToDouble(DataRowDryer[6]);
                            dMOISTURECALCLOAD = Convert.ToDouble(DataRowDryer[8]);
                            dMOISTURECALCPWR = Convert.ToDouble(DataRowDryer[10]);
                            DataRowDryer[7] = dNOMINALAIRFLOW / 7.8 / dMAXFLOW;
                            DataRowDryer[9] = dSCFM * (14.7 / (14.7 + dipressuremin)) * ((460 + diAirtemp) / 530) / dMOISTURECALCLOAD;
                            DataRowDryer[11] = Math.Pow((dSCFM / dNOMINALAIRFLOW), 2) * dMOISTURECALCPWR * ((diAirtemp + 460) / (dipressuremin + 14.7)) * 0.20482142857142857142857142857143;
                            DataRowDryer[12] = dNOMINALAIRFLOW * 0.000391875;
                            DataRowDryer[14] = 0.147 * dNOMINALAIRFLOW;
                            double dLOADFACTOR = System.Convert.ToDouble(DataRowDryer[9]);
                            double dBLENDEDPOWERFACTORBP = System.Convert.ToDouble(DataRowDryer[11]);
                            double dTOTHEATUSED = System.Convert.ToDouble(DataRowDryer[12]);
                            double dBLOWERBLOWERHP = System.Convert.ToDouble(DataRowDryer["BlowerBlowerHP"]);
                            double dHTHEATUSED = System.Convert.ToDouble(DataRowDryer["HeatedHeaterKW"]);
                            double dBLOWERHEATERKW = System.Convert.ToDouble(DataRowDryer["BlowerHeaterKW"]);


                            double dPURCHASEPRICEBP = 0.0;
                            string strPURCHASEPRICE = string.Empty;

                            for (int x = 1; x < dgrdEnergySavings.Columns.Count; x++)
                            {
                                // Reads Row[8] of PURCHASE PRICE, the Blower Purge MLC cell.
                                strPURCHASEPRICE = (dgrdEnergySavings.Items[25] as DataRowView).Row[8].ToString();
                                if (strPURCHASEPRICE.Contains("$"))
                                    strPURCHASEPRICE = (dgrdEnergySavings.Items[25] as DataRowView).Row[8].ToString().Substring(1);
                                else
                                    strPURCHASEPRICE = (dgrdEnergySavings.Items[25] as DataRowView).Row[8].ToString().Substring(0);
                                dPURCHASEPRICEBP = System.Convert.ToDouble(strPURCHASEPRICE);
                            }

                            double C47 = objMELRONIXFormulas.GetI93(diAirtemp);
                            double C45 = objMELRONIXFormulas.GetI94(dipressuremin);
                            double C6 = objMELRONIXFormulas.GetF106(C47);
                            double D6 = objMELRONIXFormulas.GetF105(C47);
                            double C5 = objMELRONIXFormulas.GetF108(diAirtemp, C6, D6);
                            double D17 = objMELRONIXFormulas.GetF109(C5, C45, C47);
                            double D9 = objMELRONIXFormulas.GetF111(D17, C45);

                            double dCalculatedMoisture = objMELRONIXFormulas.GetCalculatedMoisture(dSCFM, D9);

                            DataRowDryer[13] = dCalculatedMoisture;

                            if (dLOADFACTOR <= 66 && dBLENDEDPOWERFACTORBP <= 5 && dTOTHEATUSED >= dCalculatedMoisture - 0.01)
                            {
                                DataRowDryer[0] = "GOOD";
                            }
                            else
                            {
                                DataRowDryer[0] = "BAD";
                            }

                            double dLOADFACTORSUC = objMELRONIXFormulas.GetLoadFactorDesiccant(diAirtempavg, dipressureavg);
                            dLOADFACTORSUC = Math.Round(dLOADFACTORSUC, 2);
                            //Calculate Total hours of operation  
                            double C59 = objMELRONIXFormulas.GetC59(dWeekdays1, dWeekdays2, dWeekdays3, dSaturday1, dSaturday2, dSaturday3, dSunday1, dSunday2, dSunday3, dShifthours1, dShifthours2, dShifthours3);
                            double C58 = objMELRONIXFormulas.GetC58(dSCFM);
                            double dUSAGE_FACTOR = objMELRONIXFormulas.GetUsageFactor(C59, C58);
                            double dUSAGEFACWITHMLC = objMELRONIXFormulas.GetUsageFacHWMLC(C59, dNOMINALAIRFLOW);
                            // The MLC usage factor is rounded to two decimals. It feeds the MLC
                            // heater and blower values and is shown in row 5.
                            dUSAGEFACWITHMLC = Math.Round(dUSAGEFACWITHMLC, 2);
                            double dPURGEAIRFLOW = dNOMINALAIRFLOW * 0.075;

                            double dACBLOWERFLOWRATE = objMELRONIXFormulas.GetACBlowerFlowRate(dNOMINALAIRFLOW);
                            dACBLOWERFLOWRATE = Math.Round(dACBLOWERFLOWRATE, 2);
                            double dAVERAGEHEATERHP = objMELRONIXFormulas.GetAverageHeaterHP(dPURGEAIRFLOW, diAirtemp);
                            double dAVERAGEHEATERHPWMLC = objMELRONIXFormulas.GetAverageHeaterHPWMLC(dLOADFACTORSUC, dUSAGE_FACTOR, diAirtemp, dPURGEAIRFLOW);
                            double dAVERAGEHEATERBP = objMELRONIXFormulas.GetAverageHeaterBP(dambienttemp, dACBLOWERFLOWRATE);
                            // The MLC blower-heater value is rounded to two decimals and shown in
                            // row 16.
                            double dAVERAGEHEATERBPMLC = objMELRONIXFormulas.GetAverageHeaterBPMLC(dambienttemp, dACBLOWERFLOWRATE, dLOADFACTORSUC, dUSAGEFACWITHMLC);
                            dAVERAGEHEATERBPMLC = Math.Round(dAVERAGEHEATERBPMLC, 2);
                            //Compress Air
                            double dCOMPRESSEDAIRCOSTH = objMELRONIXFormulas.GetCompressedAirCostH(dPURGEAIRFLOW, C31);
                            double dCOMPRESSEDAIRCOSTHWMLC = objMELRONIXFormulas.GetCompressedAirCostHWLC(dCOMPRESSEDAIRCOSTH, dLOADFACTORSUC, dUSAGE_FACTOR);
                            double dDRYERCONTROLS = objMELRONIXFormulas.GetDryerControls(dKWCOST, 0.1);
                            dDRYERCONTROLS = Math.Round(dDRYERCONTROLS, 2);
                            double dHEATERELECTRICCOST = objMELRONIXFormulas.GetHeatedElectricCost(dAVERAGEHEATERHP, dKWCOST);
                            double dHEATERELECTRICCOSTMLC = objMELRONIXFormulas.GetHeatedElectricCost(dAVERAGEHEATERHPWMLC, dKWCOST);
                            double dHEATERELECTRICCOSTBP = objMELRONIXFormulas.GetHeatedElectricCost(dAVERAGEHEATERBP, dKWCOST);
                            double dHEATERELECTRICCOSTMLCBP = objMELRONIXFormulas.GetHeatedElectricCost(dAVERAGEHEATERBPMLC, dKWCOST);
                            dHEATERELECTRICCOSTMLCBP = Math.Round(dHEATERELECTRICCOSTMLCBP, 2);
                            //Average Blwer
                            double dAVERAGEBLOWER = objMELRONIXFormulas.GetAverageBlower(dBLOWERBLOWERHP);

                            // The MLC blower average is rounded and shown in row 17. Its cost is
                            // rounded to cents below.
                            double dAVERAGEBLOWERWMLC = objMELRONIXFormulas.GetAverageBlowerWMLC(dAVERAGEBLOWER, dLOADFACTORSUC, dUSAGEFACWITHMLC);
                            dAVERAGEBLOWERWMLC = Math.Round(dAVERAGEBLOWERWMLC, 2);
                            double dBLOWERELECTRICCOST = objMELRONIXFormulas.GetBlowerElectricCost(dAVERAGEBLOWER, dKWCOST);
                            double dBLOWERELECTRICCOSTMLC = objMELRONIXFormulas.GetBlowerElectricCost(dAVERAGEBLOWERWMLC, dKWCOST);
                            dBLOWERELECTRICCOSTMLC = Math.Round(dBLOWERELECTRICCOSTMLC, 2);
                            double dANNUALOPERCOST = (dDRYERCONTROLS + dBLOWERELECTRICCOST + dHEATERELECTRICCOSTBP) * dlifecycleyears;
                            // Lifecycle figure: (controls + MLC blower cost + MLC blower heater
                            // cost) times the years, plus the column 8 price once.
                            double dANNUALOPERCOSTMLC = (dDRYERCONTROLS + dBLOWERELECTRICCOSTMLC + dHEATERELECTRICCOSTMLCBP) * dlifecycleyears + dPURCHASEPRICEBP;
                            dANNUALOPERCOSTMLC = Math.Round(dANNUALOPERCOSTMLC, 2);
                            if (DataRowDryer[0] == "GOOD")
                            {

                                table.Rows[0][8] = DataRowDryer[1];
                                table.Rows[1][8] = DataRowDryer[2];
                                table.Rows[2][8] = DataRowDryer["DewPoint"];
                                table.Rows[3][8] = string.Empty;
                                table.Rows[4][8] = "N/A";
                                table.Rows[5][8] = dUSAGEFACWITHMLC;
                                table.Rows[6][8] = "N/A";
                                table.Rows[7][8] = dLOADFACTORSUC;
                                table.Rows[8][8] = string.Empty;
                                table.Rows[9][8] = string.Empty;
                                table.Rows[10][8] = 0.1;
                                table.Rows[11][8] = "N/A";
                                table.Rows[12][8] = dBLOWERHEATERKW;
                                table.Rows[13][8] = dBLOWERBLOWERHP;
                                table.Rows[14][8] = dACBLOWERFLOWRATE;
                                table.Rows[15][8] = string.Empty;
                                table.Rows[16][8] = dAVERAGEHEATERBPMLC;
                                table.Rows[17][8] = dAVERAGEBLOWERWMLC;
                                table.Rows[18][8] = string.Empty;
                                table.Rows[19][8] = string.Empty;
                                table.Rows[20][8] = string.Format("$ {0}", dDRYERCONTROLS);
                                table.Rows[21][8] = "N/A";
                                table.Rows[22][8] = string.Format("$ {0}", dHEATERELECTRICCOSTMLCBP);
                                table.Rows[23][8] = string.Format("$ {0}", dBLOWERELECTRICCOSTMLC);
                                table.Rows[24][8] = string.Format("$ {0}", Math.Round(dDRYERCONTROLS + dBLOWERELECTRICCOSTMLC + dHEATERELECTRICCOSTMLCBP, 2));
                                table.Rows[25][8] = string.Format("$ {0}", dPURCHASEPRICEBP);
                                table.Rows[26][8] = string.Format("$ {0}", dANNUALOPERCOSTMLC);
                                break;
                            }
                            else
                            {

                                table.Rows[0][8] = "N/A";
                                table.Rows[1][8] = "N/A";
                                table.Rows[2][8] = "N/A";
                                table.Rows[3][8] = string.Empty;
                                table.Rows[4][8] = "N/A";
                                table.Rows[5][8] = "N/A";
                                table.Rows[6][8] = "N/A";
                                // As in Heated Purge MLC, the N/A branch keeps the load factor in
                                // row 7.
                                table.Rows[7][8] = dLOADFACTORSUC;
                                table.Rows[8][8] = string.Empty;
                                table.Rows[9][8] = string.Empty;
                                table.Rows[10][8] = 0.1;
                                table.Rows[11][8] = "N/A";
                                table.Rows[12][8] = "N/A";
                                table.Rows[13][8] = "N/A";
                                table.Rows[14][8] = "N/A";
                                table.Rows[15][8] = string.Empty;
                                table.Rows[16][8] = "N/A";
                                table.Rows[17][8] = "N/A";
                                table.Rows[18][8] = string.Empty;
                                table.Rows[19][8] = string.Empty;
                                table.Rows[20][8] = string.Format("$ {0}", dDRYERCONTROLS);
                                table.Rows[21][8] = "N/A";
                                table.Rows[22][8] = "N/A";
                                table.Rows[23][8] = "N/A";
                                table.Rows[24][8] = "N/A";
                                table.Rows[25][8] = string.Format("$ {0}", dPURCHASEPRICEBP);
                                table.Rows[26][8] = "N/A";
                            }
                        }

                        // Binding replaces the grid contents with the new table. The next
                        // calculation reads purchase prices from this table's row 25, so user
                        // edits made after this point carry into the next run.
                        dgrdEnergySavings.ItemsSource = table.DefaultView;

                        // This layout code relies on the grid having one column per table column,
                        // nine in all, at the time ItemsSource is set.
                        dgrdEnergySavings.Columns[0].Width = new DataGridLength(220, DataGridLengthUnitType.Pixel);
                        Style st = new Style(typeof(DataGridCell));
                        st.Setters.Add(new Setter(System.Windows.Controls.Control.FontWeightProperty, FontWeights.Bold));
                        this.dgrdEnergySavings.Columns[0].CellStyle = st;
                        dgrdEnergySavings.BorderBrush = System.Windows.Media.Brushes.Black;
                        // Every dryer column is hidden first, and only the ones picked in
                        // lstDryers are shown below. Hidden columns are also the ones
                        // ExportToPdfNew removes.
                        for (int i = 1; i < dgrdEnergySavings.Columns.Count; i++)
                        {
                            dgrdEnergySavings.Columns[i].Visibility = Visibility.Hidden;
                            dgrdEnergySavings.Columns[i].Width = new DataGridLength(1, DataGridLengthUnitType.Star);
                        }

                        // List position maps to grid column position plus one, so lstDryers must
                        // list the eight types in table column order. For example, the third list
                        // entry, index 2, shows column 3, Heatless. Each selected item must be a
                        // ListBoxItem.
                        foreach (ListBoxItem item in lstDryers.SelectedItems)
                        {
                            int index = lstDryers.Items.IndexOf(item);
                            dgrdEnergySavings.Columns[index + 1].Visibility = Visibility.Visible;
                        }
                        // Right alignment applies to every value column. Column 0 keeps the bold
                        // style set above.
                        Style STY = new Style() { TargetType = typeof(DataGridCell) };
                        STY.Setters.Add(new Setter(HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Right));

                        for (int i = 1; i < dgrdEnergySavings.Columns.Count; i++)
                        {
                            this.dgrdEnergySavings.Columns[i].CellStyle = STY;
                        }

                        // Export becomes available only after a successful calculation, which
                        // guarantees ItemsSource is the DataView btnExportToPDF_Click casts.
                        btnExportToPDF.Visibility = System.Windows.Visibility.Visible;
                        gcGlobalConfiguration.SendLogs("End of Energy Calculation-Button Calculate event");
                    }
                }
            }
            catch (Exception ex)
            {
                // The message text is the exception's own message.
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
                // For example a box whose text is not a number, such as "1..2".
                System.Windows.MessageBox.Show(ex.Message, strVersion, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Close event of the window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                String msg = "Do you want to close this window?";
                String caption = "Confirmation";
                System.Windows.MessageBoxButton btns = System.Windows.MessageBoxButton.YesNo;
                System.Windows.MessageBoxImage icon = System.Windows.MessageBoxImage.Question;

                // Only an explicit No cancels the close. Yes lets the window close, which then
                // raises winEnergyCalculation_Closed.
                if (System.Windows.MessageBox.Show(msg, caption, btns, icon) == System.Windows.MessageBoxResult.No)
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Window load event of EnergySavings
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // This local GlobalModule shadows the field, so the catalogue paths below come
                // from a separate instance. The catch still logs through the field.
                GlobalModule gcGlobalConfiguration = new GlobalModule();
                gcGlobalConfiguration.SendLogs("Start of Energy Calculation-Window Load event");
                String strUserName = String.Empty;
                // The scroll viewer is sized from the window once at load.
                // winEnergyCalculation_SizeChanged applies slightly different margins afterwards.
                scvMain.Height = this.Height - 25;
                scvMain.Width = this.Width;

                // Each path is strEnergySaving joined directly to a file name, so strEnergySaving
                // must already end with a separator.
                sl_XMLEnergySavings = gcGlobalConfiguration.strEnergySaving + "EnergyCalculation.xml";
                sl_XMLEnergySavingsNonCyclic = gcGlobalConfiguration.strEnergySaving + "EnergySavingsNoncyclic.xml";
                sl_XMLEnergySavingsDessicant = gcGlobalConfiguration.strEnergySaving + "Desiccant.xml";
                sl_XMLds_EnergySavingsHeatedPurge = gcGlobalConfiguration.strEnergySaving + "HeatedPurge.xml";
                sl_XMLds_EnergySavingsBlowerPurge = gcGlobalConfiguration.strEnergySaving + "BlowerPurge.xml";
                // Hidden until butCalculate_Click produces a table.
                btnExportToPDF.Visibility = System.Windows.Visibility.Hidden; 

                gcGlobalConfiguration.SendLogs("End of Energy Calculation-Window Load event");
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// TO Export to PDF New
        /// </summary>
        /// <param name="dtTable"></param>
        /// <param name="filePath"></param>
        public void ExportToPdfNew(DataTable dtTable, string filePath)
        {
            //Remove unselected Dryers
            DataTable dtFlag = new DataTable();
            // dtFlag records each grid column header with Y for visible or N for hidden. The
            // headers equal the DataTable column names, which is what lets them be removed by
            // name.
            dtFlag.Columns.Add("Name", typeof(string));
            dtFlag.Columns.Add("Flag", typeof(string));
            foreach (DataGridColumn col in dgrdEnergySavings.Columns)
            {
                string colName = col.Header.ToString();
                DataRow dr = dtFlag.NewRow();
                if (col.Visibility == System.Windows.Visibility.Visible)
                {
                    dr["Name"] = colName;
                    dr["Flag"] = "Y";
                }
                else
                {
                    dr["Name"] = colName;
                    dr["Flag"] = "N";
                }
                dtFlag.Rows.Add(dr);
            }

            // Removes the hidden dryer columns from the copied table. For example, with only
            // HeatSink and Heatless selected, six of the nine columns go and three remain.
            foreach (DataRow dr in dtFlag.Rows)
            {
                if (dr["Flag"].ToString() == "N")
                {
                    dtTable.Columns.Remove(dr["Name"].ToString());
                    dtTable.AcceptChanges();
                }
            }

            //Add blank row after the Blower Electric Cost row
            int j = 0;
            // j ends one past the row whose label contains "Blower Electric Cost". With that label
            // at row 23, j = 24, so the blank row lands just before ANNUAL OPERATING COST. If no
            // label matches, j equals the row count and the blank row is appended.
            foreach (DataRow dr in dtTable.Rows)
            {
                if (dr["DRYER SELECTION"].ToString().Contains("Blower Electric Cost"))
                {
                    j++;
                    break;
                }
                j++;
            }
            // NewRow starts with every field null, so the inserted row prints as empty cells.
            DataRow drNew = dtTable.NewRow();
            dtTable.Rows.InsertAt(drNew, j);

            //Start  code for PDF
            Document doc = new Document(iTextSharp.text.PageSize.A4.Rotate(), 10, 10, 10, 35);
            // Landscape A4 with margins 10, 10, 10 and 35. FileMode.Create overwrites any earlier
            // EnergySaving.pdf.
            PdfWriter writer = PdfWriter.GetInstance(doc, new FileStream(filePath, FileMode.Create));
            // Several of these fonts are created but never applied. The visible text uses
            // mainFont, headFont and contentFont.
            Font baseFont = FontFactory.GetFont("Times-Bold", 8);
            Font baseFont1 = FontFactory.GetFont("Times", 5);

            Font subFols = FontFactory.GetFont("Helvetica", 5);

            Font headFont = FontFactory.GetFont("ARIAL", 8, iTextSharp.text.Font.BOLD);
            Font contentFont = FontFactory.GetFont("ARIAL", 8);
            Font subFont = FontFactory.GetFont("ARIAL", 9, iTextSharp.text.Font.BOLD);
            Font mainFont = FontFactory.GetFont("ARIAL", 12, Font.BOLD);

            Font subheaderFont = FontFactory.GetFont("ARIAL", 5, Font.BOLD);
            Font subsubheaderFont = FontFactory.GetFont("ARIAL", 4, Font.BOLD);
            Font subcontentFont = FontFactory.GetFont("ARIAL", 5);
            Font subsubcontentFont = FontFactory.GetFont("ARIAL", 4);
            Font subsubcontentFont1 = FontFactory.GetFont("ARIAL", 6);
            Font subsubsubhdContentFont = FontFactory.GetFont("ARIAL", 6, Font.BOLD);
            Font subsubsubheaderFont = FontFactory.GetFont("ARIAL", 7);
            Font subsubsubsubheaderFont = FontFactory.GetFont("ARIAL", 7, Font.BOLD);

            // The document order is: title, CUSTOMER CONDITIONS, the kWh table, the conditions and
            // usage tables side by side, then the comparison table.
            Paragraph main = new Paragraph("Annual Operating Costs for Compressed Air Dryers", mainFont);
            main.SetAlignment("CENTER");
            Paragraph subj = new Paragraph("CUSTOMER CONDITIONS", headFont);
            int iColCount = dtTable.Columns.Count;
            doc.Open();
            PdfPTable table = new PdfPTable(iColCount);
            // Width is chosen by column count. Three selected dryers give 4 columns, so 450
            // points. Nine columns give 750.
            if (iColCount >= 9)
            {
                table.TotalWidth = 750f;
            }
            else if (iColCount >= 7 && iColCount <= 8)
            {
                table.TotalWidth = 650f;
            }
            else if (iColCount >= 5 && iColCount <= 6)
            {
                table.TotalWidth = 550f;
            }
            else if (iColCount >= 3 && iColCount <= 4)
            {
                table.TotalWidth = 450f;
            }
            else
            {
                table.TotalWidth = 350f;
            }
            table.HorizontalAlignment = 0;
            table.LockedWidth = true;
            // Relative widths of 5 for the label column and 2 for each dryer. With 4 columns and
            // 450 points, the label gets 450 * 5 / 11 = 204.5 and each dryer gets 81.8.
            float[] widths = new float[dtTable.Columns.Count];
            for (int cols = 0; cols < dtTable.Columns.Count; cols++)
            {
                if (cols == 0)
                {
                    widths[cols] = 5f;
                }
                else
                {
                    widths[cols] = 2f;
                }
            }
            table.SetWidths(widths);
            PdfPCell cell = null;
            PdfPCell cell1 = null;

            // k11 stays 0, so the header branch runs for every column. DRYER SELECTION is kept on
            // one line, and the other headers are centred.
            int k11 = 0;
            foreach (DataColumn dataColumn in dtTable.Columns)  //For Header
            {
                if (k11 == 0)
                {
                    if (dataColumn.ColumnName.Contains("DRYER SELECTION"))
                    {
                        cell1 = new PdfPCell(new Phrase(dataColumn.ColumnName, headFont));
                        cell1.NoWrap = true;
                    }
                    else
                    {
                        cell1 = new PdfPCell(new Phrase(dataColumn.ColumnName, headFont));
                        cell1.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                    }
                }
                cell1.Border = 0;
                table.AddCell(cell1);
            }

            // Every value is converted with ToString, so the empty row inserted above prints as
            // blank cells.
            foreach (DataRow dataRow in dtTable.Rows)  //For ROW
            {
                if (dtTable.Rows.Count > 0)
                {
                    for (int k = 0; k < iColCount; k++)
                    {
                        string strValue = dataRow[k].ToString();
                        if (k == 0)
                        {
                            // The four section labels are printed bold and left-aligned. All other
                            // labels are right-aligned without wrapping.
                            if (strValue == "FACTORS" || strValue == "DRYER DATA" || strValue == "CALCULATIONS" || strValue == "ENERGY COSTS")
                            {
                                cell = new PdfPCell(new Phrase(strValue, headFont));
                                cell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                            }
                            else
                            {
                                // Contains is case-sensitive, so the upper-case labels this table
                                // holds go to the second branch. Both branches then format the
                                // cell the same way.
                                if (strValue.Contains("Annual Operating Cost") || strValue.Contains("Purchase Price")
                                    || strValue.Contains("Cost of Ownership"))
                                {
                                    cell = new PdfPCell(new Phrase(strValue.ToUpper(), contentFont));
                                    cell.NoWrap = true;
                                    cell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                                }
                                else
                                {
                                    cell = new PdfPCell(new Phrase(strValue, contentFont));
                                    cell.NoWrap = true;
                                    cell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                                }
                            }
                            cell.Border = 0;
                        }
                        else
                        {
                            cell = new PdfPCell(new Phrase(strValue, contentFont));
                            // Currency cells, which contain "$", are right-aligned, and other
                            // values are centred. Unlike the label column, value cells keep their
                            // borders.
                            if (strValue.Contains("$"))
                            {
                                cell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                            }
                            else
                            {
                                cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                            }
                        }
                        table.AddCell(cell);
                    }
                }
            }
            table.SpacingBefore = 15f;
            doc.Add(main);
            doc.Add(subj);
            doc.Add(CreateFirstTable());
            // A two-column, full-width table puts the conditions table on the left and the usage
            // table on the right.
            PdfPTable table2 = new PdfPTable(2);
            table2.WidthPercentage = 100f;

            PdfPCell cell2 = new PdfPCell();
            cell2.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
            cell2.AddElement(CreateSecondTable());
            cell2.Border = 0;
            PdfPCell cell4 = new PdfPCell();
            cell4.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
            cell4.Border = 0;
            cell4.AddElement(CreateThirdTable());

            table2.AddCell(cell2);
            table2.AddCell(cell4);
            doc.Add(table2);
            doc.Add(table);


            doc.Close();


            //End  code for PDF
        }

        /// <summary>
        /// To Create First Table
        /// </summary>
        public PdfPTable CreateFirstTable()
        {
            // A single row of four cells: a blank, the label, the kWh cost typed by the user, and
            // its unit. Only the value cell keeps a border.
            PdfPTable table = new PdfPTable(4);

            Font baseFont1 = FontFactory.GetFont("Helvetica", 5);
            Font contentFont = FontFactory.GetFont("ARIAL", 8);
            table.TotalWidth = 300f;
            table.LockedWidth = true;
            // Relative widths 3:4:3:3 over 300 points, so the label cell is 92.3 points wide.
            float[] widths = new float[] { 3f, 4f, 3f, 3f };
            table.SetWidths(widths);

            table.HorizontalAlignment = 0;
            for (int cols = 0; cols < 4; cols++)
            {
                string strMessage = string.Empty;
                PdfPCell cell = null;
                switch (cols)
                {
                    case 0:
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        break;
                    case 1:
                        strMessage = "Kilowatt Hour Cost:";
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        cell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                        break;
                    case 2:
                        // The text is taken live from the form, so the PDF shows what the box
                        // holds at export time, even if it changed after the calculation.
                        strMessage = txtKWCost.Text;
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        break;
                    case 3:
                        strMessage = "$/KWH";
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        break;
                }
                table.AddCell(cell);
            }

            table.SpacingBefore = 5f;
            return table;
        }

        /// <summary>
        /// To Create Second Table
        /// </summary>
        public PdfPTable CreateSecondTable()
        {
            // Five columns of 25 cells fill five rows. Cell n lands in row n / 5 and column n % 5.
            // For example, case 13 is row 2, column 3, the minimum pressure.
            PdfPTable table = new PdfPTable(5);

            Font baseFont1 = FontFactory.GetFont("Helvetica", 5);
            Font contentFont = FontFactory.GetFont("ARIAL", 8);
            table.TotalWidth = 400f;
            table.LockedWidth = true;
            float[] widths = new float[] { 10f, 3f, 6f, 3f, 3f };
            table.SetWidths(widths);
            table.HorizontalAlignment = 0;
            table.SpacingBefore = 10f;
            // The rows are: a header of Max, Ave Operating and Min, then flow, pressure, inlet
            // temperature and ambient temperature. Cells with no input are bordered blanks, so
            // missing values still appear as boxes.
            for (int cols = 0; cols < 25; cols++)
            {
                string strMessage = string.Empty;
                PdfPCell cell = null;
                switch (cols)
                {
                    case 0:
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        break;
                    case 1:
                        strMessage = "Max";
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        break;
                    case 2:
                        strMessage = "Ave Operating";
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        break;
                    case 3:
                        strMessage = "Min";
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        break;
                    case 4:
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        break;
                    case 5:
                        strMessage = "Max Inlet Flow To Dryer:";
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        cell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                        break;
                    case 6:
                        strMessage = txtiflow.Text;
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        break;
                    case 7:
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        break;
                    case 8:
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        break;
                    case 9:
                        strMessage = "SCFM";
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        break;
                    case 10:
                        strMessage = "Inlet Pressure(psig):";
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        cell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                        break;
                    case 11:
                        strMessage = txtipressure.Text;
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        break;
                    case 12:
                        strMessage = txtipressureavg.Text;
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        break;
                    case 13:
                        strMessage = txtipressuremin.Text;
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        break;
                    case 14:
                        strMessage = "psig";
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        break;
                    case 15:
                        strMessage = "Inlet Air Temperature Except HOC(F):";
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        cell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                        break;
                    case 16:
                        strMessage = txtiAirtemp.Text;
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        break;
                    case 17:
                        strMessage = txtiAirtempavg.Text;
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        break;
                    case 18:
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        break;
                    case 19:
                        strMessage = "°F";
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        break;
                    case 20:
                        strMessage = "Ambient Air Temperature(F):";
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        cell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                        break;
                    case 21:
                        strMessage = txtambienttemp.Text;
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        break;
                    case 22:
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        break;
                    case 23:
                        strMessage = txtambienttempmin.Text;
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        break;
                    case 24:
                        strMessage = "°F";
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        break;

                }
                table.AddCell(cell);
            }

            // A further row of five cells adds the compressed air cost, prefixed with "$ ", after
            // the 25 cells above.
            for (int cols = 0; cols < 5; cols++)
            {
                string strMessage = string.Empty;
                PdfPCell cell = null;
                switch (cols)
                {
                    case 0:
                        strMessage = "Compressed Air Cost:";
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        cell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                        break;
                    case 1:
                        strMessage = "$ " + txtCompAirCost.Text;
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        cell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                        break;
                    case 2:
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        cell.HorizontalAlignment = PdfPCell.ALIGN_LEFT;
                        break;
                    case 3:
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        break;
                    case 4:
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        break;
                }
                table.AddCell(cell);
            }
            return table;
        }

        /// <summary>
        /// To Create Third Table
        /// </summary>
        public PdfPTable CreateThirdTable()
        {
            // Four columns: 16 cells for the heading row and the three day rows, 8 borderless
            // blanks as two spacer rows, then 12 cells for the shift hours, an empty row and the
            // lifecycle years.
            PdfPTable table = new PdfPTable(4);

            Font baseFont1 = FontFactory.GetFont("Helvetica", 5);
            Font headFont1 = FontFactory.GetFont("Helvetica-Bold", 5);
            Font contentFont = FontFactory.GetFont("ARIAL", 8);
            Font contentBoldFont = FontFactory.GetFont("ARIAL", 8, iTextSharp.text.Font.BOLD);
            table.TotalWidth = 350f;
            table.LockedWidth = true;
            float[] widths = new float[] { 5f, 4f, 3f, 3f };
            table.SetWidths(widths);
            // 2 is the iText right-alignment value, placing this table at the right of its cell.
            table.HorizontalAlignment = 2;
            for (int cols = 0; cols < 16; cols++)
            {
                string strMessage = string.Empty;
                PdfPCell cell = null;
                switch (cols)
                {
                    case 0:
                        strMessage = "USAGE PROFILE";
                        cell = new PdfPCell(new Phrase(strMessage, contentBoldFont));
                        cell.Border = 0;
                        cell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                        break;
                    case 1:
                        strMessage = "SHIFT First";
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        break;
                    case 2:
                        strMessage = "SHIFT Second";
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        break;
                    case 3:
                        strMessage = "SHIFT Third";
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        break;
                    case 4:
                        strMessage = "Weekdays(SCFM):";
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        cell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                        break;
                    case 5:
                        strMessage = txtWeekDays1.Text;
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        break;
                    case 6:
                        strMessage = txtWeekDays2.Text;
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        break;
                    case 7:
                        strMessage = txtWeekDays3.Text;
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        break;
                    case 8:
                        strMessage = "Saturday(SCFM):";
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        cell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                        break;
                    case 9:
                        strMessage = txtSaturday1.Text;
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        break;
                    case 10:
                        strMessage = txtSaturday2.Text;
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        break;
                    case 11:
                        strMessage = txtSaturday3.Text;
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        break;
                    case 12:
                        strMessage = "Sunday(SCFM):";
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        cell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                        break;
                    case 13:
                        strMessage = txtSunday1.Text;
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        break;
                    case 14:
                        strMessage = txtSunday2.Text;
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        break;
                    case 15:
                        strMessage = txtSunday3.Text;
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        break;
                }
                table.AddCell(cell);
            }

            // Two passes of four cells each add exactly two full blank rows. The inner counter
            // only sets the count.
            for (int cols1 = 0; cols1 < 2; cols1++)
            {
                for (int cols = 16; cols < 20; cols++)
                {
                    PdfPCell cell = new PdfPCell(new Phrase("", contentFont));
                    cell.Border = 0;
                    table.AddCell(cell);
                }
            }

            // Cases 4 to 8 are borderless blanks, so case 8 opens the last row ahead of the
            // LifeCycle Years label, value and unit.
            for (int cols = 0; cols < 12; cols++)
            {
                string strMessage = string.Empty;
                PdfPCell cell = null;
                switch (cols)
                {
                    case 0:
                        strMessage = "Hours/Shift:";
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        cell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                        break;
                    case 1:
                        strMessage = txtShiftHours1.Text;
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        break;
                    case 2:
                        strMessage = txtShiftHours2.Text;
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        break;
                    case 3:
                        strMessage = txtShiftHours3.Text;
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        break;
                    case 4:
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        break;
                    case 5:
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        break;
                    case 6:
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        break;
                    case 7:
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        break;
                    case 8:
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        break;
                    case 9:
                        strMessage = "LifeCycle Years";
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        cell.HorizontalAlignment = PdfPCell.ALIGN_RIGHT;
                        break;
                    case 10:
                        strMessage = txtlifecycleyears.Text;
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        break;
                    case 11:
                        strMessage = "Years";
                        cell = new PdfPCell(new Phrase(strMessage, contentFont));
                        cell.Border = 0;
                        break;

                }
                table.AddCell(cell);
            }

            return table;
        }
        /// <summary>
        /// To Export the details to PDF file
        /// </summary>
        /// <param name="dt"></param>
        public void ExportToPdf(DataTable dt)
        {
            // Builds a plain portrait PDF of every cell in dt. It also captures the window image
            // through SaveImage and AddImageToPDF inside its one-pass loop.
            gcGlobalConfiguration.SendLogs("Start of Export to PDF function");
            dgrdEnergySavings.Visibility = Visibility.Hidden;
            iTextSharp.text.Document doc = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, 10, 10, 42, 35);
            try
            {
                string fileName = gcGlobalConfiguration.strXMLTmpPath + "sample2.pdf";
                MemoryStream memoryStream = new MemoryStream();
                // sample2.pdf in strXMLTmpPath is opened in append mode. btnExportToPDF_Click
                // deletes any file matching sample*.pdf.
                iTextSharp.text.pdf.PdfWriter writer = PdfWriter.GetInstance(doc, new FileStream(fileName, FileMode.Append));
                doc.Open();
                Font font1 = iTextSharp.text.FontFactory.GetFont("ARIAL", 7);
                Paragraph para = new Paragraph("Details of the table are shown below:");
                // A second writer on memoryStream is attached to the same document, and Open is
                // called a second time.
                iTextSharp.text.pdf.PdfWriter pdfWriter = PdfWriter.GetInstance(doc, memoryStream);
                doc.AddTitle("MelronixPro");
                doc.AddAuthor("OBDAVIO");
                doc.Open();
                // When dt is null, only the opened document is closed in finally, and no table is
                // written.
                if (dt != null)
                {
                    iTextSharp.text.pdf.PdfPTable table = new iTextSharp.text.pdf.PdfPTable(dt.Columns.Count);
                    PdfPCell cells = null;
                    PdfPCell cell1 = new PdfPCell(new Phrase("Fields"));
                    for (int rows = 0; rows < dt.Rows.Count; rows++)
                    {
                        for (int cols = 0; cols < dt.Columns.Count; cols++)
                        {
                            cells = new PdfPCell(new Phrase(new Chunk(dt.Rows[rows][cols].ToString(), font1)));
                            table.AddCell(cells);
                        }
                    }
                    table.SpacingBefore = 15f;
                    // The loop runs once, for k = 1. It starts a new page and writes the window
                    // capture to sample1.pdf.
                    for (int k = 1; k <= 1; k++)
                    {
                        doc.NewPage();
                        SaveImage();
                        AddImageToPDF();
                    }
                    doc.Add(para);
                    doc.Add(table);
                }
                gcGlobalConfiguration.SendLogs("End of Export to PDF function");
            }
            catch (DocumentException dex)
            {
                // Each catch reads the message without using it and rethrows, so the caller sees
                // the original exception. finally still closes the document.
                dex.Message.ToString();
                throw;
            }
            catch (IOException ioex)
            {
                ioex.Message.ToString();
                throw;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                throw;
            }
            finally
            {
                doc.Close();
            }
        }

        /// <summary>
        /// To Save the Image
        /// </summary>
        private void SaveImage()
        {
            try
            {
                // Clearing ItemsSource empties the grid before the capture, so the grid's contents
                // are not in the image.
                dgrdEnergySavings.ItemsSource = null;
                dgrdEnergySavings.Visibility = Visibility.Hidden;
                ScreenCapture objscreen = new ScreenCapture();
                // Captures the whole window into test.png in strXMLTmpPath. btnExportToPDF_Click
                // deletes files matching test*.png.
                objscreen.CaptureAndSave(gcGlobalConfiguration.strXMLTmpPath + "test.png", CaptureMode.Window, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// To add Image to PDF
        /// </summary>
        private void AddImageToPDF()
        {
            try
            {
                gcGlobalConfiguration.SendLogs("Start of AddImageToPDF function");

                // SaveImage is called again here, so the window is captured afresh before it is
                // drawn.
                SaveImage();
                PdfSharp.Pdf.PdfDocument doc = new PdfSharp.Pdf.PdfDocument();


                PdfSharp.Pdf.PdfPage page = new PdfSharp.Pdf.PdfPage();

                doc.Pages.Add(page);
                XGraphics gfx = XGraphics.FromPdfPage(page);
                XImage image = XImage.FromFile(gcGlobalConfiguration.strXMLTmpPath + "test.png");
                // The image is drawn at x 10, y 0, scaled to 590 by 350 points, regardless of its
                // own size.
                gfx.DrawImage(image, 10, 0, 590, 350);
                // sample1.pdf is a single-page file. The later cleanup in btnExportToPDF_Click
                // removes it.
                string filePath = gcGlobalConfiguration.strXMLTmpPath + "sample1.pdf";
                doc.Save(filePath);
                doc.Close();
                image.Dispose();
                gcGlobalConfiguration.SendLogs("End of AddImageToPDF function");
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// To Generate the PDF
        /// </summary>
        private void Generate_PDF()
        {
            try
            {
                gcGlobalConfiguration.SendLogs("Start of Generate_PDF function");
                dgrdEnergySavings.Visibility = Visibility.Hidden;
                // GetFiles returns at most one path, EnergySaving.pdf, so the merged output is
                // that file's pages. If GetFiles returns null, the foreach throws and the catch
                // logs it.
                string[] files = GetFiles();
                PdfSharp.Pdf.PdfDocument outputDocument = new PdfSharp.Pdf.PdfDocument();
                foreach (string file in files)
                {
                    // Import mode lets pages be copied into another document. The pages are added
                    // in order.
                    PdfSharp.Pdf.PdfDocument inputDocument = PdfSharp.Pdf.IO.PdfReader.Open(file, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import);

                    int count = inputDocument.PageCount;
                    for (int idx = 0; idx < count; idx++)
                    {
                        PdfSharp.Pdf.PdfPage page = inputDocument.Pages[idx];
                        outputDocument.AddPage(page);
                    }
                }
                // The dialog proposes "MELRONIXPro Energy Savings.pdf". Cancelling leaves the
                // merged document unsaved and opens nothing.
                Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
                dlg.FileName = "MELRONIXPro Energy Savings";
                dlg.DefaultExt = ".pdf";
                dlg.Filter = "Adobe PDF Files(.pdf)|*.pdf";
                Nullable<bool> result = dlg.ShowDialog();
                String filename;
                if (result == true)
                {
                    filename = dlg.FileName;
                    // After saving, the file is opened with the shell's default PDF handler.
                    outputDocument.Save(filename);
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(filename) { UseShellExecute = true });
                }
                gcGlobalConfiguration.SendLogs("End of Generate_PDF function");
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// To get the files
        /// </summary>
        /// <returns></returns>
        private string[] GetFiles()
        {
            try
            {
                // Scans strXMLTmpPath for PDFs but keeps only the one named exactly
                // EnergySaving.pdf, compared with case-sensitive ==. The "protected" test can
                // never reject that name.
                DirectoryInfo dir = new DirectoryInfo(gcGlobalConfiguration.strXMLTmpPath);
                FileInfo[] fileNames = dir.GetFiles("*.pdf");
                System.Collections.ArrayList fileName = new System.Collections.ArrayList();
                foreach (FileInfo file in fileNames)
                {
                    if (file.Name.IndexOf("protected") == -1 && file.Name == "EnergySaving.pdf")
                        fileName.Add(file.FullName);
                }
                return (string[])fileName.ToArray(typeof(string));
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
                // On failure null is returned, which Generate_PDF then passes to its foreach.
                return null;
            }
        }

        /// <summary>
        /// To Export the report to pdf
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExportToPDF_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                gcGlobalConfiguration.SendLogs("Start of button Export to PDF button event");
                // The grid stays collapsed after export and becomes visible again on the next
                // successful calculation.
                dgrdEnergySavings.Visibility = Visibility.Collapsed;
                DataTable dataTable = null;
                // ToTable makes an independent copy, so ExportToPdfNew can drop columns and insert
                // a row without changing the bound grid.
                dataTable = ((DataView)dgrdEnergySavings.ItemsSource).ToTable();
                // EnergySaving.pdf is written into the temporary folder first. Generate_PDF then
                // reads it back by that exact name.
                ExportToPdfNew(dataTable, gcGlobalConfiguration.strXMLTmpPath + "EnergySaving.pdf");
                // Runs after the file is closed by ExportToPdfNew, so the import can open it.
                Generate_PDF();

                // Removes leftover sample*.pdf and test*.png files. EnergySaving.pdf does not
                // match these patterns, so it stays until the next export overwrites it.
                DirectoryInfo info = new DirectoryInfo(gcGlobalConfiguration.strXMLTmpPath);
                FileInfo[] files = info.GetFiles("sample*.pdf");
                foreach (FileInfo file in files)
                {
                    file.Delete();
                }
                info = new DirectoryInfo(gcGlobalConfiguration.strXMLTmpPath);
                files = info.GetFiles("test*.png");
                foreach (FileInfo file in files)
                {
                    file.Delete();
                }
                // The export button is hidden again, so another export needs another calculation.
                btnExportToPDF.Visibility = System.Windows.Visibility.Hidden;
                gcGlobalConfiguration.SendLogs("End of button Export to PDF button event");
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// closed window event for the Energy Savings
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void winEnergyCalculation_Closed(object sender, EventArgs e)
        {
            try
            {
                // Searches all open windows for the one named winMainWindow and shows and focuses
                // it. If none has that name, nothing happens.
                WindowCollection openWindows = System.Windows.Application.Current.Windows;
                foreach (Window window in openWindows)
                {
                    if (window.Name == "winMainWindow")
                    {
                        window.Visibility = System.Windows.Visibility.Visible;
                        window.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// To resize the window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void winEnergyCalculation_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // On each resize the scroll viewer follows the window, 10 short in height and 5 in
            // width. At load the margin is 25 in height and 0 in width.
            scvMain.Height = this.Height - 10;
            scvMain.Width = this.Width - 5;
        }

        /// <summary>
        /// To set the height and width
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void winEnergyCalculation_StateChanged(object sender, EventArgs e)
        {
            // When maximized, the window is sized to the work area, minus 10 in height, so it
            // stays clear of the taskbar. Other states leave the size alone.
            if (WindowState == WindowState.Maximized)
            {
                Height = System.Windows.SystemParameters.WorkArea.Height - 10;
                Width = System.Windows.SystemParameters.WorkArea.Width;
            }
        }

        /// <summary>
        /// txtControl GotFocus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtControl_GotFocus(object sender, RoutedEventArgs e)
        {
            // The cast assumes this handler is attached only to TextBoxes. Selecting all text
            // means the next keystroke replaces the old value.
            TextBox txt = (TextBox)sender; //... get the currently focused object
            txt.SelectAll();
        }

         private void dgrdEnergySavings_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // Row 25 is PURCHASE PRICE. Only its cells may be edited, in any column including the
            // label, and butCalculate_Click reads the edited prices back from it on the next run.
            if (e.Row.GetIndex() == 25)
            {
                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
            }
        }
    }
}
