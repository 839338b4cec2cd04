/*
 * Handles a model choice in the quotation window. The selection handler shows the model name,
 * loads the model's details and recalculates, then runs a manual sizing check for that model. The
 * check reads the selected category, subcategory and sizing condition group through reflection,
 * and takes flow, inlet temperature, inlet pressure and ambient temperature from the
 * sizing-condition grid. Metric entries are converted to English units before
 * BLL_MELRONIX.ManualSelection is called. The returned array is read differently for each category
 * and sizing condition pair, to fill pressure drop, purge rate and outlet flow and to raise
 * capacity or recommendation messages. Errors in either method are logged and not rethrown.
 */
using MELRONIXStructure;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using System.Windows;
using System.Windows.Controls;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Data;
using System.Windows.Xps;
using BLL_MELRONIXClient;
using MelronixComponents;

using System.Windows.Xps.Packaging;
using System.Runtime.Serialization.Json;
namespace DalroVia
{
    /// <summary>
    /// Interaction logic for Quotation.xaml
    /// </summary>
    public partial class Quotation : Window
    {
        #region Properties


        /// <summary>
        /// Reads a selected item from lstCategory and lstSubCategory whenever a model is selected;
        /// if either is empty, the resulting exception is caught and logged and nothing is shown.
        /// The two unit branches are separate if tests. When neither radio button is checked,
        /// ManualSelection is not called and no field changes.
        /// </summary>
        private void vManualSelection()
        {
            try
            {
                // The log text is the same as in lstModels_SelectionChanged, so a call from there
                // writes two start lines in a row.
                gcGlobalConfiguration.SendLogs("Start of lstModels click");
                object itm = lstModels.SelectedItem;

                if (itm != null)
                {
                    // Each id is read by reflection, so any item type with these property names
                    // works. The unboxing cast needs the stored value to be an int; any other type
                    // throws InvalidCastException, which ends in the catch below.
                    int intModelID = (int)itm.GetType().GetProperty("ModelId").GetValue(itm, null);
                    object itm1 = lstCategory.SelectedItem;
                    int catId = (int)itm1.GetType().GetProperty("CatId").GetValue(itm1, null);
                    object itm2 = lstSubCategory.SelectedItem;
                    int subCatId = (int)itm2.GetType().GetProperty("SubCatId").GetValue(itm2, null);
                    // The sizing condition group id comes from the same subcategory item as
                    // SubCatId. Together with catId, it picks which result block runs further
                    // down.
                    int sizingconditionid = (int)itm2.GetType().GetProperty("SizingConditionGroupID").GetValue(itm2, null);

                    // These defaults are what the English branch passes on when a box is null: 0
                    // for flow, inlet temperature and pressure, and 100 for ambient temperature.
                    double dblFlow = 0.0, dblInletTemp = 0.0, dblInletPressure = 0.0, dblAmbientTemp = 100.0;
                    double[] dblValue = new double[4];

                    TextBox txtInletFlow = new TextBox();
                    TextBox txtInletTemp = new TextBox();
                    TextBox txtInletPress = new TextBox();
                    TextBox txtAmbientTemp = new TextBox();

                    // The four inputs are found by control name inside grdSizingCondition. The
                    // English branch tests each one for null before reading it and otherwise keeps
                    // the default above.
                    txtInletFlow = GetTextboxSizingCond("txtFlow", grdSizingCondition);
                    txtInletTemp = GetTextboxSizingCond("txtInletTemp", grdSizingCondition);
                    txtInletPress = GetTextboxSizingCond("txtInletPressure", grdSizingCondition);
                    txtAmbientTemp = GetTextboxSizingCond("txtAmbientTemp", grdSizingCondition);


                    // Removed first, so that each model selection leaves one handler, not one more.
                    txtInletFlow.PreviewTextInput -= new System.Windows.Input.TextCompositionEventHandler(NumberValidationTextBox);
                    txtInletFlow.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(NumberValidationTextBox);

                    // Metric branch: entries are converted to English units for the call, and the
                    // pressure drop is converted back to metric for display.
                    if (rbMetric.IsChecked == true)
                    {
                        // Records in the shared field blKeyPressed whether Return is held at this
                        // moment; the English branch does the same.
                        blKeyPressed = System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.Return);

                        double dblMetricFlow = 0.0, dblFlowScfm = 0.0, dblInletPressurePsig = 0.0, dblInletTempF = 0.0, dblAmbientTempF = 10.0;
                        // Text that does not parse becomes 0, as in the English branch.
                        double.TryParse(txtInletFlow.Text, out dblMetricFlow);



                        // Metric flow is divided by 1.69901 to get the cfm value the call uses;
                        // for example, 169.901 becomes 100. This converted value, not the entered
                        // one, is compared with the returned capacities below.
                        dblFlowScfm = dblMetricFlow / 1.69901;

                        double.TryParse(txtInletTemp.Text, out dblInletTempF);
                        // Celsius to Fahrenheit: 20 gives 20 × 9 / 5 + 32 = 68. Because 9.0 is a
                        // double, the division is not integer division.
                        dblInletTempF = dblInletTempF * 9.0 / 5 + 32;

                        double.TryParse(txtInletPress.Text, out dblInletPressurePsig);
                        // Divided by 6.8953 to give psig; for example, 689.53 becomes 100. An
                        // entry that does not parse stays 0 after the division.
                        dblInletPressurePsig = dblInletPressurePsig / 6.8953;

                        // Of the four boxes, only the ambient box is checked for null here. A
                        // missing box means 100 °F is used, the same default as the English
                        // branch. An entry that does not parse becomes 0 °C, and so 32 °F.
                        if (txtAmbientTemp != null)
                        {
                            double.TryParse(txtAmbientTemp.Text, out dblAmbientTempF);
                            dblAmbientTempF = dblAmbientTempF * 9.0 / 5 + 32;
                        }
                        else
                        {
                            dblAmbientTempF = 100.0;
                        }

                        // The arguments go in the order flow, pressure, ambient temperature, inlet
                        // temperature, so ambient comes before inlet temperature. The dewpoint and
                        // condenser values are read from blGetDewpoint and blGetCondensorId at
                        // call time.
                        dblValue = BLL_MELRONIX.ManualSelection(gcGlobalConfiguration.strConnectionString, dblFlowScfm, dblInletPressurePsig, dblAmbientTempF, dblInletTempF, sizingconditionid, catId, intModelID, blGetDewpoint(),blGetCondensorId());
                            // Only the listed catId and sizing condition pairs display anything;
                            // any other pair leaves the result fields as they were. Cat 1 with
                            // group 1, 8 or 9 shows the drop and warns on a high drop or a low
                            // capacity.
                            if (((catId == 1) && (sizingconditionid == 1)) ||
                                ((catId == 1) && (sizingconditionid == 8)) ||
                                ((catId == 1) && (sizingconditionid == 9)))
                            {
                                // dblValue[0] is multiplied by 6.8953 to show the drop in metric
                                // units; for example, 5 gives 34.48, shown as 34.5 after rounding
                                // to one place.
                                double Pd = dblValue[0] * 6.8953;
                                txtPressureDrop.Text = Convert.ToString(System.Math.Round(Pd, 1));

                                // The limit 41.3718 is 6.0 × 6.8953, so this is the English-branch
                                // limit of 6.0 in metric units. The warning is raised when the
                                // drop exceeds it or when the returned capacity dblValue[1] is
                                // below dblFlowScfm.
                                if (Pd > 41.3718 || dblValue[1] < dblFlowScfm)
                                {
                                    // Only an OK answer calls blGetSizingCondition; Cancel just
                                    // closes the warning.
                                    if (MessageBox.Show("Warning:  Selected Capacity is less than Required Capacity", "MELRONIXPro 3.1", MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                                        blGetSizingCondition();
                                }
                            }
                            else if ((((catId == 5) && sizingconditionid == 6) ||
                                    ((catId == 5) && sizingconditionid == 10) ||
                                    ((catId == 5) && sizingconditionid == 11)))
                            {
                                // Same display and limits as the cat 1 block above, here for cat 5
                                // with group 6, 10 or 11.
                                double Pd = dblValue[0] * 6.8953;
                                txtPressureDrop.Text = Convert.ToString(System.Math.Round(Pd, 1));
                                if (Pd > 41.3718 || dblValue[1] < dblFlowScfm)
                                {
                                    if (MessageBox.Show("Warning:  Selected Capacity is less than Required Capacity", "MELRONIXPro 3.1", MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                                        blGetSizingCondition();
                                }
                            }
                            else if ((catId == 1) && (sizingconditionid == 7))
                            {
                                // Cat 1 with group 7 converts the drop the same way but only
                                // checks capacity.
                                double Pd = dblValue[0] * 6.8953;
                                txtPressureDrop.Text = Convert.ToString(System.Math.Round(Pd, 1));

                                // This pair has no drop limit, and capacity is read from
                                // dblValue[2] instead of dblValue[1].
                                if (dblValue[2] < dblFlowScfm)
                                {
                                    if (MessageBox.Show("Warning:  Selected Capacity is less than Required Capacity", "MELRONIXPro 3.1", MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                                        blGetSizingCondition();
                                }
                            }
                            else if ((catId == 5) && (sizingconditionid == 14))
                            {
                                double Pd = dblValue[0] * 6.8953;
                                txtPressureDrop.Text = Convert.ToString(System.Math.Round(Pd, 1));

                                // Cat 5 with group 14 also has no drop limit and compares only
                                // dblValue[1]; for example, 95 returned against 100 required
                                // raises the warning.
                                if (dblValue[1] < dblFlowScfm)
                                {
                                    if (MessageBox.Show("Warning:  Selected Capacity is less than Required Capacity", "MELRONIXPro 3.1", MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                                        blGetSizingCondition();
                                }
                            }

                            else if ((catId == 3) && (sizingconditionid == 2))
                            {
                                double dblPurge;
                                // The purge is 14.7% of dblValue[1] (cfm), converted to metric flow
                                // as the automatic sizing does, and the outlet flow is the entered
                                // flow minus the purge. For example, 100 gives a purge of 14.7 ×
                                // 1.69901 ≈ 25.0, and an entered flow of 152.9 an outlet of 127.9.
                                dblPurge = dblValue[1] * .147 * (1.69901);
                                // The purge and outlet boxes are written only if those controls
                                // exist.
                                if (txtPurgeRate != null)
                                    txtPurgeRate.Text = Convert.ToString(System.Math.Round(dblPurge, 1));
                                if (txtOutletflow != null)
                                    txtOutletflow.Text = Convert.ToString(System.Math.Round(dblMetricFlow - dblPurge, 1));
                                // The repressurization and moisture messages need both the
                                // dewpoint check and blMostPressCheck to be true. Each is a
                                // separate information box, so both can appear one after the
                                // other.
                                if (blGetDewpointVal() == true)
                                {
                                    if (blMostPressCheck == true)
                                    {
                                        if (dblValue[2] < dblValue[1])
                                        {
                                            MessageBox.Show("Repressurization Circuit is recommended.", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Information);
                                        }
                                        // A value of exactly 0.85 still shows the message, because
                                        // the test is less than or equal.
                                        if (dblValue[3] <= 0.85)
                                        {
                                            MessageBox.Show("Moisture Load Control is recommended.", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Information);
                                        }
                                    }
                                }
                                // The 0.01 margin lets dblValue[5] fall just short of dblValue[6]
                                // without a message: with dblValue[6] at 2.0, 1.995 passes and
                                // 1.985 shows it. A dblValue[4] above 66.0 shows it on its own.
                                if ((dblValue[4] > 66.0 || dblValue[5] < (dblValue[6] - 0.01)))
                                {
                                    if (MessageBox.Show("Inlet conditions exceed the capacity of the selected dryer.", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Information) == MessageBoxResult.OK)
                                        blGetSizingCondition();
                                }
                            }
                            else if ((catId == 3) && (sizingconditionid == 12))
                            {
                                double dblPurge;
                                // The purge is 7.5% of dblValue[1] (cfm), converted to metric
                                // flow. For example, 100 gives 7.5 × 1.69901 ≈ 12.7.
                                dblPurge = dblValue[1] * .075 * (1.69901);
                                if (txtPurgeRate != null)
                                    txtPurgeRate.Text = Convert.ToString(System.Math.Round(dblPurge, 1));
                                if (txtOutletflow != null)
                                    txtOutletflow.Text = Convert.ToString(System.Math.Round(dblMetricFlow - dblPurge, 1));
                                // Group 12 has no dewpoint gate and no repressurization message;
                                // only the moisture check under blMostPressCheck remains.
                                if (blMostPressCheck == true)
                                {
                                    if (dblValue[3] <= 0.85)
                                    {
                                        MessageBox.Show("Moisture Load Control is recommended.", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Information);
                                    }
                                }
                                if ((dblValue[4] > 66.0 || dblValue[5] < (dblValue[6] - 0.01)))
                                {
                                    if (MessageBox.Show("Inlet conditions exceed the capacity of the selected dryer.", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Information) == MessageBoxResult.OK)
                                        blGetSizingCondition();
                                }

                            }
                            else if ((catId == 3) && (sizingconditionid == 13))
                            {
                                // Group 13 has no purge, so the outlet shows the entered metric
                                // flow rounded to one place and the purge box is left unchanged.
                                if (txtOutletflow != null)
                                    txtOutletflow.Text = Convert.ToString(Math.Round(dblMetricFlow, 1));

                                if (blMostPressCheck == true)
                                {
                                    if (dblValue[3] <= 0.85)
                                    {
                                        MessageBox.Show("Moisture Load Control is recommended.", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Information);
                                    }
                                }
                                if ((dblValue[4] > 66.0 || dblValue[5] < (dblValue[6] - 0.01)))
                                {
                                    if (MessageBox.Show("Inlet conditions exceed the capacity of the selected dryer.", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Information) == MessageBoxResult.OK)
                                        blGetSizingCondition();
                                }
                            }
                    }
                    // English branch: entries go to ManualSelection unchanged, and results are
                    // shown without conversion.
                    if (rbEnglish.IsChecked == true)
                    {
                        blKeyPressed = System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.Return);

                        if (txtInletFlow != null)
                            if (!Double.TryParse(txtInletFlow.Text, out dblFlow)) dblFlow = 0;
                        if (txtInletTemp != null)
                            if (!Double.TryParse(txtInletTemp.Text, out dblInletTemp)) dblInletTemp = 0;
                        if (txtInletPress != null)
                            if (!Double.TryParse(txtInletPress.Text, out dblInletPressure)) dblInletPressure = 0;
                        if (txtAmbientTemp != null)
                            if (!Double.TryParse(txtAmbientTemp.Text, out dblAmbientTemp)) dblAmbientTemp = 0;


                        // Same argument order as the metric call: ambient temperature before inlet
                        // temperature.
                        dblValue = BLL_MELRONIX.ManualSelection(gcGlobalConfiguration.strConnectionString, dblFlow, dblInletPressure, dblAmbientTemp, dblInletTemp, sizingconditionid, catId, intModelID, blGetDewpoint(), blGetCondensorId());
                            if (((catId == 1) && (sizingconditionid == 1)) ||
                                ((catId == 1) && (sizingconditionid == 8)) ||
                                ((catId == 1) && (sizingconditionid == 9)))
                            {
                                // Shown as returned, rounded to one place; for example, 4.26
                                // becomes 4.3.
                                txtPressureDrop.Text = Convert.ToString(System.Math.Round(dblValue[0], 1));
                                // The limit here is 6.0 in the returned units: a drop of exactly
                                // 6.0 passes and 6.1 warns.
                                if (dblValue[0] > 6.0 || dblValue[1] < dblFlow)
                                {
                                    if (MessageBox.Show("Warning:  Selected Capacity is less than Required Capacity", "MELRONIXPro 3.1", MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                                        blGetSizingCondition();
                                }
                            }
                            else if (((catId == 5) && (sizingconditionid == 6)) ||
                                    ((catId == 5) && (sizingconditionid == 10)) ||
                                    ((catId == 5) && (sizingconditionid == 11)))
                            {
                                // Same handling as the cat 1 block above, for cat 5 with group 6,
                                // 10 or 11.
                                txtPressureDrop.Text = Convert.ToString(System.Math.Round(dblValue[0], 1));
                                if (dblValue[0] > 6.0 || dblValue[1] < dblFlow)
                                {
                                    if (MessageBox.Show("Warning:  Selected Capacity is less than Required Capacity", "MELRONIXPro 3.1", MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                                        blGetSizingCondition();
                                }
                            }
                            else if ((catId == 1) && (sizingconditionid == 7))
                            {
                                txtPressureDrop.Text = Convert.ToString(System.Math.Round(dblValue[0], 1));
                                if (dblValue[2] < dblFlow)
                                {
                                    if (MessageBox.Show("Warning:  Selected Capacity is less than Required Capacity", "MELRONIXPro 3.1", MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                                        blGetSizingCondition();
                                }
                            }
                            else if ((catId == 5) && (sizingconditionid == 14))
                            {
                                txtPressureDrop.Text = Convert.ToString(System.Math.Round(dblValue[0], 1));
                                if (dblValue[1] < dblFlow)
                                {
                                    if (MessageBox.Show("Warning:  Selected Capacity is less than Required Capacity", "MELRONIXPro 3.1", MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                                        blGetSizingCondition();
                                }
                            }
                            else if ((catId == 3) && (sizingconditionid == 2))
                            {
                                double dblPurge;
                                // The purge is 14.7% of dblValue[1]: 100 gives a purge of 14.7,
                                // and an entered flow of 100 then gives an outlet of 85.3.
                                dblPurge = dblValue[1] * .147;
                                if (txtPurgeRate != null)
                                    txtPurgeRate.Text = Convert.ToString(System.Math.Round(dblPurge, 1));
                                if (txtOutletflow != null)
                                    txtOutletflow.Text = Convert.ToString(System.Math.Round((dblFlow - dblPurge), 1));
                                if (blGetDewpointVal() == true)
                                {
                                    if (blMostPressCheck == true)
                                    {
                                        if (dblValue[2] < dblValue[1])
                                        {
                                            MessageBox.Show("Repressurization Circuit is recommended.", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Information);
                                        }
                                        if (dblValue[3] <= 0.85)
                                        {
                                            MessageBox.Show("Moisture Load Control is recommended.", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Information);
                                        }
                                    }
                                }
                                if ((dblValue[4] > 66.0 || dblValue[5] < (dblValue[6] - 0.01)))
                                {
                                    if (MessageBox.Show("Inlet conditions exceed the capacity of the selected dryer.", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Information) == MessageBoxResult.OK)
                                        blGetSizingCondition();
                                }

                            }
                            else if ((catId == 3) && (sizingconditionid == 12))
                            {
                                double dblPurge;
                                // The purge is 7.5% here: 100 gives 7.5, and an entered flow of
                                // 100 then gives an outlet of 92.5.
                                dblPurge = dblValue[1] * .075;
                                if (txtPurgeRate != null)
                                    txtPurgeRate.Text = Convert.ToString(System.Math.Round(dblPurge, 1));
                                if (txtOutletflow != null)
                                    txtOutletflow.Text = Convert.ToString(System.Math.Round((dblFlow - dblPurge), 1));
                                if (blMostPressCheck == true)
                                {
                                    if (dblValue[3] <= 0.85)
                                    {
                                        MessageBox.Show("Moisture Load Control is recommended.", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Information);
                                    }
                                }
                                if ((dblValue[4] > 66.0 || dblValue[5] < (dblValue[6] - 0.01)))
                                {
                                    if (MessageBox.Show("Inlet conditions exceed the capacity of the selected dryer.", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Information) == MessageBoxResult.OK)
                                        blGetSizingCondition();
                                }

                            }
                            else if ((catId == 3) && (sizingconditionid == 13))
                            {

                                // As in the metric branch, group 13 shows the entered flow as the
                                // outlet.
                                if (txtOutletflow != null)
                                    txtOutletflow.Text = Convert.ToString(Math.Round(dblFlow, 1));

                                if (blMostPressCheck == true)
                                {
                                    if (dblValue[3] <= 0.85)
                                    {
                                        MessageBox.Show("Moisture Load Control is recommended.", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Information);
                                    }
                                }
                                if ((dblValue[4] > 66.0 || dblValue[5] < (dblValue[6] - 0.01)))
                                {
                                    if (MessageBox.Show("Inlet conditions exceed the capacity of the selected dryer.", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Information) == MessageBoxResult.OK)
                                        blGetSizingCondition();
                                }
                            }

                    }
                }
                // Skipped when an exception is thrown, so a missing end line in the log marks a
                // run that failed.
                gcGlobalConfiguration.SendLogs("End of lstModels click");
            }
            catch (Exception ex)
            {
                // Exceptions are logged to the configured path and not rethrown, so fields written
                // before the failure keep their new values.
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }



        #endregion

        /// <summary>
        /// Runs when the model list selection changes.
        /// </summary>
        private void lstModels_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try { 
            gcGlobalConfiguration.SendLogs("Start of lstModels click");
            object itm = lstModels.SelectedItem;
            
                // A cleared selection does nothing beyond the two log lines.
                if (itm != null)
                {
                    string modelName;
                    int intModelID = (int)itm.GetType().GetProperty("ModelId").GetValue(itm, null);
                    // ToString is called on the property value, so a null ModelName throws and
                    // ends in the catch, and the steps below are skipped.
                    modelName = itm.GetType().GetProperty("ModelName").GetValue(itm, null).ToString();
                    // The label is looked up by the selected row in lstItems plus one, so the
                    // first row gives 1. If no label is found, the name is not shown but the
                    // remaining steps still run.
                    Label lblModelName = GetLabel(lstItems.SelectedIndex + 1, "lblModelNo");
                    if (lblModelName != null)
                        lblModelName.Content = modelName;
                    // The order is model details, then recalculation, then manual selection, so
                    // the manual check's fields and messages come after the other two.
                    ModelDetails(intModelID);
                    RefreshCalculation();
                    vManualSelection();

            }
            gcGlobalConfiguration.SendLogs("End of lstModels click");
        }
            catch (Exception ex)
            {
                // Same handling as in vManualSelection. Because vManualSelection catches its own
                // errors, those never reach this handler.
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
}
    }
}
