/*
 * Loads, edits and saves quotation files for the quotation window. Opening a file copies it to a
 * temp file, reads that copy into tables, rebuilds one quantity row per item with its price, then
 * restores the customer, the category/subcategory/model choices, the optional equipment and the
 * sizing values of one item. Saving first runs ManipulateQuoteXML with the selected item number,
 * then copies the temp file into the configured folder under the quotation number. blDirtyBit
 * records unsaved edits, and Window_Closing reads it. blOpenFlag and blItemChanged are set while
 * controls are filled from a file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.IO;
using System.Data;
using MelronixComponents;
using BLL_MELRONIXClient;
using MELRONIXStructure;
using System.Windows.Threading;
using System.Globalization;
using System.Data.Sql;
using System.Windows.Xps.Packaging;
using System.Printing;
using System.Windows.Markup;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Security.Cryptography;
using System.Drawing;
using System.Windows.Xps.Serialization;
using System.Windows.Documents;
using System.Data.SqlClient;
using System.DirectoryServices.AccountManagement;
using System.DirectoryServices;
using Microsoft.Win32;

namespace DalroVia
{
    /// <summary>
    /// Interaction logic for Quotation.xaml
    /// </summary>
    public partial class Quotation : Window
    {
        #region Methods

        /// <summary>
        /// Puts default sizing values into the sizing boxes: flow 10, and 100 for inlet
        /// temperature, inlet pressure and ambient temperature. Each box is looked up by name in
        /// grdSizingCondition, and a box that is not found is skipped.
        /// </summary>
        private void blTextboxValue()
        {
            TextBox txtFlow = new TextBox();
            TextBox txtInletTemp = new TextBox();
            TextBox txtInletPressure = new TextBox();
            TextBox txtAmbientTemp = new TextBox();
            txtFlow = GetTextboxSizingCond("txtFlow", grdSizingCondition);
            txtInletTemp = GetTextboxSizingCond("txtInletTemp", grdSizingCondition);
            txtInletPressure = GetTextboxSizingCond("txtInletPressure", grdSizingCondition);
            txtAmbientTemp = GetTextboxSizingCond("txtAmbientTemp", grdSizingCondition);
                        
            if (txtFlow != null) txtFlow.Text = "10";
            if (txtInletTemp != null) txtInletTemp.Text = "100";
            if (txtInletPressure != null) txtInletPressure.Text = "100";
            if (txtAmbientTemp != null)
            {
                txtAmbientTemp.Text = "100";
            }
        }

        /// <summary>
        /// Asks about saving only when blDirtyBit shows unsaved edits. Cancel keeps the window
        /// open. Yes saves and keeps the window open if the save returns false. No closes without
        /// saving. If an exception is logged here, e.Cancel is never set and the window closes.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // With no unsaved edits the window closes without asking.
                if (blDirtyBit == false) return;

                string strMessage = "Do you want to save this quotation?";
                string strCaption = "Confirmation";
                MessageBoxButton btn = MessageBoxButton.YesNoCancel;
                MessageBoxImage img = MessageBoxImage.Question;

                MessageBoxResult result = MessageBox.Show(strMessage, strCaption, btn, img);

                if (result == MessageBoxResult.Cancel)
                {
                    e.Cancel = true;
                }
                else if (result == MessageBoxResult.Yes)
                {
                    if (SaveQuotation() == false)
                    {
                        e.Cancel = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Lets the user pick a .zks file and loads it into the window. The file is copied to
        /// strTmpMELRONIXFile and the copy is opened, so edits work on the temp file. The picked
        /// file stays unchanged until SaveQuotation copies the temp file back out. If the dialog is
        /// cancelled, nothing is cleared.
        /// </summary>
        private void btn_OpenQuotation_Click(object sender, RoutedEventArgs e)
        {
            using (DataSet ds = new DataSet())
            {
                try
                {
                    gcGlobalConfiguration.SendLogs("Start of open quotation click");

                    Microsoft.Win32.OpenFileDialog objDialog = new Microsoft.Win32.OpenFileDialog();
                    objDialog.DefaultExt = ".zks";
                    objDialog.Filter = "MELRONIX File (.zks)|*.zks";

                    // The first row of the settings table gives the starting folder in its Config
                    // column. SaveQuotation writes files to the same folder.
                    string strInitialFolder = dsSettings.Tables[0].Rows[0]["Config"].ToString();

                    // A folder that does not exist is ignored, and the dialog opens at its default
                    // location.
                    if (Directory.Exists(strInitialFolder)) objDialog.InitialDirectory = Path.GetFullPath(strInitialFolder);

                    bool? blResult = objDialog.ShowDialog();

                    if (blResult == true)
                    {
                        // The wait cursor is reset in finally, so it is cleared on success and on
                        // failure.
                        Mouse.OverrideCursor = Cursors.Wait;
                        
                        // The quantity rows, the optional equipment and the item list from any
                        // earlier quotation are cleared first. ReGenerateQuantityControl numbers
                        // items from lstItems.Items.Count + 1, so without this clear the numbering
                        // would carry on from the old list.
                        grdQuantity.Children.Clear();
                        grdQuantity.Height = 5;

                        grdOptionalEqui.Children.Clear();
                        dblOptionalEquipmentPrice = 0;
                        grdOptionalEqui.Width = 10;

                        ClearAllControls();
                        ClearControlsAddressBook();
                        lstItems.Items.Clear();

                        // Stays set while the file is loaded into the controls, and is cleared
                        // again once the load ends, whether it succeeds or fails.
                        blOpenFlag = true;

                        // Remembers the picked path, which becomes the window title.
                        strSavedMELRONIXFile = objDialog.FileName;
                        
                        // copy the given file to temp file   
                        if (File.Exists(strTmpMELRONIXFile)) File.Delete(strTmpMELRONIXFile);
                        // The third argument lets the copy overwrite an existing file.
                        File.Copy(strSavedMELRONIXFile, strTmpMELRONIXFile, true);
                        
                        // Loads the item whose Element is "1".
                        OpenQuotation(strTmpMELRONIXFile, "1");
                        // Stores the loaded quotation number. SaveQuotation compares against it to
                        // tell whether the number was edited and needs UpdateQuotationNo.
                        strMainQuotationNo = txtQuotation.Text.Trim();

                        Title = gcGlobalConfiguration.strProjectName + " - " + Path.GetFileNameWithoutExtension(strSavedMELRONIXFile);

                        butSaveAs.IsEnabled = true;
                        // A freshly loaded quotation has no unsaved edits, even though filling the
                        // controls may have run change handlers.
                        blDirtyBit = false;
                        
                    }
                    
                    blOpenFlag = false;
                    gcGlobalConfiguration.SendLogs("End of open quotation click");
                }
                catch (Exception ex)
                {
                    if (Mouse.OverrideCursor != null)
                    {
                        Mouse.OverrideCursor = null;
                    }
                    // A failed load clears the flag too.
                    blOpenFlag = false;

                    ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
                }
                finally
                {
                    if (Mouse.OverrideCursor != null)
                    {
                        Mouse.OverrideCursor = null;
                    }
                }
            }
        }

        /// <summary>
        /// Selects the item in lstListBox whose property strProperty, read by reflection, has the
        /// string value strValue. If blMultiple is false, the loop stops at the first match. If it
        /// is true, each later match replaces the earlier one as SelectedItem. If an item lacks the
        /// property, or its value is null, an exception is thrown, the loop ends and the error is
        /// logged.
        /// </summary>
        private void SelectListBoxItem(ListBox lstListBox, string strValue, string strProperty, bool blMultiple)
        {
            try
            {
                string strSelectedValue;

                foreach (var item in lstListBox.Items)
                {
                    // use reflection to get member
                    strSelectedValue = item.GetType().GetProperty(strProperty).GetValue(item, null).ToString();

                    // The match is an ordinal string comparison, so the ids are compared as text.
                    // For example, CatId 5 matches "5" but not "05".
                    if (strValue == strSelectedValue)
                    {
                        lstListBox.SelectedItem = item;
                        if (blMultiple == false) break;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Fills the customer, product, optional-equipment and sizing controls for item strItemNo.
        /// </summary>
        private void OpenQuotationItem(DataTable dtItem, DataTable dtOptEquip, DataTable dtOptEquipMapping, string strItemNo, DataTable dtMasterData)
        {
            // Stays empty when there is no master data table or it has no CustomerNo column. The
            // address book lookup is then skipped and the customer box is left blank.
            string strCustomerNo = string.Empty;
            
            #region Declaration
            DataRow[] drs;
            DataRow dr;
            string strOptEquipId, strItemId;
            int ModId = 0;
            int intCatId = 0;
            int intSubCatId = 0;
            DataTable dtDistinctOptEquip = null;
            string strOptEquipTypeId = string.Empty;
            ListBox lst = new ListBox();
            GroupBox grp = new GroupBox();
            string strTypeDesc;

            // Running position for the optional equipment group boxes. Only intLeft moves, by 253
            // (a width of 250 plus a gap of 3) for each box created.
            int intLeft = 0;
            int intTop = 0;
            int intRight = 0;
            int intBottom = 0;
            int intGroupBoxCounter = 0;
            int intTypeId = 0;
            string strName = string.Empty;
            string strGroup = string.Empty;
            #endregion


            try
            {
                gcGlobalConfiguration.SendLogs("Start of open quotation item function");

                // The category list is refilled before the saved category is selected, so the
                // selection below finds the current items.
                FillCategoryListBox();

                if (dtMasterData != null)
                {
                    // Only the first master data row is read.
                    if (dtMasterData.Columns.Contains("QuoteNo")) txtQuotation.Text = dtMasterData.Rows[0]["QuoteNo"].ToString();
                    if (dtMasterData.Columns.Contains("CustomerNo")) strCustomerNo = dtMasterData.Rows[0]["CustomerNo"].ToString();
                }

                txtCustomerNo.Text = strCustomerNo;

                #region "Select Category/SubCategory/Model"

                if (strCustomerNo.Trim() != String.Empty)
                {
                    // Single quotes in the customer number are doubled so that the
                    // DataTable.Select filter stays valid. For example, O'Neil becomes O''Neil.
                    // Only the first matching address book row is used.
                    DataRow[] drsAB = dsAddressBook.Tables[0].Select("CustNo='" + strCustomerNo.Replace("'", "''") + "'");
                    if (drsAB.Count() > 0)
                    {
                        txtCustTitle.Text = drsAB[0]["CustTitle"].ToString();
                        txtCustName.Text = drsAB[0]["CustName"].ToString();
                        txtSalutation.Text = drsAB[0]["Salutation"].ToString();
                        txtCompany.Text = drsAB[0]["Company"].ToString();

                        rtbStreetAddress.Document.Blocks.Clear();
                        rtbStreetAddress.AppendText(drsAB[0]["StreetAddress"].ToString());

                        txtCity.Text = drsAB[0]["City"].ToString();
                        txtState.Text = drsAB[0]["State"].ToString();
                        txtZIP.Text = drsAB[0]["ZIP"].ToString();
                    }
                }

                // Set for the whole fill and cleared after it. The finally block clears it too, so
                // it never stays set after an exception.
                blItemChanged = true;
                // Loops over every item row whose Element equals strItemNo.
                foreach (DataRow drItem in dtItem.Select("Element='" + strItemNo + "'"))
                {
                    // Ids that are missing or not numeric become 0.
                    if (int.TryParse(drItem["CatID"].ToString(), out intCatId) == false) intCatId = 0;
                    if (int.TryParse(drItem["ModelID"].ToString(), out ModId) == false) ModId = 0;
                    if (int.TryParse(drItem["SubCatId"].ToString(), out intSubCatId) == false) intSubCatId = 0;
                    

                    // Category Id
                    SelectListBoxItem(lstCategory, intCatId.ToString(), "CatId", false);
                    // The order matters. The category is selected, then the subcategory list is
                    // filled for it, and only then is a subcategory selected. Models follow the
                    // same order, because each list is filled from the id chosen one level up.
                    FillSubCategoryListBox(intCatId);

                    // subcategory Id
                    SelectListBoxItem(lstSubCategory, intSubCatId.ToString(), "SubCatId", false);
                    FillModels(intSubCatId);

                    // Model Id
                    SelectListBoxItem(lstModels, ModId.ToString(), "ModelId", false);

                    // The sizing boxes are filled before the options, whose dew point and filter grade
                    // handlers size at them, and again below.
                    FillSizingBoxes(drItem);
                    if (drItem.Table.Columns.Contains("Item_Id"))
                    {
                        strItemId = drItem["Item_Id"].ToString();
                        drs = dtOptEquipMapping.Select("Item_Id='" + strItemId + "'");
                        // The option-set id is taken from the first column of the first mapping
                        // row. An item without a mapping row has no options to select.
                        strOptEquipId = drs.Length > 0 ? drs[0][0].ToString() : string.Empty;

                        // Lists the option types for the model. Each type gets a group box in
                        // grdOptionalEqui, apart from the dew point, which is shown with radio
                        // buttons.
                        dtDistinctOptEquip = BLL_MELRONIX.DistinctOEID(gcGlobalConfiguration.strConnectionString, ModId);

                        strOptEquipTypeId = string.Empty;

                        // Clears the option boxes and the running option price before they are
                        // rebuilt for this item.
                        grdOptionalEqui.Children.Clear();
                        dblOptionalEquipmentPrice = 0;
                        grdOptionalEqui.Width = 10;

                        foreach (DataRow drEqui in dtDistinctOptEquip.Rows)
                        {
                            strOptEquipTypeId = drEqui["OptionalEquipmentTypeID"].ToString();
                            if (int.TryParse(drEqui["Type"].ToString(), out intTypeId) == false) intTypeId = 0;
                            strTypeDesc = drEqui["OptionalEquipmentType"].ToString();

                            // Replacement Element
                            if (strTypeDesc.ToUpper() == "REPLACEMENT ELEMENT")
                            {
                                // Creates the replacement element group box, 250 wide, at the
                                // running position.
                                lst = CreateOptionalEquipment(strTypeDesc, 250, intLeft, intTop, intRight, intBottom, intGroupBoxCounter, intTypeId);

                                if (lst != null)
                                {
                                    intLeft = intLeft + 250 + 3;
                                    FillOptionalEquipDetails(lst, ModId, intTypeId, String.Empty);

                                    intGroupBoxCounter = intGroupBoxCounter + 1;
                                    // Goes through the saved options of this item that have this
                                    // type. Each one sets the group radio button and relabels the
                                    // list entries before the option is selected.
                                    foreach (DataRow drOptEquip in dtOptEquip.Select(string.Format("OptionalEquipment_Id='{0}' And EquipType ='{1}'", strOptEquipId, strOptEquipTypeId)))
                                    {
                                        dr = drOptEquip;
                                        strName = dr["OptEquipName"].ToString();

                                        // The last two characters of a saved name give its group:
                                        // " P", " G", " H" or " A". A name without one of these
                                        // suffixes leaves the radio buttons as they are.
                                        if (strName.EndsWith(" P"))
                                        {
                                            rbPGroup.IsChecked = true;
                                        }
                                        else if (strName.EndsWith(" G"))
                                        {
                                            rbGGroup.IsChecked = true;
                                        }
                                        else if (strName.EndsWith(" H"))
                                        {
                                            rbHGroup.IsChecked = true;
                                        }
                                        else if (strName.EndsWith(" A"))
                                        {
                                            rbAGroup.IsChecked = true;
                                        }


                                        // The group comes from the radio buttons rather than the
                                        // name. If none is checked, strGroup keeps its previous
                                        // value, which is empty at first.
                                        if (rbPGroup.IsChecked == true) strGroup = " P";
                                        if (rbGGroup.IsChecked == true) strGroup = " G";
                                        if (rbHGroup.IsChecked == true) strGroup = " H";
                                        if (rbAGroup.IsChecked == true) strGroup = " A";

                                        // The current entries are copied out before ItemsSource is
                                        // cleared, so that the list can be rebuilt from them.
                                        cOptEquipment[] OEItem = new cOptEquipment[lst.Items.Count];
                                        int intIndex = 0;

                                        List<cOptEquipment> optEquipList = new List<cOptEquipment>();

                                        foreach (var item in lst.Items)
                                        {
                                            OEItem[intIndex] = (cOptEquipment)item;
                                            intIndex++;
                                        }

                                        lst.ItemsSource = null;
                                        for (int intLoop = 0; intLoop < OEItem.Count(); intLoop++)
                                        {
                                            cOptEquipment OEItemInner = OEItem[intLoop];
                                            strName = OEItemInner.OptEqupName;

                                            // Substring removes only the group letter and Trim
                                            // removes the space before it. For example, "Element
                                            // 12 G" with strGroup " P" becomes "Element 12" and
                                            // then "Element 12 P". A name with no suffix just has
                                            // strGroup appended.
                                            if (strName.EndsWith(" P") || strName.EndsWith(" G") || strName.EndsWith(" H") || strName.EndsWith(" A"))
                                            {
                                                strName = strName.Substring(0, strName.Length - 1).Trim();
                                            }

                                            strName = strName + strGroup;


                                            // Each entry is copied with its id, price, type and
                                            // standard flag, and only the name changes.
                                            optEquipList.Add(new cOptEquipment(OEItemInner.OEId, strName, OEItemInner.Price, OEItemInner.EquipType, OEItemInner.EquipPrice, OEItemInner.IsStandard));
                                        }

                                        // If there were no entries, the list is left without an
                                        // ItemsSource.
                                        if (optEquipList.Count() > 0)
                                            lst.ItemsSource = optEquipList;

                                        // Selects the saved option in the relabelled list, by its
                                        // OEID and type id.
                                        SelectOptionalEquipmentItem(dr["OEID"].ToString(), strOptEquipTypeId, lst);
                                    }
                                }
                            }
                            //Dew Point
                            else if (strTypeDesc.ToUpper() == "DEW POINT")
                            {
                                // Called with no list. The dew point choice is shown through the
                                // rb40, rb80 and rb100 radio buttons.
                                FillOptionalEquipDetails(null, ModId, intTypeId, String.Empty);

                                foreach (DataRow drOptEquip in dtOptEquip.Select(string.Format("OptionalEquipment_Id='{0}' And EquipType ='{1}'", strOptEquipId, strOptEquipTypeId)))
                                {
                                    dr = drOptEquip;
                                    // The saved name must match one of the three labels exactly.
                                    // Any other name leaves the radio buttons unchanged.
                                    if (dr["OptEquipName"].ToString() == "-40 °F")
                                    {
                                        rb40.IsChecked = true;
                                    }
                                    else if (dr["OptEquipName"].ToString() == "-80 °F")
                                    {
                                        rb80.IsChecked = true;
                                    }
                                    else if (dr["OptEquipName"].ToString() == "-100 °F")
                                    {
                                        rb100.IsChecked = true;
                                    }
                                }
                            }

                            // other than Replacement Element & Dew Point
                            else if (strTypeDesc.ToUpper() != "DEW POINT")
                            {
                                // Every other option type gets its own group box. Each saved
                                // option of this type is then selected in that box.
                                lst = CreateOptionalEquipment(strTypeDesc, 250, intLeft, intTop, intRight, intBottom, intGroupBoxCounter, intTypeId);
                                if (lst != null)
                                {
                                    intLeft = intLeft + 250 + 3;
                                    FillOptionalEquipDetails(lst, ModId, intTypeId, String.Empty);
                                    intGroupBoxCounter = intGroupBoxCounter + 1;

                                    foreach (DataRow drOptEquip in dtOptEquip.Select(string.Format("OptionalEquipment_Id='{0}' And EquipType ='{1}'", strOptEquipId, strOptEquipTypeId)))
                                    {
                                        dr = drOptEquip;
                                        SelectOptionalEquipmentItem(dr["OEID"].ToString(), strOptEquipTypeId, lst);
                                    }
                                }
                            }

                        }
                        
                    }
                }

                blItemChanged = false;
                #endregion

                // Filled again after the options, whose condenser handlers rebuild the boxes.
                FillSizingBoxes(dtItem.Select("Element='" + strItemNo + "'")[0]);
                gcGlobalConfiguration.SendLogs("End of open quotation item function");
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
            
            finally
            {
                // Only this method's own lookup table is disposed here. The tables passed in
                // belong to OpenQuotation.
                if (dtDistinctOptEquip != null) dtDistinctOptEquip.Dispose();
                blItemChanged = false;
            }
        }

        /// <summary>
        /// Fills the sizing boxes, pressure drop, purge and outlet flow of an item row, and the
        /// sizing values (dblPr*) that the condenser handlers rebuild the boxes from.
        /// </summary>
        private void FillSizingBoxes(DataRow drSizing)
        {
            #region "Fetch Data"
            // Each sizing box is looked up by name in grdSizingCondition and may be null. The
            // pressure drop, purge rate and outlet flow boxes are fields and are checked the same
            // way.
            TextBox txtFlow;
            TextBox txtInletTemp;
            TextBox txtInletPressure;
            TextBox txtAmbientTemp;

            txtFlow = new TextBox();
            txtInletTemp = new TextBox();
            txtInletPressure = new TextBox();
            txtAmbientTemp = new TextBox();

            txtFlow = GetTextboxSizingCond("txtFlow", grdSizingCondition);
            txtInletTemp = GetTextboxSizingCond("txtInletTemp", grdSizingCondition);
            txtInletPressure = GetTextboxSizingCond("txtInletPressure", grdSizingCondition);
            txtAmbientTemp = GetTextboxSizingCond("txtAmbientTemp", grdSizingCondition);

            if (txtFlow != null) txtFlow.Text = drSizing["Flow"].ToString();
            if (txtInletTemp != null) txtInletTemp.Text = drSizing["InletTemp"].ToString();
            if (txtInletPressure != null) txtInletPressure.Text = drSizing["InletPressure"].ToString();
            if (txtAmbientTemp != null) txtAmbientTemp.Text = drSizing["AmbientAirTemp"].ToString();
            if (txtPressureDrop != null) txtPressureDrop.Text = drSizing["PressureDrop"].ToString();
            if (txtPurgeRate != null) txtPurgeRate.Text = drSizing["PurgeRate"].ToString();
            if (txtOutletflow != null) txtOutletflow.Text = drSizing["OutletFlow"].ToString();

            // The condenser handlers rebuild the boxes from dblPr* and size there, so these
            // follow the item's saved values too.
            double dblValue;
            // TryParse uses the current culture. Text that does not parse as a number, including
            // an empty cell, leaves the previous dblPr* value unchanged, while the box still shows
            // the text.
            if (double.TryParse(drSizing["Flow"].ToString(), out dblValue)) dblPrFlow = dblValue;
            if (double.TryParse(drSizing["InletTemp"].ToString(), out dblValue)) dblPrInletTemp = dblValue;
            if (double.TryParse(drSizing["InletPressure"].ToString(), out dblValue)) dblPrInletPressure = dblValue;
            if (double.TryParse(drSizing["AmbientAirTemp"].ToString(), out dblValue)) dblPrAmbientTemp = dblValue;

            #endregion
        }

        /// <summary>
        /// Reads the quotation XML into its tables. It rebuilds the quantity rows for all items,
        /// selects the first list entry and fills the controls for strItemNo. The Item,
        /// OptEquipChild, OptionalEquipment and MasterData tables are each optional. A missing one
        /// stays null. Nothing happens if the file does not exist.
        /// </summary>
        private void OpenQuotation(string strXMLFile, string strItemNo)
        {
            DataSet ds = new DataSet();
            DataTable dtItem = null;
            DataTable dtOptEquip = null;
            DataTable dtOptionalEquipment = null;
            DataTable dtMasterData = null;
            try
            {

                if (File.Exists(strXMLFile))
                {
                    ds = BLL_MELRONIX.GetDataSetFromXML(strXMLFile);

                    if (ds.Tables.Contains("Item")) dtItem = ds.Tables["Item"];
                    if (ds.Tables.Contains("OptEquipChild")) dtOptEquip = ds.Tables["OptEquipChild"];
                    if (ds.Tables.Contains("OptionalEquipment")) dtOptionalEquipment = ds.Tables["OptionalEquipment"];
                    if (ds.Tables.Contains("MasterData")) dtMasterData = ds.Tables["MasterData"];

                    // Items are sorted by Element, read as a number (the file holds it as text), so
                    // that "Item #n" follows Element order, and so that Rows[0] later is the lowest
                    // Element.
                    DataTable sortedItemDT = dtItem.AsEnumerable().OrderBy(drItem => Convert.ToInt32(drItem["Element"])).CopyToDataTable();

                    // Builds the quantity rows before the item is opened, so that lstItems has
                    // entries to select.
                    ReGenerateQuantityControl(sortedItemDT, dtOptEquip, dtOptionalEquipment);
                    // Index 0 is "Item #1", the row with the lowest Element.
                    if (lstItems.Items.Count > 0) lstItems.SelectedIndex = 0;
                    OpenQuotationItem(sortedItemDT, dtOptEquip, dtOptionalEquipment, strItemNo, dtMasterData);
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
            finally
            {
                // All tables are disposed here, whichever branch was taken. The sorted copy is not
                // disposed.
                if (ds != null) ds.Dispose();
                if (dtItem != null) dtItem.Dispose();
                if (dtOptEquip != null) dtOptEquip.Dispose();
                if (dtOptionalEquipment != null) dtOptionalEquipment.Dispose();
                if (dtMasterData != null) dtMasterData.Dispose();
            }
        }

        /// <summary>
        /// Adds one quantity row to the price grid for each item, in the order given. Each row gets
        /// the item number, quantity, model name, base price including option prices, discount and
        /// markup, and the discount and markup calculations are run on it. After the loop, the
        /// grand total label is set from CalculateTotalExtPrice.
        /// </summary>
        private void ReGenerateQuantityControl(DataTable dtItem, DataTable dtOptEquip, DataTable dtOptEquipMapping)
        {
            int intItemNo;
            double dblBasePrice;
            DataRow[] drs;
            string strItemId, strOptEquipId;
            int intMOdelId;
            double dblOptionalPrice = 0;

        
            #region Declaration
            Label lbl;
            TextBox txt;
            #endregion

            try
            {
                gcGlobalConfiguration.SendLogs("Start of ReGenerateQuantityControl function");

                // Deleting is allowed only when more than one item is loaded.
                if (dtItem.Rows.Count > 1)
                    butDeleteItem.IsEnabled = true;
                else
                    butDeleteItem.IsEnabled = false;

                foreach (DataRow dr in dtItem.Rows)
                {
                    #region Initialize Variable
                    // Numbers continue from the current list length. After the list has been
                    // cleared, the first row is "Item #1". The name of a row's controls is formed
                    // from this number.
                    intItemNo = lstItems.Items.Count + 1;
                    string strItemNo = "Item #" + intItemNo.ToString();
                    lstItems.Items.Add(strItemNo);
                    #endregion

                    CreateQuantityControls(intItemNo);
                    #region "Update Item No."

                    if (int.TryParse(dr["ModelID"].ToString(), out intMOdelId) == false) intMOdelId = 0;

                    #region "Lbl Item No"
                    lbl = GetLabel(intItemNo, "lblItemNo");
                    if (lbl != null) lbl.Content = strItemNo;
                    #endregion

                    #region "Quantity"

                    txt = GetTextbox(intItemNo, "txtQuantity");
                    if (txt != null) txt.Text = dr["Qty"].ToString();

                    #endregion

                    #region "Lbl Base Price"
                    if (double.TryParse(dr["BasePrice"].ToString(), out dblBasePrice) == false) dblBasePrice = 0;

                    // Option prices are added only when the item has an Item_Id that links it to a
                    // mapping row.
                    if (dr.Table.Columns.Contains("Item_Id"))
                    {
                        strItemId = dr["Item_Id"].ToString();
                        drs = dtOptEquipMapping.Select("Item_Id='" + strItemId + "'");
                        // An item without a mapping row has no option prices to add.
                        strOptEquipId = drs.Length > 0 ? drs[0][0].ToString() : string.Empty;

                        // Every saved option of the item adds its price, and a price that does not
                        // parse adds 0. For example, a base price of 1000 with options of 150 and
                        // 50 gives 1200.
                        foreach (DataRow drOpt in dtOptEquip.Select(string.Format("OptionalEquipment_Id='{0}'", strOptEquipId)))
                        {
                            if (double.TryParse(drOpt["Price"].ToString(), out dblOptionalPrice) == false) dblOptionalPrice = 0;
                            dblBasePrice += dblOptionalPrice;
                        }
                    }

                    lbl = GetLabel(intItemNo, "lblModelNo");
                    // Uses the first row returned for the model. If no row comes back, this
                    // throws, and the remaining items are not built.
                    if (lbl != null) lbl.Content = BLL_MELRONIX.ModelDetails(gcGlobalConfiguration.strConnectionString, intMOdelId, blGetCondensorId()).Rows[0]["ProductName"].ToString();

                    lbl = GetLabel(intItemNo, "lblBasePrice");
                    // "#,0.00" groups thousands and keeps one integer digit. For example, 1200
                    // gives "1,200.00" and 5 gives "5.00".
                    if (lbl != null) lbl.Content = "$ " + dblBasePrice.ToString("#,0.00", CultureInfo.InvariantCulture);

                    lbl = GetLabel(intItemNo, "lblTmpBasePrice");
                    // Holds the unformatted price for the later calculations. Unlike the label
                    // above, it uses the current culture and no grouping, so 1200 becomes
                    // "1200.00" here.
                    if (lbl != null) lbl.Content = dblBasePrice.ToString("0.00");

                    // Runs before discount and markup are filled in for this item.
                    // CalculateDiscount and CalculateMarkup run after both are set.
                    CalculateNetAmount(intItemNo);
                    #endregion

                    #region "Discount"
                    txt = GetTextbox(intItemNo, "txtDiscount");
                    if (txt != null) txt.Text = dr["Discount"].ToString();

                    #endregion

                    #region "Mark Up"
                    txt = GetTextbox(intItemNo, "txtMarkup");
                    if (txt != null) txt.Text = dr["Markup"].ToString();

                    #endregion

                    // Discount and markup are applied only after both boxes hold the saved values.
                    CalculateDiscount(intItemNo);
                    CalculateMarkup(intItemNo);
                    #endregion

                    // The label is rebuilt after every item, so it ends up showing the text from
                    // the last item.
                    lblPriceLabel.Content = CheckNetLISTAmount() + " Price";
                }

                // The total is worked out once, after every row has been built and calculated.
                lblTotalAmount.Content = "$ " + CalculateTotalExtPrice().ToString("#,0.00", CultureInfo.InvariantCulture);
                gcGlobalConfiguration.SendLogs("End of ReGenerateQuantityControl function");
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Works out the selected item's number from its list text. The first six characters, "Item
        /// #", are skipped, so "Item #3" gives 3, and text after them that is not a number gives 0.
        /// With nothing selected the string is empty, Substring(6) throws, and the error reaches
        /// the caller's catch.
        /// </summary>
        private int GetSelectedItemNo()
        {
            int intSelectedIndex;
            Object itm = lstItems.SelectedItem;
            string strSelectedValue = string.Empty;

            if (itm != null)
            {
                strSelectedValue = itm.ToString();
            }

            if (int.TryParse(strSelectedValue.Substring(6), out intSelectedIndex) == false)
            {
                intSelectedIndex = 0;
            }

            return intSelectedIndex;
        }

        /// <summary>
        /// Saves the quotation and returns whether the file was written. An empty quotation number
        /// is rejected. A changed number must first pass UpdateQuotationNo. Any failure returns
        /// false, which Window_Closing uses to keep the window open.
        /// </summary>
        private bool SaveQuotation()
        {
            string strMELRONIXFile = string.Empty;

            System.ComponentModel.CancelEventArgs cancel = new System.ComponentModel.CancelEventArgs();

            try
            {
                int intSelectedIndex;

                string strAddressBook = gcGlobalConfiguration.strAddressBook + "Quotation.xml";

                if (txtQuotation.Text.Trim() == string.Empty)
                {
                    MessageBox.Show("Please enter quotation number.", gcGlobalConfiguration.strProjectName, System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
                    txtQuotation.Focus();
                    return false;
                }

                // This runs only when the number differs from the one loaded or last saved. If
                // UpdateQuotationNo rejects the new number, nothing is saved.
                if (strMainQuotationNo != txtQuotation.Text.Trim())
                {
                    if (UpdateQuotationNo(strAddressBook))
                    {
                        BLL_MELRONIX.UpdateQuotationInformation(strAddressBook, txtQuotation.Text.Trim());
                    }
                    else
                    {
                        return false;
                    }
                }

                intSelectedIndex = GetSelectedItemNo();

                // Called with the selected item number and "S". It runs before the temp file is
                // copied out below.
                ManipulateQuoteXML(intSelectedIndex.ToString(), "S");

                #region "Save Quotation"

                string strInitialFolder = dsSettings.Tables[0].Rows[0]["Config"].ToString();

                if (Directory.Exists(strInitialFolder))
                {
                    // The file name is the trimmed quotation number. For example, the folder
                    // Quotes and the number Q17 give "Quotes\Q17.zks". An existing file with that
                    // name is overwritten.
                    strMELRONIXFile = strInitialFolder + "\\" + txtQuotation.Text.Trim() + ".zks";
                    
                    File.Copy(strTmpMELRONIXFile, strMELRONIXFile, true);

                    // Later saves and the title use the file just written, which can differ from
                    // the file that was opened.
                    strSavedMELRONIXFile = strMELRONIXFile;

                    this.Title = gcGlobalConfiguration.strProjectName + " - " + Path.GetFileNameWithoutExtension(strSavedMELRONIXFile);

                    return true;
                }
                else
                {
                    // If the configured folder does not exist, the method returns false without a
                    // message and nothing is written.
                    return false;
                }
                #endregion
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
                return false;
            }
        }

        /// <summary>
        /// After a successful save, this stores the saved number as the main quotation number, so
        /// the next save skips UpdateQuotationNo unless the number is edited again. It also shows
        /// the saved label, enables Save As and clears blDirtyBit. A failed save changes none of
        /// these.
        /// </summary>
        private void btn_SaveQuotation_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                gcGlobalConfiguration.SendLogs("Start of button quotation click");
                if (SaveQuotation())
                {
                    strMainQuotationNo = txtQuotation.Text.Trim();
                    lblQuotationSave.Visibility = Visibility.Visible;
                    butSaveAs.IsEnabled = true;
                    blDirtyBit = false;
                }
                gcGlobalConfiguration.SendLogs("End of button quotation click");
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Function to determine dew point value
        /// </summary>
        private bool blGetDewpointVal()
        {
            bool blreturn = false;
            if (rb100.IsChecked == true || rb80.IsChecked == true)
            {
                blreturn = false;
            }
            else if(rb40.IsChecked==true)
            {
                blreturn = true;
            }
            return blreturn;
        }
        #endregion
    }
}
