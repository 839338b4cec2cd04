/*
 * Validates the quotation window's sizing inputs and looks up the matching model, and also handles
 * the condenser radio buttons, window-close cleanup and label creation. blGetSizingCondition reads
 * the selected category and subcategory and parses the flow, inlet temperature, inlet pressure and
 * ambient fields in grdSizingCondition. It converts metric input to the English scale, stores
 * those values in the dblPr fields and checks them against per-category limits before calling
 * BLL_MELRONIX.SizingConditions. The air- and water-cooled handlers rebuild the sizing controls,
 * switch to English units and rerun sizing unless blOpenFlag is set, then refresh the
 * specification text and the condenser options. The label helpers add a label to a grid only when
 * a lookup finds no label with that name.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BLL_MELRONIXClient;
using MELRONIXStructure;
using System.Data;
using System.Windows.Input;
using MelronixComponents;


namespace DalroVia
{
    /// <summary>
    /// Quotation Window
    /// </summary>
    public partial class Quotation
    {
        #region Common Functions
        /// <summary>
        /// Get Sizing Condition values
        /// </summary>
        private void blGetSizingCondition()
        {
            // Takes no arguments: every input comes from the category, subcategory and
            // sizing-condition controls, and every result goes back into lstModels and the
            // pressure-drop, purge and outlet fields. It has no try block, so a failure from
            // reflection or from the sizing lookup reaches the caller; the condenser handlers call
            // it inside theirs.
            gcGlobalConfiguration.SendLogs("Start of blGetSizingCondition");

            object item;
            double dblFlow = 0;
            double dblinletTemp = 0;
            double dblInletPre = 0;
            // Starts at 100 so that a missing ambient field in English mode still yields 100 °F;
            // the metric branch does not convert this default and sets its own 100 instead.
            double dblAmbientTemp = 100;
            // Replaced by the array from BLL_MELRONIX.SizingConditions before any element is read;
            // index 0 is the model id, index 1 the pressure drop and index 2 the purge basis.
            double[] dblCapacity = new double[5];
            double dblpressureDrop = 0;

            double dblPurge = 0;



            // Without a selected category there is nothing to size, so the method returns
            // silently; both selections must exist before any field is parsed.
            if ((item = lstCategory.SelectedItem) == null)
            {
                return;
            }
            // Read through reflection, so the selected item only needs a public CatId property. A
            // missing property makes GetProperty return null and the call throw; a value that is
            // not an int fails the unboxing cast.
            int intCatId = (int)item.GetType().GetProperty("CatId").GetValue(item, null);


            if ((item = lstSubCategory.SelectedItem) == null)
            {
                return;
            }
            int intSubCatId = (int)item.GetType().GetProperty("SubCatId").GetValue(item, null);

            // The sizing group comes from the subcategory item, not from the category, and decides
            // which limit checks and which purge formula apply below.
            int intSizingGroupId = (int)item.GetType().GetProperty("SizingConditionGroupID").GetValue(item, null);

            TextBox txtFlow = new TextBox();
            TextBox txtInletTemp = new TextBox();
            TextBox txtInletPre = new TextBox();
            TextBox txtAmbientTemp = new TextBox();

            // GetTextboxSizingCond may return null when no field with that name exists, so each
            // use below checks for null first.
            txtFlow = GetTextboxSizingCond("txtFlow", grdSizingCondition);
            txtInletTemp = GetTextboxSizingCond("txtInletTemp", grdSizingCondition);
            txtInletPre = GetTextboxSizingCond("txtInletPressure", grdSizingCondition);
            txtAmbientTemp = GetTextboxSizingCond("txtAmbientTemp", grdSizingCondition);


            // Text that can't be parsed becomes 0, in either unit system. For dryers, a 0 pressure
            // fails the low-pressure checks, and a 0 ambient fails the ambient range checks. A
            // missing field keeps its initial value.
            if (txtFlow != null)
                if (!double.TryParse(txtFlow.Text, out dblFlow))
                {
                    dblFlow = 0;
                }
            if (txtInletTemp != null)
                if (!double.TryParse(txtInletTemp.Text, out dblinletTemp))
                {
                    dblinletTemp = 0;
                }
            if (txtInletPre != null)
                if (!double.TryParse(txtInletPre.Text, out dblInletPre))
                {
                    dblInletPre = 0;
                }
            if (txtAmbientTemp != null)
                if (!double.TryParse(txtAmbientTemp.Text, out dblAmbientTemp))
                {
                    dblAmbientTemp = 0;
                }


            // A null IsChecked counts as not checked, so English units are assumed unless the
            // metric button is explicitly on.
            if (rbMetric.IsChecked == true)
            {
                // Records whether Return is held at this moment; the same flag is refreshed again
                // in each result branch below.
                blKeyPressed = Keyboard.IsKeyDown(Key.Return);
                double dblTmpFlow = 0;  // in cfm
                double dblTmpInletTemp = 0;
                double dblTmpinletPre = 0;
                double dblTmpAmbientTemp = 0;

                // Metric input is brought onto the English scale the sizing lookup and the limit
                // checks use; temperatures use °C × 9/5 + 32, so 37.8 °C becomes 100.04 °F.
                dblTmpFlow = dblFlow / 1.69901; // standard sizing conditions 
                dblTmpInletTemp = dblinletTemp * 9 / 5 + 32;
                dblTmpinletPre = dblInletPre / 6.8953;
                // A missing ambient field gets a fixed 100 °F here, because converting the initial
                // 100 as Celsius would give 212 °F and fail the ambient range check.
                if (txtAmbientTemp != null)
                {
                    dblTmpAmbientTemp = dblAmbientTemp * 9 / 5 + 32;
                }
                else
                {
                    dblTmpAmbientTemp = 100;
                }
                // The dblPr fields are set before validation, so they hold the converted values
                // even when a check below rejects them.
                dblPrFlow = dblTmpFlow;
                dblPrInletPressure = dblTmpinletPre;
                dblPrInletTemp = dblTmpInletTemp;
                dblPrAmbientTemp = dblTmpAmbientTemp;
                // Only the first failing check in this else-if chain shows a message and resets
                // its field; inlet temperature is tested first, then pressure, then ambient. The
                // sizing lookup runs only when every check passes, so a reset field is checked
                // again on the next call.
                if ((intCatId == 1 || intCatId == 4) && dblTmpInletTemp > 120)
                {
                    string strMessage = "Maximum inlet temperature is 120 °F (49 °C). Contact Factory for temperature requirements exceeding 120 °F (49 °C).";
                    string strTitle = "MELRONIXPro 3.1";
                    MessageBoxResult resS = MessageBox.Show(strMessage, strTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    // Resets in °C; 37.8 × 9/5 + 32 ≈ 100 °F, which matches the value the English
                    // branch resets to.
                    txtInletTemp.Text = "37.8";
                }
                else if (intCatId == 5 && (intSizingGroupId == 6 || intSizingGroupId == 10 || intSizingGroupId == 11) && dblTmpInletTemp > 120)
                {
                    string strMessage = "Maximum inlet temperature is 120 °F (49 °C). Contact Factory for temperature requirements exceeding 120 °F (49 °C).";
                    string strTitle = "MELRONIXPro 3.1";
                    MessageBoxResult resS = MessageBox.Show(strMessage, strTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    txtInletTemp.Text = "37.8";
                }
                else if (intCatId == 5 && intSizingGroupId == 14 && dblTmpInletTemp > 200)
                {
                    string strMessage = "Maximum inlet temperature is 200 °F (93 °C). Contact Factory for temperature requirements exceeding 200 °F (93 °C).";
                    string strTitle = "MELRONIXPro 3.1";
                    MessageBoxResult resS = MessageBox.Show(strMessage, strTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    txtInletTemp.Text = "37.8";
                }
                else if (intCatId == 3 && dblTmpInletTemp < 60)
                {
                    string strMessage = "Minimum inlet air temperature must be at least 60 °F (15 °C).";
                    string strTitle = "MELRONIXPro 3.1";
                    MessageBoxResult resS = MessageBox.Show(strMessage, strTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    txtInletTemp.Text = "37.8";
                }
                else if (intCatId == 3 && dblTmpInletTemp > 120)
                {
                    string strMessage = "Maximum inlet temperature is 120 °F (49 °C). Contact Factory for temperature requirements exceeding 120 °F (49 °C).";
                    string strTitle = "MELRONIXPro 3.1";
                    MessageBoxResult resS = MessageBox.Show(strMessage, strTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    txtInletTemp.Text = "37.8";
                }
                else if ((intCatId == 1 || intCatId == 5) && dblTmpinletPre < 50)
                {
                    string strMessage = "Pressure is too low for dryer operation. Contact Factory for lower Pressure requirements.";
                    string strTitle = "MELRONIXPro 3.1";
                    MessageBoxResult resS = MessageBox.Show(strMessage, strTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    // 689.5 / 6.8953 ≈ 100, the same reset value on the English scale.
                    txtInletPre.Text = "689.5";
                }
                else if (intCatId == 1 && (intSizingGroupId == 1 || intSizingGroupId == 8 || intSizingGroupId == 9) && dblTmpinletPre > 220)
                {
                    string strMessage = " Inlet Pressure exceeds MAWP of dryer. Consult Factory for Sizing assistance.";
                    string strTitle = "MELRONIXPro 3.1";
                    MessageBoxResult resS = MessageBox.Show(strMessage, strTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    txtInletPre.Text = "689.5";
                }
                else if (intCatId == 1 && intSizingGroupId == 7 && dblTmpinletPre > 680.1)
                {
                    string strMessage = " Inlet Pressure exceeds MAWP of dryer. Consult Factory for Sizing assistance.";
                    string strTitle = "MELRONIXPro 3.1";
                    MessageBoxResult resS = MessageBox.Show(strMessage, strTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    txtInletPre.Text = "689.5";
                }
                else if (intCatId == 5 && intSizingGroupId == 14 && dblTmpinletPre > 200)
                {
                    string strMessage = " Inlet Pressure exceeds MAWP of dryer. Consult Factory for Sizing assistance.";
                    string strTitle = "MELRONIXPro 3.1";
                    MessageBoxResult resS = MessageBox.Show(strMessage, strTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    txtInletPre.Text = "689.5";
                }
                else if (intCatId == 5 && (intSizingGroupId == 6 || intSizingGroupId == 10 || intSizingGroupId == 11) && dblTmpinletPre > 220)
                {
                    string strMessage = " Inlet Pressure exceeds MAWP of dryer. Consult Factory for Sizing assistance.";
                    string strTitle = "MELRONIXPro 3.1";
                    MessageBoxResult resS = MessageBox.Show(strMessage, strTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    txtInletPre.Text = "689.5";
                }
                else if (intCatId == 3 && (dblTmpinletPre < 75 || dblTmpinletPre > 150))
                {
                    string strMessage = "Inlet Pressure must be between 75 psig (517 bar) and 150 psig (1034 bar). Contact Factory for other Pressure requirements.";
                    string strTitle = "MELRONIXPro 3.1";
                    MessageBoxResult resS = MessageBox.Show(strMessage, strTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    txtInletPre.Text = "689.5";
                }
                else if (intCatId == 4 && (intSubCatId == 63 || intSubCatId == 53) && dblTmpinletPre > 150)
                {
                    string strMessage = "Maximum pressure is 150 psig (10.3 bar). For higher pressures, please contact the factory. ";
                    string strTitle = "MELRONIXPro 3.1";
                    MessageBoxResult resS = MessageBox.Show(strMessage, strTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    txtInletPre.Text = "689.5";
                }
                else if (intCatId == 4 && intSubCatId == 54 && dblTmpinletPre > 250)
                {
                    string strMessage = "Maximum pressure is 250 psig (17.2 bar). For higher pressures, please contact the factory. ";
                    string strTitle = "MELRONIXPro 3.1";
                    MessageBoxResult resS = MessageBox.Show(strMessage, strTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    txtInletPre.Text = "689.5";
                }
                else if ((intCatId == 1 || intCatId == 4 || intCatId == 5) && (dblTmpAmbientTemp < 45 || dblTmpAmbientTemp > 113))
                {
                    string strMessage = "Ambient temperature must be between 45 °F (7 °C) and 113 °F (45 °C). Contact Factory for other ambient temperature requirements.";
                    string strTitle = "MELRONIXPro 3.1";
                    MessageBoxResult resS = MessageBox.Show(strMessage, strTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    txtAmbientTemp.Text = "37.8";
                }
                else if (intCatId == 3 && dblTmpAmbientTemp < 80)
                {
                    string strMessage = "Minimum ambient air temperature must be at least 80 °F (27 °C).  Consult Factory for applications where ambient temperature is below 80 °F (27 °C).";
                    string strTitle = "MELRONIXPro 3.1";
                    MessageBoxResult resS = MessageBox.Show(strMessage, strTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    txtAmbientTemp.Text = "37.8";
                }
                else
                {
                    // Called only after every limit check passes, always with English-scale
                    // values, plus the results of RadioButtonChecked, blGetDewpoint and
                    // blGetCondensorId.
                    dblCapacity = BLL_MELRONIX.SizingConditions(gcGlobalConfiguration.strConnectionString, dblTmpFlow, dblTmpinletPre, dblTmpAmbientTemp, dblTmpInletTemp, intSizingGroupId, intSubCatId, RadioButtonChecked(), blGetDewpoint(), blGetCondensorId());

                    // A model id of 0 means no model fits these conditions; categories 1, 3 and 5
                    // report a dryer and category 4 a filter. Any other category with a 0 id falls
                    // into the success branch.
                    if ((intCatId == 1 || intCatId == 3 || intCatId == 5) && (dblCapacity[0] == 0))
                    {
                        blKeyPressed = Keyboard.IsKeyDown(Key.Return);
                        MessageBox.Show("Inlet conditions exceed the capacity of the selected dryer.", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Hand);
                        // 17 on the metric scale is about 10 after dividing by 1.69901, the same
                        // reset the English branch uses.
                        txtFlow.Text = "17";
                        txtFlow.Focus();
                    }
                    else if ((intCatId == 4) && (dblCapacity[0] == 0))
                    {
                        blKeyPressed = Keyboard.IsKeyDown(Key.Return);
                        MessageBox.Show("Inlet conditions exceed the capacity of the selected filter.", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Hand);
                        txtFlow.Text = "17";
                        txtFlow.Focus();
                    }
                    else
                    {
                        blKeyPressed = Keyboard.IsKeyDown(Key.Return);
                        // Selects the list entry whose ModelId matches the text of the returned
                        // id; a returned 42.0 becomes "42".
                        SelectListBoxItem(this.lstModels, dblCapacity[0].ToString(), "ModelId", false);
                        lstModels.ScrollIntoView(lstModels.SelectedItem);
                        dblpressureDrop = dblCapacity[1];
                        // Pressure drop comes back on the English scale and is multiplied by
                        // 6.8953 for display; 2.5 becomes 17.238, shown as 17.2.
                        dblpressureDrop = Math.Round(dblpressureDrop * 6.8953, 1);
                        this.txtPressureDrop.Text = Convert.ToString(dblpressureDrop);

                        // Only groups 2, 12 and 13 update the purge or outlet fields; any other
                        // group leaves them as they were.
                        if (intSizingGroupId == 2)  // get the purge rate
                        {
                            // For example, a purge basis of 100 gives 100 × 0.147 × 1.69901 ≈
                            // 24.98, shown as 25.0; with a metric flow of 340 the outlet shows
                            // 315.0.
                            dblPurge = dblCapacity[2] * 0.147 * (1.69901);  // converting from CFM to metric

                            if (txtPurgeRate != null)
                                txtPurgeRate.Text = Convert.ToString(Math.Round(dblPurge, 1));

                            if (txtOutletflow != null)

                                txtOutletflow.Text = Convert.ToString(Math.Round(dblFlow - dblPurge, 1));

                        }
                        else if (intSizingGroupId == 12)  // get the purge rate
                        {
                            // Same path as group 2 with a factor of 0.075 in place of 0.147.
                            dblPurge = dblCapacity[2] * 0.075 * (1.69901);  // converting from CFM to metric

                            if (txtPurgeRate != null)
                                txtPurgeRate.Text = Convert.ToString(Math.Round(dblPurge, 1));

                            if (txtOutletflow != null)

                                txtOutletflow.Text = Convert.ToString(Math.Round(dblFlow - dblPurge, 1));

                        }

                        else if (intSizingGroupId == 13)  // no purge loss
                        {
                            // Group 13 has no purge, so the outlet equals the entered flow and the
                            // purge field is not touched.
                            if (txtOutletflow != null)
                                txtOutletflow.Text = Convert.ToString(Math.Round(dblFlow, 1));
                        }

                    }
                }
            }
            else
            {
                // English input is used as typed for both the dblPr fields and the limit checks.
                blKeyPressed = Keyboard.IsKeyDown(Key.Return);
                dblPrFlow = dblFlow;
                dblPrInletPressure = dblInletPre;
                dblPrInletTemp = dblinletTemp;
                dblPrAmbientTemp = dblAmbientTemp;

                // Same checks in the same order as the metric branch, compared directly against
                // the entered values; every reset here writes 100 or, for flow, 10.
                if ((intCatId == 1 || intCatId == 4) && dblinletTemp > 120)
                {
                    string strMessage = "Maximum inlet temperature is 120 °F (49 °C). Contact Factory for temperature requirements exceeding 120 °F (49 °C).";
                    string strTitle = "MELRONIXPro 3.1";
                    MessageBoxResult resS = MessageBox.Show(strMessage, strTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    txtInletTemp.Text = "100";
                }
                else if (intCatId == 5 && (intSizingGroupId == 6 || intSizingGroupId == 10 || intSizingGroupId == 11) && dblinletTemp > 120)
                {
                    string strMessage = "Maximum inlet temperature is 120 °F (49 °C). Contact Factory for temperature requirements exceeding120 °F (49 °C).";
                    string strTitle = "MELRONIXPro 3.1";
                    MessageBoxResult resS = MessageBox.Show(strMessage, strTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    txtInletTemp.Text = "100";
                }
                else if (intCatId == 5 && intSizingGroupId == 14 && dblinletTemp > 200)
                {
                    string strMessage = "Maximum inlet temperature is 200 °F (93 °C). Contact Factory for temperature requirements exceeding 200 °F (93 °C).";
                    string strTitle = "MELRONIXPro 3.1";
                    MessageBoxResult resS = MessageBox.Show(strMessage, strTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    txtInletTemp.Text = "100";
                }
                else if (intCatId == 3 && dblinletTemp < 60)
                {
                    string strMessage = "Minimum inlet air temperature must be at least 60 °F (15 °C).";
                    string strTitle = "MELRONIXPro 3.1";
                    MessageBoxResult resS = MessageBox.Show(strMessage, strTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    txtInletTemp.Text = "100";
                }
                else if (intCatId == 3 && dblinletTemp > 120)
                {
                    string strMessage = "Maximum inlet temperature is 120 °F (49 °C). Contact Factory for temperature requirements exceeding 120 °F (49 °C).";
                    string strTitle = "MELRONIXPro 3.1";
                    MessageBoxResult resS = MessageBox.Show(strMessage, strTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    txtInletTemp.Text = "100";
                }
                else if ((intCatId == 1 || intCatId == 5) && dblInletPre < 50)
                {
                    string strMessage = "Pressure is too low for dryer operation. Contact Factory for lower Pressure requirements.";
                    string strTitle = "MELRONIXPro 3.1";
                    MessageBoxResult resS = MessageBox.Show(strMessage, strTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    // An unparsable or empty pressure reads as 0 and fails this check for
                    // categories 1 and 5.
                    txtInletPre.Text = "100";
                }
                else if (intCatId == 1 && (intSizingGroupId == 1 || intSizingGroupId == 8 || intSizingGroupId == 9) && dblInletPre > 220)
                {
                    string strMessage = " Inlet Pressure exceeds MAWP of dryer. Consult Factory for Sizing assistance.";
                    string strTitle = "MELRONIXPro 3.1";
                    MessageBoxResult resS = MessageBox.Show(strMessage, strTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    txtInletPre.Text = "100";
                }
                else if (intCatId == 1 && intSizingGroupId == 7 && dblInletPre > 680.1)
                {
                    string strMessage = " Inlet Pressure exceeds MAWP of dryer. Consult Factory for Sizing assistance.";
                    string strTitle = "MELRONIXPro 3.1";
                    MessageBoxResult resS = MessageBox.Show(strMessage, strTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    txtInletPre.Text = "100";
                }
                else if (intCatId == 5 && intSizingGroupId == 14 && dblInletPre > 200)
                {
                    string strMessage = " Inlet Pressure exceeds MAWP of dryer. Consult Factory for Sizing assistance.";
                    string strTitle = "MELRONIXPro 3.1";
                    MessageBoxResult resS = MessageBox.Show(strMessage, strTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    txtInletPre.Text = "100";
                }
                else if (intCatId == 5 && (intSizingGroupId == 6 || intSizingGroupId == 10 || intSizingGroupId == 11) && dblInletPre > 220)
                {
                    string strMessage = " Inlet Pressure exceeds MAWP of dryer. Consult Factory for Sizing assistance.";
                    string strTitle = "MELRONIXPro 3.1";
                    MessageBoxResult resS = MessageBox.Show(strMessage, strTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    txtInletPre.Text = "100";
                }
                else if (intCatId == 3 && (dblInletPre < 75 || dblInletPre > 150))
                {
                    string strMessage = "Inlet Pressure must be between 75 psig (517 bar) and 150 psig (1034 bar). Contact Factory for other Pressure requirements.";
                    string strTitle = "MELRONIXPro 3.1";
                    MessageBoxResult resS = MessageBox.Show(strMessage, strTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    txtInletPre.Text = "100";
                }
                else if (intCatId == 4 && (intSubCatId == 63 || intSubCatId == 53) && dblInletPre > 150)
                {
                    string strMessage = "Maximum pressure is 150 psig (10.3 bar). For higher pressures, please contact the factory. ";
                    string strTitle = "MELRONIXPro 3.1";
                    MessageBoxResult resS = MessageBox.Show(strMessage, strTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    txtInletPre.Text = "100";
                }
                else if (intCatId == 4 && intSubCatId == 54 && dblInletPre > 250)
                {
                    string strMessage = "Maximum pressure is 250 psig (17.2 bar). For higher pressures, please contact the factory. ";
                    string strTitle = "MELRONIXPro 3.1";
                    MessageBoxResult resS = MessageBox.Show(strMessage, strTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    txtInletPre.Text = "100";
                }
                else if ((intCatId == 1 || intCatId == 4 || intCatId == 5) && (dblAmbientTemp < 45 || dblAmbientTemp > 113))
                {
                    string strMessage = "Ambient temperature must be between 45 °F (7 °C) and 113 °F (45 °C). Contact Factory for other ambient temperature requirements.";
                    string strTitle = "MELRONIXPro 3.1";
                    MessageBoxResult resS = MessageBox.Show(strMessage, strTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    txtAmbientTemp.Text = "100";
                }
                else if (intCatId == 3 && dblAmbientTemp < 80)
                {
                    string strMessage = "Minimum ambient air temperature must be at least 80 °F (27 °C).  Consult Factory for applications where ambient temperature is below 80 °F (27 °C).";
                    string strTitle = "MELRONIXPro 3.1";
                    MessageBoxResult resS = MessageBox.Show(strMessage, strTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    txtAmbientTemp.Text = "100";
                }
                else
                {
                    // Same call as the metric branch, with the entered English values passed
                    // straight through.
                    dblCapacity = BLL_MELRONIX.SizingConditions(gcGlobalConfiguration.strConnectionString, dblFlow, dblInletPre, dblAmbientTemp, dblinletTemp, intSizingGroupId, intSubCatId, RadioButtonChecked(), blGetDewpoint(), blGetCondensorId());

                    if ((intCatId == 1 || intCatId == 3 || intCatId == 5) && (dblCapacity[0] == 0))
                    {
                        blKeyPressed = Keyboard.IsKeyDown(Key.Return);
                        MessageBox.Show("Inlet conditions exceed the capacity of the selected dryer.", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Hand);
                        // Unlike the metric branch, the flow reset is 10 with no conversion.
                        txtFlow.Text = "10";
                        txtFlow.Focus();
                    }
                    else if ((intCatId == 4) && (dblCapacity[0] == 0))
                    {
                        blKeyPressed = Keyboard.IsKeyDown(Key.Return);
                        MessageBox.Show("Inlet conditions exceed the capacity of the selected filter.", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Hand);
                        txtFlow.Text = "10";
                        txtFlow.Focus();
                    }
                    else
                    {
                        blKeyPressed = Keyboard.IsKeyDown(Key.Return);
                        SelectListBoxItem(this.lstModels, dblCapacity[0].ToString(), "ModelId", false);
                        lstModels.ScrollIntoView(lstModels.SelectedItem);
                        dblpressureDrop = dblCapacity[1];
                        // Pressure drop is already on the English scale, so it is only rounded to
                        // one decimal place.
                        dblpressureDrop = Math.Round(dblpressureDrop, 1);
                        this.txtPressureDrop.Text = Convert.ToString(dblpressureDrop);

                        if (intSizingGroupId == 2)  // get the purge rate
                        {
                            // For example, a purge basis of 100 gives 14.7; with a flow of 200 the
                            // outlet shows 185.3.
                            dblPurge = dblCapacity[2] * 0.147;  // converting to CFM

                            if (txtPurgeRate != null)
                                txtPurgeRate.Text = Convert.ToString(Math.Round(dblPurge, 1));

                            if (txtOutletflow != null)
                                txtOutletflow.Text = Convert.ToString(Math.Round((dblFlow - dblPurge), 1));

                        }
                        else if (intSizingGroupId == 12)  // get the purge rate
                        {
                            // Same as group 2 with a factor of 0.075: a basis of 100 gives 7.5.
                            dblPurge = dblCapacity[2] * 0.075;  // converting to CFM

                            if (txtPurgeRate != null)
                                txtPurgeRate.Text = Convert.ToString(Math.Round(dblPurge, 1));

                            if (txtOutletflow != null)
                                txtOutletflow.Text = Convert.ToString(Math.Round((dblFlow - dblPurge), 1));

                        }

                        else if (intSizingGroupId == 13)  // no purge loss
                        {
                            // No purge loss, so the outlet shows the entered flow rounded to one
                            // decimal place.
                            if (txtOutletflow != null)
                                txtOutletflow.Text = Convert.ToString(Math.Round(dblFlow, 1));
                        }

                    }
                }
            }
            gcGlobalConfiguration.SendLogs("End of blGetSizingCondition");

        }


        /// <summary>
        /// Air cooled Radio button is selected. 
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event parameter</param>
        private void rbAirCooled_Checked(object sender, RoutedEventArgs e)
        {
            // Rebuilds the sizing controls for an air-cooled condenser, reruns sizing in English
            // units, reloads the specification for the selected model with mode 1, and selects the
            // air-cooled condenser option. Any exception is logged, not shown.
            try
            {
                // Clearing the grid first lets GenerateSZControls recreate the fields, so
                // blGetSizingCondition later reads the new text boxes.
                grdSizingCondition.Children.Clear();
                // Setting the button that raised this event to checked again does not change its
                // value.
                rbAirCooled.IsChecked = true;
                blGetCondensorId();
                GenerateSZControls();
                // Sizing always returns to English units after a condenser change.
                rbMetric.IsChecked = false;
                rbEnglish.IsChecked = true;

                blTextboxPrValue();
                // While blOpenFlag is set, sizing is skipped, so the model selection is not
                // recalculated here.
                if (!blOpenFlag)
                {
                    blGetSizingCondition();
                }
                tbSpecification.Text = string.Empty;

                object item;
                int intModeId;


                // With no model selected, the specification text stays empty.
                if ((item = lstModels.SelectedItem) != null)
                {
                    intModeId = (int)item.GetType().GetProperty("ModelId").GetValue(item, null);

                    // Mode 1 asks for the air-cooled details of the model; the water-cooled
                    // handler passes 2.
                    DataTable dtSpec = BLL_MELRONIX.ModelDetails(gcGlobalConfiguration.strConnectionString, intModeId, 1);

                    tbSpecification.Text = SpecificationDtls(dtSpec);
                }
                ListBox lstCondenser = GetListBox("Condenser");
                // Selects "Air Cooled" and deselects "Water Cooled" in the condenser list, if
                // GetListBox finds it.
                CheckAirCooledWaterCooled("Air Cooled", "Water Cooled", lstCondenser);

            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Selects the entry named by strSelectItem and deselects the one named by strRemoveItem,
        /// matching on the OptEqupName property. A null list or an entry that CheckItemInListBox
        /// does not find is skipped without error.
        /// </summary>
        private void CheckAirCooledWaterCooled(string strSelectItem, string strRemoveItem, ListBox lstCondensor)
        {
            cOptEquipment optionsEquipment = null;
            double dblOptionTotal = 0;

            if (lstCondensor != null)
            {
                optionsEquipment = CheckItemInListBox(lstCondensor, strSelectItem, "OptEqupName");

                if (optionsEquipment != null)
                {
                    // The Contains test keeps the entry from being added to SelectedItems twice.
                    if (!lstCondensor.SelectedItems.Contains(optionsEquipment))
                        lstCondensor.SelectedItems.Add(optionsEquipment);
                }
                optionsEquipment = null;
                optionsEquipment = CheckItemInListBox(lstCondensor, strRemoveItem, "OptEqupName");

                if (optionsEquipment != null)
                {
                    // Removal is tried only when the entry is selected, so a call with nothing to
                    // clear changes nothing.
                    if (lstCondensor.SelectedItems.Contains(optionsEquipment))
                        lstCondensor.SelectedItems.Remove(optionsEquipment);
                }
            }
        }

        /// <summary>
        /// Water cooled radio button is checked
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event parameter</param>
        private void rbWaterCooled_Checked(object sender, RoutedEventArgs e)
        {
            // Same steps as the air-cooled handler, with ModelDetails mode 2 and the condenser
            // selection reversed.
            try
            {
                grdSizingCondition.Children.Clear();
                blGetCondensorId();
                GenerateSZControls();
                rbMetric.IsChecked = false;
                rbEnglish.IsChecked = true;
                blTextboxPrValue();
                if (!blOpenFlag)
                {
                    blGetSizingCondition();
                }

                // Cleared before the lookup, so the concatenation below starts from an empty
                // string and holds only the new details.
                tbSpecification.Text = string.Empty;

                object item;
                int intModeId;
                string strSpecification = "";


                if ((item = lstModels.SelectedItem) != null)
                {
                    intModeId = (int)item.GetType().GetProperty("ModelId").GetValue(item, null);

                    DataTable dtSpec = BLL_MELRONIX.ModelDetails(gcGlobalConfiguration.strConnectionString, intModeId, 2);

                    strSpecification = tbSpecification.Text + SpecificationDtls(dtSpec);

                    tbSpecification.Text = strSpecification;
                }

                ListBox lstCondenser = GetListBox("Condenser");
                // Selects "Water Cooled" and deselects "Air Cooled".
                CheckAirCooledWaterCooled("Water Cooled", "Air Cooled", lstCondenser);

            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Change the project name on changing the quotation number (lost focus)
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event parameter</param>
        private void txtQuotation_LostFocus(object sender, RoutedEventArgs e)
        {
            // The title is the project name followed by " - " and the quotation text; an empty
            // quotation leaves "Name - ".
            Title = gcGlobalConfiguration.strProjectName + " - " + txtQuotation.Text;
        }

        /// <summary>
        /// Window_Closed
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event parameter</param>
        private void Window_Closed(object sender, EventArgs e)
        {
            // Shows the main window again and then empties the temporary XML folder; the window
            // step comes first, so it still happens if a file delete throws.
            try
            {
                foreach (Window window in Application.Current.Windows)
                {
                    // The main window is found by its Name, "winMainWindow", among all open
                    // application windows.
                    if (window.Name == "winMainWindow")
                    {
                        window.Visibility = Visibility.Visible;
                        window.Focus();
                    }
                }
                if (Directory.Exists(gcGlobalConfiguration.strXMLTmpPath))
                {
                    DirectoryInfo di = new DirectoryInfo(gcGlobalConfiguration.strXMLTmpPath);
                    // Only files directly in the folder are deleted; subfolders and their contents
                    // stay. The first delete that throws stops the loop, and the error is logged.
                    foreach (FileInfo file in di.GetFiles())
                    {
                        file.Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }
        #endregion
        #region Common Control Generation
        /// <summary>
        /// Adds a label to grdQuantity named strLabel followed by the row number, so "lblX" on row
        /// 3 becomes "lblX3". If GetLabel already finds that label for the row, nothing is created,
        /// which makes repeated calls harmless.
        /// </summary>
        private void CreateLabel(int intRow, int intLeft, int intTop, int intWidth, String strLabel, String strContent, bool blVisibility)
        {
            try
            {
                if (GetLabel(intRow, strLabel) == null)
                {
                    Label lbl = new Label();
                    lbl.Margin = new Thickness(intLeft, intTop, 0, 0);
                    lbl.Width = intWidth;
                    lbl.Height = 25;
                    lbl.Name = strLabel + intRow.ToString();
                    lbl.Content = strContent;
                    lbl.FontFamily = new FontFamily("Arial");
                    lbl.FontWeight = FontWeights.Normal;
                    lbl.FontSize = 11;
                    // Hidden keeps the label's layout space in the grid, unlike Collapsed.
                    if (blVisibility)
                        lbl.Visibility = Visibility.Visible;
                    else
                        lbl.Visibility = Visibility.Hidden;
                    lbl.HorizontalAlignment = HorizontalAlignment.Left;
                    lbl.VerticalAlignment = VerticalAlignment.Top;
                    this.grdQuantity.Children.Add(lbl);
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Adds a white label named strLabel, with no row suffix, to grdSC. The existence check
        /// always searches grdSizingCondition, whichever grid is passed in.
        /// </summary>
        private void CreateLabelSZ(int intLeft, int intTop, int intWidth, String strLabel, String strContent, bool blVisibility, Grid grdSC)
        {
            try
            {
                if (GetLabelSZ(strLabel, this.grdSizingCondition) == null)
                {
                    Label lbl = new Label();
                    lbl.Margin = new Thickness(intLeft, intTop, 0, 0);
                    lbl.Width = intWidth;
                    lbl.Height = 25;
                    lbl.Name = strLabel;
                    lbl.Content = strContent;
                    lbl.FontFamily = new FontFamily("Arial");
                    lbl.FontWeight = FontWeights.Normal;
                    lbl.FontSize = 11;
                    lbl.Foreground = Brushes.White;
                    if (blVisibility)
                        lbl.Visibility = Visibility.Visible;
                    else
                        lbl.Visibility = Visibility.Hidden;

                    lbl.HorizontalAlignment = HorizontalAlignment.Left;
                    lbl.VerticalAlignment = VerticalAlignment.Top;

                    // The label is positioned only by its left and top margin, since it is aligned
                    // to the top-left of the grid.
                    grdSC.Children.Add(lbl);
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }
        #endregion
    }
}
