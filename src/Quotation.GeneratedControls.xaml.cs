/*
 * Builds and runs the form controls that the quotation window creates at run time. These are the
 * per-row quantity, discount and markup textboxes and labels in grdQuantity, and the
 * sizing-condition textboxes and labels in grdSizingCondition, which are generated from rows
 * returned by the business layer. Controls are found again only by their Name: quantity rows use a
 * prefix plus the row number, and sizing rows use the prefix alone, so the names made by the
 * Create methods must match the names the Get methods search for. Handlers attached at creation
 * rerun the price totals or the sizing lookup when Return is pressed or focus leaves a box. The
 * flow and flow50 boxes keep each other in step through a 1.38 ratio, and shared flags and saved
 * texts decide whether each handler restores typed text or writes a recomputed value.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using BLL_MELRONIXClient;
using MELRONIXStructure;
using System.Text.RegularExpressions;
using System.Windows.Media;
using MelronixComponents;
using System.Data.SqlClient;
using System.Globalization;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Content;
using PdfSharp.Drawing;
using PdfSharp.Pdf.Content.Objects;
using PdfSharp.Pdf.Annotations;


namespace DalroVia
{
    /// <summary>
    /// Interaction logic for Quotation.xaml
    /// </summary>
    public partial class Quotation : Window
    {
        #region "Private Methods"

        /// <summary>
        /// Method to create new textboxes
        /// </summary>
        private void CreateTextBox(int intRow, int intLeft, int intTop, string strLabel)
        {
            try
            {
                // A box is created only when no box with the same name is already in grdQuantity,
                // so calling this again for an existing row adds no duplicate.
                if (GetTextbox(intRow, strLabel) == null)
                {
                    TextBox txtBox = new TextBox();
                    txtBox.Margin = new System.Windows.Thickness(intLeft, intTop, 0, 0);
                    txtBox.Width = 34;
                    txtBox.Height = 20;
                    // The name is the prefix plus the row number, for example "txtQuantity3" for
                    // row 3. GetTextbox, EnableDisableTextbox and ValidateQuantity all find boxes
                    // by this exact form.
                    txtBox.Name = strLabel + intRow.ToString();
                    txtBox.FontFamily = new FontFamily("Arial");
                    txtBox.FontWeight = FontWeights.Normal;
                    txtBox.FontSize = 11;
                    txtBox.HorizontalAlignment = HorizontalAlignment.Left;
                    txtBox.VerticalAlignment = VerticalAlignment.Top;
                    txtBox.HorizontalContentAlignment = HorizontalAlignment.Right;

                    // Quantity boxes get the digits-only filter NumberValidationTextBoxQty.
                    // Discount and markup boxes get NumberValidationTextBox, which also lets
                    // spaces and dots through.
                    if (strLabel == "txtQuantity")
                    {
                        txtBox.LostFocus += new RoutedEventHandler(txtQuantity_LostFocus);
                        txtBox.PreviewTextInput += new TextCompositionEventHandler(NumberValidationTextBoxQty);
                        txtBox.KeyDown += new KeyEventHandler(txtQuantity_KeyDown);
                    }
                    else if (strLabel == "txtDiscount")
                    {
                        txtBox.LostFocus += new RoutedEventHandler(txtDiscount_LostFocus);
                        txtBox.PreviewTextInput += new TextCompositionEventHandler(NumberValidationTextBox);
                        txtBox.KeyDown += new KeyEventHandler(txtDiscount_KeyDown);
                        txtBox.Text = string.Empty;

                    }
                    else if (strLabel == "txtMarkup")
                    {
                        // The markup box is attached to the quantity LostFocus and KeyDown
                        // handlers, so Return in it runs RefreshCalculation just as in a quantity
                        // box.
                        txtBox.LostFocus += new RoutedEventHandler(txtQuantity_LostFocus);
                        txtBox.PreviewTextInput += new TextCompositionEventHandler(NumberValidationTextBox);
                        txtBox.KeyDown += new KeyEventHandler(txtQuantity_KeyDown);
                        txtBox.Text = string.Empty;
                    }
                    // Position comes only from the Margin set above, with left and top alignment,
                    // not from grid rows or columns.
                    grdQuantity.Children.Add(txtBox);
                }
            }
            catch (Exception Ex)
            {
                ErrorLogger.LogError(Ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// On Return this recomputes prices for the row selected in lstItems, which is not
        /// necessarily the row of the box that raised the event.
        /// </summary>
        private void txtDiscount_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                string strSelectedItem = string.Empty;
                try
                {
                    if (lstItems.SelectedIndex > -1)
                    {
                        int intItemNo;
                        object selectedItem;
                        selectedItem = lstItems.SelectedItem;
                        if (selectedItem != null)
                        {
                            strSelectedItem = selectedItem.ToString();
                            // The item number is parsed from the selected item's text starting at
                            // index 6, so "Item: 4" gives 4 and text that does not parse gives 0.
                            // A text shorter than six characters throws, and the catch below logs
                            // it.
                            if (!Int32.TryParse(strSelectedItem.Substring(6), out intItemNo)) { intItemNo = 0; }
                            lblPriceLabel.Content = CheckNetLISTAmount() + " Price";
                            // Discount and markup are applied before the total is read, so the
                            // total reflects both changes for this item.
                            CalculateDiscount(intItemNo);
                            CalculateMarkup(intItemNo);
                            // The total uses invariant culture with a thousands separator and two
                            // decimals, for example 12345.5 becomes "$ 12,345.50".
                            lblTotalAmount.Content = "$ " + CalculateTotalExtPrice().ToString("#,0.00", CultureInfo.InvariantCulture);
                            DirtyBit();
                        }
                    }
                }
                catch (Exception Ex)
                {
                    ErrorLogger.LogError(Ex, gcGlobalConfiguration.strErrorLoggerPath);
                }
            }
        }

        /// <summary>
        /// Return in a quantity box, and in a markup box through the wiring in CreateTextBox,
        /// reruns RefreshCalculation.
        /// </summary>
        private void txtQuantity_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                RefreshCalculation();
            }
        }

        private void txtMarkup_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                RefreshCalculation();
            }
        }

        /// <summary>
        /// Method to create new sizing condition textboxes
        /// </summary>
        private void CreateTextBoxSZ(int intLeft, int intTop, string strLabel, Grid grdSizingCond)
        {
            try
            {
                // Sizing boxes carry no row number, so a name exists at most once in a grid. A
                // second condition that maps to the same name gets no second box.
                if (GetTextboxSizingCond(strLabel, grdSizingCond) == null)
                {
                    TextBox txtBox = new TextBox();
                    txtBox.Margin = new System.Windows.Thickness(intLeft, intTop, 0, 0);
                    txtBox.Width = 38;
                    txtBox.Height = 20;
                    txtBox.Name = strLabel;
                    txtBox.FontFamily = new FontFamily("Arial");
                    txtBox.FontWeight = FontWeights.Normal;
                    txtBox.FontSize = 11;
                    txtBox.HorizontalAlignment = HorizontalAlignment.Left;
                    txtBox.VerticalAlignment = VerticalAlignment.Top;
                    txtBox.HorizontalContentAlignment = HorizontalAlignment.Right;

                    // Losing focus or pressing Return reruns the sizing lookup. Every text change
                    // goes through txtSZ_TextChanged, which keeps flow50 in step with flow.
                    txtBox.LostFocus += new RoutedEventHandler(txtSZ_LostFocus);
                    txtBox.PreviewTextInput += new TextCompositionEventHandler(NumberValidationTextBox);
                    txtBox.TextChanged += new TextChangedEventHandler(txtSZ_TextChanged);
                    txtBox.KeyDown += new KeyEventHandler(txtSZ_KeyDown);
                    txtBox.GotFocus += new System.Windows.RoutedEventHandler(txtSZ_GotFocus);

                    grdSizingCond.Children.Add(txtBox);
                }
            }
            catch (Exception Ex)
            {
                ErrorLogger.LogError(Ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }


        private void txtSZ_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox txtBox = (TextBox)sender;
            // Selecting all text on focus lets a typed value replace the old one instead of being
            // added to it.
            txtBox.SelectAll();
        }

        private void txtSZ_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // After the lookup, focus moves to the next control. blKeyPressed is set so that
                // NumberValidationTextBox does not show its error box for this keystroke.
                blGetSizingCondition();
                var uie = sender as UIElement;

                if (uie != null) uie.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));
                blKeyPressed = true;
            }
        }

        private void txtSZ_TextChanged(object sender, TextChangedEventArgs e)
        {
            // This runs on a change in any sizing box, but it reads only txtFlow and writes only
            // txtFlow50.
            double dbFlow = 0;
            double dbFlow50 = 0;

            TextBox txtFlow = new TextBox();
            txtFlow = GetTextboxSizingCond("txtFlow", grdSizingCondition);
            // A sizing group without a flow box has no flow50 to derive.
            if (txtFlow == null)
                return;
            // Flow text that does not parse counts as 0, so the recomputed flow50 becomes "0".
            if (!double.TryParse(txtFlow.Text, out dbFlow))
                dbFlow = 0;
            // The raw flow text is saved so that txtflow50_TextChanged can put it back exactly,
            // rather than a value rounded back from flow50.
            strtxtszflow38 = txtFlow.Text;
            if (rbEnglish != null || rbMetric != null)
            {
                if (rbEnglish.IsChecked == true)
                {
                    // The paired values 10 and 13.8 (10 × 1.38) leave blFlagszflow38 as it is.
                    // Any other flow text sets it.
                    if (txtFlow.Text == "10")
                    {
                    }
                    else
                    {
                        blFlagszflow38 = true;
                    }
                    // For example, a flow of 10 gives 13.8, and a flow of 25 gives 34.5. The
                    // result is rounded to one decimal before it is written.
                    dbFlow50 = dbFlow * 1.38;
                    // When blFlagszflow50 was set by an edit of txtFlow50, the saved
                    // strtxtszflow50 text is written back unchanged and both flags are cleared.
                    // This keeps a typed flow50 value from being replaced by the recomputed,
                    // rounded one.
                    if (blFlagszflow50 == true)
                    {
                        blFlagszflow50 = false;
                        blFlagszflow38 = false;
                        txtFlow50.Text = strtxtszflow50;
                    }
                    else
                    {
                        blFlagszflow50 = false;
                        // Writing txtFlow50.Text here raises a TextChanged event. Because
                        // blFlagszflow38 was set above for any flow other than "10",
                        // txtflow50_TextChanged writes the saved strtxtszflow38 back into txtFlow
                        // instead of a value recomputed from the rounded flow50.
                        txtFlow50.Text = Convert.ToString(Math.Round(dbFlow50, 1));

                    }
                }
                else if (rbMetric.IsChecked == true)
                {
                    if (txtFlow.Text == "10")
                    {
                    }
                    else
                    {
                        blFlagszflow38 = true;
                    }
                    dbFlow50 = dbFlow * 1.38;

                    if (blFlagszflow50 == true)
                    {
                        blFlagszflow50 = false;
                        blFlagszflow38 = false;
                        txtFlow50.Text = strtxtszflow50;
                    }
                    else
                    {
                        blFlagszflow50 = false;
                        txtFlow50.Text = Convert.ToString(Math.Round(dbFlow50, 1));

                    }
                }
            }

        }

        private void txtflow50_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The raw flow50 text is saved first, so txtSZ_TextChanged can restore it exactly
                // when blFlagszflow50 is set.
                strtxtszflow50 = txtFlow50.Text;
                double dbFlow50 = 0;
                double dbFlow = 0;
                // A flow50 text that does not parse counts as 0, which gives a recomputed flow of
                // "0".
                if (txtFlow50 != null)
                {
                    if (!double.TryParse(txtFlow50.Text, out dbFlow50))
                        dbFlow50 = 0;
                }

                TextBox txtFlow = new TextBox();
                txtFlow = GetTextboxSizingCond("txtFlow", grdSizingCondition);
                // When there is no flow box, dbFlow stays 0.
                if (txtFlow != null)
                {
                    if (!double.TryParse(txtFlow.Text, out dbFlow))
                        dbFlow = 0;
                }
                if (rbEnglish != null || rbMetric != null)
                {

                    if (rbEnglish.IsChecked == true)
                    {
                        // "13.8" is the text txtSZ_TextChanged writes for a flow of 10, so that
                        // exact pair leaves blFlagszflow50 as it is.
                        if (txtFlow50.Text == "13.8")
                        {
                        }
                        else
                        {
                            blFlagszflow50 = true;
                        }
                        // When blFlagszflow38 is set, txtFlow gets back its saved text
                        // strtxtszflow38 instead of a value recalculated from flow50, and both
                        // flags are cleared.
                        if (blFlagszflow38 == true)
                        {
                            blFlagszflow38 = false;
                            blFlagszflow50 = false;
                            txtFlow.Text = strtxtszflow38;
                        }
                        else
                        {
                            // The flow is recovered by dividing by the same 1.38 ratio.
                            dbFlow = (dbFlow50 / 1.38);
                            blFlagszflow38 = false;
                            // The result is rounded to a whole number, with halves rounded away
                            // from zero. For example, 20.7 gives 15 and 14 gives about 10.14,
                            // which becomes "10".
                            txtFlow.Text = Convert.ToString(Math.Round(dbFlow, MidpointRounding.AwayFromZero));
                        }
                    }
                    else if (rbMetric.IsChecked == true)
                    {
                        if (txtFlow50.Text == "13.8")
                        {
                        }
                        else
                        {
                            blFlagszflow50 = true;
                        }
                        if (blFlagszflow38 == true)
                        {
                            blFlagszflow38 = false;
                            blFlagszflow50 = false;
                            txtFlow.Text = strtxtszflow38;
                        }
                        else
                        {
                            dbFlow = (dbFlow50 / 1.38);
                            blFlagszflow38 = false;
                            if (txtFlow != null) txtFlow.Text = Convert.ToString(Math.Round(dbFlow, MidpointRounding.AwayFromZero));
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                ErrorLogger.LogError(Ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        private void txtflow50_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Losing focus on flow50 reruns the sizing lookup, as the generated sizing boxes
                // do on LostFocus.
                blGetSizingCondition();
            }
            catch (Exception Ex)
            {
                ErrorLogger.LogError(Ex, gcGlobalConfiguration.strErrorLoggerPath);
            }

        }

        /// <summary>
        /// Method to create quantity controls
        /// </summary>
        private void CreateQuantityControls(int intRow)
        {
            try
            {
                // Row 1 sits at top 1, and row n sits at 20 × (n − 1). For example, row 2 is at 20
                // and row 3 at 40, so each row follows the one above it.
                int intTop = 20;
                if (intRow == 1) intTop = 1;
                else intTop = (20 * (intRow - 1));

                // The grid grows by 20 for each row created, keeping the new row inside its
                // bounds.
                grdQuantity.Height += 20;
                CreateLabel(intRow, 0, intTop, 60, "lblItemNo", string.Empty, true);
                CreateLabel(intRow, 62, intTop, 100, "lblModelNo", string.Empty, true);
                CreateLabel(intRow, 126, intTop, 100, "lblBasePrice", string.Empty, true);
                // These three textboxes are the only ones in a row that EnableDisableTextbox
                // enables.
                CreateTextBox(intRow, 204, intTop, "txtQuantity");
                CreateLabel(intRow, 243, intTop, 100, "lblNetPrice", string.Empty, true);
                CreateTextBox(intRow, 315, intTop, "txtDiscount");
                CreateTextBox(intRow, 379, intTop, "txtMarkup");
                CreateLabel(intRow, 410, intTop, 20, "lblPerSign", "%", true);
                CreateLabel(intRow, 430, intTop, 200, "lblExtPrice", string.Empty, true);
                // CalculateTotalExtPrice sums the Content of every label whose name starts with
                // "lblTmpExtPrice", so each row needs this label for the total to include it.
                CreateLabel(intRow, 480, intTop, 100, "lblTmpExtPrice", string.Empty, false);
                CreateLabel(intRow, 520, intTop, 100, "lblTmpBasePrice", string.Empty, false);

            }
            catch (Exception Ex)
            {
                ErrorLogger.LogError(Ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Method to get textbox
        /// </summary>
        private TextBox GetTextbox(int intRow, string strTextBoxName)
        {
            // This is a linear search of grdQuantity. It returns the first textbox whose name
            // equals the prefix plus the row number, or null when there is none or the search
            // throws.
            TextBox txtBox = new TextBox();
            UIElementCollection ctrGridChildren = grdQuantity.Children;
            try
            {
                foreach (UIElement ui in ctrGridChildren)
                {
                    if (ui is TextBox)
                    {
                        txtBox = (TextBox)ui;
                        // The comparison is exact equality, so asking for row 1 finds
                        // "txtQuantity1" but not "txtQuantity12".
                        if (txtBox.Name == strTextBoxName + intRow.ToString())
                        {
                            return txtBox;
                        }
                    }
                }
                return null;
            }
            catch (Exception Ex)
            {
                ErrorLogger.LogError(Ex, gcGlobalConfiguration.strErrorLoggerPath);
                return null;
            }
        }

        /// <summary>
        /// This works like GetTextbox but matches the bare name in the given grid, which is how
        /// sizing boxes are named.
        /// </summary>
        private TextBox GetTextboxSizingCond(string strTextBoxName, Grid grdSizingCond)
        {
            TextBox txtBox = new TextBox();
            UIElementCollection ctrGridChildren = grdSizingCond.Children;
            try
            {
                foreach (UIElement ui in ctrGridChildren)
                {
                    if (ui is TextBox)
                    {
                        txtBox = (TextBox)ui;
                        if (txtBox.Name == strTextBoxName)
                        {
                            return txtBox;
                        }
                    }
                }
                return null;
            }
            catch (Exception Ex)
            {
                ErrorLogger.LogError(Ex, gcGlobalConfiguration.strErrorLoggerPath);
                return null;
            }
        }

        /// <summary>
        /// Method to get label
        /// </summary>
        private Label GetLabel(int intRow, string strLabelName)
        {
            // This works like GetTextbox, but for labels: it matches prefix plus row number in
            // grdQuantity and returns null when there is no match.
            Label lblLabel = new Label();
            UIElementCollection ctrGridChildren = grdQuantity.Children;
            try
            {
                foreach (UIElement ui in ctrGridChildren)
                {
                    if (ui is Label)
                    {
                        lblLabel = (Label)ui;
                        if (lblLabel.Name == strLabelName + intRow.ToString())
                        {
                            return lblLabel;
                        }
                    }
                }
                return null;
            }
            catch (Exception Ex)
            {
                ErrorLogger.LogError(Ex, gcGlobalConfiguration.strErrorLoggerPath);
                return null;
            }
        }

        /// <summary>
        /// This finds a label by its exact bare name in the given grid and returns null when there
        /// is no match.
        /// </summary>
        private Label GetLabelSZ(string strLabelName, Grid grdSZ)
        {
            Label lblLabel = new Label();
            UIElementCollection ctrGridChildren = grdSZ.Children;
            try
            {
                foreach (UIElement ui in ctrGridChildren)
                {
                    if (ui is Label)
                    {
                        lblLabel = (Label)ui;
                        if (lblLabel.Name == strLabelName)
                        {
                            return lblLabel;
                        }
                    }
                }
                return null;
            }
            catch (Exception Ex)
            {
                ErrorLogger.LogError(Ex, gcGlobalConfiguration.strErrorLoggerPath);
                return null;
            }
        }

        /// <summary>
        /// Returns 0 when no category is selected. Otherwise it returns 1 when rbAirCooled is
        /// checked and 2 when it is not, including when its IsChecked is null.
        /// </summary>
        private int blGetCondensorId()
        {
            int intCondensorId = 1;
            object selectedItem = lstCategory.SelectedItem;
            if (selectedItem != null)
            {
                // The selected item must expose an int property named CatId; otherwise this
                // reflection read throws to the caller.
                int intCatId = (int)selectedItem.GetType()
                             .GetProperty("CatId")
                             .GetValue(selectedItem, null);

                if (rbAirCooled.IsChecked != true)
                {
                    intCondensorId = 2;
                }
                return intCondensorId;
            }
            else return 0;
        }

        private bool GenerateSZControls()
        {
            DataTable dtSizingCondition = new DataTable();
            object selectedCatItem = lstCategory.SelectedItem;
            object selectedSubCatItem = lstSubCategory.SelectedItem;

            // Returns false, and builds nothing, unless both a category and a subcategory are
            // selected.
            if (selectedCatItem != null && selectedSubCatItem != null)
            {
                int intSizingGroupId = (int)selectedSubCatItem.GetType()
                             .GetProperty("SizingConditionGroupID")
                             .GetValue(selectedSubCatItem, null);

                int intCatId = (int)selectedCatItem.GetType()
                             .GetProperty("CatId")
                             .GetValue(selectedCatItem, null);

                int intTop = 3;
                string strSZControlLabel = string.Empty;
                string strSizingConditionName, strUnitName, strSZControlText, strSZUnitControlLabel;
                // The rows come back for the category, the condenser id from blGetCondensorId and
                // the subcategory's sizing group. Each row becomes one line of label, textbox and
                // unit label.
                dtSizingCondition = BLL_MELRONIX.GetSizingConditionRT(gcGlobalConfiguration.strConnectionString, intCatId, blGetCondensorId(), intSizingGroupId);
                foreach (DataRow drSizingCondition in dtSizingCondition.Rows)
                {
                    strSizingConditionName = Convert.ToString(drSizingCondition["SizingConditionName"]);

                    // The checks run in this order, so a name containing "FLOW" in any case maps
                    // to "Flow" even if it also contains "INLET TEMP". Other names take the text
                    // before the first space, so "Dew Point" gives "Dew", and a name with no space
                    // is used whole.
                    if (strSizingConditionName.ToUpper().Contains("FLOW"))
                        strSZControlLabel = "Flow";
                    else if (strSizingConditionName.ToUpper().Contains("INLET TEMP"))
                        strSZControlLabel = "InletTemp";
                    else if (strSizingConditionName.ToUpper().Contains("INLET PRESSURE"))
                        strSZControlLabel = "InletPressure";
                    else if (strSizingConditionName.ToUpper().Contains("AMBIENT TEMP"))
                        strSZControlLabel = "AmbientTemp";
                    else
                    {
                        if (strSizingConditionName.Contains(" "))
                        {
                            strSZControlLabel = strSizingConditionName.Substring(0, strSizingConditionName.IndexOf(" "));
                        }
                        else
                        {
                            strSZControlLabel = strSizingConditionName;
                        }
                    }
                    strUnitName = Convert.ToString(drSizingCondition["UnitName"]);

                    // From one base name come three control names, for example "txtFlow",
                    // "lblUnitFlow" and "lblFlow". The "lbl" prefix is added last because
                    // strSZControlLabel is reused as the label name.
                    strSZControlText = "txt" + strSZControlLabel;
                    strSZUnitControlLabel = "lblUnit" + strSZControlLabel;
                    strSZControlLabel = "lbl" + strSZControlLabel;

                    // Each line uses fixed columns: the condition name at x 5, the textbox at 145
                    // and the unit at 215.
                    CreateLabelSZ(5, intTop, 135, strSZControlLabel, strSizingConditionName, true, grdSizingCondition);
                    CreateTextBoxSZ(145, intTop, strSZControlText, grdSizingCondition);
                    CreateLabelSZ(215, intTop, 50, strSZUnitControlLabel, strUnitName, true, grdSizingCondition);

                    // Lines are 20 apart starting at 3, giving tops 3, 23, 43 and so on. The step
                    // happens even when the Create methods skip a name that already exists.
                    intTop = intTop + 20;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Method to update quotation file
        /// </summary>
        private void UpdateQuotationFile(string sl_QuotationFilepath)
        {
            try
            {
                string strQuotationFilepath = string.Empty;
                int intCntr;

                XmlDocument xDoc = new XmlDocument();
                // The file is loaded and then saved back to the same path it came from.
                xDoc.Load(sl_QuotationFilepath);

                // Every Item element anywhere in the document gets its Element child set to 1, 2,
                // 3 and so on, in document order.
                XmlNodeList xNodeList = xDoc.SelectNodes("//Item");
                intCntr = 1;
                foreach (XmlElement xElement in xNodeList)
                {
                    xElement.SelectSingleNode("Element").InnerText = intCntr.ToString();
                    // Because the save happens inside the loop, items renumbered before an
                    // exception stay written to the file. An Item with no Element child throws,
                    // and the catch logs it.
                    xDoc.Save(sl_QuotationFilepath);
                    intCntr++;
                }
            }
            catch (Exception Ex)
            {
                ErrorLogger.LogError(Ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Method to calculate total ext. price
        /// </summary>
        private double CalculateTotalExtPrice()
        {
            try
            {
                double dbExtSum = 0;
                double dbExtPrice = 0;
                Label lblTmpExtPrice = new Label();
                foreach (Control ctrl in grdQuantity.Children)
                {
                    if (ctrl is Label)
                    {
                        // The length check keeps Substring(0, 14) from throwing, since
                        // "lblTmpExtPrice" is 14 characters. Names such as "lblTmpExtPrice2" then
                        // match.
                        if (ctrl.Name.Length > 13 && ctrl.Name.Substring(0, 14) == "lblTmpExtPrice")
                        {
                            lblTmpExtPrice = (Label)ctrl;
                            // Content that does not parse counts as 0, so the contents "100.5", ""
                            // and "20" sum to 120.5. A label with null Content throws, and the
                            // whole total becomes 0 through the catch.
                            if (!double.TryParse(lblTmpExtPrice.Content.ToString(), out dbExtPrice))
                                dbExtPrice = 0;
                            dbExtSum = dbExtSum + dbExtPrice;
                        }
                    }
                }
                return dbExtSum;
            }
            catch (Exception Ex)
            {
                ErrorLogger.LogError(Ex, gcGlobalConfiguration.strErrorLoggerPath);
                return 0;
            }
        }

        /// <summary>
        /// Method to return radio buttons values
        /// </summary>
        private double RadioButtonChecked()
        {
            try
            {
                double douGroup = 0;
                // The first checked button in this order wins: P gives 0.5, G or A gives 1, H
                // gives 1.5, and none checked gives 0.
                if (rbPGroup.IsChecked == true)
                    douGroup = 0.5;
                else if (rbGGroup.IsChecked == true || rbAGroup.IsChecked == true)
                    douGroup = 1;
                else if (rbHGroup.IsChecked == true)
                    douGroup = 1.5;

                return douGroup;
            }
            catch (Exception Ex)
            {
                ErrorLogger.LogError(Ex, gcGlobalConfiguration.strErrorLoggerPath);
                return 0;
            }
        }

        private string RadioButtonCheckedPrefix()
        {
            try
            {
                string strPRefix = string.Empty;
                object selectedItem = lstSubCategory.SelectedItem;
                // The sizing group id is read from the selected subcategory by reflection. With
                // nothing selected, the null item throws and the catch returns "".
                int intSizingGroupId = (int)selectedItem.GetType()
                            .GetProperty("SizingConditionGroupID")
                            .GetValue(selectedItem, null);
                // Only sizing groups 3, 4, 5 and 15 get a letter prefix from the checked radio
                // button. Every other group gets "".
                switch (intSizingGroupId)
                {
                    case 3:
                    case 4:
                    case 5:
                    case 15:

                        if (rbPGroup.IsChecked == true)
                            strPRefix = "P";
                        else if (rbGGroup.IsChecked == true)
                            strPRefix = "G";
                        else if (rbAGroup.IsChecked == true)
                            strPRefix = "A";
                        else if (rbHGroup.IsChecked == true)
                            strPRefix = "H";
                        else
                            strPRefix = "";
                        break;

                    default:
                        strPRefix = "";
                        break;
                }

                return strPRefix;
            }
            catch (Exception Ex)
            {
                ErrorLogger.LogError(Ex, gcGlobalConfiguration.strErrorLoggerPath);
                return "";
            }
        }

        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            // Input containing any character other than a digit, space or dot is blocked. For
            // example, "5" and "." pass and "a" is blocked, so text such as "1.2" can still be
            // typed and is parsed later.
            Regex regex = new Regex("[^0-9 .]+");
            e.Handled = regex.IsMatch(e.Text);

            // No error box is shown while blKeyPressed is set. txtSZ_KeyDown sets it on Return,
            // and nothing in this method clears it.
            if (e.Handled && !blKeyPressed)
            {
                MessageBox.Show("Please enter Numeric Values only", "ZEKSPro 3.1", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void NumberValidationTextBoxQty(object sender, TextCompositionEventArgs e)
        {
            // Only digits pass, so a dot or minus sign is blocked in quantity boxes.
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
            // While Return is held down, blocked input gets no error box, so pressing Return to
            // recalculate does not show a message.
            bool keyisreturn = Keyboard.IsKeyDown(Key.Return);

            if (e.Handled && !keyisreturn)
            {
                MessageBox.Show("Please enter Numeric Values only", "ZEKSPro 3.1", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void txtSZ_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                blGetSizingCondition();
                // blMostPressCheck is set only after the lookup has run without throwing.
                blMostPressCheck = true;
            }
            catch (Exception Ex)
            {
                ErrorLogger.LogError(Ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Enables only the quantity, discount and markup boxes of the given row and disables every
        /// other textbox in grdQuantity, so only one row can be edited at a time.
        /// </summary>
        private void EnableDisableTextbox(int intRow)
        {
            try
            {
                TextBox txtBox = new TextBox();

                // Get every window control from the grid
                UIElementCollection ctrGridChildren = grdQuantity.Children;

                // Execute loop for each textbox
                foreach (UIElement ui in ctrGridChildren)
                {
                    // Check if the control is a textbox
                    if (ui is TextBox)
                    {
                        txtBox = (TextBox)ui;
                        // The names are compared exactly, so for row 1 the boxes of row 11 are
                        // disabled too.
                        if (txtBox.Name == "txtQuantity" + intRow.ToString() || txtBox.Name == "txtDiscount" + intRow.ToString() || txtBox.Name == "txtMarkup" + intRow.ToString())
                        {
                            txtBox.IsEnabled = true;
                        }
                        else
                        {
                            txtBox.IsEnabled = false;
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                ErrorLogger.LogError(Ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        private void txtQuotation_TextChanged(object sender, TextChangedEventArgs e)
        {
            DirtyBit();
        }

        private void txtCustomerNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            DirtyBit();
        }
        #endregion

        /// <summary>
        /// Compares the named property of each item with strValue, ignoring case through ToUpper,
        /// and returns the first match or null.
        /// </summary>
        private MELRONIXStructure.cOptEquipment CheckItemInListBox(ListBox lstListBox, string strValue, string strProperty)
        {
            try
            {
                string strBuff;
                foreach (MELRONIXStructure.cOptEquipment ce in lstListBox.Items)
                {
                    // The property is read by reflection, so it must exist on the item's type. A
                    // missing property, a null value or an item that is not a cOptEquipment
                    // throws, and the catch returns null.
                    strBuff = ce
                            .GetType()
                            .GetProperty(strProperty)
                            .GetValue(ce, null)
                            .ToString();
                    if (strValue.ToUpper() == strBuff.ToUpper())
                    {
                        return ce;
                    }
                }
                return null;
            }
            catch (Exception Ex)
            {
                ErrorLogger.LogError(Ex, gcGlobalConfiguration.strErrorLoggerPath);
                return null;
            }
        }

        /// <summary>
        /// Looks for a GroupBox in grdOptionalEqui whose Header text equals the given name ignoring
        /// case, and passes it to lstFindListBox. Returns null when no header matches.
        /// </summary>
        private ListBox GetListBox(string strGroupBoxName)
        {
            GroupBox grp;

            UIElementCollection ctrGridChildren2 = grdOptionalEqui.Children;
            foreach (UIElement ui in ctrGridChildren2)
            {
                if (ui is GroupBox)
                {
                    grp = (GroupBox)ui;
                    if (grp.Header.ToString().ToUpper() == strGroupBoxName.ToUpper())
                    {
                        return lstFindListBox(grp);
                    }
                }
            }
            return null;
        }

        private bool ValidateQuantity()
        {
            try
            {
                int intQty;
                TextBox txtBox;
                foreach (Control ctrl in grdQuantity.Children)
                {
                    if (ctrl is TextBox)
                    {
                        // The length check keeps Substring(0, 11) from throwing, since
                        // "txtQuantity" is 11 characters.
                        if (ctrl.Name.Length > 10 && ctrl.Name.Substring(0, 11) == "txtQuantity")
                        {
                            txtBox = (TextBox)ctrl;
                            if (txtBox != null)
                            {
                                // The check stops at the first quantity box that is not a whole
                                // number, shows a message and focuses that box. For example, ""
                                // and "2.5" fail and "3" passes.
                                if (!Int32.TryParse(txtBox.Text, out intQty))
                                {
                                    MessageBox.Show("Quanity is invalid.", gcGlobalConfiguration.strProjectName, MessageBoxButton.OK, MessageBoxImage.Error);
                                    txtBox.Focus();
                                    return false;
                                }
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception Ex)
            {
                ErrorLogger.LogError(Ex, gcGlobalConfiguration.strErrorLoggerPath);
                return false;
            }
        }

        private void rbMetric_Checked(object sender, RoutedEventArgs e)
        {
            // The flag is set first, then the sizing controls are generated. Boxes that already
            // exist are kept with their text, and the conversions below act on that text.
            blMetricChecked = true;
            GenerateSZControls();
            double dbSZFlow = 0;
            double dbSZInletTemp = 0;
            double dbSZInletPress = 0;
            double dbSZAmbTemp = 100;
            TextBox txtFlow = new TextBox();
            TextBox txtInletTemp = new TextBox();
            TextBox txtInletPressure = new TextBox();
            TextBox txtAmbientTemp = new TextBox();
            // Any of these lookups can return null when the current sizing group has no such
            // condition, so each later use checks for null.
            txtFlow = GetTextboxSizingCond("txtFlow", grdSizingCondition);
            txtInletTemp = GetTextboxSizingCond("txtInletTemp", grdSizingCondition);
            txtInletPressure = GetTextboxSizingCond("txtInletPressure", grdSizingCondition);
            txtAmbientTemp = GetTextboxSizingCond("txtAmbientTemp", grdSizingCondition);
            Label UnitFlow = new Label();
            UnitFlow = GetLabelSZ("lblUnitFlow", grdSizingCondition);
            Label UnitInletPressure = new Label();
            UnitInletPressure = GetLabelSZ("lblUnitInletPressure", grdSizingCondition);
            Label UnitInletTemp = new Label();
            UnitInletTemp = GetLabelSZ("lblUnitInletTemp", grdSizingCondition);
            Label UnitAmbientTemp = new Label();
            UnitAmbientTemp = GetLabelSZ("lblUnitAmbientTemp", grdSizingCondition);
            // The unit labels are changed to metric names before the values are converted.
            if (UnitFlow != null) UnitFlow.Content = "Nm3/hr";
            if (UnitInletPressure != null) UnitInletPressure.Content = "kPag";
            if (UnitInletTemp != null) UnitInletTemp.Content = "°C";
            if (UnitAmbientTemp != null) UnitAmbientTemp.Content = "°C";
            if (txtFlow != null)
                if (!double.TryParse(txtFlow.Text, out dbSZFlow))
                    dbSZFlow = 0;
            if (txtInletTemp != null)
                if (!double.TryParse(txtInletTemp.Text, out dbSZInletTemp))
                    dbSZInletTemp = 0;
            if (txtInletPressure != null)
                if (!double.TryParse(txtInletPressure.Text, out dbSZInletPress))
                    dbSZInletPress = 0;
            if (txtAmbientTemp != null)
                if (!double.TryParse(txtAmbientTemp.Text, out dbSZAmbTemp))
                    dbSZAmbTemp = 0;

            // Flow is multiplied by 1.69901 and rounded to one decimal, so 100 becomes 169.9.
            // Writing txtFlow.Text raises txtSZ_TextChanged, which recomputes flow50 from the new
            // flow.
            if (txtFlow != null) txtFlow.Text = Convert.ToString(Math.Round((dbSZFlow * 1.69901), 1));
            // The temperatures use the Fahrenheit-to-Celsius formula, so 212 becomes 100 and 32
            // becomes 0.
            if (txtInletTemp != null) txtInletTemp.Text = Convert.ToString(Math.Round(((dbSZInletTemp - 32) * 5 / 9), 1));
            // Inlet pressure is multiplied by 6.8953, so 100 becomes 689.5 after rounding to one
            // decimal.
            if (txtInletPressure != null) txtInletPressure.Text = Convert.ToString(Math.Round((dbSZInletPress * 6.8953), 1));
            if (txtAmbientTemp != null) txtAmbientTemp.Text = Convert.ToString(Math.Round(((dbSZAmbTemp - 32) * 5 / 9), 1));

            double dbPressureDrop = 0;
            if (txtPressureDrop != null)
                if (!double.TryParse(txtPressureDrop.Text, out dbPressureDrop))
                    dbPressureDrop = 0;
            // Pressure drop uses the same factor as inlet pressure, and its unit label also
            // becomes kPag.
            if (txtPressureDrop != null) txtPressureDrop.Text = Convert.ToString(Math.Round((dbPressureDrop * 6.8953), 1));
            if (lblPressureDropUnit != null) lblPressureDropUnit.Content = "kPag";

            double dbPurgeRate = 0;
            if (txtPurgeRate != null)
                if (!double.TryParse(txtPurgeRate.Text, out dbPurgeRate))
                    dbPurgeRate = 0;
            // Purge rate uses the same factor as flow, so 10 becomes 17.0 and is written as "17".
            if (txtPurgeRate != null) txtPurgeRate.Text = Convert.ToString(Math.Round((dbPurgeRate * 1.69901), 1));
            if (lblPRSCFM != null) lblPRSCFM.Content = "Nm3/hr";

            double dbOutletflow = 0;
            if (txtOutletflow != null)
                if (!double.TryParse(txtOutletflow.Text, out dbOutletflow))
                    dbOutletflow = 0;
            // Outlet flow also uses the flow factor. This write happens only when txtPurgeRate is
            // not null.
            if (txtPurgeRate != null) txtOutletflow.Text = Convert.ToString(Math.Round((dbOutletflow * 1.69901), 1));
            if (lblSCFMOF != null) lblSCFMOF.Content = "Nm3/hr";
        }
    }
}
