/*
 * Builds the optional-equipment lists for the quotation window and keeps a temporary XML quote
 * file in step with the items being edited. FillOptionalEquipDetails reads equipment rows for a
 * model, moves condenser rows to name order, sets aside three dew point rows in separate
 * ArrayLists, and binds the rest to a list box with formatted prices, preselecting standard
 * entries and adding their prices to a running total. ManipulateQuoteXML loads or creates the
 * temporary file, has CreateRemoveXMLNode rebuild the current item's element from the form
 * controls, and then saves the file. Generating a quote refreshes the current item in the file
 * before building documents and opening a preview, and deleting an item removes its element before
 * the quantity controls are rebuilt from the file. The methods share strTmpMELRONIXFile, the dew
 * point lists, dblOptionalEquipmentPrice and the blOpenFlag, blItemChanged and blDirtyBit flags.
 */
#region References
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using BLL_MELRONIXClient;
using System.Xml.Xsl;
using MELRONIXStructure;
using MelronixComponents;
using iTextSharp.text;
using iTextSharp.text.pdf;
#endregion //References

namespace DalroVia
{
    /// <summary>
    /// For Soft Coding of Text InUse => Controls_Labels, ItemDetails, MasterData, Message, MBBOptions, OptionalEquipments, OtherOEs, ReportData ,GeneralInfo, Costing, PartsInfo
    /// </summary>
    public partial class Quotation : Window
    {
        #region Local Function
        #region FillOptionalEquipDetails
        /// <summary>
        /// Fills the data in list box : optional equipment
        /// </summary>
        /// <param name="lstOptionalEquipment"></param>
        /// <param name="intModelID"></param>
        /// <param name="intOptEquipType"></param>
        /// <param name="strOEID"></param>
        private void FillOptionalEquipDetails(ListBox lstOptionalEquipment, int intModelID, int intOptEquipType, string strOEID)
        {
            // Disposed in the finally block, so it is declared outside the try.
            DataTable dtOptEquipmentDetails = null;
            double dblOptionalPrice = 0;
            string strTmpOptionalPrice = string.Empty;
            string strAirCoolingType = string.Empty;
            string strOptionalPriceDisplay = string.Empty;
            string strOptionalEquipmentName, strIsStandard;
            strOptionalEquipmentName = strIsStandard = string.Empty;
            try
            {
                gcGlobalConfiguration.SendLogs("Start filling of optional equipment details");
                // The returned table can hold rows of several equipment types for this model. The
                // Select further down narrows it to the requested model and type.
                dtOptEquipmentDetails = BLL_MELRONIX.OptionalEquipDtls(gcGlobalConfiguration.strConnectionString, intModelID);

                List<cOptEquipment> alOptEquipment = new List<cOptEquipment>();

                // Sorting only condenser to display name in ascending order
                DataView dtView = dtOptEquipmentDetails.DefaultView;
                dtView.RowFilter = "OptionalEquipmentType='Condenser'";
                dtView.Sort = "OptionalEquipmentName ASC";
                // ToTable copies only the filtered rows in sorted order. The copy is taken before
                // the originals are deleted below, so the condenser rows survive the removal.
                DataTable dtCopy = dtView.ToTable();
                // Each condenser row is deleted here, and AcceptChanges commits the deletions.
                // Merge then adds the name-sorted copies back, so condenser entries reach the list
                // in ascending name order.
                foreach (DataRow row in dtOptEquipmentDetails.Rows)
                {
                    if (row["OptionalEquipmentType"].ToString() == "Condenser")
                    {
                        row.Delete();
                    }
                }
                dtOptEquipmentDetails.AcceptChanges();
                dtOptEquipmentDetails.Merge(dtCopy);

                // With model 5 and type 3, the filter reads "ProdID IN(5) AND
                // OptionalEquipmentTypeID = 3". Each matching row takes exactly one of the
                // branches below.
                foreach (DataRow drow in dtOptEquipmentDetails.Select(string.Format("ProdID IN({0}) AND OptionalEquipmentTypeID = {1}", intModelID, intOptEquipType)))
                {
                    // The raw price text is kept because it is stored as the item's Price and
                    // parsed again later when totals are summed.
                    strTmpOptionalPrice = drow["Price"].ToString();

                    // Any price that does not parse, including text, counts as 0 for the display
                    // formatting below.
                    if (!double.TryParse(strTmpOptionalPrice, out dblOptionalPrice))
                        dblOptionalPrice = 0;

                    strOptionalEquipmentName = drow["OptionalEquipmentName"].ToString();

                    strIsStandard = drow["StandardOptionalEquipment"].ToString();

                    // A price text that contains both "CON" and "FAC", in any letter case, is
                    // passed as both the price and the display text. No dollar formatting is
                    // applied, and the name gets no cooling-group letter.
                    if (strTmpOptionalPrice.ToUpper().Contains("CON") && strTmpOptionalPrice.ToUpper().Contains("FAC"))
                    {
                        alOptEquipment.Add(new cOptEquipment(Convert.ToInt32(drow["OEID"]), strOptionalEquipmentName, strTmpOptionalPrice, intOptEquipType.ToString(), strTmpOptionalPrice, strIsStandard));
                    }
                    else if (strOptionalEquipmentName.ToUpper() == "-40 °F")
                    {
                        // Dew point rows are not listed. Each one appends four values in the order
                        // name, OEID, price, type, and FillDewPointData reads that order by index
                        // 0 to 3. Nothing here clears the list, so repeated calls append further
                        // groups after the first.
                        alDewPoint40.Add(strOptionalEquipmentName);
                        alDewPoint40.Add(drow["OEID"].ToString());
                        alDewPoint40.Add(strTmpOptionalPrice);
                        alDewPoint40.Add(intOptEquipType.ToString());
                    }
                    else if (strOptionalEquipmentName.ToUpper() == "-80 °F")
                    {
                        alDewPoint80.Add(strOptionalEquipmentName);
                        alDewPoint80.Add(drow["OEID"].ToString());
                        alDewPoint80.Add(strTmpOptionalPrice);
                        alDewPoint80.Add(intOptEquipType.ToString());
                    }
                    else if (strOptionalEquipmentName.ToUpper() == "-100 °F")
                    {
                        alDewPoint100.Add(strOptionalEquipmentName);
                        alDewPoint100.Add(drow["OEID"].ToString());
                        alDewPoint100.Add(strTmpOptionalPrice);
                        alDewPoint100.Add(intOptEquipType.ToString());
                    }
                    else
                    {
                        // Only the list box named lst12 gets a cooling-group letter. The checks
                        // run in order, so the last checked radio button wins. If none is checked,
                        // the letter keeps whatever value an earlier row set, or stays empty.
                        if (lstOptionalEquipment.Name == "lst12")
                        {
                            if (rbPGroup.IsChecked.GetValueOrDefault() && rbPGroup.IsChecked != null)
                                strAirCoolingType = "P";
                            if (rbGGroup.IsChecked.GetValueOrDefault() && rbGGroup.IsChecked != null)
                                strAirCoolingType = "G";
                            if (rbHGroup.IsChecked.GetValueOrDefault() && rbHGroup.IsChecked != null)
                                strAirCoolingType = "H";
                            if (rbAGroup.IsChecked.GetValueOrDefault() && rbAGroup.IsChecked != null)
                                strAirCoolingType = "A";

                            strOptionalPriceDisplay = string.Empty;
                            // Zero is written out directly. Otherwise 1234.5 becomes "$ 1,234.50"
                            // and 5.5 "$ 5.50". Invariant culture keeps comma grouping and a dot
                            // decimal whatever the user's locale.
                            if (dblOptionalPrice == 0)
                            {
                                strOptionalPriceDisplay = "$ 0.00";
                            }
                            else
                            {
                                strOptionalPriceDisplay = "$ " + dblOptionalPrice.ToString("#,0.00", CultureInfo.InvariantCulture);
                            }

                            // With rbGGroup checked, a row named "Dryer" is listed as "Dryer G".
                            // Price keeps the raw text, and only the display string carries the
                            // "$" form.
                            alOptEquipment.Add(new cOptEquipment(Convert.ToInt32(drow["OEID"]), strOptionalEquipmentName + " " + strAirCoolingType, strTmpOptionalPrice, intOptEquipType.ToString(), strOptionalPriceDisplay, strIsStandard));
                        }
                        else
                        {
                            // Same formatting as the lst12 branch: 0 gives "$ 0.00", and 1234.5
                            // gives "$ 1,234.50".
                            strOptionalPriceDisplay = string.Empty;
                            if (dblOptionalPrice == 0)
                            {
                                strOptionalPriceDisplay = "$ 0.00";
                            }
                            else
                            {
                                strOptionalPriceDisplay = "$ " + dblOptionalPrice.ToString("#,0.00", CultureInfo.InvariantCulture);
                            }

                            #region Standard option without price text
                            // An entry named "Standard", in any letter case, gets an empty display
                            // string so no price shows beside it. Its Price still holds the raw
                            // value for totals.
                            if (strOptionalEquipmentName.ToUpper() == "STANDARD")
                            {
                                alOptEquipment.Add(new cOptEquipment(Convert.ToInt32(drow["OEID"]), strOptionalEquipmentName, strTmpOptionalPrice, intOptEquipType.ToString(), "", strIsStandard));
                            }
                            else
                            {
                                alOptEquipment.Add(new cOptEquipment(Convert.ToInt32(drow["OEID"]), strOptionalEquipmentName, strTmpOptionalPrice, intOptEquipType.ToString(), strOptionalPriceDisplay, strIsStandard));
                            }
                            #endregion END
                        }
                    }
                        
                }

                #region Bind list and select standard options
                // When intOptEquipType is 10, nothing is bound or preselected. Only the dew point
                // lists keep what the loop gathered.
                if (intOptEquipType != 10)
                {
                    // The item template comes from the window's resources and is set even when
                    // there are no rows.
                    lstOptionalEquipment.ItemTemplate = (DataTemplate)Resources["lstItemTemplate"];
                    // An empty result leaves the list box's earlier ItemsSource in place.
                    if (alOptEquipment.Count() > 0)
                        lstOptionalEquipment.ItemsSource = alOptEquipment;

                    // Standard entries are preselected only when both blOpenFlag and blItemChanged
                    // are false.
                    if (!blOpenFlag && !blItemChanged)
                    {
                        foreach (cOptEquipment objStandard in lstOptionalEquipment.Items)
                        {
                            if (objStandard.IsStandard == "Y")
                            {
                                // Each entry with IsStandard "Y" is selected and its price added
                                // to the running total, with unparsable prices counting as 0. For
                                // example, two standard entries priced 120 and 80 raise
                                // dblOptionalEquipmentPrice by 200.
                                lstOptionalEquipment.SelectedItems.Add(objStandard);

                                if (!double.TryParse(objStandard.Price, out dblOptionalPrice))
                                    dblOptionalPrice = 0;

                                dblOptionalEquipmentPrice = dblOptionalEquipmentPrice + dblOptionalPrice;
                            }
                        }
                    }

                    #region For Updating air Cooled and Water Cooled Optional Equipment
                    // Applies only to the list box named lst1, and only while air cooled or water
                    // cooled is checked. Air cooled is tested first.
                    if (((rbAirCooled.IsChecked.GetValueOrDefault() && rbAirCooled.IsChecked != null) || (rbWaterCooled.IsChecked.GetValueOrDefault() && rbWaterCooled.IsChecked != null)) && (lstOptionalEquipment.Name == "lst1"))
                    {
                        cOptEquipment objOptEquipmentItem = null;
                        dblOptionalPrice = 0;

                        if (rbAirCooled.IsChecked.GetValueOrDefault() && rbAirCooled.IsChecked != null)
                        {
                            // The chosen label is passed first and the other label second. If an
                            // entry whose OptEqupName is "Air Cooled" is found, its price is added
                            // to the running total.
                            CheckAirCooledWaterCooled("Air Cooled", "Water Cooled", lstOptionalEquipment);
                            objOptEquipmentItem = CheckItemInListBox(lstOptionalEquipment, "Air Cooled", "OptEqupName");
                            if (objOptEquipmentItem != null)
                            {
                                if (!double.TryParse(objOptEquipmentItem.Price, out dblOptionalPrice))
                                    dblOptionalPrice = 0;

                                dblOptionalEquipmentPrice = dblOptionalEquipmentPrice + dblOptionalPrice;
                            }
                        }
                        else if (rbWaterCooled.IsChecked.GetValueOrDefault() && rbWaterCooled.IsChecked != null)
                        {
                            // Mirrors the air cooled path with the labels swapped, adding the
                            // price of a "Water Cooled" entry when one is found.
                            CheckAirCooledWaterCooled("Water Cooled", "Air Cooled", lstOptionalEquipment);
                            objOptEquipmentItem = CheckItemInListBox(lstOptionalEquipment, "Water Cooled", "OptEqupName");
                            if (objOptEquipmentItem != null)
                            {
                                if (!double.TryParse(objOptEquipmentItem.Price, out dblOptionalPrice))
                                    dblOptionalPrice = 0;

                                dblOptionalEquipmentPrice = dblOptionalEquipmentPrice + dblOptionalPrice;
                            }
                        }
                    }
                    #endregion
                }
                #endregion END
                gcGlobalConfiguration.SendLogs("End filling of optional equipment details");
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the caller continues with a list
                // that may be only partly filled.
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
            finally
            {
                // The table is disposed on every path, whether the fill succeeded or failed.
                if (dtOptEquipmentDetails != null)
                    dtOptEquipmentDetails.Dispose();
            }
        }
        #endregion FillOptionalEquipDetails

        #region Methods to Manipulate Quote XMLFile TEMPzeks.melronix

        #region ManipulateQuoteXML
        /// <summary>
        /// function to maniplate operation on XMLFile
        /// </summary>
        /// <param name="strItemNumber"></param>
        private void ManipulateQuoteXML(string strItemNumber, string strCallFrom)
        {
            // strCallFrom is handed on unchanged to CreateRemoveXMLNode.
            try
            {
                gcGlobalConfiguration.SendLogs("Start manipulate quote XML");

                XDocument xmldoc;
                // A first save creates a document with a Quotation root and a UTF-16 declaration.
                // Later saves load the file written before.
                if (!File.Exists(strTmpMELRONIXFile))
                {
                    xmldoc = new XDocument
                                 (new XDeclaration("1.0", "utf-16", "true"),
                                     new XElement("Quotation"));
                }
                else
                {
                    xmldoc = XDocument.Load(strTmpMELRONIXFile);
                }

                // The document is changed in memory only; the file on disk is rewritten by the
                // Save call just after this.
                CreateRemoveXMLNode(xmldoc, strItemNumber, strCallFrom);

                // Saving the created elements
                xmldoc.Save(strTmpMELRONIXFile);

                gcGlobalConfiguration.SendLogs("End manipulate quote XML");
            }
            catch (Exception ex)
            {
                // Failures, including those rethrown by CreateRemoveXMLNode, are logged here and
                // go no further.
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }
        #endregion ManipulateQuoteXML

        #region CreateRemoveXMLNode
        /// <summary>
        /// to create the XML Node and save data in XML File
        /// </summary>
        /// <param name="xmldoc"></param>
        /// <param name="strItemNumber"></param>
        /// <param name="strCallFrom"></param>
        private void CreateRemoveXMLNode(XDocument xmldoc, string strItemNumber, string strCallFrom = "O")
        {
            // All values are read as text from the controls and written into the XML as strings,
            // with no numeric checks.
            string strCategroyID, strModelID, strQuoteNo,
            strOESelected, strFilterGrade, strCustomerNo, strQuantity, strFlow, strInletPressure, strInletTemp,
            strAmbientTemp, strOutLetDewPoint38, strOutLetDewPoint50, strDiscount, strMarkup,
            strSubCatId, strPressureDrop, strPurgeRate, strOutletflow;

            strCategroyID = strModelID = strQuoteNo = strOESelected = strFilterGrade = strCustomerNo = strQuantity = strFlow = strInletPressure = strInletTemp =
            strAmbientTemp = strOutLetDewPoint38 = strOutLetDewPoint50 = strDiscount = strMarkup = strSubCatId = strPressureDrop = strPurgeRate = strOutletflow = string.Empty;

            // These placeholders are replaced for each GroupBox in the equipment loop.
            ListBox lstSelectedOptionalEquipment = new ListBox();
            GroupBox grpBox = new GroupBox();
            int intSelectedOptionalEquipments = 0;
            string strOptionalOEId = string.Empty, strOptionalPrice = string.Empty, strOptEquipName = string.Empty, strEquipType = string.Empty;

            try
            {
                gcGlobalConfiguration.SendLogs("Start of CreateRemoveXMLNode");
                // Any Item whose Element child equals the item number is removed first. Saving
                // item "3" again therefore replaces its element rather than adding a second one.
                xmldoc.Descendants("Item").Where(p => (string)p.Element("Element") == strItemNumber).Remove();

                // XDocument.Element matches only the root. The result is non-null only when the
                // root itself is named "Item" plus the number; otherwise the rebuild below runs.
                XElement parentElement = xmldoc.Element("Item" + strItemNumber);

                // If TEMPMelronix file is NEW file, create element with Item NUmber
                if (parentElement == null)
                {
                    #region Getting Values from Controls and assigning to local variables
                    if (lstCategory.SelectedItem != null)
                    {
                        // The selected item's CatId property is read by reflection. An item
                        // without that property makes the call throw, and the exception is logged
                        // and rethrown.
                        strCategroyID = lstCategory.SelectedItem.GetType().GetProperty("CatId").GetValue(lstCategory.SelectedItem, null).ToString();
                    }

                    if (lstSubCategory.SelectedItem != null)
                    {
                        strSubCatId = lstSubCategory.SelectedItem.GetType().GetProperty("SubCatId").GetValue(lstSubCategory.SelectedItem, null).ToString();
                    }

                    if (lstModels.SelectedItem != null)
                    {
                        strModelID = lstModels.SelectedItem.GetType().GetProperty("ModelId").GetValue(lstModels.SelectedItem, null).ToString();
                    }

                    // Quote and customer numbers are trimmed. The sizing-condition values further
                    // down are stored untrimmed.
                    strQuoteNo = txtQuotation.Text.Trim();

                    strCustomerNo = txtCustomerNo.Text.Trim();
                    // int.Parse throws on a non-numeric item number. A text box that GetTextbox
                    // cannot find leaves its value empty.
                    TextBox txtQuantity = GetTextbox(int.Parse(strItemNumber), "txtQuantity");
                    if (txtQuantity != null)
                        strQuantity = txtQuantity.Text.Trim();

                    TextBox txtDiscount = GetTextbox(int.Parse(strItemNumber), "txtDiscount");
                    if (txtDiscount != null)
                        strDiscount = txtDiscount.Text.Trim();

                    TextBox txtMarkup = GetTextbox(int.Parse(strItemNumber), "txtMarkup");
                    if (txtMarkup != null)
                        strMarkup = txtMarkup.Text.Trim();

                    // The sizing-condition boxes are looked up by name in grdSizingCondition. Any
                    // that are missing stay as empty strings in the XML.
                    TextBox txtFlow = GetTextboxSizingCond("txtFlow", grdSizingCondition);
                    TextBox txtInletTemp = GetTextboxSizingCond("txtInletTemp", grdSizingCondition);
                    TextBox txtInletPressure = GetTextboxSizingCond("txtInletPressure", grdSizingCondition);
                    TextBox txtAmbientTemp = GetTextboxSizingCond("txtAmbientTemp", grdSizingCondition);

                    if (txtFlow != null)
                        strFlow = txtFlow.Text;

                    if (txtAmbientTemp != null)
                        strAmbientTemp = txtAmbientTemp.Text;

                    if (txtInletPressure != null)
                        strInletPressure = txtInletPressure.Text;

                    if (txtInletTemp != null)
                        strInletTemp = txtInletTemp.Text;

                    if (txtPressureDrop != null)
                        strPressureDrop = txtPressureDrop.Text;

                    if (txtPurgeRate != null)
                        strPurgeRate = txtPurgeRate.Text;

                    if (txtOutletflow != null)
                        strOutletflow = txtOutletflow.Text;


                    // OutLetDewPoint38 is always written as "0", while OutLetDewPoint50 stays
                    // empty.
                    strOutLetDewPoint38 = "0";
                    strFilterGrade = RadioButtonCheckedPrefix();
                    #endregion


                    // To create element for SINGLE ITEM
                    XElement itemChilds = new XElement("Item");
                    // Child order here fixes the element layout in the file. Element holds the
                    // item number that removal, ordering and deletion all match on.
                    itemChilds.Add(new XElement("Element", strItemNumber));
                    itemChilds.Add(new XElement("CatID", strCategroyID));
                    itemChilds.Add(new XElement("SubCatId", strSubCatId));
                    itemChilds.Add(new XElement("QuoteNo", strQuoteNo));
                    itemChilds.Add(new XElement("ModelID", strModelID));
                    itemChilds.Add(new XElement("Qty", strQuantity));
                    itemChilds.Add(new XElement("Discount", strDiscount));
                    itemChilds.Add(new XElement("Markup", strMarkup));
                    itemChilds.Add(new XElement("Flow", strFlow));
                    itemChilds.Add(new XElement("InletPressure", strInletPressure));
                    itemChilds.Add(new XElement("InletTemp", strInletTemp));
                    itemChilds.Add(new XElement("AmbientAirTemp", strAmbientTemp));
                    itemChilds.Add(new XElement("OutLetDewPoint38", strOutLetDewPoint38));
                    itemChilds.Add(new XElement("OutLetDewPoint50", strOutLetDewPoint50));
                    itemChilds.Add(new XElement("PressureDrop", strPressureDrop));
                    itemChilds.Add(new XElement("PurgeRate", strPurgeRate));
                    itemChilds.Add(new XElement("OutletFlow", strOutletflow));
                    itemChilds.Add(new XElement("FilterGrade", strFilterGrade));
                    // The base price is copied as the text box's text, with no parsing.
                    itemChilds.Add(new XElement("BasePrice", txtTMPModelBasePrice.Text));

                    XElement itemChildOptEquips = new XElement("OptionalEquipment");

                    #region Getting Values from GrupBox in Optional Equipments and assigning to local variables
                    // Only direct children of grdOptionalEqui are visited. Each GroupBox's list
                    // box is located through its visual tree by lstFindListBox.
                    UIElementCollection childrens = grdOptionalEqui.Children;
                    XElement itemChildOptEquip;

                    foreach (var child in childrens)
                    {
                        if (child is GroupBox)
                        {
                            grpBox = (GroupBox)child;
                            lstSelectedOptionalEquipment = lstFindListBox(grpBox);

                            if (lstSelectedOptionalEquipment.SelectedItems.Count > 0)
                            {
                                // For each non-null selected entry, four properties are read by
                                // reflection. They produce, for example, an element of the form
                                // <OptEquipChild OEID="12" Price="150" OptEquipName="..."
                                // EquipType="3"/>.
                                IList iList = lstSelectedOptionalEquipment.SelectedItems;

                                for (intSelectedOptionalEquipments = 0; intSelectedOptionalEquipments <= iList.Count - 1; intSelectedOptionalEquipments++)
                                {
                                    if (iList[intSelectedOptionalEquipments] != null)
                                    {
                                        strOptionalOEId = iList[intSelectedOptionalEquipments].GetType().GetProperty("OEId").GetValue(iList[intSelectedOptionalEquipments], null).ToString(); ;
                                        strOptionalPrice = iList[intSelectedOptionalEquipments].GetType().GetProperty("Price").GetValue(iList[intSelectedOptionalEquipments], null).ToString();
                                        strOptEquipName = iList[intSelectedOptionalEquipments].GetType().GetProperty("OptEqupName").GetValue(iList[intSelectedOptionalEquipments], null).ToString();
                                        strEquipType = iList[intSelectedOptionalEquipments].GetType().GetProperty("EquipType").GetValue(iList[intSelectedOptionalEquipments], null).ToString();

                                        itemChildOptEquip = new XElement("OptEquipChild");
                                        itemChildOptEquip.SetAttributeValue("OEID", strOptionalOEId);
                                        itemChildOptEquip.SetAttributeValue("Price", strOptionalPrice);
                                        itemChildOptEquip.SetAttributeValue("OptEquipName", strOptEquipName);
                                        itemChildOptEquip.SetAttributeValue("EquipType", strEquipType);
                                        itemChildOptEquips.Add(itemChildOptEquip);
                                    }

                                }
                            }
                        }
                    }
                    #endregion

                    XElement forDewPoints = null;

                    #region Add the selected dew point

                    // At most one dew point entry is added, checked in the order -100, -80, then
                    // -40. If none of the three buttons is checked, none is added.
                    if (rb100.IsChecked.GetValueOrDefault() && rb100.IsChecked != null)
                    {
                        // FillDewPointData returns null when the list holds fewer than four
                        // values, and then nothing is added.
                        forDewPoints = FillDewPointData(alDewPoint100);
                    }
                    else if (rb80.IsChecked.GetValueOrDefault() && rb80.IsChecked != null)
                    {
                        forDewPoints = FillDewPointData(alDewPoint80);
                    }
                    else if (rb40.IsChecked.GetValueOrDefault() && rb40.IsChecked != null)
                    {
                        forDewPoints = FillDewPointData(alDewPoint40);
                    }

                    if (forDewPoints != null)
                        itemChildOptEquips.Add(forDewPoints);

                    #endregion

                    // Passing an XElement to the XElement constructor adds a copy of the equipment
                    // element, with all its children.
                    itemChilds.Add(new XElement(itemChildOptEquips));

                    #region To Add element with MasterData Information
                    // The item goes before the first item of a higher number, or after the last
                    // one, so the file keeps item-number order. MasterData is then removed and
                    // re-added, so the file holds exactly one MasterData, placed after the last
                    // item.
                    XElement xeNextItem = xmldoc.Descendants("Item").FirstOrDefault(p => (int)p.Element("Element") > int.Parse(strItemNumber));
                    // Casting Element to int throws if any existing item lacks that child or holds
                    // a non-integer. For example, with items 1, 2 and 4 in the file, saving item 3
                    // inserts it before item 4.
                    if (xeNextItem != null) xeNextItem.AddBeforeSelf(itemChilds); else xmldoc.Element("Quotation").Add(itemChilds);
                    
                    // Remove the old Master Data
                    xmldoc.Descendants("MasterData").Remove();

                    XElement masterDatas = new XElement("MasterData");
                    masterDatas.Add(new XElement("QuoteNo", strQuoteNo));
                    masterDatas.Add(new XElement("CustomerNo", strCustomerNo));
                    // DateTime.Today is written in XML date-time form. Because MasterData is
                    // rebuilt on every save, this records the latest save rather than the first.
                    masterDatas.Add(new XElement("CreatedDate", DateTime.Today));
                    xmldoc.Element("Quotation").Add(masterDatas); 
                    #endregion

                    gcGlobalConfiguration.SendLogs("End of CreateRemoveXMLNode");
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
                // ManipulateQuoteXML then skips its save, so the file keeps the item as it was.
                throw;
            }
        }
        #endregion CreateRemoveXMLNode

        /// <summary>
        /// Builds one OptEquipChild element from a dew point list laid out as name, OEID, price,
        /// type. A list with fewer than four values throws on indexing, which is logged, and null
        /// is returned.
        /// </summary>
        private XElement FillDewPointData(ArrayList alDewPointData)
        {
            try
            {
                XElement dewPoints = new XElement("OptEquipChild");
                dewPoints.SetAttributeValue("OEID", alDewPointData[1].ToString());
                dewPoints.SetAttributeValue("Price", alDewPointData[2].ToString());
                dewPoints.SetAttributeValue("OptEquipName", alDewPointData[0].ToString());
                dewPoints.SetAttributeValue("EquipType", alDewPointData[3].ToString());
                return dewPoints;
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
                return null;
            }
        }
        #endregion
        #endregion LocalFunction


        #region Event Handler
        #region butGenQuote_Click
        /// <summary>
        /// Click to Generate the code Designer Button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butGenQuote_Click(object sender, RoutedEventArgs e)
        {
            string strItemNumber = string.Empty;
            int intItemNumber;
            DataTable dtAddressBook = null;
            try
            {
                gcGlobalConfiguration.SendLogs("Start of click of button generate quotation");
                // The address book's first table, if one exists, is passed to validation.
                // Otherwise null is passed.
                if (dsAddressBook.Tables.Count > 0)
                    dtAddressBook = dsAddressBook.Tables[0];

                // The wait cursor is cleared in the finally block, which also covers the early
                // return when validation fails.
                Mouse.OverrideCursor = Cursors.Wait;

                if (!ValidationGenerateQuotation(dtAddressBook))
                    return;

                gcGlobalConfiguration.SendLogs("Start of Quotation Document generation.");
                #region Retrieve the item Number
                if (lstItems.SelectedItem != null)
                {
                    strItemNumber = lstItems.SelectedItem.ToString();
                }

                // Items are labelled like "Item #3", and Substring(6) drops the six-character
                // "Item #" to leave "3". With no selection the string is empty, Substring throws,
                // and the handler only logs the error.
                if (!int.TryParse(strItemNumber.Substring(6), out intItemNumber))
                {
                    intItemNumber = 0;
                }
                #endregion END

                // To manipulate the output file to reflect latest changes
                ManipulateQuoteXML(intItemNumber.ToString(), "I");

                // Documents are built from the temporary file. The preview then receives the
                // window's strCoverPage, strQuotation, strSpecification and strFullQuotationDoc
                // fields.
                GenerateQuotationDocument(strTmpMELRONIXFile);

                QuotationPreview winQuotationPreview = new QuotationPreview();
                winQuotationPreview.ShowInTaskbar = false;
                winQuotationPreview.strCoverPage = strCoverPage;
                winQuotationPreview.strQuotation = strQuotation;
                winQuotationPreview.strSpecification = strSpecification;
                winQuotationPreview.strFullQuotationDoc = strFullQuotationDoc;
                // The preview is given the saved file path, not the temporary one.
                winQuotationPreview.strXMLFile = strSavedMELRONIXFile;

                // The preview fills the work-area width, opens 52 units below its top, and is 45
                // units shorter than it.
                winQuotationPreview.Top = SystemParameters.WorkArea.Top + 52.00;
                winQuotationPreview.Left = SystemParameters.WorkArea.Left;
                winQuotationPreview.Width = SystemParameters.WorkArea.Width;
                winQuotationPreview.Height = SystemParameters.WorkArea.Height - 45;
                winQuotationPreview.SizeToContent = SizeToContent.Manual;
                winQuotationPreview.Owner = this;
                // ShowDialog blocks until the preview closes. The cursor reset below runs only
                // after that.
                winQuotationPreview.ShowDialog();

                if (Mouse.OverrideCursor != null)
                {
                    Mouse.OverrideCursor = null;
                }
                gcGlobalConfiguration.SendLogs("End of click of button generate quotation.");
            }
            catch (Exception ex)
            {
                if (Mouse.OverrideCursor != null)
                {
                    Mouse.OverrideCursor = null;
                }
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
            finally
            {
                if (Mouse.OverrideCursor != null)
                {
                    Mouse.OverrideCursor = null;
                }

                if (dtAddressBook != null)
                    dtAddressBook.Dispose();
            }
        }
        #endregion butGenQuote_Click

        #region lstFindListBox
        /// <summary>
        /// lstFindListBox
        /// </summary>
        /// <param name="grpOptionalEquip"></param>
        /// <returns></returns>
        private ListBox lstFindListBox(GroupBox grpOptionalEquip)
        {
            // Walks GroupBox, Grid, Border, ContentPresenter, Grid, ListBox through the visual
            // tree. It returns the last ListBox found at that depth, or null when none is found or
            // an exception is logged. The tree exists only once the controls' templates have been
            // applied.
            int iCountGroup = 0;
            int iCountGridInGroup = 0;

            Grid grdParent = new Grid();
            ListBox lstSearch = null;
            try
            {
                gcGlobalConfiguration.SendLogs("Start of lstFindListBox function");
                iCountGroup = VisualTreeHelper.GetChildrenCount(grpOptionalEquip);

                for (int intCountGroup = 0; intCountGroup < iCountGroup; intCountGroup++)
                {
                    Visual visChild = (Visual)VisualTreeHelper.GetChild(grpOptionalEquip, intCountGroup);
                    if (visChild is Grid)
                    {
                        grdParent = (Grid)visChild;
                        iCountGridInGroup = VisualTreeHelper.GetChildrenCount(grdParent);

                        for (int intCountGrid = 0; intCountGrid < iCountGridInGroup; intCountGrid++)
                        {
                            Visual gridChild = (Visual)VisualTreeHelper.GetChild(grdParent, intCountGrid);
                            if (gridChild is Border)
                            {
                                Border visBorder = (Border)gridChild;
                                int iCountInBorder = VisualTreeHelper.GetChildrenCount(visBorder);

                                for (int intCountBorder = 0; intCountBorder < iCountInBorder; intCountBorder++)
                                {
                                    Visual borderChild = (Visual)VisualTreeHelper.GetChild(visBorder, intCountBorder);
                                    if (borderChild is ContentPresenter)
                                    {
                                        ContentPresenter visContentPresenter = (ContentPresenter)borderChild;

                                        int iCountInContentPresenter = VisualTreeHelper.GetChildrenCount(visContentPresenter);
                                        for (int intCountContentPresenter = 0; intCountContentPresenter < iCountInContentPresenter; intCountContentPresenter++)
                                        {
                                            Visual contentPresenterChild = (Visual)VisualTreeHelper.GetChild(visContentPresenter, intCountBorder);
                                            if (contentPresenterChild is Grid)
                                            {
                                                Grid visContentPresenterGrid = (Grid)contentPresenterChild;

                                                int iCountContentPresenterGrid = VisualTreeHelper.GetChildrenCount(visContentPresenterGrid);
                                                for (int intContentPresenterGrid = 0; intContentPresenterGrid < iCountContentPresenterGrid; intContentPresenterGrid++)
                                                {
                                                    Visual grdChild = (Visual)VisualTreeHelper.GetChild(visContentPresenterGrid, intContentPresenterGrid);
                                                    if (grdChild is ListBox)
                                                    {
                                                        lstSearch = new ListBox();
                                                        lstSearch = (ListBox)grdChild;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                gcGlobalConfiguration.SendLogs("End of lstFindListBox function");
                return lstSearch;
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
                return null;
            }
        }
        #endregion lstFindListBox

        #region butNewItem_Click
        /// <summary>
        /// new click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butNewItem_Click(object sender, RoutedEventArgs e)
        {
            int iItemNumber = 0;
            try
            {
                // New items are numbered from the current count, giving labels in the "Item #n"
                // form that the other handlers parse with Substring(6).
                iItemNumber = lstItems.Items.Count + 1;

                // Add new Item to Items.
                string strItem = "Item #" + iItemNumber.ToString();

                lstItems.Items.Add(strItem);

                // Create Qunatity Controls
                CreateQuantityControls(iItemNumber);
                // Set the selected item.
                lstItems.SelectedItem = strItem;

                // Enable delete button when more than one item present
                if (lstItems.Items.Count > 1)
                {
                    // Delete is enabled only when more than one item exists, so the last remaining
                    // item cannot be deleted with this button.
                    butDeleteItem.IsEnabled = true;
                }
                else
                {
                    butDeleteItem.IsEnabled = false;
                }
                gcGlobalConfiguration.SendLogs("End of button New click");
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }
        #endregion butNewItem_Click

        #region butDeleteItem_Click
        /// <summary>
        /// Delete the given Item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butDeleteItem_Click(object sender, RoutedEventArgs e)
        {
            string strItemNumber = string.Empty;
            int iCountItemToBeDeleted = 0;
            XDocument xml = null;
            DataSet dsQuotation = new DataSet();
            DataTable dtItem = null, dtOptEquipChild = null, dtOptionalEquipment = null;

            try
            {
                gcGlobalConfiguration.SendLogs("Start of button delete click");
                #region retrieve the item number to delete in list
                // The item number is parsed the same way as in butGenQuote_Click. With no
                // selection it stays 0, and no Item element in the file matches it.
                if (lstItems.SelectedIndex > -1)
                {
                    if (lstItems.SelectedItem != null)
                    {
                        strItemNumber = lstItems.SelectedItem.ToString();
                    }

                    if (!int.TryParse(strItemNumber.Substring(6), out iCountItemToBeDeleted))
                    {
                        iCountItemToBeDeleted = 0;
                    }
                }
                #endregion END

                // The item list and quantity grid are emptied before the file is read, so they are
                // rebuilt only from the file. If the temporary file does not exist, the list stays
                // empty and Delete ends up disabled.
                lstItems.Items.Clear();
                grdQuantity.Children.Clear();

                // resizing the quantity grid to 5
                grdQuantity.Height = 5;

                #region Remove the selected Item and saving file
                if (File.Exists(strTmpMELRONIXFile))
                {
                    xml = XDocument.Load(strTmpMELRONIXFile);
                    // Only Item elements whose Element text equals the parsed number are removed.
                    // The file is saved before UpdateQuotationFile reads it.
                    xml.Descendants("Item").Where(p => (string)p.Element("Element") == iCountItemToBeDeleted.ToString()).Remove();
                    xml.Save(strTmpMELRONIXFile);

                    // Update Quoation File for Renumbering along the changes
                    UpdateQuotationFile(strTmpMELRONIXFile);

                    // Regenerate the Quantity Controls
                    dsQuotation = BLL_MELRONIX.GetDataSetFromXML(strTmpMELRONIXFile);
                    if (dsQuotation.Tables.Contains("Item"))
                        dtItem = dsQuotation.Tables["Item"];
                    if (dsQuotation.Tables.Contains("OptEquipChild"))
                        dtOptEquipChild = dsQuotation.Tables["OptEquipChild"];
                    if (dsQuotation.Tables.Contains("OptionalEquipment"))
                        dtOptionalEquipment = dsQuotation.Tables["OptionalEquipment"];

                    ReGenerateQuantityControl(dtItem, dtOptEquipChild, dtOptionalEquipment);
                }
                #endregion END

                #region Regenerate the Item List
                // Selects the first rebuilt item, if any.
                if (lstItems.Items.Count > 0) lstItems.SelectedIndex = 0;
                #endregion END

                #region Enable or disable Delete Button based on the item List Count
                if (lstItems.Items.Count > 1)
                {
                    butDeleteItem.IsEnabled = true;
                }
                else
                {
                    butDeleteItem.IsEnabled = false;
                }

                #endregion END

                gcGlobalConfiguration.SendLogs("End of button delete click");
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
            finally
            {
                // The data set and its tables are disposed on every path.
                xml = null;
                if (dsQuotation != null)
                    dsQuotation.Dispose();
                if (dtItem != null)
                    dtItem.Dispose();
                if (dtOptEquipChild != null)
                    dtOptEquipChild.Dispose();
                if (dtOptionalEquipment != null)
                    dtOptionalEquipment.Dispose();
            }
        }
        #endregion butDeleteItem_Click

        #region lstCategory_SelectionChanged
        private void lstCategory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A category change clears the dependent controls and unbinds the subcategory and
                // model lists before anything is refilled.
                ClearAllControls();
                grdSizingCondition.Children.Clear();
                lstSubCategory.ItemsSource = null;

                lstModels.ItemsSource = null;

                if (lstCategory.SelectedItem != null)
                {
                    // CatId is cast directly to int, so a property of another type throws, and the
                    // exception is logged.
                    int iCatId = (int)lstCategory.SelectedItem.GetType().GetProperty("CatId").GetValue(lstCategory.SelectedItem, null);

                    FillSubCategoryListBox(iCatId);

                    GenerateSZControls();

                    blTextboxValue();
                }

                // The first subcategory is auto-selected only when blOpenFlag is false.
                if (!blOpenFlag)
                {
                    if (lstSubCategory.Items.Count > 0)
                        lstSubCategory.SelectedIndex = 0;
                }
                // These radio defaults are reset on every category change, including when nothing
                // is selected.
                rbAirCooled.IsChecked = true;
                rbWaterCooled.IsChecked = false;
                rbPGroup.IsChecked = true;
                rbEnglish.IsChecked = true;
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }
        #endregion lstCategory_SelectionChanged
        #endregion Event Handler

        #region contrls color
        // Quotation File changes when there is value in textbox
        private void DirtyBit()
        {
            // Sets the unsaved flag, hides the saved label and appends "*" to the window title.
            // Nothing here clears any of them.
            blDirtyBit = true;
            lblQuotationSave.Visibility = System.Windows.Visibility.Hidden;

            //To Display "*" for title
            this.Title = gcGlobalConfiguration.strProjectName + " - " + "*";
        }

        #region "Textbox Preset Value"
        private void blTextboxPrValue()
        {
            // These placeholder boxes are replaced by the lookups below. A name not found in
            // grdSizingCondition leaves its box unset.
            TextBox txtFlow = new TextBox();
            TextBox txtInletTemp = new TextBox();
            TextBox txtInletPressure = new TextBox();
            TextBox txtAmbientTemp = new TextBox();



            txtFlow = GetTextboxSizingCond("txtFlow", grdSizingCondition);
            txtInletTemp = GetTextboxSizingCond("txtInletTemp", grdSizingCondition);
            txtInletPressure = GetTextboxSizingCond("txtInletPressure", grdSizingCondition);
            txtAmbientTemp = GetTextboxSizingCond("txtAmbientTemp", grdSizingCondition);
            if (txtFlow != null)
                txtFlow.Text = Convert.ToString(dblPrFlow);
            if (txtInletTemp != null)
                txtInletTemp.Text = Convert.ToString(dblPrInletTemp);
            if (txtInletPressure != null)
                txtInletPressure.Text = Convert.ToString(dblPrInletPressure);
            if (txtAmbientTemp != null)
            {
                txtAmbientTemp.Text = Convert.ToString(dblPrAmbientTemp);
            }

        }
        #endregion
        #endregion
    }
}
