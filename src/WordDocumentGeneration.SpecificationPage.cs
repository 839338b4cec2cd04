using System;
using Word = Microsoft.Office.Interop.Word;

namespace DalroVia
{
    public partial class WordDocumentGeneration
    {
        /// <summary>
        /// CopyWholeDocument : puts the whole of one part document (cover page, quotation or specification) into the full quotation document..
        /// </summary>
        /// <param name="strSourceFile">path to the part document</param>
        /// <param name="wrdDocument">the full quotation document</param>
        /// <param name="intWait">time in milliseconds that Word is given to take the part in, before the next part goes in</param>
        /// <param name="strBookmarkName">name of the bookmark that marks where the part starts</param>
        /// <param name="strBookmarkText">text put at the bookmark, ahead of the part</param>
        /// <param name="objRange">position in the full document where the part goes</param>
        private void CopyWholeDocument(string strSourceFile, Word.Document wrdDocument, int intWait, string strBookmarkName, string strBookmarkText, object objRange)
        {
            try
            {
                // mark the place with a bookmark of the part's name..
                object objPlace = wrdDocument.Range(ref objRange, ref objRange);
                Word.Bookmark bkmPart = wrdDocument.Bookmarks.Add(strBookmarkName, ref objPlace);

                // the bookmark's text, and a new paragraph at the end that keeps the next part apart
                SetBookMarkText(bkmPart, strBookmarkText, wrdDocument, 10f);

                // put the whole part document in at the bookmark..
                bkmPart.Range.InsertFile(strSourceFile, ref objMissing, ref objMissing, ref objMissing, ref objMissing);

                // Word takes the file in on its own time : wait before the next part goes in
                System.Threading.Thread.Sleep(intWait);
            }
            catch (Exception ex)
            {
                MelronixComponents.ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// AddSpecificationPage : called to create the specification page : for each item its model, the model's specifications and the optional equipment chosen..
        /// </summary>
        /// <param name="wrdApp">object of Word.Application</param>
        /// <param name="dtItem">ItemTable - having all the item specific details</param>
        /// <param name="dtOptEquipMapping">all the optional eqip mapping info for the model</param>
        /// <param name="dtOptEquip">info for all the optional equipment</param>
        /// <param name="strSpecification">path to the specification page : where the page is gonna be made</param>
        public void AddSpecificationPage(Word.Application wrdApp, System.Data.DataTable dtItem, System.Data.DataTable dtOptEquipMapping, System.Data.DataTable dtOptEquip, string strSpecification)
        {
            Word.Document document = null;
            System.Data.DataTable dtModelInfo = null;
            Word.Table tblSpecifications = null;
            int intProdId = 0;

            try
            {
                // the specification page has no template : it starts as a blank document..
                document = wrdApp.Documents.Add(ref objMissing, ref objMissing, ref objMissing, ref objMissing);

                foreach (System.Data.DataRow drRow in dtItem.Rows)
                {
                    // the model heading, under a line, named as on the quotation page..
                    if (!int.TryParse(drRow["ModelID"].ToString(), out intProdId)) intProdId = 0;
                    dtModelInfo = BLL_MELRONIX.GetModelInfo(gcGlobalConfiguration.strConnectionString, intProdId);
                    InsertLine(document);
                    AddParagraph(document, "MELRONIX Model " + dtModelInfo.Rows[0]["ProductName"].ToString() + drRow["FilterGrade"].ToString() + " "
                        + BLL_MELRONIX.GetSubCategory(gcGlobalConfiguration.strConnectionString, int.Parse(drRow["SubCatId"].ToString())), 1);

                    // the specifications : rows of a table (its first row blank), written as on the quotation page..
                    tblSpecifications = document.Tables.Add(document.Paragraphs.Add(ref objMissing).Range, 1, 4, ref objMissing, ref objMissing);
                    intRowCounter = 1;
                    wrdTableRow(tblSpecifications, 1, string.Empty, string.Empty, "Specifications:", string.Empty);
                    SpecificationRows(intProdId, tblSpecifications, "StandardFeatureFlag<>'Y'");

                    // the optional equipment chosen for the item..
                    if (dtItem.Columns.Contains("Item_Id"))
                    {
                        AddParagraph(document, "Optional Equipment:", 1);
                        foreach (System.Data.DataRow drOptEquipMap in dtOptEquipMapping.Select("Item_Id='" + drRow["Item_Id"].ToString() + "'"))
                        {
                            foreach (System.Data.DataRow drOptEquip in dtOptEquip.Select("OptionalEquipment_Id='" + drOptEquipMap[0].ToString() + "'"))
                            {
                                AddParagraph(document, "• " + drOptEquip["OptEquipName"].ToString(), 0);
                            }
                        }
                    }
                    AddParagraph(document, string.Empty, 0);
                }

                // save it as a Word document..
                object fileout = strSpecification;
                object fileformat = Word.WdSaveFormat.wdFormatDocument;
                document.SaveAs(ref fileout, ref fileformat, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing,
                    ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing, ref objMissing);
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
                if (dtModelInfo != null) dtModelInfo.Dispose();
            }
        }
    }
}
