/*
 * Runs the quotation window: loading the address book and settings from XML, moving from a
 * category to a subcategory to a model list, and showing the chosen model's image, specification
 * text and optional equipment. Choosing a model calls ModelDetails, which builds one group box
 * with a multi-select list for each optional-equipment type except dew point, then calls
 * SpecificationDtls to write the specification text and set the selected item's price labels. Each
 * item keeps two labels: lblTmpBasePrice holds the plain number used for arithmetic, and
 * lblBasePrice shows it as a dollar string. The dew-point radio buttons and SpecificationDtls add
 * to that number and then refresh the displayed figure. The fields carry state between these
 * steps, such as dblOptionalEquipmentPrice, blOpenFlag and the three dew-point lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.IO;
using MELRONIXStructure;
using System.Data;
using BLL_MELRONIXClient;
using System.Windows.Markup;
using System.Globalization;
using Paragraph = System.Windows.Documents.Paragraph;
using PdfSharp.Pdf.IO;
namespace DalroVia
{
    /// <summary>
    /// Interaction logic for Quotation.xaml
    /// </summary>
    /// 
    public partial class Quotation : Window
    {
        #region Properties
        /// <summary>
        /// Created in the constructor with the logger path; every database and XML read in this
        /// window goes through it.
        /// </summary>
        BLL_MELRONIXClient.BLL_MELRONIX BLL_MELRONIX;
        private bool blClose = false;
        GlobalModule gcGlobalConfiguration = new GlobalModule();
        string strCoverPage = string.Empty;
        string strQuotation = string.Empty;
        string strSpecification = string.Empty;
        string strFullQuotationDoc = string.Empty;
        string strZEKSFile = string.Empty;
        /// <summary>
        /// When true, SpecificationDtls does not add dblOptionalEquipmentPrice to the item's base
        /// price.
        /// </summary>
        bool blOpenFlag = false;
        string strXMLOpenQuoteFile = string.Empty;
        string strTmpMELRONIXFile = string.Empty;
        string strSavedMELRONIXFile = string.Empty;
        bool blEncExl = false;
        DataSet dsAddressBook;
        DataSet dsSettings;
        string strXMLAddressBook = string.Empty;
        string strXMLSettings = string.Empty;
        string smFlag = string.Empty;
        cAddressBook cl_AddressBook;
        System.Data.DataTable dtEncExl;
        List<cQuantity> liQuantity = new List<cQuantity>();
        bool blDirtyBit = false;
        bool blIncExlItem = false;
        /// <summary>
        /// Set while OptionalEquipmentChanged deselects a removal head condenser that was just
        /// refused under air cooling, so that the removal it raises deducts no price.
        /// </summary>
        bool blRemovalHeadRefused = false;
        string strMainQuotationNo = string.Empty;
        /// <summary>
        /// Running optional-equipment total. ModelDetails, DisposeControls and Window_Loaded reset
        /// it to 0, and SpecificationDtls adds it to the item's base price.
        /// </summary>
        double dblOptionalEquipmentPrice = 0;
        bool blItemChanged = false;


        string strtxtszflow50 = "";
        string strtxtszflow38 = "";

        bool blFlagszflow50 = false;
        bool blFlagszflow38 = false;
        bool blMetricChecked = false;
        bool blMostPressCheck = false;
        bool blKeyPressed = false;
        /// <summary>
        /// Each dew-point list is read by AddDewPointPrice and SubtractDewPointPrice, which take
        /// the price from index 2 and only when the list has more than three entries. ModelDetails
        /// clears all three before it reads a model's equipment rows.
        /// </summary>
        public System.Collections.ArrayList alDewPoint40=new System.Collections.ArrayList();
        public System.Collections.ArrayList alDewPoint80 = new System.Collections.ArrayList();
        public System.Collections.ArrayList alDewPoint100 = new System.Collections.ArrayList();

        double dblPrFlow = 10;
        double dblPrInletTemp = 100;
        double dblPrAmbientTemp = 100;
        double dblPrInletPressure = 100;
        #endregion
        public Quotation()
        {
            InitializeComponent();
            // The constructor builds the business-layer object right away, so the data calls in
            // Window_Loaded can use it.
            BLL_MELRONIX = new BLL_MELRONIXClient.BLL_MELRONIX(gcGlobalConfiguration.strLoggerPath);
        }

        /// <summary>
        /// Empties every address-book input, including both search boxes and the street-address
        /// rich text, puts focus on the customer-number box and turns the save-contact button back
        /// on. Any exception is logged instead of thrown.
        /// </summary>
        private void ClearControlsAddressBook()
        {
            try
            {
                txtCustomerNo.Text = string.Empty;
                txtCustName.Text = string.Empty;
                txtCustTitle.Text = string.Empty;
                txtCompany.Text = string.Empty;
                txtCity.Text = string.Empty;
                txtSalutation.Text = string.Empty;
                txtState.Text = string.Empty;
                txtZIP.Text = string.Empty;
                txtSearchCustName.Text = string.Empty;
                txtSearchCustNo.Text = string.Empty;
                rtbStreetAddress.Document.Blocks.Clear();
                txtCustomerNo.Focus();
                butSaveContact.IsEnabled = true;
            }
            catch (Exception e)
            {
                MelronixComponents.ErrorLogger.LogError(e, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            {
                try
                {
                    gcGlobalConfiguration.SendLogs("Start Quotation Window Loaded");



                    ////To Remove rich text box space

                    Style style = new Style(typeof(Paragraph));
                    // Each press of Enter in a RichTextBox starts a new Paragraph, and paragraphs
                    // have a default margin, so a zero-margin style stops blank gaps from
                    // appearing between street-address lines.
                    style.Setters.Add(new Setter(Paragraph.MarginProperty, new Thickness(0)));
                    rtbStreetAddress.Resources.Add(typeof(Paragraph), style);

                    // The scroll viewer is sized once from the window size at load time, so later
                    // resizes of the window don't change it.
                    scvMain.Height = (this.Height - 45);
                    scvMain.Width = (this.Width - 8);

                    // strXMLTmpPath is joined by plain concatenation, so it must end with a
                    // separator. A temporary file left from an earlier session is deleted further
                    // down.
                    strTmpMELRONIXFile = gcGlobalConfiguration.strXMLTmpPath + "ZEKSTmpFile.xml";
                    // strMELRONIXLocalRepository is joined by plain string concatenation, so it must
                    // end with a path separator or the folder name runs into it.
                    strXMLSettings = System.IO.Path.Combine(gcGlobalConfiguration.strMELRONIXLocalRepository + "AddressBook\\") + "Settings.xml";
                    strXMLAddressBook = System.IO.Path.Combine(gcGlobalConfiguration.strMELRONIXLocalRepository + "AddressBook\\") + "AddressBook.xml";
                    // Both datasets are loaded once here and kept in fields for the rest of the
                    // window's life.
                    dsAddressBook = BLL_MELRONIX.GetDataSetFromXML(strXMLAddressBook);
                    dsSettings = BLL_MELRONIX.GetDataSetFromXML(strXMLSettings);

                    if (System.IO.File.Exists(strTmpMELRONIXFile))
                        System.IO.File.Delete(strTmpMELRONIXFile);

                    ClearControlsAddressBook();
                    FillCategoryListBox();
                    Title = gcGlobalConfiguration.strProjectName + " - " + txtQuotation.Text;
                    // This step needs the load event's sender and arguments. The
                    // optional-equipment total is then reset to 0 before NewQuotation runs.
                    butNewItem_Click(sender, e);
                    dblOptionalEquipmentPrice = 0;

                    NewQuotation();
                    butSaveAs.IsEnabled = false;
                    gcGlobalConfiguration.SendLogs("End Quotation Window Loaded");
                }
                catch (Exception err)
                {
                    MelronixComponents.ErrorLogger.LogError(err, gcGlobalConfiguration.strErrorLoggerPath);
                }
            }
        }
        /// <summary>
        /// Binds the category list straight to the business layer's result. Choosing a category
        /// then leads to FillSubCategoryListBox and FillModels.
        /// </summary>
        private void FillCategoryListBox()
        {

            try
            {
                lstCategory.ItemsSource = BLL_MELRONIX.FillCategoryListBox(gcGlobalConfiguration.strConnectionString);
            }
            catch (Exception err)
            {
                MelronixComponents.ErrorLogger.LogError(err, gcGlobalConfiguration.strErrorLoggerPath);
            }

        }

        /// <summary>
        /// Rebinds the subcategory list for the given category id and replaces whatever it showed
        /// before.
        /// </summary>
        private void FillSubCategoryListBox(int il_CatID)
        {
            try
            {
                lstSubCategory.ItemsSource = BLL_MELRONIX.FillSubCategoryListBox(gcGlobalConfiguration.strConnectionString, il_CatID);
            }
            catch (Exception err)
            {
                MelronixComponents.ErrorLogger.LogError(err, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Loads the models for il_SubCatID and picks a database ORDER BY expression from the
        /// selected category and subcategory ids. The ids are read by reflection from the selected
        /// items' CatId and SubCatId properties. A value that doesn't parse becomes 0, and a
        /// missing property throws, which the catch logs.
        /// </summary>
        private void FillModels(int il_SubCatID)
        {
            try
            {
                string strOrderBy = string.Empty;
                int intCatId = 0, intSubCatId = 0;
                var selectedItemCat = lstCategory.SelectedItem;
                if (selectedItemCat != null)
                {
                    if (!Int32.TryParse(selectedItemCat.GetType().GetProperty("CatId").GetValue(selectedItemCat, null).ToString(), out intCatId))
                        intCatId = 0;
                }
                var selectedItemSubCat = lstSubCategory.SelectedItem;
                if (selectedItemSubCat != null)
                {
                    if (!Int32.TryParse(selectedItemSubCat.GetType().GetProperty("SubCatId").GetValue(selectedItemSubCat, null).ToString(), out intSubCatId))
                        intSubCatId = 0;
                }
                // Category 3 is checked on its own. Because it matches none of the later 6/4/1/5
                // chain, the order chosen here is kept. If no branch matches, the empty string is
                // passed on as the order.
                if (intCatId == 3)
                {
                    if (intSubCatId == 17)
                    {
                        // Removes a fixed prefix and converts the rest to an integer, so models
                        // sort by number (e.g. 9 before 10) rather than by text.
                        strOrderBy = "Cint(REPLACE(productname, \"zha\", \"\")) ";
                    }
                    else if (intSubCatId == 18)
                    {
                        strOrderBy = "Cint(REPLACE(productname, \"zba\", \"\")) ";
                    }
                    else
                    {
                        // Sorts on every character but the last three, as an integer, then on
                        // those last three. A name "250abc" sorts by 250, then by "abc".
                        strOrderBy = "Cint(Mid(ProductName, 1, len(ProductName)-3)), right(ProductName, 3) ";
                    }


                }
                if (intCatId == 6)
                {
                    strOrderBy = "ProductName";
                }
                else if (intCatId == 4)
                {
                    if (intSubCatId == 53)
                    {
                        strOrderBy = "Cint(Mid(ProductName, 1, len(ProductName)-3)), right(ProductName, 3) ";
                    }
                    else if (intSubCatId == 63)
                    {
                        strOrderBy = "Cint(REPLACE(productname, \"zff\", \"\")) ";
                    }
                    else
                    {
                        // Here the number starts at the fourth character and the tie-breaker is
                        // the first three characters, the mirror image of the suffix layout above.
                        strOrderBy = "Cint(Mid(ProductName, 4, len(ProductName)-3)), left(ProductName, 3) ";
                    }

                }
                else if (intCatId == 1)
                {
                    if (intSubCatId == 1 || intSubCatId == 2)
                    {
                        strOrderBy = "Cint(Mid(ProductName, 1, len(ProductName)-3)), right(ProductName, 3) ";
                    }
                    else if (intSubCatId == 3)
                    {
                        // Same pattern as the three-character suffix, but these subcategories end
                        // in four characters.
                        strOrderBy = "Cint(Mid(ProductName, 1, len(ProductName)-4)), right(ProductName, 4) ";
                    }
                    else if (intSubCatId == 68)
                    {
                        strOrderBy = "Cint(Mid(ProductName, 1, len(ProductName)-4)), right(ProductName, 4) ";
                    }
                    else
                    {
                        strOrderBy = "ProductName";
                    }
                }
                else if (intCatId == 5)
                {
                    if (intSubCatId == 4 || intSubCatId == 5)
                    {
                        strOrderBy = "Cint(Mid(ProductName, 1, len(ProductName)-3)), right(ProductName, 3) ";
                    }
                    else if (intSubCatId == 6)
                    {
                        strOrderBy = "Cint(Mid(ProductName, 1, len(ProductName)-4)), right(ProductName, 4) ";
                    }
                    else
                    {
                        strOrderBy = "ProductName";
                    }
                }
                lstModels.ItemsSource = BLL_MELRONIX.FillModels(gcGlobalConfiguration.strConnectionString, il_SubCatID, strOrderBy);
                // Clears the previous model's picture, since no model in the new list is selected
                // yet.
                imgModelImage.Source = null;
            }
            catch (Exception err)
            {
                MelronixComponents.ErrorLogger.LogError(err, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }
        /// <summary>
        /// Maps the dew-point radio buttons to 1, 2 or 3, checked in that order. It returns 0 when
        /// none is checked.
        /// </summary>
        private int blGetDewpoint()
        {
            int intDewPoint = 0;

            if (rb40.IsChecked == true)
            {
                intDewPoint = 1;
            }
            else if (rb80.IsChecked == true)
            {
                intDewPoint = 2;
            }
            else if (rb100.IsChecked == true)
            {
                intDewPoint = 3;
            }

            return intDewPoint;
        }

        private void rb40_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Sizing conditions are refreshed before the dew-point price is added, on every
                // one of the three dew-point handlers.
                blGetSizingCondition();
                AddDewPointPrice(rb40, alDewPoint40);
            }
            catch (Exception err)
            {
                MelronixComponents.ErrorLogger.LogError(err, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        private void rb80_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                blGetSizingCondition();
                AddDewPointPrice(rb80, alDewPoint80);
            }
            catch(Exception err)
            {
                MelronixComponents.ErrorLogger.LogError(err, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        private void rb100_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                blGetSizingCondition();
                AddDewPointPrice(rb100, alDewPoint100);
            }
            catch (Exception err)
            {
                MelronixComponents.ErrorLogger.LogError(err, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Takes a dew-point option's price off the selected item's base price, but only while its
        /// radio button is unchecked. It is the reverse of AddDewPointPrice and uses the same
        /// index-2 price and the same more-than-three-entries guard.
        /// </summary>
        private void SubtractDewPointPrice(RadioButton rbDewPoint, System.Collections.ArrayList alDewPoint)
        {
            int intSelectedItemNo = GetSelectedItemNo();
            double dblPrice = 0;
            double dblBasePrice = 0;
            if (rbDewPoint.IsChecked == false)
            {
                if (alDewPoint.Count > 3)
                {
                    if (!Double.TryParse(alDewPoint[2].ToString(), out dblPrice))
                        dblPrice = 0;
                    Label lblTmpBasePrice = GetLabel(intSelectedItemNo, "lblTmpBasePrice");

                    if (lblTmpBasePrice != null)
                    {
                        if (!Double.TryParse(lblTmpBasePrice.Content.ToString(), out dblBasePrice))
                            dblBasePrice = 0;

                        // The plain label keeps a "0.00" number for the next calculation, and the
                        // display label gets "$ " with invariant grouping. 1350 minus 150 gives
                        // "1200.00" and "$ 1,200.00".
                        lblTmpBasePrice.Content = (dblBasePrice - dblPrice).ToString("0.00");
                        Label lblBasePrice = GetLabel(intSelectedItemNo, "lblBasePrice");
                        lblBasePrice.Content = "$ " + (dblBasePrice - dblPrice).ToString("#,0.00", CultureInfo.InvariantCulture);
                        RefreshCalculation();
                    }
                }
            }
        }

        /// <summary>
        /// Adds the checked dew-point option's price to the selected item's base price. If the list
        /// has three or fewer entries, or the item has no lblTmpBasePrice label, nothing changes. A
        /// price that doesn't parse adds 0.
        /// </summary>
        private void AddDewPointPrice(RadioButton rbDewPoint, System.Collections.ArrayList alDewPoint)
        {
            int intSelectedItemNo = GetSelectedItemNo();
            double dblPrice = 0;
            double dblBasePrice = 0;
            if (rbDewPoint.IsChecked == true)
            {
                if (alDewPoint.Count > 3)
                {
                    if (!Double.TryParse(alDewPoint[2].ToString(), out dblPrice))
                        dblPrice = 0;
                    Label lblTmpBasePrice = GetLabel(intSelectedItemNo, "lblTmpBasePrice");

                    if (lblTmpBasePrice != null)
                    {
                        if (!Double.TryParse(lblTmpBasePrice.Content.ToString(), out dblBasePrice))
                            dblBasePrice = 0;

                        // Base 1200.00 plus a dew-point price of 150 stores "1350.00" and shows "$
                        // 1,350.00". RefreshCalculation then runs with the new figure.
                        lblTmpBasePrice.Content = (dblBasePrice + dblPrice).ToString("0.00");
                        Label lblBasePrice = GetLabel(intSelectedItemNo, "lblBasePrice");
                        lblBasePrice.Content = "$ " + (dblBasePrice + dblPrice).ToString("#,0.00", CultureInfo.InvariantCulture);
                        RefreshCalculation();
                    }
                }
            }
        }

        /// <summary>
        /// Loads a model's specification rows, shows its image, rebuilds the optional-equipment
        /// panel and fills the specification text. The two DataTables are disposed in finally,
        /// whether the work succeeds or fails.
        /// </summary>
        private void ModelDetails(int intModelID)
        {
            int intModelTotalSize = 0;
            int intLeft = 0;
            int intTop = 0;
            int intRight = 0;
            int intBottom = 0;
            string strOptEquipType;
            string strDATPath = string.Empty;
            string strXMLDocURI;
            string strAssPartNo = "'";
            int intGroupBoxCounter = 0;

            string strApprovedDrwPath=string.Empty;
            string strXMLPath = string.Empty;
            double dblDispPressDrop = 0.0;
            int intSelectedGroup = 0;

            System.Data.DataTable dtOptionalEquipment = null;
            System.Data.DataTable dtSpecifications = null;
            try
            {
                gcGlobalConfiguration.SendLogs("Start ModelDetails");
                // The specification query also takes the current condenser id, so the rows can
                // differ with the condenser setting.
                dtSpecifications = BLL_MELRONIX.ModelDetails(gcGlobalConfiguration.strConnectionString, intModelID, blGetCondensorId());
                if (dtSpecifications.Rows.Count > 0)
                {
                    ////This section is to display the model image
                    strDATPath = dtSpecifications.Rows[0]["ImagePath"].ToString();
                    if (strDATPath.Trim() != string.Empty)
                    {
                        // The stored image path is cut from the first "ZeksDocument" onward and
                        // put under the local XML data folder. A path without that text makes
                        // Substring throw, and the catch skips the rest of this model's details.
                        strXMLDocURI = gcGlobalConfiguration.strXMLDataPath + strDATPath.Substring(strDATPath.IndexOf("ZeksDocument"), strDATPath.Length - strDATPath.IndexOf("ZeksDocument"));
                        if (File.Exists(strXMLDocURI))
                        {
                            imgModelImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(strXMLDocURI, UriKind.RelativeOrAbsolute));
                        }
                    }

                    ListBox lstOptions;
                    dtOptionalEquipment = BLL_MELRONIX.DistinctOEID(gcGlobalConfiguration.strConnectionString, intModelID);
                    // The panel width goes back to its base of 10 before any boxes are added.
                    // CreateOptionalEquipment then widens it by 260 for each box.
                    grdOptionalEqui.Children.Clear();
                    dblOptionalEquipmentPrice = 0;
                    grdOptionalEqui.Width = 10;
                    alDewPoint100.Clear();
                    alDewPoint80.Clear();
                    alDewPoint40.Clear();
                    foreach (DataRow dr in dtOptionalEquipment.Rows)
                    {
                        // A type id that doesn't parse becomes 0. That id also names the created
                        // controls.
                        if (!Int32.TryParse(dr["Type"].ToString(), out intSelectedGroup))
                            intSelectedGroup = 0;
                        strOptEquipType = dr["OptionalEquipmentType"].ToString();
                        if (strOptEquipType.ToUpper() != "DEW POINT")
                        {
                            // Boxes are placed left to right 253 apart, with top, right and bottom
                            // margins left at 0. With three types, the left margins are 0, 253 and
                            // 506, and the panel width is 10 + 3 × 260 = 790.
                            lstOptions = CreateOptionalEquipment(strOptEquipType, 250, intLeft, intTop, intRight, intBottom, intGroupBoxCounter, intSelectedGroup);
                            if (lstOptions != null)
                            {
                                // The position and counter only move forward when a box was
                                // actually created. A failed creation returns null and leaves no
                                // gap.
                                intLeft = intLeft + 250 + 3;
                                FillOptionalEquipDetails(lstOptions, intModelID, intSelectedGroup, strAssPartNo);
                                intGroupBoxCounter++;
                            }
                        }
                        else if (strOptEquipType.ToUpper() == "DEW POINT")
                        {
                            // Dew-point equipment gets no list box. Its data is filled with a null
                            // list and an empty part number, and the radio buttons show it
                            // instead.
                            FillOptionalEquipDetails(null, intModelID,  intSelectedGroup, "");
                        }
                    }
                    // This runs after all option lists are filled, so SpecificationDtls adds the
                    // optional-equipment total built up during that fill.
                    tbSpecification.Text = SpecificationDtls(dtSpecifications);

                    gcGlobalConfiguration.SendLogs("End ModelDetails");
                }
            }
            catch (Exception err)
            {
                MelronixComponents.ErrorLogger.LogError(err, gcGlobalConfiguration.strErrorLoggerPath);
            }
            finally
            {
                if (dtOptionalEquipment != null)
                    dtOptionalEquipment.Dispose();
                if (dtSpecifications != null)
                    dtSpecifications.Dispose();
            }
        }

        /// <summary>
        /// Builds one optional-equipment list inside a fixed-height group box, adds it to
        /// grdOptionalEqui and widens that grid. The list allows multiple selections and reports
        /// changes to OptionalEquipmentChanged. On any error it logs and returns null.
        /// </summary>
        private ListBox CreateOptionalEquipment(string strOptEquipType, int intSize, int intLeft,
                                int intTop, int intRight, int intBottom, int intGroupBoxCounter, int intOptEquipTypeID)
        {
            try
            {
                gcGlobalConfiguration.SendLogs("Start CreateOptionalEquipment");
                string strOptEquipName = strOptEquipType;
                Grid gOutTemp = new Grid();
                gOutTemp.Margin = new Thickness(0, 0, 0, 0);

                //Create Optional Equipment Listbox
                ListBox lstOptions = new ListBox();
                lstOptions.Margin = new Thickness(0, 0, 0, 0);
                lstOptions.Width = (intSize) - 10;
                lstOptions.Height = 142;
                lstOptions.FontFamily = new FontFamily("Arial");
                lstOptions.FontSize = 12;
                lstOptions.FontWeight = FontWeights.Normal;
                lstOptions.SelectionMode = SelectionMode.Multiple;
                lstOptions.VerticalAlignment = VerticalAlignment.Stretch;
                lstOptions.Style = (Style)Application.Current.Resources["myListboxStyle"];
                ScrollViewer.SetVerticalScrollBarVisibility(lstOptions, ScrollBarVisibility.Auto);
                ScrollViewer.SetHorizontalScrollBarVisibility(lstOptions, ScrollBarVisibility.Auto);
                // The list and its group box are named from the equipment type id ("lst" and "grp"
                // plus the id), so other code can find them by type.
                lstOptions.Name = "lst" + intOptEquipTypeID;
                lstOptions.SelectionChanged += new SelectionChangedEventHandler(OptionalEquipmentChanged);
                gOutTemp.Children.Add(lstOptions);

                //Create Group Box
                GroupBox grpTemp = new GroupBox();
                grpTemp.Margin = new Thickness(intLeft, intTop, intRight, intBottom);
                grpTemp.Width = intSize;
                grpTemp.Height = 180;
                grpTemp.Name = "grp" + intOptEquipTypeID;
                grpTemp.Foreground = new SolidColorBrush(Colors.Black);
                grpTemp.FontWeight = System.Windows.FontWeights.Bold;
                grpTemp.FontFamily = new System.Windows.Media.FontFamily("Arial");
                grpTemp.FontSize = 12;

                grpTemp.Header = strOptEquipName;
                grpTemp.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                grpTemp.Content = gOutTemp;
                grdOptionalEqui.Width = grdOptionalEqui.Width + intSize + 10;
                grdOptionalEqui.Children.Add(grpTemp);
                grdOptionalEqui.Margin = new Thickness(0);
                gcGlobalConfiguration.SendLogs("End CreateOptionalEquipment");
                return lstOptions;
            }
            catch (Exception err)
            {
                MelronixComponents.ErrorLogger.LogError(err, gcGlobalConfiguration.strErrorLoggerPath);
                return null;
            }

        }

        /// <summary>
        /// Empties the optional-equipment panel and resets its width and price total to the same
        /// starting values ModelDetails uses.
        /// </summary>
        private void DisposeControls()
        {
            grdOptionalEqui.Children.Clear();
            grdOptionalEqui.Width = 10;
            dblOptionalEquipmentPrice = 0;
        }

        /// <summary>
        /// Turns the non-standard-feature rows into "name : value units" lines and sets the model
        /// number and base-price fields and labels for the selected item. It then adds the
        /// optional-equipment total to the base price, unless a quotation is being opened. On error
        /// it logs and returns an empty string.
        /// </summary>
        private string SpecificationDtls(System.Data.DataTable dtSpecifications)
        {
            StringBuilder sbSpecification = new StringBuilder();
            double dblBasePrice = 0;
            double dblElementPrice = 0;
            string strSpecName = string.Empty;
            string strSpecValue  = string.Empty;
            string strUnits  = string.Empty;
            string strGroupRefPart  = string.Empty;
            int intQuantity = 0;
            try
            {
                gcGlobalConfiguration.SendLogs("Start Specification Details");
                // Rows flagged 'Y' as standard features are left out of the text. All other rows,
                // including those with an empty flag, are kept.
                DataRow[] drColl = dtSpecifications.Select("StandardFeatureFlag<>'Y'");
                
                foreach(DataRow dr in drColl)
                {
                    strSpecValue = dr["SpecValue"].ToString();
                    strSpecName = dr["SpecificationName"].ToString();
                    strUnits = dr["UnitName"].ToString();

                    // A unit of "TEXT" means the value stands alone, so no unit word is written
                    // after it.
                    if (strUnits.ToUpper() == "TEXT") strUnits = string.Empty;
                    if (strSpecName == "Base Price")
                    {
                        if (!Double.TryParse(strSpecValue, out dblBasePrice))
                            dblBasePrice = 0;
                        // Item labels are numbered from 1, so the list's zero-based selected index
                        // is shifted by one.
                        Label lblBasePrice = GetLabel(lstItems.SelectedIndex + 1, "lblBasePrice");
                        if (lblBasePrice != null)
                            lblBasePrice.Content = "$ " + (dblBasePrice).ToString("#,0.00", CultureInfo.InvariantCulture);
                        Label lblTmpBasePrice = GetLabel(lstItems.SelectedIndex + 1, "lblTmpBasePrice");
                        if (lblTmpBasePrice != null)
                            lblTmpBasePrice.Content = (dblBasePrice).ToString("0.00");
                        // A value containing both "CON" and "FAC" is shown as text. It doesn't
                        // parse as a number, so the stored base price for this model is 0.
                        if (strSpecValue.ToUpper().Contains("CON") && strSpecValue.ToUpper().Contains("FAC"))
                        {
                            txtModelBasePrice.Text = strSpecValue;
                            sbSpecification.Append(strSpecName + " : " + strSpecValue + Environment.NewLine);
                        }
                        else
                        {
                            txtModelBasePrice.Text = "$ " + (dblBasePrice).ToString("#,0.00", CultureInfo.InvariantCulture);
                            sbSpecification.Append(strSpecName + " : " + strUnits + " " + (dblBasePrice).ToString("#,0.00", CultureInfo.InvariantCulture) + Environment.NewLine);
                        }
                        // A raw number with no currency sign or grouping is kept here next to the
                        // formatted display price.
                        txtTMPModelBasePrice.Text = dblBasePrice.ToString();
                        Label lblModelNo = GetLabel(lstItems.SelectedIndex + 1, "lblModelNo");
                        if (lblModelNo != null)
                            lblModelNo.Content = dr["ProductName"].ToString();
                    }
                    else if (strSpecName.ToUpper() == "ELEMENT PRICE")
                    {
                        if (!Double.TryParse(strSpecValue, out dblElementPrice))
                            dblElementPrice = 0;
                        sbSpecification.Append(strSpecName + " : " + strUnits + " " + (dblElementPrice).ToString("#,0.00", CultureInfo.InvariantCulture) + Environment.NewLine);
                    }
                    else if (strSpecName.ToUpper() == "REPLACEMENT ELEMENT" || strSpecName.ToUpper() == "ELEMENT")
                    {
                        // The radio buttons are checked in P, G, A, H order, and the first checked
                        // one adds its letter to the element text. If none is checked, no letter
                        // is added.
                        if (rbPGroup.IsChecked == true)
                            strGroupRefPart = " P";
                        else if (rbGGroup.IsChecked == true)
                            strGroupRefPart = " G";
                        else if (rbAGroup.IsChecked == true)
                            strGroupRefPart = " A";
                        else if (rbHGroup.IsChecked == true)
                            strGroupRefPart = " H";
                        sbSpecification.Append(strSpecName + " : " + strSpecValue + strGroupRefPart + " " + strUnits + Environment.NewLine);
                    }
                    else
                    {
                        sbSpecification.Append(strSpecName + " : " + strSpecValue + " " + strUnits + Environment.NewLine);
                    }
                }
                // An opened quotation already carries its saved prices, so the optional-equipment
                // total is only added for a new selection. A base of 1000 plus 250 in options
                // becomes "1250.00" and "$ 1,250.00".
                if (!blOpenFlag)
                {
                    int intSelectedItemNo = GetSelectedItemNo();
                    Label lblTmpBasePrice = GetLabel(intSelectedItemNo, "lblTmpBasePrice");
                    if (lblTmpBasePrice != null)
                    {
                        if (!Double.TryParse(lblTmpBasePrice.Content.ToString(), out dblBasePrice))
                            dblBasePrice = 0;
                        dblBasePrice = dblBasePrice + dblOptionalEquipmentPrice;
                        lblTmpBasePrice.Content = (dblBasePrice).ToString("0.00");
                        Label lblBasePrice = GetLabel(intSelectedItemNo, "lblBasePrice");
                        if (lblBasePrice != null)
                            lblBasePrice.Content = "$ " + (dblBasePrice).ToString("#,0.00", CultureInfo.InvariantCulture);
                    }
                }
                gcGlobalConfiguration.SendLogs("End Specification Details");
                return sbSpecification.ToString();
            }
            catch (Exception err)
            {
                MelronixComponents.ErrorLogger.LogError(err, gcGlobalConfiguration.strErrorLoggerPath);
                return string.Empty;
            }
        }
    }
}
