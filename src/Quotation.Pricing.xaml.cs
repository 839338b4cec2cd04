/*
 * Handles the pricing side of the quotation window: resetting it for a new quote, saving a copy of
 * the working file, reacting to optional-equipment selections and keeping the selected item's
 * price labels up to date. When options are selected or deselected, the selected item's
 * lblTmpBasePrice is adjusted. RefreshCalculation then rebuilds the net price (quantity × base),
 * the extended price (after the multiplier and then the markup) and the quote total. State is held
 * in per-item labels: lblTmpBasePrice and lblTmpExtPrice hold plain numbers, while lblNetPrice and
 * lblExtPrice hold "$ "-prefixed display text that is parsed back after stripping two characters.
 * The flags blIncExlItem and blRemovalHeadRefused manage the SelectionChanged events that the
 * handler raises again through its own selection edits. Exceptions inside these methods are logged
 * and not rethrown.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MelronixComponents;

namespace DalroVia
{


    public partial class Quotation : Window
    {
        #region[Private Methods]
        
        //Create New Quotation
        private void NewQuotation()
        {
            // Resets the window for a fresh quote. blOpenFlag is cleared first: while it is false,
            // OptionalEquipmentChanged treats selections as user choices and shows the Pneumatic
            // Control notice.
            try
            {
                this.blOpenFlag = false;

                //Clear all Control
                ClearAllControls();
                ClearControlsAddressBook();

                //Select Blank by default
                lstCategory.SelectedIndex = -1;
                // Setting -1 before 0 makes index 0 a real change even if it was already selected,
                // so SelectionChanged fires for it again. With an empty list, the selection stays
                // cleared.
                if (lstCategory.Items.Count > 0)
                    lstCategory.SelectedIndex = 0;

                //Clear Item Total Amount
                lblTotalAmount.Content = string.Empty;

                //Focus to Quotation No
                txtQuotation.Focus();

                //Disable Delete Item
                if (lstItems.Items.Count > 1)
                    butDeleteItem.IsEnabled = true;
                else
                    butDeleteItem.IsEnabled = false;

            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, this.gcGlobalConfiguration.strErrorLoggerPath);
            }
        }
        /// <summary>
        /// Clears only the model detail fields and resets strMainQuotationNo and
        /// dblOptionalEquipmentPrice. Item rows, option lists and the address book are left
        /// untouched here.
        /// </summary>
        private void ClearAllControls()
        {
            //Clear Model Detail
            this.tbSpecification.Text = string.Empty;

            this.txtModelBasePrice.Text = string.Empty;
            this.txtTMPModelBasePrice.Text = string.Empty;

            // Hidden rather than Collapsed, so the panel keeps its layout space while invisible.
            this.spFiltrationSizing.Visibility = Visibility.Hidden;

            strMainQuotationNo = string.Empty;
            dblOptionalEquipmentPrice = 0;
        }
        
        /// <summary>
        /// Asks for a .zks target, pre-filled with the quotation number. Cancelling the dialog
        /// leaves every field, the title and the dirty flag unchanged.
        /// </summary>
        private void butSaveAs_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.gcGlobalConfiguration.SendLogs("Start of button save as quotation click");
                string strSaveAsFile;

                Microsoft.Win32.SaveFileDialog dlgSaveQuotation = new Microsoft.Win32.SaveFileDialog();
                dlgSaveQuotation.DefaultExt = ".zks";
                dlgSaveQuotation.Filter = "ZEKS File (.zks)|*.zks";
                dlgSaveQuotation.FileName = txtQuotation.Text;
                // The start folder comes from the Config column of the first settings row. It is
                // used only when that directory exists; otherwise the dialog opens in its default
                // folder.
                string strZEKSFilesPath = dsSettings.Tables[0].Rows[0]["Config"].ToString();
                if (Directory.Exists(strZEKSFilesPath))
                    dlgSaveQuotation.InitialDirectory = Path.GetFullPath(strZEKSFilesPath);

                // ShowDialog returns a nullable bool, so only an explicit OK (true) proceeds.
                if (dlgSaveQuotation.ShowDialog() == true)
                {
                    strSaveAsFile = dlgSaveQuotation.FileName;
                    // The item on screen is written to the working file strTmpMELRONIXFile first, as
                    // Save does; the file is then copied to the chosen path, overwriting any
                    // existing file.
                    ManipulateQuoteXML(GetSelectedItemNo().ToString(), "S");
                    File.Copy(strTmpMELRONIXFile, strSaveAsFile, true);

                    // strSavedMELRONIXFile and the window title now name the copy, and the dirty
                    // flag is cleared because the file matches the screen.
                    this.strSavedMELRONIXFile = strSaveAsFile;
                    Title = Path.GetFileNameWithoutExtension(strSaveAsFile);
                    this.blDirtyBit = false;

                }
                this.gcGlobalConfiguration.SendLogs("End of button save as quotation click");
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, this.gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Selects the first entry in lstOptionEquip whose OEId and EquipType, read by reflection,
        /// equal the arguments. Other selections stay as they are, and if nothing matches the
        /// selection is unchanged. Adding to SelectedItems raises that list's SelectionChanged
        /// event, so any handler attached to the list (such as OptionalEquipmentChanged) runs for
        /// the entry. An entry lacking either property throws, and the error is only logged.
        /// </summary>
        private void SelectOptionalEquipmentItem(string strOEID, string strTypeID, System.Windows.Controls.ListBox lstOptionEquip)
        {
            try
            {
                string str_OEId;
                string str_TypeId;
                foreach (var item in lstOptionEquip.Items)
                {
                    // Both sides are compared as strings, so the caller's text must match exactly,
                    // e.g. "7" and not "07".
                    str_OEId = item.GetType().GetProperty("OEId").GetValue(item, null).ToString();
                    str_TypeId = item.GetType().GetProperty("EquipType").GetValue(item, null).ToString();

                    if (str_OEId == strOEID && str_TypeId == strTypeID)
                    {
                        lstOptionEquip.SelectedItems.Add(item);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, this.gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// SelectionChanged handler for the optional-equipment lists. For the first added entry it
        /// applies the cooling choices and the inclusive/exclusive partner rules. It then drops
        /// Standard entries, adjusts the item's base price and recalculates. Its own SelectedItems
        /// edits raise this handler again while it is still running, which is why the guard flags
        /// exist.
        /// </summary>
        private void OptionalEquipmentChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ListBox lbtemp = (ListBox)sender;
                // While lst12 has no ItemsSource, its selection events are ignored entirely,
                // before any logging or pricing.
                if (lbtemp.Name == "lst12")
                {
                    if (lbtemp.ItemsSource == null)
                    {
                        return;
                    }
                }

                this.gcGlobalConfiguration.SendLogs("Start of OptionalEquipmentChanged");
                var lstOptionalEqui = sender as ListBox;
                ListBox lstOptionAndEncExl;
                string strOEType;
                var iniOEID = 0;
                var iniPartnerOEID = 0;
                string OEType;
                var objListModelSelected = lstModels.SelectedItem;
                var iniSelectedModelId = 0;
                string strCtrlName = string.Empty;
                string strIncExlFlag = string.Empty;

                // The selected model's ModelId scopes the inclusive/exclusive lookup; with no
                // model selected it stays 0.
                if (objListModelSelected != null)
                    iniSelectedModelId = (int)objListModelSelected.GetType().GetProperty("ModelId").GetValue(objListModelSelected, null);
                objListModelSelected = null;

                if (e.AddedItems.Count > 0)
                {
                    // Only element 0 is examined here, as in the Standard and price logic called
                    // later. Any further entries added in the same event get no cooling or partner
                    // handling.
                    object[] selectedItem = (object[])e.AddedItems;
                    if (selectedItem != null)
                    {
                        var _optEquipment = (MELRONIXStructure.cOptEquipment)selectedItem[0];
                        if (_optEquipment != null)
                        {
                            // The property value is unboxed straight to int, so it must hold an
                            // int or the cast throws and the error is logged.
                            iniOEID = (int)_optEquipment.GetType().GetProperty("OEId").GetValue(_optEquipment, null);
                            OEType = _optEquipment.GetType().GetProperty("EquipType").GetValue(_optEquipment, null).ToString();
                            var strOptEqupName = _optEquipment.GetType().GetProperty("OptEqupName").GetValue(_optEquipment, null).ToString();

                            // The notice appears only while blOpenFlag is false; NewQuotation
                            // clears the flag.
                            if (this.blOpenFlag == false)
                            {
                                if (strOptEqupName == "Pneumatic Control")
                                {
                                    System.Windows.MessageBox.Show(this.gcGlobalConfiguration.strPneumaticMsg, this.gcGlobalConfiguration.strProjectName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                                }
                            }
                            // Names are compared upper-cased, so letter case in the data does not
                            // matter. Picking Air Cooled or Water Cooled checks the matching radio
                            // button only while either button is visible.
                            if (rbAirCooled.Visibility == Visibility.Visible || rbWaterCooled.Visibility == Visibility.Visible)
                            {
                                if (strOptEqupName.ToUpper() == "AIR COOLED")
                                {
                                    rbAirCooled.IsChecked = true;
                                }
                                else if (strOptEqupName.ToUpper() == "WATER COOLED")
                                {
                                    rbWaterCooled.IsChecked = true;
                                }
                                else if (strOptEqupName.ToUpper() == "REMOVAL HEAD COND.")
                                {
                                    // Removal head condenser cannot be combined with air cooling,
                                    // so it is deselected and no price is added. The deselection
                                    // raises a removal event that returns early while
                                    // blRemovalHeadRefused is set, so the round trip leaves the
                                    // price unchanged.
                                    if (rbAirCooled.IsChecked == true)
                                    {
                                        blRemovalHeadRefused = true;
                                        lstOptionalEqui.SelectedItems.Remove(_optEquipment);
                                        blRemovalHeadRefused = false;
                                        return;
                                    }

                                }

                            }
                        }
                    }

                    //Inclusive and Exclusive 

                    var dtrow = null as DataRow[];
                    int ini;

                    // blIncExlItem guards against re-entry. The Add and Remove calls below raise
                    // SelectionChanged on the affected lists, which runs this handler again. While
                    // the flag is set, those nested calls skip partner expansion, so partners of
                    // partners are never pulled in. They still run the cooling checks, the
                    // Standard removal and the price step for the entry they add or remove, and
                    // that is how a partner's price is added or deducted.
                    if (blIncExlItem == false)
                    {
                        blIncExlItem = true;
                        MELRONIXStructure.cOptEquipment oOptEqu = null;
                        // The lookup covers the selected model and the added OEId. If it returns
                        // no rows, nothing is paired.
                        dtEncExl = this.BLL_MELRONIX.OptionalEquipIncExl(this.gcGlobalConfiguration.strConnectionString, iniSelectedModelId, iniOEID);
                        if (dtEncExl.Rows.Count > 0)
                        {
                            // The added OEId's rows give its group numbers. Each group's
                            // InclusiveExclusive value then selects every member row, including
                            // the added entry itself, which the OEId comparisons below skip.
                            // Example: if OEId 7 has a row in group 3 flagged Yes, selecting 7
                            // selects every other member of group 3 that can be found; flagged No,
                            // it deselects them.
                            dtrow = dtEncExl.Select("OEId = " + iniOEID);
                            if (dtrow.Count() > 0)
                            {
                                for (ini = 0; ini <= dtrow.Count() - 1; ini++)
                                {
                                    DataRow[] foundRows = dtEncExl.Select("InclusiveExclusive = " + dtrow[ini]["InclusiveExclusive"]);

                                    foreach (var drow in foundRows)
                                    {
                                        // Flag and type come from the added entry's own row, not
                                        // the partner's, so the added entry's setting alone
                                        // decides whether partners are pulled in or pushed out.
                                        strIncExlFlag = dtrow[ini]["Flag"].ToString();
                                        strOEType = dtrow[ini]["OptionalEquipmentType"].ToString();
                                        OEType = drow["OptionalEquipmentType"].ToString();
                                        // A partner of the same type is searched for in the list
                                        // that raised the event; other types are searched for in
                                        // the list GetListBox returns for them. A null list skips
                                        // that partner.
                                        if (strOEType == OEType)
                                            lstOptionAndEncExl = lstOptionalEqui;
                                        else
                                            lstOptionAndEncExl = GetListBox(OEType);
                                        if (lstOptionAndEncExl != null)
                                        {
                                            // A non-numeric partner OEId becomes 0. A null result
                                            // from CheckItemInListBox skips the partner.
                                            if (!int.TryParse(drow["OEId"].ToString(), out iniPartnerOEID))
                                                iniPartnerOEID = 0;
                                            oOptEqu = CheckItemInListBox(lstOptionAndEncExl, iniPartnerOEID.ToString(), "OEId");
                                            if (oOptEqu != null)
                                            {
                                                // Any flag other than Yes or No changes nothing.
                                                if (strIncExlFlag == "Yes" && iniPartnerOEID != iniOEID)
                                                {

                                                    lstOptionAndEncExl.SelectedItems.Add(oOptEqu);
                                                }

                                                else if (strIncExlFlag == "No" && iniOEID != iniPartnerOEID)
                                                {

                                                    lstOptionAndEncExl.SelectedItems.Remove(oOptEqu);
                                                }
                                            }
                                        }
                                    }

                                }
                            }
                        }
                        blIncExlItem = false;

                    }

                }


                if (e.RemovedItems.Count > 0)
                {
                    object[] selectedItem = (object[])e.RemovedItems;
                    if (selectedItem != null)
                    {
                        var _optEquipment = (MELRONIXStructure.cOptEquipment)selectedItem[0];
                        if (_optEquipment != null)
                        {
                            iniOEID = (int)_optEquipment.GetType().GetProperty("OEId").GetValue(_optEquipment, null);
                            OEType = _optEquipment.GetType().GetProperty("EquipType").GetValue(_optEquipment, null).ToString();
                            var strOptEqupName = _optEquipment.GetType().GetProperty("OptEqupName").GetValue(_optEquipment, null).ToString();
                            // This mirrors the air-cooled rejection above. Returning here keeps
                            // RemoveListItems and the price deduction from running for that item,
                            // whose price was never added. One priced earlier is deducted as usual.
                            if (strOptEqupName.ToUpper() == "REMOVAL HEAD COND.")
                            {
                                if (blRemovalHeadRefused)
                                {
                                    return;
                                }

                            }

                        }

                    }
                }


                // Standard entries are deselected first, each deselection running this handler
                // again to deduct its own price. This entry's price is then applied, and
                // RefreshCalculation rebuilds the net, extended and total amounts from the updated
                // base.
                RemoveListItems(e, lstOptionalEqui);
                AddOptionalEquipPrice(e);
                RefreshCalculation();
                this.gcGlobalConfiguration.SendLogs("End of OptionalEquipmentChanged");
                DirtyBit();
            }
            catch (Exception ex)
            {
                // Cleared here too, so an exception inside the partner loop does not leave
                // blIncExlItem set and partner handling switched off for all later selections.
                blIncExlItem = false;
                ErrorLogger.LogError(ex, this.gcGlobalConfiguration.strErrorLoggerPath);
            }

            

        }

        /// <summary>
        /// When the first added entry's name does not contain "Standard" (case-sensitive), every
        /// entry of lstOptionalEqui whose name contains it is deselected. Adding a Standard entry
        /// removes nothing, and events with only removals are ignored. The loop walks Items rather
        /// than SelectedItems, so deselecting during it does not change the collection being
        /// enumerated.
        /// </summary>
        private void RemoveListItems(SelectionChangedEventArgs e, ListBox lstOptionalEqui)
        {
            try
            {
                if (e.AddedItems.Count > 0)
                {
                    object[] selectedItem = (object[])e.AddedItems;
                    if (selectedItem != null)
                    {
                        var _optEquipment = (MELRONIXStructure.cOptEquipment)selectedItem[0];

                        int iniOEID = _optEquipment.OEId;

                        if (_optEquipment.OptEqupName.Contains("Standard") == false)
                        {
                            int i = 0;
                            string str_OptEqupName;
                            foreach (var item in lstOptionalEqui.Items)
                            {

                                str_OptEqupName = item.GetType().GetProperty("OptEqupName").GetValue(item, null).ToString();

                                if (str_OptEqupName.Contains("Standard") == true)
                                {
                                    i = lstOptionalEqui.Items.IndexOf(item);
                                    lstOptionalEqui.SelectedItems.Remove(item);
                                }
                            }
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, this.gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Keeps the selected item's lblTmpBasePrice as a running sum of base plus options. The
        /// first added entry's Price is added and the first removed entry's Price subtracted, both
        /// in one call when a single-select list swaps entries. An unparsable Price or base counts
        /// as 0. Example: base 1000, an added 250 option and a removed 100 option give 1250.00 and
        /// then 1150.00, shown as "$ 1,150.00".
        /// </summary>
        private void AddOptionalEquipPrice(SelectionChangedEventArgs e)
        {

            double dblTempOEPrice, dblAddOEPrice = 0;
            double dblBasePrice, dblTmpBasePrice = 0;
            var _optEquipment = null as object[];
            var iniSelectedItemNo = 0;
            try
            {
                iniSelectedItemNo = GetSelectedItemNo();
                System.Windows.Controls.Label lblTemp;
                if (e.AddedItems.Count > 0)
                {
                    _optEquipment = (object[])e.AddedItems;
                    if (_optEquipment != null)
                    {
                        var Equipment = (MELRONIXStructure.cOptEquipment)_optEquipment[0];
                        if (!double.TryParse(Equipment.Price, out dblAddOEPrice))
                            dblAddOEPrice = 0;
                        lblTemp = GetLabel(iniSelectedItemNo, "lblTmpBasePrice");
                        if (lblTemp != null)
                        {
                            if (!double.TryParse(lblTemp.Content.ToString(), out dblBasePrice))
                                dblBasePrice = 0;

                            //Add Optional Equipment Price
                            lblTemp.Content = (dblBasePrice + dblAddOEPrice).ToString("0.00");

                            // lblTmpBasePrice keeps a plain number for later parsing, while
                            // lblBasePrice gets the display form with group separators and a "$ "
                            // prefix.
                            var lblBasePrice = GetLabel(iniSelectedItemNo, "lblBasePrice");
                            lblBasePrice.Content = "$ " + (dblBasePrice + dblAddOEPrice).ToString("#,0.00", CultureInfo.InvariantCulture);
                        }
                    }
                }

                _optEquipment = null;

                //Remove Optional Equipment if already exist.
                if (e.RemovedItems.Count > 0)
                {

                    _optEquipment = (object[])e.RemovedItems;
                    if (_optEquipment != null)
                    {
                        var Equipment = (MELRONIXStructure.cOptEquipment)_optEquipment[0];
                        if (!double.TryParse(Equipment.Price, out dblAddOEPrice))
                            dblAddOEPrice = 0;
                        lblTemp = GetLabel(iniSelectedItemNo, "lblTmpBasePrice");
                        if (lblTemp != null)
                        {

                            if (!double.TryParse(lblTemp.Content.ToString(), out dblBasePrice))
                                dblBasePrice = 0;

                            //Deduct Optional Equipment Price
                            lblTemp.Content = (dblBasePrice - dblAddOEPrice).ToString("0.00");

                            var lblBasePrice = GetLabel(iniSelectedItemNo, "lblBasePrice");
                            lblBasePrice.Content = "$ " + (dblBasePrice - dblAddOEPrice).ToString("#,0.00", CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, this.gcGlobalConfiguration.strErrorLoggerPath);
            }
        }
        #endregion

        #region Calculation
        /// <summary>
        /// Re-prices the selected item after its multiplier is edited. The item number is parsed
        /// from the entry's text after its first six characters, and non-numeric text gives 0.
        /// Unlike RefreshCalculation, it skips CalculateNetAmount, so the net price stays as last
        /// computed. It also shows the total unchanged even when it is zero or negative.
        /// </summary>
        private void txtDiscount_LostFocus(object sender, RoutedEventArgs e)
        {
            var strSelectedItemNo = string.Empty;
            int iniSelectedItemNo = 0;
            try
            {
                if (lstItems.SelectedIndex > -1)
                {
                    var objSelectedItemNo = lstItems.SelectedItem;
                    if (objSelectedItemNo != null)
                    {
                        strSelectedItemNo = objSelectedItemNo.ToString();

                        if (!int.TryParse(strSelectedItemNo.Substring(6), out iniSelectedItemNo))
                        {
                            iniSelectedItemNo = 0;
                        }
                        lblPriceLabel.Content = CheckNetLISTAmount() + " Price";
                        // Discount runs before markup. CalculateMarkup reapplies the multiplier
                        // itself and overwrites the extended price, so the discount-only result
                        // remains only when the markup is rejected.
                        CalculateDiscount(iniSelectedItemNo);
                        CalculateMarkup(iniSelectedItemNo);
                        lblTotalAmount.Content = "$ " + CalculateTotalExtPrice().ToString("#,0.00", CultureInfo.InvariantCulture);

                        DirtyBit();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, this.gcGlobalConfiguration.strErrorLoggerPath);
            }
        }
        /// <summary>
        /// Treats txtDiscount as a multiplier on the item's net price. A value strictly between 0
        /// and 1 scales it (net 2,000 × 0.8 shows "$ 1,600.00"). Zero, exactly 1, negatives and
        /// unparsable text leave the extended price equal to net. Values above 1 bring up a
        /// message, reset the field to "0" and focus it, and leave the extended labels untouched.
        /// </summary>
        private void CalculateDiscount(int iniItemSelected)
        {
            // blKeyPressed records whether Return is held down at the moment this runs.
            blKeyPressed = System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.Return);

            double dblDiscount = 0;
            double dblNetAmount = 0;
            double dblExtAmount = 0;

            try
            {
                var txtDiscount = GetTextbox(iniItemSelected, "txtDiscount");
                if (txtDiscount != null)
                    if (!double.TryParse(txtDiscount.Text, out dblDiscount))
                        dblDiscount = 0;

                // The net label holds display text such as "$ 1,250.00". Substring(2) drops the "$
                // " prefix before parsing, and a failed parse gives 0.
                var lblNetPrice = GetLabel(iniItemSelected, "lblNetPrice");
                if (lblNetPrice != null)
                    if (!double.TryParse(lblNetPrice.Content.ToString().Substring(2), out dblNetAmount))
                        dblNetAmount = 0;

                if (dblDiscount > 1)
                {
                    MessageBox.Show("Multiplier Cannot be greater than 1. Please enter valid multiplier.", "ZEKSPro 3.1", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                    txtDiscount.Text = "0";
                    txtDiscount.Focus();
                }
                else
                {
                    var lblExtPrice = GetLabel(iniItemSelected, "lblExtPrice");
                    var lblTmpExtPrice = GetLabel(iniItemSelected, "lblTmpExtPrice");
                    if (dblDiscount > 0 && dblDiscount < 1)
                    {
                        dblExtAmount = dblNetAmount * dblDiscount;
                        if (dblExtAmount > 0)
                        {
                            if (lblExtPrice != null)
                                lblExtPrice.Content = "$ " + dblExtAmount.ToString("#,0.00", CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            if (lblExtPrice != null)
                                lblExtPrice.Content = "$ 0.00";
                        }
                        // lblTmpExtPrice receives the unformatted double next to the display text.
                        if (lblTmpExtPrice != null)
                            lblTmpExtPrice.Content = dblExtAmount;
                    }
                    else
                    {
                        if (dblNetAmount > 0)
                        {
                            if (lblExtPrice != null)
                                lblExtPrice.Content = "$ " + dblNetAmount.ToString("#,0.00", CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            if (lblExtPrice != null)
                                lblExtPrice.Content = "$ 0.00";
                        }
                        if (lblTmpExtPrice != null)
                            lblTmpExtPrice.Content = dblNetAmount;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, this.gcGlobalConfiguration.strErrorLoggerPath);
            }
        }
        /// <summary>
        /// Rebuilds the extended price from the net price rather than from what CalculateDiscount
        /// wrote. The multiplier rule is applied again, then the result is divided by (1 −
        /// markup/100), so markup is a margin on the selling price. Example: net 2,000 × 0.8 =
        /// 1,600; a markup of 20 gives 1,600 / 0.8 = "$ 2,000.00". A negative markup such as −25
        /// divides by 1.25 and lowers the price.
        /// </summary>
        private void CalculateMarkup(int iniItemSelected)
        {
            blKeyPressed = System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.Return);

            double dblDiscount = 0;
            double dblMarkup = 0;
            double dblNetAmount = 0;
            double dblNewNetAmount = 0;
            double dblNewExtAmount = 0;
            try
            {
                var txtDiscount = GetTextbox(iniItemSelected, "txtDiscount");
                if (txtDiscount != null)
                    if (!double.TryParse(txtDiscount.Text, out dblDiscount))
                        dblDiscount = 0;

                var txtMarkup = GetTextbox(iniItemSelected, "txtMarkup");
                if (txtMarkup != null)
                    if (!double.TryParse(txtMarkup.Text, out dblMarkup))
                        dblMarkup = 0;

                var lblNetPrice = GetLabel(iniItemSelected, "lblNetPrice");
                if (lblNetPrice != null)
                    if (!double.TryParse(lblNetPrice.Content.ToString().Substring(2), out dblNetAmount))
                        dblNetAmount = 0;

                var lblExtPrice = GetLabel(iniItemSelected, "lblExtPrice");
                var lblTmpExtPrice = GetLabel(iniItemSelected, "lblTmpExtPrice");
                if (dblDiscount > 0 && dblDiscount < 1)
                {
                    dblNewNetAmount = dblNetAmount * dblDiscount;
                }
                else
                {
                    dblNewNetAmount = dblNetAmount;
                }

                // A markup of 100 would divide by zero, and more would make the divisor negative,
                // so both are rejected. The field resets to "0" while the extended labels keep
                // their earlier values.
                if (dblMarkup > 100 || dblMarkup == 100)
                {
                    MessageBox.Show("Markup cannot be greater than or equal to 100%.Please enter valid Markup.", "ZEKSPro 3.1", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                    txtMarkup.Text = "0";
                }
                else
                {
                    dblNewExtAmount = dblNewNetAmount / (1 - (dblMarkup / 100));

                    if (dblNewExtAmount > 0)
                    {
                        if (lblExtPrice != null)
                            lblExtPrice.Content = "$ " + dblNewExtAmount.ToString("#,0.00", CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        if (lblExtPrice != null)
                            lblExtPrice.Content = "$ 0.00";
                    }
                    if (lblTmpExtPrice != null)
                        lblTmpExtPrice.Content = dblNewExtAmount;
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, this.gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Quantity feeds the net price, so the whole chain is recalculated.
        /// </summary>
        private void txtQuantity_LostFocus(object sender, RoutedEventArgs e)
        {
            RefreshCalculation();
        }

        /// <summary>
        /// Recalculates the selected item in dependency order. First come net and plain extended
        /// price from quantity × base, then CalculateDiscount and CalculateMarkup, each overwriting
        /// the extended price, then the quote total. Nothing happens when no item is selected, and
        /// a total of zero or below is shown as "$ 0.00".
        /// </summary>
        private void RefreshCalculation()
        {
            var strSelectedItemNo = string.Empty;
            int iniSelectedItemNo;
            double dblTotalAmount = 0;
            try
            {
                if (lstItems.SelectedIndex > -1)
                {
                    iniSelectedItemNo = GetSelectedItemNo();
                    CalculateNetAmount(iniSelectedItemNo);
                    CalculateDiscount(iniSelectedItemNo);
                    CalculateMarkup(iniSelectedItemNo);

                    dblTotalAmount = CalculateTotalExtPrice();
                    if (dblTotalAmount > 0)
                        lblTotalAmount.Content = "$ " + dblTotalAmount.ToString("#,0.00", CultureInfo.InvariantCulture);
                    else
                        lblTotalAmount.Content = "$ 0.00";

                    DirtyBit();

                }
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, this.gcGlobalConfiguration.strErrorLoggerPath);
            }
        }
        /// <summary>
        /// Net price is quantity × lblTmpBasePrice. Quantity must be a whole number, so "2.5" or
        /// blank counts as 0 and zeroes the line. The extended labels start equal to net and are
        /// then overwritten by the discount and markup steps. Example: quantity 3 at base 1,250
        /// gives "$ 3,750.00" in both labels and 3750 in lblTmpExtPrice.
        /// </summary>
        private void CalculateNetAmount(int iniItemSelected)
        {
            try
            {
                int iniQuantity = 0;
                double dblTmpBasePrice = 0;

                double dblNetPrice = 0;
                double dblExtPrice = 0;

                var txtQuantity = GetTextbox(iniItemSelected, "txtQuantity");
                if (txtQuantity != null)
                    if (!int.TryParse(txtQuantity.Text, out iniQuantity))
                        iniQuantity = 0;

                var lblTmpBasePrice = GetLabel(iniItemSelected, "lblTmpBasePrice");
                if (lblTmpBasePrice != null)
                    if (!double.TryParse(lblTmpBasePrice.Content.ToString(), out dblTmpBasePrice))
                        dblTmpBasePrice = 0;

                var lblNetPrice = GetLabel(iniItemSelected, "lblNetPrice");

                dblNetPrice = iniQuantity * dblTmpBasePrice;
                // Zero and negative amounts are written as a literal "$ 0.00"; 5 shows as "5.00".
                if (dblNetPrice > 0)
                {
                    if (lblNetPrice != null)
                        lblNetPrice.Content = "$ " + dblNetPrice.ToString("#,0.00", CultureInfo.InvariantCulture);
                }
                else
                {
                    if (lblNetPrice != null)
                        lblNetPrice.Content = "$ 0.00";
                }

                var lblExtPrice = GetLabel(iniItemSelected, "lblExtPrice");

                dblExtPrice = iniQuantity * dblTmpBasePrice;
                if (dblExtPrice > 0)
                {
                    if (lblExtPrice != null)
                        lblExtPrice.Content = "$ " + dblExtPrice.ToString("#,0.00", CultureInfo.InvariantCulture);
                }
                else
                {
                    if (lblExtPrice != null)
                        lblExtPrice.Content = "$ 0.00";
                }

                var lblTmpExtPrice = GetLabel(iniItemSelected, "lblTmpExtPrice");
                if (lblTmpExtPrice != null)
                    lblTmpExtPrice.Content = dblExtPrice;

            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, this.gcGlobalConfiguration.strErrorLoggerPath);
            }
        }
        #endregion
    }
}
