using System;
using System.Linq;
using Word = Microsoft.Office.Interop.Word;

namespace  DalroVia
{
    public partial class WordDocumentGeneration
    {
        BLL_MELRONIXClient.BLL_MELRONIX BLL_MELRONIX;     // declares the object of BLL_MELRONIX class - this will provide the access of all the public method of that class from here..
        GlobalModule gcGlobalConfiguration = new GlobalModule();
        /// <summary>
        /// COM optional parameters are passed by ref, so this shared variable stands in for every
        /// argument that is left at its default.
        /// </summary>
        object objMissing = System.Reflection.Missing.Value;
        /// <summary>
        /// This is shared by every wrdTableRow call on this instance. It is reset at the start and
        /// in the finally block of AddQuotationPage, so two quotation pages must not be built on
        /// one instance at the same time.
        /// </summary>
        int intRowCounter = 1;

        /// <summary>
        /// Define the constructor of the class
        /// </summary>
        public WordDocumentGeneration()
        {
            // The client is given the logger path from the global configuration at construction,
            // before any document is built.
            BLL_MELRONIX = new BLL_MELRONIXClient.BLL_MELRONIX(gcGlobalConfiguration.strLoggerPath);
        }

        /// <summary>
        /// MakeWholeDocument : creates the whole full quotation doc from the 3 doc's that are supplied from the user
        /// </summary>
        /// <param name="wrdApp">Word Application object</param>
        /// <param name="dtSettings">this would be the company info..</param>
        /// <param name="strCoverPage">path to cover page word doc</param>
        /// <param name="strQuotation">path to the quotation word doc</param>
        /// <param name="strSpecification">path to the specification word doc</param>
        /// <param name="strFullQuotationDoc">path to the destination doc (main) that we are making now</param>
        public void MakeWholeDocument(Word.Application wrdApp, System.Data.DataTable dtSettings, string strCoverPage, string strQuotation, string strSpecification, string strFullQuotationDoc)
        {
            object range;       // place holder for the current place holder so that we can put the next doc after the end of the current one - so that the file do get over witten

            Word.Document document = null;      // instance variable for the main doc

            string strTempDoc = string.Empty;   // path for the template doc - to initially create the full quotation doc

            string strRetAddName = string.Empty;        // reutrn address string
            try
            {
                // 1st : create the instance for the destionation word doc and save it - so later we can call the functions of that copy..
                #region Create Initial Doc...

                // create the destionation doc from the template .dot file - so later we can call the functionalties of it and we can add the sections 
                strTempDoc = gcGlobalConfiguration.strTemplatePath + "MELRONIX Full Quotation Template.dot";
                object template = strTempDoc;
                document = wrdApp.Documents.Add(ref template, ref objMissing, ref objMissing, ref objMissing);

                // Save it : so later we can open it and it woudn't give any error - while we are trying to append the content to the page
                object saveAs = strFullQuotationDoc;
                // wdFormatDocument is Word's binary .doc format.
                object fileFormat = Word.WdSaveFormat.wdFormatDocument;
                document.SaveAs(ref saveAs, ref fileFormat, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing,
                    ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing);

                // Close : so we can open it again and start the working on it..
                if (document != null)
                {
                    document.Close(ref objMissing, ref objMissing, ref objMissing);
                    if (System.Runtime.InteropServices.Marshal.IsComObject(document)) System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
                }
                #endregion

                #region Add Content to the full quotation document...

                // open the doc - with the instance variable..so we can work on the values/styles etc.
                saveAs = strFullQuotationDoc;
                object readOnly = false;
                object isVisible = true;
                document = wrdApp.Documents.Open(ref saveAs, ref objMissing, ref readOnly,
                        ref objMissing, ref objMissing, ref objMissing, ref objMissing,
                        ref objMissing, ref objMissing, ref objMissing, ref objMissing,
                        ref isVisible, ref objMissing, ref objMissing, ref objMissing, ref objMissing
                        );

                // get company info for the page to be used - as a return address
                strRetAddName = dtSettings.Rows[0]["RetAddName"].ToString();

                // Active document : make it active document so that we can work on/whit it..
                document.Activate();

                // Checking file existence at path.
                if (System.IO.File.Exists(strCoverPage))
                {
                    // Content.End - 1 is the position just before the document's final paragraph
                    // mark, so each part is added after the previous one. Any of the three files
                    // may be missing; the order is always cover, then quotation, then
                    // specification.
                    range = document.Content.End - 1;
                    CopyWholeDocument(strCoverPage, document, 500, "CoverPage", string.Empty, range);
                }

                // Checking file existence at path.
                if (System.IO.File.Exists(strQuotation))
                {
                    range = document.Content.End - 1;
                    // Copy Quotation Page
                    CopyWholeDocument(strQuotation, document, 500, "QuotationPage", string.Empty, range);
                }

                // Checking file existence at path.             
                if (System.IO.File.Exists(strSpecification))
                {
                    range = document.Content.End - 1;
                    // Copy Specification Page
                    CopyWholeDocument(strSpecification, document, 2000, "ProductSpecification", string.Empty, range);
                }
                #endregion

                #region Using tables and Header / Footer

                Word.Table tblDetail = null;
                // This is the first table in the joined document, whichever part it came from.
                tblDetail = document.Tables[1];

                if (tblDetail != null)
                {
                    tblDetail.Range.Font.Size = 10;
                    // Header row 1 stays at 11 points, the same as AddQuotationPage sets it, while
                    // the rest of the table uses 10.
                    tblDetail.Rows[1].Range.Font.Size = 11;
                }

                // make the first page header : different..
                document.Sections[1].PageSetup.DifferentFirstPageHeaderFooter = -1;

                // put the header content..
                foreach (Word.Section section in document.Sections)
                {
                    // Only section 1 gets a separate first-page header, so the return address name
                    // written here does not show on the first page of the document.
                    section.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Font.Name = "Arial";
                    section.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Font.Size = 9;
                    section.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Bold = 1;
                    section.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Text = strRetAddName;
                    section.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphLeft;
                }

                #endregion

                document.Save();
                
            }
            catch (Exception ex)
            {
                // Failures are only logged: the caller gets no signal, and the output file may be
                // left only partly built.
                MelronixComponents.ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
            finally
            {
                if (document != null)
                {
                    document.Close(ref objMissing, ref objMissing, ref objMissing);
                    if (System.Runtime.InteropServices.Marshal.IsComObject(document)) System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
                }
            }
        }
        /// <summary>
        /// AddQuotationPage : called to create the quotation page..
        /// </summary>
        /// <param name="wrdApp">object of Word.Application</param>
        /// <param name="dtItem">ItemTable - having all the item specific details</param>
        /// <param name="dtOptEquipMapping">all the optional eqip mapping info for the model</param>
        /// <param name="dtOptEquip">info for all the optional equipment</param>
        /// <param name="dtSettings">Company Info</param>
        /// <param name="strQuotation">path to the quotation page : where the page is gonn be made</param>
        public void AddQuotationPage(Microsoft.Office.Interop.Word.Application wrdApp, System.Data.DataTable dtItem, System.Data.DataTable dtOptEquipMapping, System.Data.DataTable dtOptEquip, System.Data.DataTable dtSettings, string strQuotation)
        {
            #region "Variable"

            #region "Temporary"
            string strItemId, strOptId;
            System.Data.DataRow[] drOptEquipMap;
            string strProdName, strSubCategory;

            System.Text.StringBuilder strOptEquipSpec = new System.Text.StringBuilder();

            double dblQuoteAmount = 0;
            double dblSubTotal = 0;
            double dblFinalTotal = 0;
            double dblMultiplier = 0;
            int intQty = 0;
            string strSignature = string.Empty;
            string strCompanyName = string.Empty;
            int intProdId = 0;
            int intItemCounter = 0;
            string strOptTitleHeader = string.Empty;
            string strOptEquipType = string.Empty;
            bool blnOptFont = false;
            bool blnNetAmount = false;
            string strNetok = "LIST Price";
            string strTotalAmount = string.Empty;
            string strConFac = string.Empty;
            bool blnConFac = false;
            string strBasePrice = string.Empty;

            System.Data.DataTable dtModelInfo = null;
            double dblMarkup = 0;
            double dblDiscount = 0;
            string strFilterGrade = string.Empty;

            #endregion

            // Word Document : the saved quotation page, opened below
            Word.Document document = null;

            //Path variable
            object fileName = gcGlobalConfiguration.strTemplatePath + "MELRONIX Quotation Page.dot";

            #endregion

            Word.Document docQuotation = null;

            try
            {
                #region Creating Document File

                // Creating Word Document
                docQuotation = wrdApp.Documents.Add(ref fileName, ref objMissing, ref objMissing, ref objMissing);

                object fileformat = Word.WdSaveFormat.wdFormatDocument;
                object fileout = strQuotation;

                // Saved Document : Closing the document and opening using Microsoft.Office.Interop of Word.
                docQuotation.SaveAs(ref fileout, ref fileformat, ref objMissing, ref objMissing, ref objMissing, ref objMissing,
                    ref objMissing, ref objMissing, ref objMissing, ref objMissing,
                     ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing);

                //Closing document for locking
                if (docQuotation != null)
                {
                    docQuotation.Close(ref objMissing, ref objMissing, ref objMissing);
                    if (System.Runtime.InteropServices.Marshal.IsComObject(docQuotation)) System.Runtime.InteropServices.Marshal.ReleaseComObject(docQuotation);
                    docQuotation = null;    // closed : the finally closes it only when saving it failed
                }
                #endregion

                #region Getting COmpany Info For The page

                if (dtSettings.Rows[0]["Signature"] != null)
                    strSignature = dtSettings.Rows[0]["Signature"].ToString();

                if (dtSettings.Rows[0]["RetAddTitle"] != null)
                    strCompanyName = dtSettings.Rows[0]["RetAddTitle"].ToString();

                #endregion

                #region opening document and Getting DataTable From Document.

                fileout = strQuotation;

                object readOnly = false;
                object isVisible = true;

                document = wrdApp.Documents.Open(ref fileout, ref objMissing, ref readOnly,
                        ref objMissing, ref objMissing, ref objMissing, ref objMissing,
                        ref objMissing, ref objMissing, ref objMissing, ref objMissing,
                        ref isVisible, ref objMissing, ref objMissing, ref objMissing, ref objMissing
                        );

                #endregion

                #region Table Used Parameters.

                intRowCounter = 1;
                Word.Table tblWordTable = null;
                tblWordTable = document.Tables[1];
                tblWordTable.Range.Font.Size = 10;
                tblWordTable.Range.Font.Name = "Arial";

                #region table 
                // This first blank row follows the header row. It is what moves intRowCounter from
                // 1 to 2.
                wrdTableRow(tblWordTable, 0, string.Empty, string.Empty, string.Empty, string.Empty);

                #endregion

                #region For Each Row

                foreach (System.Data.DataRow drRow in dtItem.Rows)
                {
                    
                    // A ModelID that does not parse falls back to 0 before the model lookup.
                    if (!int.TryParse(drRow["ModelID"].ToString(), out intProdId)) intProdId = 0;
                    dtModelInfo = BLL_MELRONIX.GetModelInfo(gcGlobalConfiguration.strConnectionString, intProdId);
                    strProdName = dtModelInfo.Rows[0]["ProductName"].ToString();
                    strBasePrice = dtModelInfo.Rows[0]["BasePrice"].ToString();       //  if it contains con fac - need to make flag true

                    // put the Sub cat name...
                    strSubCategory = BLL_MELRONIX.GetSubCategory(gcGlobalConfiguration.strConnectionString, int.Parse(drRow["SubCatId"].ToString()));

                    intItemCounter += 1;
                    // The "Discount" column goes into dblMultiplier, which GetDiscount uses as the
                    // price multiplier. The "Markup" column goes into dblMarkup, which is the
                    // percentage. Keep this pairing when changing either call.
                    if (!double.TryParse(drRow["Discount"].ToString(), out dblMultiplier)) dblMultiplier = 0;
                    if (!double.TryParse(drRow["Markup"].ToString(), out dblMarkup)) dblMarkup = 0;
                    strFilterGrade = drRow["FilterGrade"].ToString();

                    // Set after the first item, so the label is not recomputed for later items.
                    if (!blnNetAmount)
                    {
                        // This open range (0, 1) matches the test in GetDiscount, so the "NET
                        // Price" label appears exactly when a multiplier is actually applied.
                        // Because of the flag, only the first item row decides the label for the
                        // whole table.
                        if (dblMultiplier > 0.00 && dblMultiplier < 1.00)
                            strNetok = "NET Price";
                        else
                            strNetok = "LIST Price";

                        blnNetAmount = true;
                    }

                    if (!int.TryParse(drRow["Qty"].ToString(), out intQty)) intQty = 0;
                    if (!double.TryParse(drRow["BasePrice"].ToString(), out dblQuoteAmount)) dblQuoteAmount = 0;

                    // From here on, dblDiscount is the model's selling price after the multiplier
                    // and the markup.
                    dblDiscount = GetDiscount(dblMultiplier, dblQuoteAmount, dblMarkup);


                    // check for con & fac : start 
                    if (strBasePrice.ToUpper().Contains("CON") && strBasePrice.ToUpper().Contains("FAC"))
                    {
                        wrdTableRow(tblWordTable, 1, intItemCounter.ToString(), intQty.ToString(), "MELRONIX Model " + strProdName + strFilterGrade + "  " + strSubCategory, (strBasePrice));
                        // Nothing resets this flag inside the loop. Once one model or option is
                        // "Con. Fac.", every later subtotal and the final total show "Con. Fac."
                        // instead of an amount.
                        blnConFac = true;       // set flag
                    }
                    else
                    {
                        //Adding row to word table.
                        wrdTableRow(tblWordTable, 1, intItemCounter.ToString(), intQty.ToString(), "MELRONIX Model " + strProdName + strFilterGrade + "  " + strSubCategory, "$ " + dblDiscount.ToString("#,0.00", System.Globalization.CultureInfo.InvariantCulture));
                    }

                    // This amount comes from the item row's BasePrice. It is added even when the
                    // model row above shows the model info's "Con. Fac." text instead of a price.
                    dblSubTotal += dblDiscount;
                    // end

                    //Full line for spacing.
                    wrdTableRow(tblWordTable, 0, string.Empty, string.Empty, string.Empty, string.Empty);

                    //Standard feature line.
                    wrdTableRow(tblWordTable, 1, string.Empty, string.Empty, "Standard Features Include:", string.Empty);
                    SpecificationRows(intProdId, tblWordTable, "StandardFeatureFlag='Y'");

                    // Full line for spacing.
                    wrdTableRow(tblWordTable, 0, string.Empty, string.Empty, string.Empty, string.Empty);
                    #region "Optional Equipment."

                    //if con fac was set for previous model in loop then reset value in dblDiscount
                    dblDiscount = 0;

                    if (dtItem.Columns.Contains("Item_Id"))
                    {
                        strItemId = drRow["Item_Id"].ToString();
                        // The filter is built by string concatenation, so the id is placed between
                        // single quotes inside DataTable filter syntax.
                        drOptEquipMap = dtOptEquipMapping.Select("Item_Id='" + strItemId + "'");
                        // Only the first column of the first match is used as the option id. An
                        // item without a mapping row has no options to list.
                        strOptId = drOptEquipMap.Length > 0 ? drOptEquipMap[0][0].ToString() : string.Empty;

                        System.Data.DataTable dtOptEquipId = BLL_MELRONIX.DistinctOEID(gcGlobalConfiguration.strConnectionString, intProdId);
                        if (dtOptEquipId.Rows.Count > 0 && strOptId != string.Empty)
                        {
                            foreach (System.Data.DataRow drOptEquipType in dtOptEquipId.Rows)
                            {
                                strOptTitleHeader = drOptEquipType["OptionalEquipmentType"].ToString();
                                strOptEquipType = drOptEquipType["Type"].ToString();

                                // Only options that match both this item's option id and the
                                // current equipment type are listed. The type header is written
                                // once, before the first match, so a type with no matches leaves
                                // no header at all.
                                foreach (System.Data.DataRow drOptEquip in dtOptEquip.Select("OptionalEquipment_Id='" + strOptId + "'" + " And EquipType ='" + strOptEquipType + "'"))
                                {
                                    //Start : need to show the header...where there is no values..
                                    if (!blnOptFont)
                                    {
                                        wrdTableRow(tblWordTable, 1, string.Empty, string.Empty, strOptTitleHeader + ":", string.Empty);
                                        blnOptFont = true;
                                    }

                                    dblQuoteAmount = 0;
                                    strTotalAmount = string.Empty;

                                    // A "Con. Fac." price text does not parse, so it counts as 0
                                    // here. The subtotal therefore gets nothing added for it,
                                    // while the text is still shown.
                                    if (!double.TryParse(drOptEquip["Price"].ToString(), out dblQuoteAmount)) dblQuoteAmount = 0;

                                    dblDiscount = GetDiscount(dblMultiplier, dblQuoteAmount, dblMarkup);

                                    // This is added before the display branches below. An option
                                    // named "Standard" still adds its price to the subtotal, even
                                    // though no amount is printed for it.
                                    dblSubTotal += dblDiscount;

                                    if (drOptEquip["Price"].ToString().ToUpper().Contains("CON") && drOptEquip["Price"].ToString().ToUpper().Contains("FAC"))      // making price as con fac
                                    {
                                        strTotalAmount = drOptEquip["Price"].ToString();
                                        blnConFac = true;
                                    }
                                    else if (dblQuoteAmount == 0)   // empty ones will contain 0.00 price..
                                    {
                                        strTotalAmount = "$ 0.00";
                                    }
                                    else
                                    {
                                        strTotalAmount = "$ " + dblDiscount.ToString("#,0.00", System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    if (drOptEquip["OptEquipName"].ToString().ToUpper() == "STANDARD")
                                    {
                                        wrdTableRow(tblWordTable, 0, string.Empty, string.Empty, "•          " + drOptEquip["OptEquipName"].ToString(), string.Empty);
                                    }
                                    else
                                    {
                                        wrdTableRow(tblWordTable, 0, string.Empty, string.Empty, "•          " + drOptEquip["OptEquipName"].ToString(), strTotalAmount);
                                    }
                                }
                                // Reset per equipment type so that the next type prints its own
                                // header.
                                blnOptFont = false;
                                dblDiscount = 0;
                            }
                        }
                    }
                    #endregion

                    wrdTableRow(tblWordTable, 0, string.Empty, string.Empty, string.Empty, string.Empty);

                    #region Added Row For Operational Performance.

                    wrdTableRow(tblWordTable, 1, string.Empty, string.Empty, "Operation and Performance Data:", string.Empty);

                    // DBNull values read as empty through ToString, so both empty and DBNull skip
                    // the line.
                    if (drRow["Flow"] != null && drRow["Flow"].ToString() != string.Empty)
                        wrdTableRow(tblWordTable, 0, string.Empty, string.Empty, "•          Air Flow : " + drRow["Flow"].ToString(), string.Empty);

                    if (drRow["InletPressure"] != null && drRow["InletPressure"].ToString() != string.Empty)
                        wrdTableRow(tblWordTable, 0, string.Empty, string.Empty, "•          Inlet Air Pressure : " + drRow["InletPressure"].ToString(), string.Empty);

                    if (drRow["InletTemp"] != null && drRow["InletTemp"].ToString() != string.Empty)
                        wrdTableRow(tblWordTable, 0, string.Empty, string.Empty, "•          Inlet Air Temperature : " + drRow["InletTemp"].ToString(), string.Empty);

                    if (drRow["AmbientAirTemp"] != null && drRow["AmbientAirTemp"].ToString() != string.Empty)
                        wrdTableRow(tblWordTable, 0, string.Empty, string.Empty, "•          Ambient Air Temperature : " + drRow["AmbientAirTemp"].ToString(), string.Empty);

                    // Pressure drop is listed only for categories 1, 3 and 5. Its column is
                    // checked first because it may not be in dtItem.
                    if (drRow["CatID"].ToString().Equals("1") || drRow["CatID"].ToString().Equals("5") || drRow["CatID"].ToString().Equals("3"))
                    {
                        if (dtItem.Columns.Contains("PressureDrop"))
                        {
                            if (drRow["PressureDrop"] != null && drRow["PressureDrop"].ToString() != string.Empty)
                                wrdTableRow(tblWordTable, 0, string.Empty, string.Empty, "•          Pressure Drop : " + drRow["PressureDrop"].ToString(), string.Empty);
                        }
                    }
                    #endregion

                    wrdTableRow(tblWordTable, 0, string.Empty, string.Empty, string.Empty, string.Empty);

                    //Added Row For Specification.
                    wrdTableRow(tblWordTable, 1, string.Empty, string.Empty, "Specifications:", string.Empty);

                    SpecificationRows(intProdId, tblWordTable, "StandardFeatureFlag<>'Y'");

                    //Full line in wordtable...
                    wrdTableRow(tblWordTable, 0, string.Empty, string.Empty, string.Empty, string.Empty);

                    #region sub total
                    // The quantity multiplies the model price and all its option prices together.
                    // Example: a model at 750 plus options totalling 50, quantity 2, gives (750 +
                    // 50) * 2 = 1600.
                    dblSubTotal = dblSubTotal * intQty;

                    if (blnConFac)
                    {
                        // deal with con fac...
                        wrdTableRow(tblWordTable, 1, string.Empty, string.Empty, "Subtotal for " + strProdName + strFilterGrade + "  " + strSubCategory
                                    + " (quantity of " + intQty + ")", "Con. Fac.");
                    }
                    else
                    {
                        //Adding Subtotal Row to word table.
                        wrdTableRow(tblWordTable, 1, string.Empty, string.Empty, "Subtotal for " + strProdName + strFilterGrade + "  " + strSubCategory
                            + " (quantity of " + intQty + ")", "$ " + dblSubTotal.ToString("#,0.00", System.Globalization.CultureInfo.InvariantCulture));
                    }
                    //end
                    //Full line.
                    wrdTableRow(tblWordTable, 0, string.Empty, string.Empty, string.Empty, string.Empty);
                    #endregion

                    //Calculating final amount.
                    dblFinalTotal += dblSubTotal;
                    // All per-item totals are cleared so that the next model starts from zero. The
                    // flag and label stay set.
                    dblSubTotal = 0;
                    intQty = 0;
                    dblMultiplier = 0;
                }
                #endregion

                // entering the total quote amount
                if (blnConFac)
                {
                    // if 1 is con fac then..all the amount will be con fac...
                    wrdTableRow(tblWordTable, 1, string.Empty, string.Empty, "Total " + strNetok, "Con. Fac.");
                }
                else
                {
                    wrdTableRow(tblWordTable, 1, string.Empty, string.Empty, "Total " + strNetok, "$ " + dblFinalTotal.ToString("#,0.00", System.Globalization.CultureInfo.InvariantCulture));
                }
                // The header cell is overwritten only after all rows are added, because the
                // NET/LIST label is known once the first item has been read. The table needs at
                // least 4 columns.
                tblWordTable.Rows[1].Cells[4].Range.Text = strNetok;
                tblWordTable.Rows[1].Range.Font.Name = "Arial";
                tblWordTable.Rows[1].Range.Font.Size = 11;

                document.Save();

                #endregion

            }
            catch (Exception ex)
            {
                MelronixComponents.ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
            finally
            {
                if (docQuotation != null)
                {
                    docQuotation.Close(ref objMissing, ref objMissing, ref objMissing);
                    if (System.Runtime.InteropServices.Marshal.IsComObject(docQuotation)) System.Runtime.InteropServices.Marshal.ReleaseComObject(docQuotation);
                }
                if (document != null)
                {
                    document.Close(ref objMissing, ref objMissing, ref objMissing);
                    if (System.Runtime.InteropServices.Marshal.IsComObject(document)) System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
                }
                // Resetting here as well leaves the counter at 1 even after a failure partway
                // through the table.
                intRowCounter = 1;
            }
        }


        /// <summary>
        /// AddCoverPage : Called to add the cover page top the quotation page
        /// </summary>
        /// <param name="wrdApp">Word Application object : we get this from outside..</param>
        /// <param name="dtMasterData">quote specific data</param>
        /// <param name="dtItem">item related info</param>
        /// <param name="dtSettings">current logged in user based comnpany profile</param>
        /// <param name="dsCustomer">customer related info</param>
        /// <param name="strCoverPage">path to the cover page document that is created</param>
        /// <param name="strNetSet">whether to show the net list or not</param>
        public void AddCoverPage(Word.Application wrdApp, System.Data.DataTable dtMasterData, System.Data.DataTable dtItem, System.Data.DataTable dtSettings, System.Data.DataSet dsCustomer, string strCoverPage, string strNetSet)
        {
            #region Variable

            string strCustomerNo = string.Empty;
            string strQuoteNo = string.Empty;
            string strCompanyName = string.Empty;
            string strCustomerName = string.Empty;
            string strSalutation = string.Empty;
            string strCompanyStreetAddress = string.Empty;
            string strSource = string.Empty;
            string strNetList = string.Empty;
            string strMELRONIXStreetAddress = string.Empty;
            string strAirFlow = string.Empty;
            string strInletPressure = string.Empty;
            string strInletTemp = string.Empty;
            string strAmbientTemp = string.Empty;
            string strInLet38 = string.Empty;
            string strOutLet38 = string.Empty;
            string strMELRONIXAirDewPoint = string.Empty;
            string strMELRONIXLogo = string.Empty;
            string strMELRONIXSignature = string.Empty;
            string strCompanyNameInHeader = string.Empty;
            string strMELRONIXCompanyName = string.Empty;
            string strMELRONIXCompanyStreetAddress = string.Empty;
            string strMELRONIXTerms = string.Empty;
            string strCompanyCity = string.Empty;
            string strCompanyState = string.Empty;
            string strCompanyZip = string.Empty;

            System.Text.StringBuilder sbInternalAddress = new System.Text.StringBuilder();

             #endregion

            // the cover page's document : the template, opened below
            Word.Document document = null;

            try
            {
                System.Collections.Generic.Dictionary<string, string> dicKeywords = new System.Collections.Generic.Dictionary<string, string>();
                string strTemplate = string.Empty;
                // Making path to template.
                strTemplate = gcGlobalConfiguration.strTemplatePath + "MELRONIX Cover Page.rtf";

                #region Creating DataTable.

                #region Getting Data...

                if (dtMasterData != null)
                {
                    if (dtMasterData.Columns.Contains("QuoteNo"))
                        strQuoteNo = dtMasterData.Rows[0]["QuoteNo"].ToString();        // Store quotation id.

                    if (dtMasterData.Columns.Contains("CustomerNo"))
                        strCustomerNo = dtMasterData.Rows[0]["CustomerNo"].ToString();      // Store customer no.
                }

                #endregion

                #region "Database Operations"

                // If no customer matches, every customer field stays empty, and so does the inside
                // address.
                System.Data.DataRow[] dr = dsCustomer.Tables[0].Select("CustNo='" + strCustomerNo.Replace("'", "''") + "'");
                if (dr.Count() > 0)
                {
                    #region "store dataTable values..."

                    strCompanyName = dr[0]["Company"].ToString();
                    strCustomerName = dr[0]["CustName"].ToString();

                    // The comma is added only when a salutation exists, so a blank one leaves no
                    // stray comma.
                    if (dr[0]["Salutation"].ToString().Trim() != string.Empty)
                        strSalutation = dr[0]["Salutation"].ToString() + ",";

                    strCompanyStreetAddress = dr[0]["StreetAddress"].ToString();
                    strCompanyCity = dr[0]["City"].ToString();
                    strCompanyState = dr[0]["State"].ToString();
                    strCompanyZip = dr[0]["ZIP"].ToString();

                    #endregion
                }

                #region "Concatinate address"

                // The street line ends with ",\r\n", which becomes an RTF line break when the
                // dictionary is filled. City, state and zip follow on one line, as "City, State
                // Zip".
                if (strCompanyStreetAddress != string.Empty) sbInternalAddress.Append(strCompanyStreetAddress + ",\r\n");
                if (strCompanyCity != string.Empty) sbInternalAddress.Append(strCompanyCity + ", ");
                if (strCompanyState != string.Empty) sbInternalAddress.Append(strCompanyState);
                if (strCompanyZip != string.Empty) sbInternalAddress.Append(" " + strCompanyZip);
                #endregion
                #endregion


                // Only the first item row is read, so dtItem must have at least one row.
                strAirFlow = dtItem.Rows[0]["Flow"].ToString();
                strInletPressure = dtItem.Rows[0]["InletPressure"].ToString();
                strInletTemp = dtItem.Rows[0]["InletTemp"].ToString();
                strAmbientTemp = dtItem.Rows[0]["AmbientAirTemp"].ToString();
                strInLet38 = dtItem.Rows[0]["OutLetDewPoint38"].ToString();

                #region Getting Settings Values.


                strMELRONIXLogo = dtSettings.Rows[0]["LogoPath"].ToString();
                strMELRONIXSignature = dtSettings.Rows[0]["Signature"].ToString();
                strMELRONIXTerms = dtSettings.Rows[0]["Terms"].ToString();

                strMELRONIXCompanyName = dtSettings.Rows[0]["RetAddName"].ToString();
                strCompanyNameInHeader = dtSettings.Rows[0]["RetAddTitle"].ToString();
                strMELRONIXCompanyStreetAddress = dtSettings.Rows[0]["RetAddCorporateAddress"].ToString();
                #endregion

                #region Adding Data to Dictionary

                // The text is inserted into raw RTF: "\line" is the RTF line break control word.
                // Braces or backslashes in the data would also be read as RTF.
                dicKeywords.Add("CompanyName", " \\line " + strMELRONIXCompanyName);
                dicKeywords.Add("CompanyAddress", strMELRONIXCompanyStreetAddress.Replace("\r\n", " \\line "));
                
                // The month name follows the current culture of the thread.
                dicKeywords.Add("TodayDate", System.DateTime.Today.ToString("MMMM dd, yyyy"));

                dicKeywords.Add("ReturnName", strCompanyName);
                dicKeywords.Add("ReturnAddress", sbInternalAddress.ToString().Replace("\r\n", " \\line "));
                dicKeywords.Add("CustomerName", strCustomerName);
                // The key includes the label text itself, so the label is kept and the number is
                // appended after it.
                dicKeywords.Add("Quotation #:", "Quotation #: " + strQuoteNo);
                dicKeywords.Add("MELRONIXSalutation", strSalutation);
                dicKeywords.Add("MELRONIXTerms", strMELRONIXTerms.Replace("\r\n", " \\line "));
                dicKeywords.Add("MELRONIXSignature", strMELRONIXSignature.Replace("\r\n", " \\line "));
                dicKeywords.Add("NETLIST", strNetSet);
                #endregion
                #endregion

                #region Creating Cover Page Word Document.

                object template = strTemplate;
                // The return value is ignored. The opened template is picked up afterwards through
                // ActiveDocument, which relies on Open making it the active document.
                wrdApp.Documents.Open(ref template, ref objMissing, ref objMissing, ref objMissing,
                    ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing,
                    ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing,
                    ref objMissing, ref objMissing);

                // Word is kept hidden and minimised while the cover page is produced.
                wrdApp.Application.Visible = false;
                wrdApp.WindowState = Word.WdWindowState.wdWindowStateMinimize;

                //Getting present word document.
                document = wrdApp.ActiveDocument;

                object fileout = strCoverPage;
                // SearchAndReplace then reads this file as RTF text. It therefore relies on this
                // save keeping the template's RTF format.
                document.SaveAs(ref fileout, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing,
                    ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing);

                // closing the document to load path object into the document.
                // The document must be closed before SearchAndReplace, because that method
                // rewrites the same file through a FileStream while Word would otherwise still
                // hold it open.
                if (document != null)
                {
                    document.Close(ref objMissing, ref objMissing, ref objMissing);
                }

                // releasing the document - after closing it..
                if (document != null)
                    if (System.Runtime.InteropServices.Marshal.IsComObject(document)) System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
                document = null;    // closed and released : the finally closes it only on a failure before this

                //Search and replace other variabes
                SearchAndReplace(strCoverPage, dicKeywords, strMELRONIXLogo);
                #endregion
            }
            catch (Exception ex)
            {
                MelronixComponents.ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
            finally
            {
                if (document != null)
                {
                    document.Close(ref objMissing, ref objMissing, ref objMissing);
                    if (System.Runtime.InteropServices.Marshal.IsComObject(document)) System.Runtime.InteropServices.Marshal.ReleaseComObject(document);
                }
            }
        }

        /// <summary>
        /// This is Called from the AddCover page function - 
        /// used for creating a custom doc based on the key vals pair - based on the RTF template...
        /// </summary>
        /// <param name="strDocumentPath">Path to .rtf file..where the new contents will be created..</param>
        /// <param name="dicKeywords">key-val pair of replacable string</param>
        /// <param name="strLogoPath">path to the logo</param>
        private void SearchAndReplace(string strDocumentPath, System.Collections.Generic.Dictionary<string, string> dicKeywords, string strLogoPath)
        {
            // entering the logo with this one..
            System.IO.FileStream fsDoc = null;
            System.IO.StreamWriter swDoc = null;

            string strRTF = string.Empty;           // its path to the existing or the new saved or the new .rtf file
            string strSearchText = string.Empty;    // final output... 
            string strImage = string.Empty;         // final image string..

            try
            {
                // this gets the content form the .rtf file based on the passed path
                strRTF = GetDocContent(strDocumentPath);

                System.Text.RegularExpressions.Regex rxRegEx = null;

                // The logo is found by this exact RTF group text. It must run before the keyword
                // loop, because the "CompanyName" key replaces the word inside this group. If the
                // template's RTF markup differs, no logo is inserted.
                int intIndex = strRTF.IndexOf("{\\rtlch\\fcs1 \\af1\\afs18\\ltrch\\fcs0 \\b\\f1\\fs18\\insrsid9372850\\charrsid4073079 CompanyName}");

                if (intIndex > 0)
                {
                    strImage = GetImage(strLogoPath, 9500, 900);
                    // The picture group goes in one character before the start of the matched
                    // group. Index 0 is excluded by the test above.
                    strSearchText = strRTF.Insert(intIndex - 1, strImage);
                }
                else
                {
                    strSearchText = strRTF;
                }

                // go thru each replacable string...and find and replace it..
                foreach (System.Collections.Generic.KeyValuePair<string, string> kvpInfo in dicKeywords)
                {
                    // Each key is used as a regular expression pattern, so metacharacters in a key
                    // change what matches. In the value, "$" sequences are read as substitution
                    // tokens.
                    rxRegEx = new System.Text.RegularExpressions.Regex(kvpInfo.Key);
                    // Replacements run one after another over the growing text. A value that
                    // contains a key handled later gets replaced again.
                    strSearchText = rxRegEx.Replace(strSearchText, kvpInfo.Value);
                    rxRegEx = null;
                }

                // close and open the doc again to put actual data into it..
                if (!System.IO.File.Exists(strDocumentPath))
                {
                    fsDoc = new System.IO.FileStream(strDocumentPath, System.IO.FileMode.CreateNew);
                }
                else
                {
                    // FileMode.Create truncates the existing file, so the whole RTF is rewritten,
                    // not appended.
                    fsDoc = new System.IO.FileStream(strDocumentPath, System.IO.FileMode.Create);
                }

                // StreamWriter on a stream writes UTF-8 without a byte order mark. WriteLine adds
                // a trailing line break.
                swDoc = new System.IO.StreamWriter(fsDoc);
                // writing results into the rtf..
                swDoc.WriteLine(strSearchText);
            }
            catch (Exception ex)
            {
                MelronixComponents.ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
            finally
            {
                if (swDoc != null)
                {
                    swDoc.Close();
                    swDoc.Dispose();
                }
                if (fsDoc != null)
                {
                    fsDoc.Close();
                    fsDoc.Dispose();
                }
            }

        }
        /// <summary>
        /// This sub procedure adds the horizontal line before the table in the word document.
        /// </summary>
        /// <param name="worDocument">Word Application</param>
        private void InsertLine(Word.Document worDocument)
        {
            // add a line after some string...
            Word.InlineShape oShape = worDocument.Paragraphs.Last.Range.InlineShapes.AddHorizontalLineStandard(ref objMissing);

            //Adding properties of paragraph.
            oShape.Height = 1;
            // The line is made solid black and full width. NoShade removes Word's default shaded
            // look.
            oShape.Fill.Solid();
            oShape.HorizontalLineFormat.NoShade = true;
            oShape.Fill.ForeColor.RGB = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Black);
            oShape.HorizontalLineFormat.PercentWidth = 100;
            oShape.HorizontalLineFormat.Alignment = Word.WdHorizontalLineAlignment.wdHorizontalLineAlignCenter;
        }

    
        /// <summary>
        /// Each call appends a paragraph at the end of the document with no space after it, in
        /// 10-point Arial; intBold is 0 or 1.
        /// </summary>
        private void AddParagraph(Word.Document worDocument, string strOptEquipSpec, int intBold, Word.WdParagraphAlignment paParaAllignement = Word.WdParagraphAlignment.wdAlignParagraphLeft)
        {
            Word.Paragraph paPagOptEquip;
            Word.Range rgPagOptEquip;

            object oMissing = System.Reflection.Missing.Value;

            // adding paragraph to word document.
            paPagOptEquip = worDocument.Paragraphs.Add(ref oMissing);

            // making range so we can work on the paragraph.
            rgPagOptEquip = paPagOptEquip.Range;

            // adding allignment to the paragraph.
            paPagOptEquip.Alignment = paParaAllignement;

            // no space in para
            paPagOptEquip.SpaceAfter = (float.Parse("0"));
            // The text goes at the start of the new paragraph's range, so the formatting set below
            // applies to it.
            rgPagOptEquip.InsertBefore(strOptEquipSpec);

            // assignment style for the paragraph.
            rgPagOptEquip.Font.Size = 10f;
            rgPagOptEquip.Font.Name = "Arial";
            rgPagOptEquip.Font.Bold = intBold;
        }
        /// <summary>
        /// Puts a row into the table that is passed as a parameter...with all the style for a row...
        /// </summary>
        /// <param name="tblWordTable">the table object that we need to append - this as a value will be put into this</param>
        /// <param name="intBold">style - if its bold or not</param>
        /// <param name="strFirst">1st column val</param>
        /// <param name="strSecond">2nd column val</param>
        /// <param name="strThird">3rd column val</param>
        /// <param name="strFourth">4th column val</param>
        private void wrdTableRow(Word.Table tblWordTable, int intBold, string strFirst, string strSecond, string strThird, string strFourth)
        {
            // The counter must equal the index of the row that Rows.Add appends at the end of the
            // table. It starts at 1 for the template's single header row, so any row added
            // elsewhere shifts every later write.
            intRowCounter++;        // increment the counter - to make sure we have sufficient rows
            tblWordTable.Rows.Add(ref objMissing);      // adds a row...

            // go thru each note - column...still with nothing too much...
            tblWordTable.Rows[intRowCounter].Cells[1].Range.Text = strFirst;        // anything as a val is passed - its put as a val onto each column
            tblWordTable.Rows[intRowCounter].Cells[1].Range.Bold = 0;               // cant be bold..
            tblWordTable.Rows[intRowCounter].Cells[1].Range.Font.Name = "Arial";    // style of all of them must be same
            tblWordTable.Rows[intRowCounter].Cells[1].Range.Font.Size = 10f;

            tblWordTable.Rows[intRowCounter].Cells[2].Range.Text = strSecond;       // anything as a val is passed - its put as a val onto each column
            tblWordTable.Rows[intRowCounter].Cells[2].Range.Bold = 0;               // cant be bold..
            tblWordTable.Rows[intRowCounter].Cells[2].Range.Font.Name = "Arial";    // style of all of them must be same
            tblWordTable.Rows[intRowCounter].Cells[2].Range.Font.Size = 10f;

            tblWordTable.Rows[intRowCounter].Cells[3].Range.Text = strThird;        // anything as a val is passed - its put as a val onto each column
            // Only the third column can be bold. The fourth column is right-aligned so that
            // amounts line up.
            tblWordTable.Rows[intRowCounter].Cells[3].Range.Bold = intBold;                 // have to pass in - that why criretia is set
            tblWordTable.Rows[intRowCounter].Cells[3].Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphLeft; // alignment is left...
            tblWordTable.Rows[intRowCounter].Cells[3].Range.Font.Name = "Arial";    // style of all of them must be same
            tblWordTable.Rows[intRowCounter].Cells[3].Range.Font.Size = 10f;

            tblWordTable.Rows[intRowCounter].Cells[4].Range.Text = strFourth;           // anything as a val is passed - its put as a val onto each column
            tblWordTable.Rows[intRowCounter].Cells[4].Range.Bold = 0;                   // cant be bold..
            tblWordTable.Rows[intRowCounter].Cells[4].Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphRight;    // alignment is right...
            tblWordTable.Rows[intRowCounter].Cells[4].Range.Font.Name = "Arial";        // style of all of them must be same
            tblWordTable.Rows[intRowCounter].Cells[4].Range.Font.Size = 10f;
        }

        /// <summary>
        /// adds all the spec instances to the table passed...
        /// </summary>
        /// <param name="il_ProdID">model id</param>
        /// <param name="tblDoc">the table that in which we write the all the spec</param>
        /// <param name="strWherclause">Where clause : we pass in where this is - standard or the spec</param>
        private void SpecificationRows(int il_ProdID, Word.Table tblDoc, string strWherclause)
        {
            #region VARIABLE.

            string strSpecName = string.Empty;
            string strSpecVal = string.Empty;
            System.Data.DataTable dtRetriveSpecifications = null;
            string strUnit = string.Empty;

            #endregion
            try
            {
                #region GetDataTable From Database.

                //DataTable using procedure to retrieve all specification data.
                dtRetriveSpecifications = BLL_MELRONIX.ModelDetails(gcGlobalConfiguration.strConnectionString, il_ProdID, 3);

                #endregion

                #region For Each Loop

                // Rows come back in the order DataTable.Select returns them. If an exception
                // occurs, the rows written so far stay in the table.
                foreach (System.Data.DataRow dr in dtRetriveSpecifications.Select(strWherclause))
                {
                    //Getting specification value and specification unit.
                    strSpecName = dr["SpecificationName"].ToString();

                    //This would be base price or the prodname - base price will be used to find the price - that must be removed..
                    if (strSpecName.ToUpper() == "BASE PRICE")
                    {
                        continue;
                    }
                    else
                    {
                        strSpecVal = dr["SpecValue"].ToString();
                        strUnit = dr["UnitName"].ToString();

                        // A unit of "Text" is blanked so that a text value is printed without a
                        // unit word.
                        if (strUnit.ToUpper() == "TEXT")
                        {
                            strUnit = string.Empty;
                        }
                        // The clause is compared by exact text, ignoring case. Only
                        // "StandardFeatureFlag<>'Y'" produces "name : value unit" rows; any other
                        // clause prints the name alone.
                        if (strWherclause.ToUpper() == "STANDARDFEATUREFLAG<>'Y'")
                        {
                            wrdTableRow(tblDoc, 0, string.Empty, string.Empty, "•          " + strSpecName + " : " + strSpecVal + " " + strUnit, string.Empty);
                        }
                        else
                        {
                            wrdTableRow(tblDoc, 0, string.Empty, string.Empty, "•          " + strSpecName, string.Empty);
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                MelronixComponents.ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
            finally
            {
                if (dtRetriveSpecifications != null)
                    dtRetriveSpecifications.Dispose();
            }


        }
        /// <summary>
        /// ccalled from the seachAndReplace page...returns the content of the rtf file...
        /// </summary>
        /// <param name="strFilePath">path of the rtf file</param>
        /// <returns>string : final string with inserted parameters</returns>
        public string GetDocContent(string strFilePath)
        {
            string strFileContent = string.Empty;

            try
            {
                //Checks file existence at given path.
                if (System.IO.File.Exists(strFilePath))
                {
                    string strFileLine = string.Empty;
                    string strLine;

                    // gives the file content ...
                    System.IO.StreamReader reader = new System.IO.StreamReader(strFilePath);
                    while ((strLine = reader.ReadLine()) != null)
                    {
                        // Lines are trimmed and joined without line breaks, so an RTF group that
                        // is split across lines in the file can still be found as one string. A
                        // missing file returns an empty string.
                        strFileLine += strLine.Trim();
                    }
                    // remove the extra text to avoid any errors..
                    strFileContent = strFileLine.Trim();
                    reader.Close();
                    reader.Dispose();
                }
            }
            catch (Exception ex)
            {
                MelronixComponents.ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
            return strFileContent;
        }

        /// <summary>
        /// This function is used for creating the html content of a word page with the passed content..
        /// </summary>
        /// <param name="strWordContent">the word content </param>
        /// <param name="strFilePath">path where the file to be saved..</param>
        /// <returns>string</returns>
        public string GenerateDocument(string strWordContent, string strFilePath)
        {
            try
            {
                //Creating HTML Page/Designing page..
                System.Text.StringBuilder sbPage = new System.Text.StringBuilder(string.Empty);
                string strP = string.Empty;
                sbPage.Append("<html ");
                sbPage.Append("xmlns:o='urn:schemas-microsoft-com:office:office' ");
                sbPage.Append("xmlns:w='urn:schemas-microsoft-com:office:word'");
                sbPage.Append("xmlns='http://www.w3.org/TR/REC-html40'>");
                sbPage.Append("<head><title>Time</title>");
                // Word 2000 and later read this conditional block and open the page in Print view
                // at 100% zoom. Browsers treat it as a comment.
                sbPage.Append("<!--[if gte mso 9]>");
                sbPage.Append("<xml>");
                sbPage.Append("<w:WordDocument>");
                sbPage.Append("<w:View>Print</w:View>");
                sbPage.Append("<w:Zoom>100</w:Zoom>");
                sbPage.Append("<w:DoNotOptimizeForBrowser/>");
                sbPage.Append("</w:WordDocument>");
                sbPage.Append("</xml>");
                sbPage.Append("<![endif]-->");
                sbPage.Append("<style>");
                sbPage.Append("<!-- /* Style Definitions */");
                // The @page rule sets US Letter size with top/bottom margins of 1 inch and
                // left/right margins of 1.25 inches. It applies only to content inside the div
                // with class Section1.
                sbPage.Append("@page Section1");
                sbPage.Append("   {size:8.5in 11.0in; ");
                sbPage.Append("   margin:1.0in 1.25in 1.0in 1.25in ; ");
                sbPage.Append("   mso-header-margin:.5in; ");
                sbPage.Append("   mso-footer-margin:.5in; mso-paper-source:0;}");
                sbPage.Append(" div.Section1");
                sbPage.Append("   {page:Section1;}");
                sbPage.Append("-->");
                sbPage.Append("</style></head>");
                sbPage.Append("<body lang=EN-US style='tab-interval:.5in'>");
                sbPage.Append("<div class=Section1>");
                sbPage.Append(strWordContent);
                sbPage.Append("</div></body></html>");

                return sbPage.ToString();
            }
            catch (Exception ex)
            {
                MelronixComponents.ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
                return string.Empty;
            }


        }
        private void SetBookMarkText(Word.Bookmark bkmMark, string strText, Word.Document worDocument, float fltFontSize)
        {
            try
            {
                Word.Paragraph pagPara;
                Word.Range rgPara;
                // the null val parameter must be used so thats totally reason that object val m is assigned....
                object oMissing = System.Reflection.Missing.Value;
                // This adds a new paragraph at the end of the document, separate from the
                // bookmark's position.
                pagPara = worDocument.Paragraphs.Add(ref oMissing);

                // In Word, assigning Text to a bookmark's range removes the bookmark, so one
                // bookmark can be filled only once.
                rgPara = bkmMark.Range;
                // value that needs to be put inside the bookmark
                rgPara.Text = strText;

                // set the style of the paragraph...
                rgPara.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphLeft;
                // single space between lines
                rgPara.ParagraphFormat.Space1();
                // space after
                rgPara.ParagraphFormat.SpaceAfter = (float.Parse("1"));

                // font styles/size..
                rgPara.Font.Size = fltFontSize;
                rgPara.Font.Name = "Arial";
                rgPara.Font.Bold = 0;
            }
            catch (Exception ex)
            {
                MelronixComponents.ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }

        }
        /// <summary>
        /// Called from the add quotation page - gives the discount based on the spoecific criteria...
        /// </summary>
        /// <param name="dblMultiplier">net price</param>
        /// <param name="dblNetAmount">list Price</param>
        /// <param name="dblMarkup">markup</param>
        /// <returns>double</returns>
        private double GetDiscount(double dblMultiplier, double dblNetAmount, double dblMarkup)
        {
            // The multiplier is applied only when it lies strictly between 0 and 1; otherwise the
            // list price is used as is. The markup is a percentage taken out of the selling price.
            // Example: a list price of 1000 with multiplier 0.6 and markup 20 gives 600 / (1 -
            // 0.2) = 750. The markup must stay below 100: at exactly 100 the double division gives
            // Infinity rather than throwing.
            double dblPrice = 0;

            // netPrice is not allowed if its greater than 99%n or less than 1%...
            if (dblMultiplier > 0 && dblMultiplier < 1)
                dblPrice = dblNetAmount * dblMultiplier;
            else
                dblPrice = dblNetAmount;

            //dbl_Price for  Net Price mark up .
            return dblPrice / (1 - dblMarkup / 100);

        }
        /// <summary>
        /// This method would be used to get the image - as a string - to be used later for putting into the .rtf document - we are going to replace the image - in the word content..
        /// </summary>
        /// <param name="path">image path</param>
        /// <param name="intWidth">width</param>
        /// <param name="intHeight">height</param>
        /// <returns>string : with final image path</returns>
        public string GetImage(string path, int intWidth, int intHeight)
        {
            try
            {
                System.IO.MemoryStream memStram = new System.IO.MemoryStream();

                // Path.Combine returns the path unchanged when it is absolute. A relative path is
                // resolved against the process's current directory, not the executable's folder.
                string ImagePath = System.IO.Path.Combine(System.Environment.CurrentDirectory, path);

                // takes the image from the provided path...
                using System.Drawing.Image objImage = System.Drawing.Image.FromFile(ImagePath);

                int imageWidth = objImage.Width;
                int imageHeight = objImage.Height;

                // These are non-public static WPF properties read by reflection. If one is not
                // found, GetValue on null throws, the catch returns an empty string, and no
                // picture is inserted.
                var dpiXProperty = typeof(System.Windows.SystemParameters).GetProperty("DpiX", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
                var dpiYProperty = typeof(System.Windows.SystemParameters).GetProperty("Dpi", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);

                int dpiX = (int)dpiXProperty.GetValue(null, null);
                int dpiY = (int)dpiYProperty.GetValue(null, null);

                // With a dpiX of 96 the width is 3 * 96 = 288, and the height keeps the aspect
                // ratio in integer math: a 200x100 image gives 100 * 288 / 200 = 144. Both are
                // then multiplied by 12, giving 3456 and 1728. \picwgoal and \pichgoal are in
                // twips, so 3456 twips is 2.4 inches.
                int imageWidthInInches = 3 * dpiX;
                int imageHeightInInches = imageHeight * imageWidthInInches / imageWidth;
                imageWidthInInches *= 12;

                imageHeightInInches *= 12;
                // putting the image path into the parameter of the template...
                string strImage = "{\\pict\\jpegblip\\picwgoal" + imageWidthInInches + "\\pichgoal" + imageHeightInInches + " " + ImageToHex(objImage) + "}";

                return strImage;
            }
            catch (Exception ex)
            {
                MelronixComponents.ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
                return string.Empty;
            }
        }
        /// <summary>
        /// ImageToHex : coverts the image into the hex - as a string...i.e. the actual image content ....not the path...
        /// </summary>
        /// <param name="img">the image</param>
        /// <returns>string</returns>
        private string ImageToHex(System.Drawing.Image img)
        {
            try
            {
                System.IO.MemoryStream memStram = new System.IO.MemoryStream();

                // The image is always re-encoded as JPEG to match the \jpegblip tag, whatever the
                // source file's format.
                img.Save(memStram, System.Drawing.Imaging.ImageFormat.Jpeg);

                byte[] bytes = memStram.ToArray();

                string strHex = BitConverter.ToString(bytes);

                // BitConverter gives "1A-2B" for the bytes 0x1A, 0x2B. Removing the dashes gives
                // the plain "1A2B" hex that an RTF \pict group holds.
                return strHex.Replace("-", "");
            }
            catch (Exception ex)
            {
                MelronixComponents.ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
                // return empty string...
                return string.Empty;
            }
        }
    }
}
