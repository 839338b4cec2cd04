/*
 * Handlers and helpers for the Quotation window. Choosing English units converts the
 * sizing-condition values, pressure drop, purge rate and outlet flow in place, but only while
 * metric is flagged. Choosing an element group reloads the selected model's specification text,
 * then renames the "Replacement Element" items to end with the matching group letter and restores
 * their selection. Other members check whether a quotation number is already in the saved XML,
 * label discount entries NET or LIST, fit the scroll viewer to the window, and pass dew-point
 * unchecks on to the price subtraction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELRONIXStructure;
using System.Windows;
using MelronixComponents;
using System.Windows.Controls;
using System.IO;
using System.Data;

namespace DalroVia
{
    /// <summary>
    /// Interaction logic for Quotation.xaml
    /// </summary>
    public partial class Quotation : Window
    {
        private void rbEnglish_Checked(object sender, RoutedEventArgs e)
        {
            // English Converstion

            GenerateSZControls();

            double dblFlow = 0;
            double dblInletTemp = 0;
            double dblInletPress = 0;
            double dblAmbientTemp = 100;

            TextBox txtTmpBoxFlow = new TextBox();
            TextBox txtTmpBoxInletTemp = new TextBox();
            TextBox txtTmpBoxInletPress = new TextBox();
            TextBox txtTmpBoxAmbientTemp = new TextBox();

            // Each box and label is looked up by name inside grdSizingCondition and may come back
            // null, so every later read and write is guarded.
            txtTmpBoxFlow = GetTextboxSizingCond("txtFlow", grdSizingCondition);
            txtTmpBoxInletTemp = GetTextboxSizingCond("txtInletTemp", grdSizingCondition);
            txtTmpBoxInletPress = GetTextboxSizingCond("txtInletPressure", grdSizingCondition);
            txtTmpBoxAmbientTemp = GetTextboxSizingCond("txtAmbientTemp", grdSizingCondition);

            Label lblTmpUnitFlow = new Label();
            lblTmpUnitFlow = GetLabelSZ("lblUnitFlow", grdSizingCondition);

            Label lblTmpUnitInletPressure = new Label();
            lblTmpUnitInletPressure = GetLabelSZ("lblUnitInletPressure", grdSizingCondition);

            Label lblTmpUnitInletTemp = new Label();
            lblTmpUnitInletTemp = GetLabelSZ("lblUnitInletTemp", grdSizingCondition);

            Label lblTmpUnitAmbTemp = new Label();
            lblTmpUnitAmbTemp = GetLabelSZ("lblUnitAmbientTemp", grdSizingCondition);

            // Values are converted and units relabelled only when blMetricChecked is true;
            // otherwise the boxes are left untouched.
            if (blMetricChecked == true)
            {
                if (lblTmpUnitFlow != null) lblTmpUnitFlow.Content = "SCFM";
                if (lblTmpUnitInletPressure != null) lblTmpUnitInletPressure.Content = "psig";
                if (lblTmpUnitInletTemp != null) lblTmpUnitInletTemp.Content = "°F";
                if (lblTmpUnitAmbTemp != null) lblTmpUnitAmbTemp.Content = "°F";

                // A box whose text does not parse counts as 0, so an empty or invalid entry is
                // rewritten as "0" (or "32" for the temperatures) after conversion.
                if (txtTmpBoxFlow != null)
                    if (!double.TryParse(txtTmpBoxFlow.Text, out dblFlow)) dblFlow = 0;
                if (txtTmpBoxInletTemp != null)
                    if (!double.TryParse(txtTmpBoxInletTemp.Text, out dblInletTemp)) dblInletTemp = 0;
                if (txtTmpBoxInletPress != null)
                    if (!double.TryParse(txtTmpBoxInletPress.Text, out dblInletPress)) dblInletPress = 0;
                if (txtTmpBoxAmbientTemp != null)
                    if (!double.TryParse(txtTmpBoxAmbientTemp.Text, out dblAmbientTemp)) dblAmbientTemp = 0;

                // Each result is rounded to one decimal: a flow of 100 becomes 58.9 SCFM, an inlet
                // temperature of 20 becomes 68 °F, and a pressure of 100 becomes 14.5 psig.
                if (txtTmpBoxFlow != null) txtTmpBoxFlow.Text = Convert.ToString(Math.Round(dblFlow / 1.69901, 1));
                if (txtTmpBoxInletTemp != null) txtTmpBoxInletTemp.Text = Convert.ToString(Math.Round((((dblInletTemp * 9) / 5) + 32), 1));
                if (txtTmpBoxInletPress != null) txtTmpBoxInletPress.Text = Convert.ToString(Math.Round((dblInletPress / 6.8953), 1));
                if (txtTmpBoxAmbientTemp != null) txtTmpBoxAmbientTemp.Text = Convert.ToString(Math.Round((dblAmbientTemp * 9) / 5 + 32, 1));


                // Pressure drop is converted with the same divisor as inlet pressure, so 50
                // becomes 7.3 psig.
                double dblPD = 0;

                if (txtPressureDrop != null)
                    if (!double.TryParse(txtPressureDrop.Text, out dblPD)) dblPD = 0;
                if (txtPressureDrop != null) txtPressureDrop.Text = Convert.ToString(Math.Round(dblPD / 6.8953, 1));
                if (lblPressureDropUnit != null) lblPressureDropUnit.Content = "psig";

                // Purge rate uses the same divisor as flow, so 17 becomes 10 SCFM.
                double dblPR = 0;

                if (txtPurgeRate != null)
                    if (!double.TryParse(txtPurgeRate.Text, out dblPR)) dblPR = 0;
                if (txtPurgeRate != null) txtPurgeRate.Text = Convert.ToString(Math.Round(dblPR / 1.69901, 1));
                if (lblPRSCFM != null) lblPRSCFM.Content = "SCFM";

                double dblOF = 0;

                // Outlet flow also uses the flow divisor.
                if (txtOutletflow != null)
                    if (!double.TryParse(txtOutletflow.Text, out dblOF)) dblOF = 0;

                if (txtPurgeRate != null) txtOutletflow.Text = Convert.ToString(Math.Round(dblOF / 1.69901, 1));
                if (lblSCFMOF != null) lblSCFMOF.Content = "SCFM";

            }
        }

        /// <summary>
        /// Returns true when the quotation number in txtQuotation may be saved: the XML file does
        /// not exist, no row has that QuoteNo, or the user agrees to replace the existing one.
        /// Returns false when the user answers No or when any step throws.
        /// </summary>
        private bool UpdateQuotationNo(string strXMLQuotation)
        {
            DataSet  dsTmpQuote = null;
            DataRow[] drTmpRows = null;
            bool isValidifBlank = false;
            try
            {
                if (File.Exists(strXMLQuotation) == true)
                {
                    // The file's first table is the only one searched; a file with no tables
                    // throws, which is logged and returns false.
                    dsTmpQuote = BLL_MELRONIX.GetDataSetFromXML(strXMLQuotation);
                    
                     // Single quotes are doubled so the text stays a valid DataTable.Select
                     // literal, e.g. AB'1 becomes QuoteNo='AB''1'.
                     drTmpRows = dsTmpQuote.Tables[0].Select(string.Format("QuoteNo='{0}'", txtQuotation.Text.Trim().Replace("'", "''")));                   

                    if (drTmpRows.Count() > 0)
                    {
                        // A match only triggers the prompt; this method does not itself change the
                        // file.
                        MessageBoxResult res = MessageBox.Show("The Quotation no. already exist. Do you want to replace existing quotation?", gcGlobalConfiguration.strProjectName, MessageBoxButton.YesNo, MessageBoxImage.Question);
                        if (res == MessageBoxResult.No)
                        {
                            isValidifBlank = false;
                        }
                        else if (res == MessageBoxResult.Yes)
                        {
                            isValidifBlank = true;
                        }

                    }
                    else
                    {
                        isValidifBlank = true;
                    }
                }
                else
                {
                    isValidifBlank = true;
                }
               

                return isValidifBlank;
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
                return false;
            }
            finally
            {
                // The data set is disposed on every path, including after an exception.
                if (dsTmpQuote != null) dsTmpQuote.Dispose();
            }
        }

        /// <summary>
        /// Each element-group handler reloads the specification of the selected model, then
        /// refreshes the replacement element names for the newly checked group.
        /// </summary>
        private void rbPGroup_Checked(object sender, RoutedEventArgs e)
        {
            object t = lstModels.SelectedItem;

            if (t != null)
            {
                // ModelId is read by reflection, so the selected item may be of any type that
                // exposes an int ModelId property; any other type throws here.
                int id = (int)t.GetType().GetProperty("ModelId").GetValue(t, null);
                DataTable dt;

                dt = BLL_MELRONIX.ModelDetails(gcGlobalConfiguration.strConnectionString, id, 3);
                tbSpecification.Text = SpecificationDtls(dt);
            }

            // This runs even when no model is selected, so element names are updated regardless.
            ElementEquipmentName();


        }

        private void rbGGroup_Checked(object sender, RoutedEventArgs e)
        {
            object t = lstModels.SelectedItem;

            if (t != null)
            {
                int id = (int)t.GetType().GetProperty("ModelId").GetValue(t, null);
                DataTable dt;

                dt = BLL_MELRONIX.ModelDetails(gcGlobalConfiguration.strConnectionString, id, 3);
                tbSpecification.Text = SpecificationDtls(dt);
            }

            ElementEquipmentName();
        }

        private void rbHGroup_Checked(object sender, RoutedEventArgs e)
        {
            object t = lstModels.SelectedItem;

            if (t != null)
            {
                int id = (int)t.GetType().GetProperty("ModelId").GetValue(t, null);
                DataTable dt;

                dt = BLL_MELRONIX.ModelDetails(gcGlobalConfiguration.strConnectionString, id, 3);
                tbSpecification.Text = SpecificationDtls(dt);
            }

            ElementEquipmentName();
        }

        private void rbAGroup_Checked(object sender, RoutedEventArgs e)
        {
            object t = lstModels.SelectedItem;

            if (t != null)
            {
                int id = (int)t.GetType().GetProperty("ModelId").GetValue(t, null);
                DataTable dt;

                dt = BLL_MELRONIX.ModelDetails(gcGlobalConfiguration.strConnectionString, id, 3);
                tbSpecification.Text = SpecificationDtls(dt);
            }

            ElementEquipmentName();
        }

        /// <summary>
        /// Returns "NET" when any txtDiscount box in grdQuantity holds a fraction between 0 and 1,
        /// otherwise "LIST", as CheckNetLISTAmountQuote does.
        /// </summary>
        private string CheckNetLISTAmount()
        {
            string strAmountType = "LIST";

            try
            {
                TextBox tmpTxtDis = new TextBox();
                double dTmpDisPer = 0;

                // Every child of grdQuantity is cast to Control; an exception here is logged and
                // the value found so far is returned.
                foreach (Control grdCtrl in grdQuantity.Children)
                {
                    if (grdCtrl is TextBox)
                    {
                        // The length check guarantees at least 11 characters, so the Substring
                        // that matches the "txtDiscount" prefix cannot go out of range.
                        if ((grdCtrl.Name.Length > 10) && (grdCtrl.Name.Substring(0, 11) == "txtDiscount"))
                        {
                            tmpTxtDis = (TextBox)grdCtrl;
                            if (tmpTxtDis.Text.Trim() != string.Empty)
                            {
                                // Unparsable text is cleared from the box; TryParse then leaves
                                // the value at 0, so that box does not mark the amount as NET.
                                if (!double.TryParse(tmpTxtDis.Text, out dTmpDisPer))
                                {
                                    tmpTxtDis.Text = string.Empty;
                                }
                                // Only fractions strictly between 0 and 1 count: 0.15 gives NET,
                                // while 0, 1 or 15 do not.
                                if (dTmpDisPer > 0 && dTmpDisPer < 1)
                                {
                                    strAmountType = "NET";
                                    break;
                                }
                            }
                        }
                    }
                }

                return strAmountType;
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
                return strAmountType;
            }
        }

        /// <summary>
        /// Same scan and result as CheckNetLISTAmount, including clearing unparsable discount
        /// boxes.
        /// </summary>
        private string CheckNetLISTAmountQuote()
        {
            string strAmountType = "LIST";

            try
            {
                TextBox tmpTxtDis = new TextBox();
                double dTmpDisPer = 0;

                foreach (Control grdCtrl in grdQuantity.Children)
                {
                    if (grdCtrl is TextBox)
                    {
                        if ((grdCtrl.Name.Length > 10) && (grdCtrl.Name.Substring(0, 11) == "txtDiscount"))
                        {
                            tmpTxtDis = (TextBox)grdCtrl;
                            if (tmpTxtDis.Text.Trim() != string.Empty)
                            {
                                if (!double.TryParse(tmpTxtDis.Text, out dTmpDisPer))
                                {
                                    tmpTxtDis.Text = string.Empty;
                                }
                                if (dTmpDisPer > 0 && dTmpDisPer < 1)
                                {
                                    strAmountType = "NET";
                                    break;
                                }
                            }
                        }
                    }
                }

                return strAmountType;
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
                return strAmountType;
            }
        }


        /// <summary>
        /// Keeps the scroll viewer inside the window frame: an 800 by 600 window gives a 792 by 555
        /// viewer.
        /// </summary>
        private void winQuotation_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            scvMain.Height = Height - 45;
            scvMain.Width = Width - 8;
        }

        /// <summary>
        /// Only maximizing is handled; the window and scroll viewer are set to the work-area size,
        /// so the viewer gets no margin in that state. Other states change nothing here.
        /// </summary>
        private void winQuotation_StateChanged(object sender, EventArgs e)
        {
            switch (WindowState)
            {
                case WindowState.Maximized:
                    Height = SystemParameters.WorkArea.Height;
                    Width = SystemParameters.WorkArea.Width;
                    scvMain.Height = Height;
                    scvMain.Width = Width;
                    break;
            }
        }

        /// <summary>
        /// Each dew-point uncheck passes its own radio button and matching alDewPoint collection to
        /// SubtractDewPointPrice.
        /// </summary>
        private void rb40_Unchecked(object sender, RoutedEventArgs e)
        {
            SubtractDewPointPrice(rb40, alDewPoint40);
        }

        private void rb80_Unchecked(object sender, RoutedEventArgs e)
        {
            SubtractDewPointPrice(rb80, alDewPoint80);
        }

        private void rb100_Unchecked(object sender, RoutedEventArgs e)
        {
            SubtractDewPointPrice(rb100, alDewPoint100);
        }

        /// <summary>
        /// Rebuilds the items of the "Replacement Element" list so each name carries the suffix of
        /// the checked group, keeping the same selection. Nothing happens if that list is not
        /// found.
        /// </summary>
        private void ElementEquipmentName()
        {
            string strElementChar = string.Empty;
            string strItemName = string.Empty;
            ListBox lstBoxEquiType = GetListBox("Replacement Element");
            if (lstBoxEquiType != null)
            {
                // If several groups read as checked, the last test wins; if none is checked the
                // suffix is empty and existing suffixes are just removed.
                if (rbPGroup.IsChecked == true) strElementChar = " P";
                if (rbGGroup.IsChecked == true) strElementChar = " G";
                if (rbHGroup.IsChecked == true) strElementChar = " H";
                if (rbAGroup.IsChecked == true) strElementChar = " A";

                // Items and selected IDs are copied before ItemsSource is cleared, because
                // clearing it empties both Items and SelectedItems.
                cOptEquipment[] OptEquipArr = new cOptEquipment[lstBoxEquiType.Items.Count];
                int[] intSelectedItemsId = new int[lstBoxEquiType.SelectedItems.Count];
                int intCount = 0;

                List<cOptEquipment> lstSource = new List<cOptEquipment>();

                // Every item is cast to cOptEquipment, so the list must hold only that type.
                foreach (cOptEquipment item in lstBoxEquiType.Items)
                {
                    OptEquipArr[intCount] = item;
                    intCount++;
                }

                intCount = 0;
                foreach (cOptEquipment item in lstBoxEquiType.SelectedItems)
                {
                    intSelectedItemsId[intCount] = item.OEId;
                    intCount++;
                }

                lstBoxEquiType.ItemsSource = null;

                for (int i = 0; i < OptEquipArr.Count(); i++)
                {
                    cOptEquipment item = OptEquipArr[i];
                    strItemName = item.OptEqupName;

                    // Removes an old group suffix before adding the new one, e.g. "Filter X P"
                    // becomes "Filter X" and then "Filter X G".
                    if (strItemName.EndsWith(" P") || strItemName.EndsWith(" G") || strItemName.EndsWith(" H") || strItemName.EndsWith(" A"))
                    {
                        strItemName = strItemName.Substring(0, strItemName.Length - 1).Trim();
                    }
                    strItemName += strElementChar;
                    // New cOptEquipment objects are created with the new name and the other fields
                    // copied, so the old selection cannot be restored by reference.
                    lstSource.Add(new cOptEquipment(item.OEId, strItemName, item.Price, item.EquipType, item.EquipPrice, item.IsStandard));
                }

                // With no items the source is left null.
                if (lstSource.Count() > 0)
                    lstBoxEquiType.ItemsSource = lstSource;
                for (int i = 0; i < intSelectedItemsId.Count(); i++)
                {
                    // Selection is restored by OEId through SelectOptionalEquipmentItem, one call
                    // per previously selected item.
                    SelectOptionalEquipmentItem(intSelectedItemsId[i].ToString(), "12", lstBoxEquiType);
                }

            }
        }
    }
}
