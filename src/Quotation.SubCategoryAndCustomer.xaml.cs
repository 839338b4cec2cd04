/*
 * Drives the quotation window's sub-category, customer and quotation actions. Choosing a
 * sub-category reads its ids from the selected list items by reflection, resets the sizing
 * defaults and shows or hides each sizing panel by which constant group holds the sizing-condition
 * id, or the category id for the last two groups, and then fills the model list. The customer
 * handlers fill the contact fields from a search dialog, clear them, and save a contact through
 * BLL_MELRONIX, then reload dsAddressBook and copy the address-book folder into local application
 * data. Switching items in lstItems writes the item being left to the temp XML before it loads the
 * chosen one, and the Word path builds cover, quotation and specification files from a saved
 * quotation XML.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.Linq;
using System.Windows.Media.Effects;
using System.Data;
using System.Net.Mail;

using PDF = iTextSharp.text;
using iTextSharp.text.pdf;
using System.Net.NetworkInformation;
using MELRONIX_Client = DalroVia.MELRONIXService;

using Microsoft.Win32;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Markup;
using MELRONIXStructure;

namespace DalroVia
{
    /// <summary>
    /// Interaction logic for Quotation.xaml
    /// </summary>    
    public partial class Quotation : Window
    {

        #region Event Handlers
        /// <summary>
        /// This method populates models, sizing condition
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstSubCategory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The category id stays 0 when no category is selected. It feeds only the group five
            // and group eight checks at the end, which test the category id rather than the
            // sizing-condition id.
            int intCategoryId = 0;
            var CategTemp = lstCategory.SelectedItem;
            // The selected category item must expose an int property named CatId, because it is
            // read by reflection. This runs before the try block, so its errors do not reach the
            // handler's error logger.
            if (CategTemp != null) intCategoryId = (int)CategTemp.GetType().GetProperty("CatId").GetValue(CategTemp, null);

            object item;
            int intId = 0;
            int intSubSizingCondition = 0;
            item = lstSubCategory.SelectedItem;
            // SubCatId goes to FillModels and to the SubCatId check in the UPP block.
            // SizingConditionGroupID picks the visibility group. Both stay 0 when nothing is
            // selected.
            if (item != null) intId = (int)item.GetType().GetProperty("SubCatId").GetValue(item, null);
            if (item != null) intSubSizingCondition = (int)item.GetType().GetProperty("SizingConditionGroupID").GetValue(item, null);

            //To set radiohutton english
            rbEnglish.IsChecked = true;
            blMostPressCheck = false;
            // A new sub-category shows its own group's sizing boxes only.
            grdSizingCondition.Children.Clear();
            // The sizing boxes are rebuilt right after the clear, so the GetLabelSZ and
            // GetTextboxSizingCond lookups below search the freshly generated children of
            // grdSizingCondition.
            GenerateSZControls();
            blTextboxValue();

            // Each sub-category change resets these values: flow 10, inlet pressure, inlet
            // temperature and ambient temperature 100 each, and pressure drop text "0".
            dblPrFlow = 10;
            dblPrInletPressure = 100;
            dblPrInletTemp = 100;
            dblPrAmbientTemp = 100;
            txtPressureDrop.Text = "0";

            // These are the defaults for every sub-category. Only the group eleven branch reverses
            // them, by hiding the unit/standard grid and showing the note.
            txtNote.Visibility = Visibility.Collapsed;
            grdUnitStandard.Visibility = Visibility.Visible;

            // Each group list is tested with Contains. Groups one, two, three, four, six, seven,
            // nine, ten and eleven take the sizing-condition id, while groups five and eight take
            // the category id.
            SubcategoryConstants subcategoryConstants = new SubcategoryConstants();
            try
            {
                gcGlobalConfiguration.SendLogs("Start of lstSubCategory click");

                //Set default sizing conditions if default subcategory, standars and model selected
                if (item != null)
                {
                    Label lblAmbientTemp = new Label();
                    // The new Label is replaced at once by the lookup result, so the variable
                    // holds whatever GetLabelSZ finds under that name in grdSizingCondition.
                    lblAmbientTemp = GetLabelSZ("lblAmbientTemp", grdSizingCondition);

                    TextBox txtAmbientTemp = new TextBox();
                    txtAmbientTemp = GetTextboxSizingCond("txtAmbientTemp", grdSizingCondition);

                    Label lblftUnit = new Label();
                    lblftUnit = GetLabelSZ("lblUnitF", grdSizingCondition);

                    // This is an else-if chain, so only the first group that contains the id
                    // applies. An id found in no group leaves every panel with the visibility it
                    // had from the previous selection.
                    if (subcategoryConstants.alSubCategoryConstantsGroupOne.Contains(intSubSizingCondition))
                    {
                        // Group one hides all five optional panels: filtration, condenser cooling,
                        // dew point, outlet flow and purge rate.
                        spFiltrationSizing.Visibility = Visibility.Hidden;
                        spCondensorCooling.Visibility = Visibility.Hidden;
                        spDewPoint.Visibility = Visibility.Hidden;
                        grdOutletFlow.Visibility = Visibility.Hidden;
                        grdPurgeRate.Visibility = Visibility.Hidden;
                    }
                    else if (subcategoryConstants.alSubCategoryConstantsGroupSeven.Contains(intSubSizingCondition))
                    {
                        spFiltrationSizing.Visibility = Visibility.Hidden;
                        spCondensorCooling.Visibility = Visibility.Hidden;

                        // Ids 12 and 2 form an if/else-if pair, but 13 has its own if, and all
                        // three check rb40. Id 12 hides rb80 and shows rb100 and rb40. Id 2 shows
                        // all three. Id 13 shows only rb40 and also hides purge rate. Any other
                        // group-seven id changes only the filtration and cooling panels, and this
                        // group never sets spDewPoint.
                        if (intSubSizingCondition == 12)
                        {
                            grdOutletFlow.Visibility = Visibility.Visible;
                            grdPurgeRate.Visibility = Visibility.Visible;
                            rb80.Visibility = Visibility.Hidden;
                            lblDewPoint.Visibility = Visibility.Visible;
                            rb100.Visibility = Visibility.Visible;
                            rb40.Visibility = Visibility.Visible;
                            rb40.IsChecked = true;

                        }
                        else if (intSubSizingCondition == 2)
                        {
                            grdOutletFlow.Visibility = Visibility.Visible;                           
                            grdPurgeRate.Visibility = Visibility.Visible;
                            rb80.Visibility = Visibility.Visible;
                            rb100.Visibility = Visibility.Visible;
                            rb40.Visibility = Visibility.Visible;
                            lblDewPoint.Visibility = Visibility.Visible;
                            rb40.IsChecked = true;
                        }
                        if (intSubSizingCondition== 13)
                        {
                            grdOutletFlow.Visibility = Visibility.Visible;
                            grdPurgeRate.Visibility = Visibility.Hidden;
                            rb80.Visibility = Visibility.Hidden;
                            rb100.Visibility = Visibility.Hidden;
                            rb40.Visibility = Visibility.Visible;
                            rb40.IsChecked = true;
                            lblDewPoint.Visibility = Visibility.Visible;

                        }
                    }
                    else if (subcategoryConstants.alSubCategoryConstantsGroupTwo.Contains(intSubSizingCondition))
                    {
                        // Group two shows condenser cooling with air-cooled checked, the "38 °F"
                        // label, the 50 °F flow row and the pressure-drop grid, and it hides dew
                        // point, outlet flow and purge rate.
                        spFiltrationSizing.Visibility = Visibility.Hidden;
                        spCondensorCooling.Visibility = Visibility.Visible;
                        lbl38F.Content = "38 °F";
                        lbl38F.Visibility = Visibility.Visible;
                        lbl50F.Visibility = Visibility.Visible;
                        txtFlow50.Visibility = Visibility.Visible;
                        rbAirCooled.Visibility = Visibility.Visible;
                        rbAirCooled.IsChecked = true;
                        rbWaterCooled.Visibility = Visibility.Visible;
                        lblCondCooling.Visibility = Visibility.Visible;
                        lblPressureDrop.Visibility = Visibility.Visible;
                        lblPressureDropUnit.Visibility = Visibility.Visible;
                        txtPressureDrop.Visibility = Visibility.Visible;
                        grdPressureDrop.Visibility = Visibility.Visible;
                        spDewPoint.Visibility = Visibility.Hidden;
                        grdOutletFlow.Visibility = Visibility.Hidden;                       
                        grdPurgeRate.Visibility = Visibility.Hidden;
                    }
                    else if (subcategoryConstants.alSubCategoryConstantsGroupNine.Contains(intSubSizingCondition))
                    {
                        // Group nine relabels lbl38F as "50 °F" and hides the second flow row and
                        // the cooling choice. It still checks air-cooled even though that button
                        // is hidden. It does not set the filtration panel, the condenser panel or
                        // grdPressureDrop.
                        lbl38F.Content = "50 °F";
                        lbl38F.Visibility = Visibility.Visible;
                        lbl50F.Visibility = Visibility.Hidden;
                        txtFlow50.Visibility = Visibility.Hidden;
                        rbAirCooled.Visibility = Visibility.Hidden;
                        rbAirCooled.IsChecked = true;
                        rbWaterCooled.Visibility = Visibility.Hidden;
                        lblCondCooling.Visibility = Visibility.Hidden;
                        lblPressureDrop.Visibility = Visibility.Visible;
                        lblPressureDropUnit.Visibility = Visibility.Visible;
                        txtPressureDrop.Visibility = Visibility.Visible;                        
                        spDewPoint.Visibility = Visibility.Hidden;
                        grdOutletFlow.Visibility = Visibility.Hidden;                        
                        grdPurgeRate.Visibility = Visibility.Hidden;
                    }
                    else if (subcategoryConstants.alSubCategoryConstantsGroupSix.Contains(intSubSizingCondition))
                    {
                        // Group six matches group two, except that water-cooled is checked instead
                        // of air-cooled and grdPressureDrop is left as it was.
                        spFiltrationSizing.Visibility = Visibility.Hidden;
                        spCondensorCooling.Visibility = Visibility.Visible;
                        lbl38F.Content = "38 °F";
                        lbl38F.Visibility = Visibility.Visible;
                        lbl50F.Visibility = Visibility.Visible;
                        txtFlow50.Visibility = Visibility.Visible;
                        rbAirCooled.Visibility = Visibility.Visible;
                        rbAirCooled.IsChecked = false;
                        rbWaterCooled.Visibility = Visibility.Visible;
                        rbWaterCooled.IsChecked = true;
                        rbWaterCooled.Visibility = Visibility.Visible;
                        lblCondCooling.Visibility = Visibility.Visible;
                        lblPressureDrop.Visibility = Visibility.Visible;
                        lblPressureDropUnit.Visibility = Visibility.Visible;
                        txtPressureDrop.Visibility = Visibility.Visible;
                        spDewPoint.Visibility = Visibility.Hidden;
                        grdOutletFlow.Visibility = Visibility.Hidden;                        
                        grdPurgeRate.Visibility = Visibility.Hidden;
                    }
                    else if (subcategoryConstants.alSubCategoryConstantsGroupThree.Contains(intSubSizingCondition))
                    {
                        // Within group three, id 5 hides filtration and unchecks all four group
                        // radio buttons. Ids 3, 4 and 15 show filtration and check rbPGroup. Any
                        // other group-three id leaves the filtration panel and its radios as they
                        // were.
                        if (intSubSizingCondition == 5) spFiltrationSizing.Visibility = Visibility.Hidden;
                        if (intSubSizingCondition == 5)
                        {
                            rbPGroup.IsChecked = false;
                            rbGGroup.IsChecked = false;
                            rbAGroup.IsChecked = false;
                            rbHGroup.IsChecked = false;

                        }
                        if (intSubSizingCondition == 3 || intSubSizingCondition == 4 || intSubSizingCondition == 15) spFiltrationSizing.Visibility = Visibility.Visible;
                        if (intSubSizingCondition  == 3 || intSubSizingCondition == 4 || intSubSizingCondition == 15) rbPGroup.IsChecked = true;

                        spCondensorCooling.Visibility = Visibility.Hidden;
                        spDewPoint.Visibility = Visibility.Hidden;
                        grdOutletFlow.Visibility = Visibility.Hidden;
                        grdPurgeRate.Visibility = Visibility.Hidden;
                    }
                    else if (subcategoryConstants.alSubCategoryConstantsGroupTen.Contains(intSubSizingCondition))
                    {
                        // Group ten matches group two's settings, except that it does not set
                        // grdPressureDrop.
                        spFiltrationSizing.Visibility = Visibility.Hidden;
                        spCondensorCooling.Visibility = Visibility.Visible;
                        lbl38F.Content = "38 °F";
                        lbl38F.Visibility = Visibility.Visible;
                        lbl50F.Visibility = Visibility.Visible;
                        txtFlow50.Visibility = Visibility.Visible;
                        rbAirCooled.Visibility = Visibility.Visible;
                        rbAirCooled.IsChecked = true;
                        rbWaterCooled.Visibility = Visibility.Visible;
                        lblCondCooling.Visibility = Visibility.Visible;
                        lblPressureDrop.Visibility = Visibility.Visible;
                        lblPressureDropUnit.Visibility = Visibility.Visible;
                        txtPressureDrop.Visibility = Visibility.Visible;
                        spDewPoint.Visibility = Visibility.Hidden;
                        grdOutletFlow.Visibility = Visibility.Hidden;
                        grdPurgeRate.Visibility = Visibility.Hidden;
                    }                    
                    else if (subcategoryConstants.alSubCategoryConstantsGroupEleven.Contains(intSubSizingCondition))
                    {
                        // Group eleven hides every sizing panel, including the unit/standard grid,
                        // and shows the note. It is the only branch that overrides the defaults
                        // set before the try.
                        grdPurgeRate.Visibility = Visibility.Hidden;
                        grdOutletFlow.Visibility = Visibility.Hidden;
                        spDewPoint.Visibility = Visibility.Hidden;
                        spFiltrationSizing.Visibility = Visibility.Hidden;
                        spCondensorCooling.Visibility = Visibility.Hidden;
                        lbl38F.Visibility = Visibility.Hidden;
                        lbl50F.Visibility = Visibility.Hidden;
                        txtFlow50.Visibility = Visibility.Hidden;
                        grdPressureDrop.Visibility = Visibility.Hidden;
                        grdUnitStandard.Visibility = Visibility.Hidden;
                        txtNote.Visibility = Visibility.Visible;
                    }
                    // Models are filled after the visibility has been set, and always with the
                    // SubCatId read above.
                    FillModels(intId);

                    //To select default model                    
                    if (!blOpenFlag)
                    {
                        // The first model is selected automatically only when blOpenFlag is false.
                        // When the flag is set, the model selection is not changed here.
                        if (lstModels.Items.Count > 0) lstModels.SelectedIndex = 0;
                    }
                    // Setting IsChecked to true when it is already true raises no Checked event.
                    // Turning it off and back on makes the radio button's Unchecked and Checked
                    // handlers run again against the newly filled models.
                    if (rbAirCooled.IsChecked == true)
                    {
                        rbAirCooled.IsChecked = false;
                        rbAirCooled.IsChecked = true;
                    }
                }
                #region "For UPP" V3
                // This chain sits outside the item null check, so it also runs with no
                // sub-category selected, when both ids are 0. It can override any visibility set
                // by the first chain.
                if (subcategoryConstants.alSubCategoryConstantsGroupFour.Contains(intSubSizingCondition))
                {
                    // A SubCatId of 78 gets the "50 °F" label. Every other sub-category in group
                    // four gets "45 °F".
                    if (intId == 78)
                    {
                        lbl38F.Content = "50 °F";
                    }
                    else
                    {
                        lbl38F.Content = "45 °F";

                    }
                    lbl38F.Visibility = Visibility.Visible;
                    lbl50F.Visibility = Visibility.Hidden;
                    txtFlow50.Visibility = Visibility.Hidden;
                    rbAirCooled.Visibility = Visibility.Hidden;
                    rbAirCooled.IsChecked = true;
                    rbWaterCooled.Visibility = Visibility.Hidden;
                    lblCondCooling.Visibility = Visibility.Hidden;
                    lblPressureDrop.Visibility = Visibility.Visible;
                    lblPressureDropUnit.Visibility = Visibility.Visible;
                    txtPressureDrop.Visibility = Visibility.Visible;
                    grdPressureDrop.Visibility = Visibility.Visible;
                    spDewPoint.Visibility = Visibility.Hidden;
                    grdOutletFlow.Visibility = Visibility.Hidden;
                    grdPurgeRate.Visibility = Visibility.Hidden;
                }
                else if (subcategoryConstants.alSubCategoryConstantsGroupFive.Contains(intCategoryId))
                {
                    lbl38F.Visibility = Visibility.Hidden;
                    lbl50F.Visibility = Visibility.Hidden;
                    txtFlow50.Visibility = Visibility.Hidden;
                    rbAirCooled.Visibility = Visibility.Hidden;
                    rbWaterCooled.Visibility = Visibility.Hidden;
                    lblCondCooling.Visibility = Visibility.Hidden;
                    lblPressureDrop.Visibility = Visibility.Hidden;
                    lblPressureDropUnit.Visibility = Visibility.Hidden;
                    txtPressureDrop.Visibility = Visibility.Hidden;
                    spDewPoint.Visibility = Visibility.Hidden;
                    grdOutletFlow.Visibility = Visibility.Hidden;
                    grdPurgeRate.Visibility = Visibility.Hidden;
                }
                else if (subcategoryConstants.alSubCategoryConstantsGroupEight.Contains(intCategoryId))
                {
                    lbl38F.Visibility = Visibility.Hidden;
                    lbl50F.Visibility = Visibility.Hidden;
                    txtFlow50.Visibility = Visibility.Hidden;
                    rbAirCooled.Visibility = Visibility.Hidden;
                    rbWaterCooled.Visibility = Visibility.Hidden;
                    lblCondCooling.Visibility = Visibility.Hidden;
                    lblPressureDrop.Visibility = Visibility.Hidden;
                    lblPressureDropUnit.Visibility = Visibility.Hidden;
                    txtPressureDrop.Visibility = Visibility.Hidden;
                    spDewPoint.Visibility = Visibility.Visible;
                    rb40.IsChecked = true;
                }
                #endregion

                // This is reached only when every step above ran without an exception.
                DirtyBit();
                gcGlobalConfiguration.SendLogs("End of lstSubCategory click");
            }
            catch (Exception ex)
            {
                // Errors are logged, not shown, so the form keeps whatever panel changes were made
                // before the failure.
                MelronixComponents.ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        #region Customer page event handlers
        /// <summary>
        /// This method will opens search customer window when the search button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                gcGlobalConfiguration.SendLogs("Start of button search click");
                // The search dialog is modal and owned by this window. The current search number
                // and name are passed in as its starting criteria.
                SearchCustomer srch = new SearchCustomer();
                srch.ShowInTaskbar = false;
                srch.Owner = this;

                srch.sg_SearchCustCode = txtSearchCustNo.Text;
                srch.sg_SearchCustName = txtSearchCustName.Text;

                srch.ShowDialog();

                // DialogResult is a nullable bool, so only an explicit true copies the fields. A
                // cancelled or closed dialog leaves the form untouched.
                if (srch.DialogResult == true)
                {
                    txtCustomerNo.Text = srch.clAddressBook.CustNo;
                    txtCustTitle.Text = srch.clAddressBook.CustTitle;
                    txtCustName.Text = srch.clAddressBook.CustName;
                    txtSalutation.Text = srch.clAddressBook.Salutation;
                    txtCompany.Text = srch.clAddressBook.Company;
                    // AppendText adds to the existing content, so the street address box is
                    // emptied first to hold only the found address.
                    rtbStreetAddress.Document.Blocks.Clear();
                    rtbStreetAddress.AppendText(srch.clAddressBook.StreetAddress);
                    txtCity.Text = srch.clAddressBook.City;
                    txtState.Text = srch.clAddressBook.State;
                    txtZIP.Text = srch.clAddressBook.ZIP;
                }
                gcGlobalConfiguration.SendLogs("End of button search click");
            }
            catch (Exception ex)
            {
                MelronixComponents.ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// This method calls clear controls function when the add contact button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butAddContact_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                gcGlobalConfiguration.SendLogs("Start of button add contact click");
                // After the fields are cleared, the "A" flag is what fbm_AddUpdateCustomer later
                // receives as its mode on save.
                ClearControlsAddressBook();
                smFlag = "A";
                butSaveContact.IsEnabled = true;
                gcGlobalConfiguration.SendLogs("End of button add contact click");
            }
            catch (Exception ex)
            {
                MelronixComponents.ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// This method clears the controls when the reset button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butReset_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                gcGlobalConfiguration.SendLogs("Start of button Reset click");

                // Reset clears the same fields that a search fills, but it leaves smFlag and the
                // save button's state unchanged.
                txtCity.Text = string.Empty;
                txtCompany.Text = string.Empty;
                txtCustName.Text = string.Empty;
                txtCustomerNo.Text = string.Empty;
                txtCustTitle.Text = string.Empty;
                txtSalutation.Text = string.Empty;
                txtState.Text = string.Empty;
                txtZIP.Text = string.Empty;
                rtbStreetAddress.Document.Blocks.Clear();
                txtCustomerNo.Focus();
                gcGlobalConfiguration.SendLogs("End of button Reset click");
            }
            catch (Exception ex)
            {
                MelronixComponents.ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// This method save the addressbook xml
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butSaveContact_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                gcGlobalConfiguration.SendLogs("Start of button save contact click");
                string sErrorMessage = string.Empty;

                // Every field is trimmed. The street address is the full text of the rich text
                // box, taken from ContentStart to ContentEnd, and trimming removes the paragraph
                // break that TextRange text ends with.
                if (ValidationAddressBook())
                {
                    cl_AddressBook = new cAddressBook(txtCustomerNo.Text.Trim(), txtCustTitle.Text.Trim(),
                                                  txtCustName.Text.Trim(), txtSalutation.Text.Trim(),
                                                  txtCompany.Text.Trim(),
                                                  new TextRange(rtbStreetAddress.Document.ContentStart, rtbStreetAddress.Document.ContentEnd).Text.Trim(),
                                                  txtCity.Text.Trim(), txtState.Text.Trim(), txtZIP.Text.Trim());

                    // A confirmation appears only when the save returns true. A false result shows
                    // nothing, but the dataset is still reloaded.
                    if (BLL_MELRONIX.fbm_AddUpdateCustomer(strXMLAddressBook, cl_AddressBook, smFlag))
                    {
                        MessageBox.Show("Record Saved", gcGlobalConfiguration.strProjectName, MessageBoxButton.OK, MessageBoxImage.Information);
                    }

                    //Set the address book xml file to dataset
                    dsAddressBook = null;
                    // The dataset is rebuilt from the address book XML, so later customer lookups
                    // include the contact just saved.
                    dsAddressBook = BLL_MELRONIX.GetDataSetFromXML(strXMLAddressBook);
                }
                // This copy runs even when validation failed or the save returned false. It
                // targets LocalApplicationData\AddressBook and creates that folder if it is
                // missing.
                string pathDoc = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                string localAppDataFolder = Path.Combine(pathDoc, "AddressBook");
                if (!Directory.Exists(localAppDataFolder))
                {
                    Directory.CreateDirectory(localAppDataFolder);
                }
                string sourcedirectory = gcGlobalConfiguration.strAddressBook;
                CopyAddressBookContent(sourcedirectory, localAppDataFolder);
                gcGlobalConfiguration.SendLogs("End of button save contact click");
            }
            catch (Exception ex)
            {
                MelronixComponents.ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }
        /// <summary>
        /// Copies only the top-level files of the source folder, not its subfolders, and overwrites
        /// files of the same name in the destination. The source path is rebuilt from each file
        /// name, which gives the same path that GetFiles returned. A missing source folder makes
        /// GetFiles throw, and that error goes to the caller's handler.
        /// </summary>
        public void CopyAddressBookContent(string sourceDirectory, string destinationDirectory)
        {
            string[] fileList = Directory.GetFiles(sourceDirectory);
            string files;
            string name;
            for (int i = 0; i < fileList.Length; i++)
            {
                files = fileList[i];
                name = Path.GetFileName(files);
                File.Copy(Path.Combine(sourceDirectory, name), Path.Combine(destinationDirectory, name), true);
            }
        }
        #endregion
        #region Quotation page event handlers

        /// <summary>
        /// This method validates the customer page controves
        /// </summary>
        /// <returns></returns>
        private bool ValidationAddressBook()
        {
            // Checks the customer number first and then the name. It stops at the first empty
            // field, focuses it and returns false.
            if (txtCustomerNo.Text.Trim() == string.Empty)
            {
                MessageBox.Show("Please enter Customer Number.", gcGlobalConfiguration.strProjectName, MessageBoxButton.OK, MessageBoxImage.Error);
                txtCustomerNo.Focus();
                return false;
            }
            else if (txtCustName.Text.Trim() == string.Empty)
            {
                MessageBox.Show("Please enter Customer Name.", gcGlobalConfiguration.strProjectName, MessageBoxButton.OK, MessageBoxImage.Error);
                txtCustName.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// This method validates the controls in quotation page
        /// </summary>
        private bool ValidationGenerateQuotation(DataTable dtCustomer)
        {
            // The checks run in this order: a customer number is present, that customer exists in
            // dtCustomer, the quantities pass, and the quotation is saved and not dirty. The first
            // failure shows a message, focuses the customer number box and returns false.
            if (txtCustomerNo.Text.Trim() == string.Empty)
            {
                MessageBox.Show("Select Customer.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                txtCustomerNo.Focus();
                return false;
            }

            // A null or empty customer table is treated as an address book with no saved
            // customers.
            if (dtCustomer != null && dtCustomer.Rows.Count > 0)
            {
                // Single quotes are doubled for the DataTable.Select filter syntax. For example,
                // O'Neil becomes CustNo = 'O''Neil'. Any count above 0 passes.
                int iCount = dtCustomer.Select(string.Format("CustNo = '{0}'", txtCustomerNo.Text.Trim().Replace("'", "''"))).Count();

                if (iCount <= 0)
                {
                    MessageBox.Show("Customer number " + txtCustomerNo.Text.Trim() + " is not valid.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    txtCustomerNo.Focus();
                    return false;
                }
            }
            else
            {
                MessageBox.Show("Please save the customer in address book.", gcGlobalConfiguration.strProjectName, MessageBoxButton.OK, MessageBoxImage.Error);
                txtCustomerNo.Focus();
                return false;
            }

            if (!ValidateQuantity()) return false;

            // Passing needs both a saved file name and a clear blDirtyBit, so edits made since the
            // last save block generation.
            if (strSavedMELRONIXFile == string.Empty || blDirtyBit)
            {
                MessageBox.Show("Please save the quotation.", gcGlobalConfiguration.strProjectName, MessageBoxButton.OK, MessageBoxImage.Error);
                txtCustomerNo.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// This method opens the quotation data from temp xml when the item is clicked in listbox item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataSet dsTempMELRONIXFile = new DataSet();
            DataTable dtItem = null,
                dtOptEquipChild = null,
                dtOptionalEquipment = null,
                dtMasterDataTemp = null;

            try
            {
                gcGlobalConfiguration.SendLogs("Start of lstItem click");

                string strItem = string.Empty;
                int intItem = 0;
                // Nothing runs when there is no selection, for example after the item list is
                // cleared, because SelectedIndex is then -1.
                if (lstItems.SelectedIndex > -1)
                {
                    var selItem = lstItems.SelectedItem;
                    if (selItem != null)
                    {
                        strItem = selItem.ToString();
                    }
                    // The number is taken from the item text after its first six characters. For
                    // example, "ABCDEF12" gives 12, and a non-numeric remainder gives 0. Text
                    // shorter than six characters makes Substring throw, and that error goes to
                    // the catch below.
                    if (!int.TryParse(strItem.Substring(6), out intItem)) intItem = 0;

                    if (e.RemovedItems.Count > 0)
                    {
                        // The item being left is written to the temp XML with mode "I" before the
                        // new one is read, so its edits survive the switch. An item number of 0 is
                        // not written.
                        object[] removedItems = (object[])e.RemovedItems;
                        if (removedItems != null)
                        {
                            string strRItem = removedItems[0].ToString();
                            int intRItem = 0;
                            if (!int.TryParse(strRItem.Substring(6), out intRItem)) intRItem = 0;
                            if (intRItem > 0) ManipulateQuoteXML(intRItem.ToString(), "I");
                        }
                    }

                    // Without a temp file nothing is loaded, but the item label and the textbox
                    // state below are still updated.
                    if (File.Exists(strTmpMELRONIXFile))
                    {
                        dsTempMELRONIXFile = BLL_MELRONIX.GetDataSetFromXML(strTmpMELRONIXFile);
                        if (dsTempMELRONIXFile != null)
                        {
                            if (dsTempMELRONIXFile.Tables.Contains("Item")) dtItem = dsTempMELRONIXFile.Tables["Item"];
                            if (dsTempMELRONIXFile.Tables.Contains("OptEquipChild")) dtOptEquipChild = dsTempMELRONIXFile.Tables["OptEquipChild"];
                            if (dsTempMELRONIXFile.Tables.Contains("OptionalEquipment")) dtOptionalEquipment = dsTempMELRONIXFile.Tables["OptionalEquipment"];
                            if (dsTempMELRONIXFile.Tables.Contains("MasterData")) dtMasterDataTemp = dsTempMELRONIXFile.Tables["MasterData"];

                            // Element is compared as text. An item already in the temp XML is
                            // loaded from it. Otherwise, unless blOpenFlag is set, the category
                            // handler reruns to give the new item fresh defaults.
                            if (dtItem.Select(string.Format("Element='{0}'", intItem.ToString())).Count() > 0)
                            {
                                OpenQuotationItem(dtItem, dtOptEquipChild, dtOptionalEquipment, intItem.ToString(), dtMasterDataTemp);
                            }
                            else
                            {
                                if (!blOpenFlag)
                                    lstCategory_SelectionChanged(sender, e);
                            }
                        }
                    }
                    // The label found for this item number shows the full list text of the item.
                    Label lblItemNo = GetLabel(intItem, "lblItemNo");
                    if (lblItemNo != null)
                        lblItemNo.Content = strItem;
                    EnableDisableTextbox(intItem);
                    gcGlobalConfiguration.SendLogs("End of lstItem click");
                }
            }
            catch (Exception ex)
            {
                MelronixComponents.ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
            finally
            {
                // The temp dataset and any tables taken from it are disposed whether the load
                // succeeded or failed.
                if (dsTempMELRONIXFile != null) dsTempMELRONIXFile.Dispose();
                if (dtItem != null) dtItem.Dispose();
                if (dtOptEquipChild != null) dtOptEquipChild.Dispose();
                if (dtOptionalEquipment != null) dtOptionalEquipment.Dispose();
                if (dtMasterDataTemp != null) dtMasterDataTemp.Dispose();
            }
        }

        /// <summary>
        /// This method generates the quotation word document
        /// </summary>
        /// <param name="sl_QuotationXML"></param>
        private void GenerateQuotationDocument(string sl_QuotationXML)
        {
            DataTable dtItem = null,
               dtOptEquipChild = null,
               dtOptionalEquipment = null,
               dtMasterData = null;
            DataSet dsQuotationXML = null,
                    dsAddressBookXML = null;
            // Word is started before the try, so the finally block quits it on every path once the
            // try has been entered.
            Microsoft.Office.Interop.Word.Application winword = new Microsoft.Office.Interop.Word.Application();
            winword.Visible = false;
            gcGlobalConfiguration.SendLogs("Open GenerateQuotationDocument");
            WordDocumentGeneration objWordGen = new WordDocumentGeneration();

            try
            {
                gcGlobalConfiguration.SendLogs("Start of GenerateQuotationDocument");
                // Each part file is named from the quotation number by plain string joining. For
                // example, quotation Q100 gives strQuotationDocumentPath + "Q100 CoverPage.doc",
                // so the configured path must already end with a separator.
                strCoverPage = gcGlobalConfiguration.strQuotationDocumentPath + txtQuotation.Text.Trim() + " CoverPage.doc";
                strQuotation = gcGlobalConfiguration.strQuotationDocumentPath + txtQuotation.Text.Trim() + " QuotationPage.doc";
                strSpecification = gcGlobalConfiguration.strQuotationDocumentPath + txtQuotation.Text.Trim() + " SpecificationPage.doc";

                // The full document path is set only when the configured folder exists. Otherwise
                // strFullQuotationDoc keeps whatever value it held before. The folder has no
                // separator at its end, so one is put between, as SaveQuotation does.
                if (Directory.Exists(dsSettings.Tables[0].Rows[0]["Config"].ToString()))
                {
                    strFullQuotationDoc = dsSettings.Tables[0].Rows[0]["Config"].ToString() + "\\" + txtQuotation.Text.Trim() + ".doc";
                }

                // Earlier copies are deleted first, so the page builders write fresh files.
                if (File.Exists(strCoverPage)) File.Delete(strCoverPage);
                if (File.Exists(strQuotation)) File.Delete(strQuotation);
                if (File.Exists(strSpecification)) File.Delete(strSpecification);
                if (File.Exists(strFullQuotationDoc)) File.Delete(strFullQuotationDoc);

                //Get the items from xml file
                dsQuotationXML = BLL_MELRONIX.GetDataSetFromXML(sl_QuotationXML);
                // The address book is loaded together with the quotation because the cover page is
                // built from both.
                dsAddressBookXML = BLL_MELRONIX.GetDataSetFromXML(strXMLAddressBook);

                // A table missing from the XML leaves its variable null. Item rows must exist for
                // the sort below.
                if (dsQuotationXML.Tables.Contains("Item")) dtItem = dsQuotationXML.Tables["Item"];
                if (dsQuotationXML.Tables.Contains("OptEquipChild")) dtOptEquipChild = dsQuotationXML.Tables["OptEquipChild"];
                if (dsQuotationXML.Tables.Contains("OptionalEquipment")) dtOptionalEquipment = dsQuotationXML.Tables["OptionalEquipment"];
                if (dsQuotationXML.Tables.Contains("MasterData")) dtMasterData = dsQuotationXML.Tables["MasterData"];
                // Items are sorted by Element ascending, read as a number (the file holds it as
                // text), so every page lists them in item-number order whatever their order in the XML.
                DataTable dtSort = dtItem.AsEnumerable().OrderBy(drItem => Convert.ToInt32(drItem["Element"])).CopyToDataTable();

                // All three pages are built in the same Word instance, in order: cover, quotation,
                // specification. The cover also receives the result of CheckNetLISTAmountQuote.
                objWordGen.AddCoverPage(winword, dtMasterData, dtSort, dsSettings.Tables[0], dsAddressBookXML, strCoverPage, CheckNetLISTAmountQuote());
                objWordGen.AddQuotationPage(winword, dtSort, dtOptionalEquipment, dtOptEquipChild, dsSettings.Tables[0], strQuotation);
                objWordGen.AddSpecificationPage(winword, dtSort, dtOptionalEquipment, dtOptEquipChild, strSpecification);
                gcGlobalConfiguration.SendLogs("End of GenerateQuotationDocument");
            }
            catch (Exception ex)
            {
                MelronixComponents.ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
                // The caller must not show the preview of documents that were not made.
                throw;
            }
            finally
            {
                if (objWordGen != null) objWordGen = null;
                if (dsQuotationXML != null) dsQuotationXML.Dispose();
                if (dsAddressBookXML != null) dsAddressBookXML.Dispose();
                if (dtItem != null) dtItem.Dispose();
                if (dtOptEquipChild != null) dtOptEquipChild.Dispose();
                if (dtOptionalEquipment != null) dtOptionalEquipment.Dispose();
                if (dtMasterData != null) dtMasterData.Dispose();

                gcGlobalConfiguration.SendLogs("End of GenerateQuotationDocument");
                // Passing Missing.Value for all three Quit arguments leaves Word's default save
                // and format behaviour in place.
                object missing = System.Reflection.Missing.Value;
                object saveOption = System.Reflection.Missing.Value;
                object originalFormat = System.Reflection.Missing.Value;
                winword.Quit(ref missing, ref saveOption, ref originalFormat);

                // This releases the runtime's reference to the Word COM object, and GC.Collect
                // then clears any wrappers that are still held.
                if (System.Runtime.InteropServices.Marshal.IsComObject(winword)) System.Runtime.InteropServices.Marshal.ReleaseComObject(winword);
                GC.Collect();
            }
        }

        #endregion
        /// <summary>
        /// This method clear the controls when the new quotation button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butNewQuotation_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                gcGlobalConfiguration.SendLogs("Start of button new quotation click");
                int itemCount = lstItems.Items.Count;
                // The title becomes the project name followed by " - " with no quotation number.
                txtQuotation.Text = string.Empty;
                Title = gcGlobalConfiguration.strProjectName + " - " + txtQuotation.Text;

                // The temp file is deleted so that the item-selection handler cannot reload items
                // from the previous quotation.
                if (File.Exists(strTmpMELRONIXFile)) File.Delete(strTmpMELRONIXFile);
                // The quantity grid is emptied and shrunk to a height of 5 before the new item
                // adds its own row.
                grdQuantity.Children.Clear();
                grdQuantity.Height = 5;

                // The list is cleared before the new-item handler runs, so the new item starts an
                // empty list. After NewQuotation, Save As stays disabled until the quotation is
                // saved.
                lstItems.Items.Clear();
                butNewItem_Click(sender, e);
                NewQuotation();
                butSaveAs.IsEnabled = false;
                gcGlobalConfiguration.SendLogs("End of button new quotation click");
            }
            catch (Exception ex)
            {
                MelronixComponents.ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }
        #endregion
    }
}
