using System;
using System.Data;
using System.IO;
using MelronixComponents;
using MelronixComponents.MelronixFormulas;
using MELRONIXStructure;
using System.Collections;
using System.Data.OleDb;
using System.Linq;

namespace BLL_MELRONIXClient
{
    /// <summary>
    /// The business layer: the program's XML files and the product database.
    /// </summary>
    public class BLL_MELRONIX
    {
        /// <summary>
        /// The folder of the business layer's trace log (the LoggerPath setting).
        /// </summary>
        private string strLoggerPath;

        public BLL_MELRONIX(string strLoggerPath)
        {
            this.strLoggerPath = strLoggerPath;
        }

        #region XML

        /// <summary>
        /// Reads an XML file into a new DataSet with the schema it carries, or else the one that
        /// ReadXml infers, so every column is text. A missing file gives a DataSet with no tables,
        /// which the address book takes as an empty book; an unreadable file is logged and gives null.
        /// </summary>
        public DataSet GetDataSetFromXML(string strXmlFilePath)
        {
            DataSet dsXML = new DataSet();
            try
            {
                if (File.Exists(strXmlFilePath))
                {
                    dsXML.ReadXml(strXmlFilePath);
                }
                return dsXML;
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, strLoggerPath);
                return null;
            }
        }

        /// <summary>
        /// Writes the settings into the single row of Settings.xml, creating the table and the row
        /// when the file has none. Returns false, after logging, when the file cannot be written.
        /// </summary>
        public bool UpdateSettings(string strXmlSettingsPath, cSettings objSettings)
        {
            try
            {
                SaveRow(strXmlSettingsPath, "Settings", "Setting", string.Empty,
                    new string[] { "LogoPath", "Signature", "RetAddName", "RetAddTitle", "RetAddCorporateAddress", "RetAddLocalAddress", "Config", "Terms" },
                    new string[] { objSettings.LogoPath, objSettings.Signature, objSettings.RetAddName, objSettings.RetAddTitle,
                        objSettings.RetAddCorporateAddress, objSettings.RetAddLocalAddress, objSettings.Config, objSettings.Terms });
                return true;
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, strLoggerPath);
                return false;
            }
        }

        /// <summary>
        /// Saves the customer as a Rec of AddressBook.xml: the Rec with the same CustNo is changed,
        /// else a new one is added. strFlag is "A" once the Add button was used and stays so for
        /// later saves, so it does not decide between the two. Returns false, after logging, on error.
        /// </summary>
        public bool fbm_AddUpdateCustomer(string strXmlAddressBookPath, cAddressBook objAddressBook, string strFlag)
        {
            try
            {
                SaveRow(strXmlAddressBookPath, "AddressBook", "Rec", "CustNo='" + objAddressBook.CustNo.Replace("'", "''") + "'",
                    new string[] { "CustNo", "CustTitle", "CustName", "Salutation", "Company", "StreetAddress", "City", "State", "ZIP" },
                    new string[] { objAddressBook.CustNo, objAddressBook.CustTitle, objAddressBook.CustName, objAddressBook.Salutation,
                        objAddressBook.Company, objAddressBook.StreetAddress, objAddressBook.City, objAddressBook.State, objAddressBook.ZIP });
                return true;
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, strLoggerPath);
                return false;
            }
        }

        /// <summary>
        /// Records the quotation number in Quotation.xml, once: a number already there (one the
        /// user agreed to replace) is not added again. An error is logged.
        /// </summary>
        public void UpdateQuotationInformation(string strXmlQuotationPath, string strQuoteNo)
        {
            try
            {
                SaveRow(strXmlQuotationPath, "Quotations", "Quotation", "QuoteNo='" + strQuoteNo.Replace("'", "''") + "'",
                    new string[] { "QuoteNo" }, new string[] { strQuoteNo });
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, strLoggerPath);
            }
        }

        /// <summary>
        /// Writes the values into the first row of the file's first table that matches strFilter
        /// (an empty filter matches every row), or into a new row, and saves the file. A file
        /// without a table (missing or emptied) gets one under the given names, and missing
        /// columns are added in the given order. An unreadable file throws.
        /// </summary>
        private void SaveRow(string strXmlFilePath, string strDataSetName, string strTableName, string strFilter, string[] strColumns, string[] strValues)
        {
            DataSet dsXML = new DataSet();
            if (File.Exists(strXmlFilePath))
            {
                dsXML.ReadXml(strXmlFilePath);
            }
            if (dsXML.Tables.Count == 0)
            {
                dsXML.DataSetName = strDataSetName;
                dsXML.Tables.Add(strTableName);
            }
            DataTable dtXML = dsXML.Tables[0];
            foreach (string strColumn in strColumns)
            {
                if (!dtXML.Columns.Contains(strColumn))
                {
                    dtXML.Columns.Add(strColumn);
                }
            }

            DataRow[] drRows = dtXML.Select(strFilter);
            DataRow drRow = drRows.Length > 0 ? drRows[0] : dtXML.Rows.Add();
            for (int intColumn = 0; intColumn < strColumns.Length; intColumn++)
            {
                drRow[strColumns[intColumn]] = strValues[intColumn];
            }
            // With its schema, like the shipped files, so that a file whose rows were all deleted
            // still gives its table.
            dsXML.WriteXml(strXmlFilePath, XmlWriteMode.WriteSchema);
        }

        #endregion

        #region Database

        /// <summary>
        /// The categories, as items with int CatId and CategoryName.
        /// </summary>
        public IEnumerable FillCategoryListBox(string strConnectionString)
        {
            DataTable dtCategories = GetDataTable(strConnectionString, "SELECT CatId, CategoryName FROM Category ORDER BY CatId");
            return dtCategories.Rows.Cast<DataRow>()
                .Select(drCategory => new { CatId = Convert.ToInt32(drCategory["CatId"]), CategoryName = Convert.ToString(drCategory["CategoryName"]) })
                .ToList();
        }

        /// <summary>
        /// The sub-categories of a category, as items with int SubCatId, int SizingConditionGroupID
        /// and SubCategoryName.
        /// </summary>
        public IEnumerable FillSubCategoryListBox(string strConnectionString, int intCatId)
        {
            DataTable dtSubCategories = GetDataTable(strConnectionString,
                "SELECT SubCatId, SizingConditionGroupID, SubCategoryName FROM SubCategory WHERE CatId = ? ORDER BY SubCatId", intCatId);
            return dtSubCategories.Rows.Cast<DataRow>()
                .Select(drSubCategory => new
                {
                    SubCatId = Convert.ToInt32(drSubCategory["SubCatId"]),
                    SizingConditionGroupID = Convert.ToInt32(drSubCategory["SizingConditionGroupID"]),
                    SubCategoryName = Convert.ToString(drSubCategory["SubCategoryName"])
                })
                .ToList();
        }

        /// <summary>
        /// The models of a sub-category, as items with int ModelId and ModelName, sorted by the
        /// caller's ORDER BY expression (none when it is empty).
        /// </summary>
        public IEnumerable FillModels(string strConnectionString, int intSubCatId, string strOrderBy)
        {
            string strSql = "SELECT ProdID, ProductName FROM Product WHERE SubCatId = ?";
            if (!string.IsNullOrWhiteSpace(strOrderBy))
            {
                strSql = strSql + " ORDER BY " + strOrderBy;
            }
            DataTable dtModels = GetDataTable(strConnectionString, strSql, intSubCatId);
            return dtModels.Rows.Cast<DataRow>()
                .Select(drModel => new { ModelId = Convert.ToInt32(drModel["ProdID"]), ModelName = Convert.ToString(drModel["ProductName"]) })
                .ToList();
        }

        /// <summary>
        /// The specification rows of a model (ProductName, ImagePath, SpecificationName, SpecValue,
        /// UnitName, StandardFeatureFlag): the rows for every condenser, plus those of condenser 1
        /// (air) or 2 (water); 3 gives all rows.
        /// </summary>
        public DataTable ModelDetails(string strConnectionString, int intModelId, int intDetailSet)
        {
            return GetDataTable(strConnectionString,
                "SELECT p.ProductName, p.ImagePath, s.SpecificationName, s.SpecValue, s.UnitName, s.StandardFeatureFlag " +
                "FROM Product AS p INNER JOIN Specification AS s ON s.ProdID = p.ProdID " +
                "WHERE p.ProdID = ? AND (s.CondensorId = 0 OR s.CondensorId = ? OR ? = 3) ORDER BY s.SpecId",
                intModelId, intDetailSet, intDetailSet);
        }

        /// <summary>
        /// The model's ProductName and BasePrice (the text of its "Base Price" specification).
        /// </summary>
        public DataTable GetModelInfo(string strConnectionString, int intModelId)
        {
            return GetDataTable(strConnectionString,
                "SELECT p.ProductName, s.SpecValue AS BasePrice FROM Product AS p INNER JOIN Specification AS s ON s.ProdID = p.ProdID " +
                "WHERE p.ProdID = ? AND s.SpecificationName = ?",
                intModelId, "Base Price");
        }

        /// <summary>
        /// The name of a sub-category, or an empty string when there is none.
        /// </summary>
        public string GetSubCategory(string strConnectionString, int intSubCatId)
        {
            DataTable dtSubCategory = GetDataTable(strConnectionString, "SELECT SubCategoryName FROM SubCategory WHERE SubCatId = ?", intSubCatId);
            return dtSubCategory.Rows.Count > 0 ? Convert.ToString(dtSubCategory.Rows[0]["SubCategoryName"]) : string.Empty;
        }

        /// <summary>
        /// One row per option type of the model, in type order: Type and OptionalEquipmentTypeID
        /// (the same id) and OptionalEquipmentType (the name).
        /// </summary>
        public DataTable DistinctOEID(string strConnectionString, int intModelId)
        {
            return GetDataTable(strConnectionString,
                "SELECT DISTINCT t.OptionalEquipmentTypeID AS [Type], t.OptionalEquipmentTypeID, t.OptionalEquipmentType " +
                "FROM OptionalEquipment AS o INNER JOIN OptionalEquipmentType AS t ON t.OptionalEquipmentTypeID = o.OptionalEquipmentTypeID " +
                "WHERE o.ProdID = ? ORDER BY t.OptionalEquipmentTypeID",
                intModelId);
        }

        /// <summary>
        /// Every option of the model: ProdID, OEID, OptionalEquipmentTypeID, OptionalEquipmentType,
        /// OptionalEquipmentName, Price and StandardOptionalEquipment.
        /// </summary>
        public DataTable OptionalEquipDtls(string strConnectionString, int intModelId)
        {
            return GetDataTable(strConnectionString,
                "SELECT o.ProdID, o.OEID, o.OptionalEquipmentTypeID, t.OptionalEquipmentType, o.OptionalEquipmentName, o.Price, o.StandardOptionalEquipment " +
                "FROM OptionalEquipment AS o INNER JOIN OptionalEquipmentType AS t ON t.OptionalEquipmentTypeID = o.OptionalEquipmentTypeID " +
                "WHERE o.ProdID = ? ORDER BY o.OEID",
                intModelId);
        }

        /// <summary>
        /// Every member (OEId, InclusiveExclusive, Flag, OptionalEquipmentType) of the model's
        /// inclusive/exclusive groups that hold the option.
        /// </summary>
        public DataTable OptionalEquipIncExl(string strConnectionString, int intModelId, int intOEId)
        {
            return GetDataTable(strConnectionString,
                "SELECT r.OEId, r.InclusiveExclusive, r.Flag, t.OptionalEquipmentType " +
                "FROM (OptionalEquipmentIncExl AS r INNER JOIN OptionalEquipment AS o ON (o.ProdID = r.ProdID AND o.OEID = r.OEId)) " +
                "INNER JOIN OptionalEquipmentType AS t ON t.OptionalEquipmentTypeID = o.OptionalEquipmentTypeID " +
                "WHERE r.ProdID = ? AND r.InclusiveExclusive IN (SELECT InclusiveExclusive FROM OptionalEquipmentIncExl WHERE ProdID = ? AND OEId = ?) " +
                "ORDER BY r.InclusiveExclusive, r.OEId",
                intModelId, intModelId, intOEId);
        }

        /// <summary>
        /// The sizing inputs (SizingConditionName, UnitName) of the category and sizing group that
        /// go with the condenser, in display order.
        /// </summary>
        public DataTable GetSizingConditionRT(string strConnectionString, int intCatId, int intCondensorId, int intSizingConditionGroupId)
        {
            return GetDataTable(strConnectionString,
                "SELECT SizingConditionName, UnitName FROM SizingCondition " +
                "WHERE CatId = ? AND SizingConditionGroupID = ? AND (CondensorId = 0 OR CondensorId = ?) ORDER BY SizingConditionID",
                intCatId, intSizingConditionGroupId, intCondensorId);
        }

        /// <summary>
        /// Sizes the sub-category for the conditions (flow SCFM, pressure psig, temperatures F):
        /// the smallest model that fits. Returns [0] its ModelId, 0 when none fits; [1] its pressure
        /// drop in psi, scaled by the filter grade factor in a filter-grade group; [2] its capacity,
        /// the base of the purge.
        /// </summary>
        public double[] SizingConditions(string strConnectionString, double dblFlow, double dblInletPressure, double dblAmbientTemp, double dblInletTemp,
            int intSizingConditionGroupId, int intSubCatId, double dblFilterGroupFactor, int intDewPoint, int intCondensorId)
        {
            DataTable dtModels = GetDataTable(strConnectionString, strRatingSelect + "WHERE SubCatId = ? ORDER BY RatedFlow", intSubCatId);
            DataTable dtCorrections = GetCapacityCorrections(strConnectionString, intSizingConditionGroupId);
            foreach (DataRow drModel in dtModels.Rows)
            {
                double[] dblRating = RateModel(drModel, dtCorrections, dblFlow, dblInletPressure, dblAmbientTemp, dblInletTemp, intDewPoint, intCondensorId);
                // The limits are those that ManualSelection's callers warn about.
                if (dblRating[1] >= dblFlow && dblRating[4] <= 66.0 && dblRating[5] >= dblRating[6] - 0.01)
                {
                    // The window keeps P checked for every group, so only a filter-grade group takes the factor.
                    double dblPressureDrop = dblFilterGroupFactor > 0 && intFilterGradeGroups.Contains(intSizingConditionGroupId) ? dblRating[0] * dblFilterGroupFactor : dblRating[0];
                    return new double[] { Convert.ToInt32(drModel["ProdID"]), dblPressureDrop, dblRating[1] };
                }
            }
            return new double[3];
        }

        /// <summary>
        /// Rates the chosen model at the conditions (flow SCFM, pressure psig, temperatures F).
        /// Returns [0] pressure drop in psi; [1] capacity in SCFM; [2] capacity at the inlet pressure
        /// alone; [3] moisture-load ratio; [4] desiccant bed load factor (ft/min); [5] moisture
        /// capacity and [6] calculated moisture (lb/min). [3] to [6] are 0 for models without a
        /// desiccant bed.
        /// </summary>
        public double[] ManualSelection(string strConnectionString, double dblFlow, double dblInletPressure, double dblAmbientTemp, double dblInletTemp,
            int intSizingConditionGroupId, int intCatId, int intModelId, int intDewPoint, int intCondensorId)
        {
            DataTable dtModel = GetDataTable(strConnectionString, strRatingSelect + "WHERE ProdID = ?", intModelId);
            DataTable dtCorrections = GetCapacityCorrections(strConnectionString, intSizingConditionGroupId);
            return RateModel(dtModel.Rows[0], dtCorrections, dblFlow, dblInletPressure, dblAmbientTemp, dblInletTemp, intDewPoint, intCondensorId);
        }

        /// <summary>
        /// The sizing groups that take a filter grade (the Quotation window's RadioButtonCheckedPrefix).
        /// </summary>
        private static readonly int[] intFilterGradeGroups = { 3, 4, 5, 15 };

        /// <summary>
        /// The rating columns of the models.
        /// </summary>
        private const string strRatingSelect = "SELECT ProdID, RatedFlow, RatedPressureDrop, DesiccantBedArea FROM Product ";

        private DataTable GetCapacityCorrections(string strConnectionString, int intSizingConditionGroupId)
        {
            return GetDataTable(strConnectionString,
                "SELECT ConditionName, ConditionValue, Factor FROM CapacityCorrection WHERE SizingConditionGroupID = ?", intSizingConditionGroupId);
        }

        /// <summary>
        /// The rating that ManualSelection returns. The capacity is the rated flow times the factors
        /// of the conditions; the pressure drop grows with the square of the flow against that
        /// capacity. For a desiccant bed, the load factor is the actual flow at the inlet pressure
        /// and temperature over the bed area, the moisture capacity is the water that the rated
        /// flow carries at the 100 F, 100 psig rating point and the calculated moisture is the
        /// water of the flow at the inlet conditions; the ratio is the second over the first.
        /// </summary>
        private static double[] RateModel(DataRow drModel, DataTable dtCorrections, double dblFlow, double dblInletPressure, double dblAmbientTemp,
            double dblInletTemp, int intDewPoint, int intCondensorId)
        {
            double[] dblRating = new double[7];
            double dblRatedFlow = ToDouble(drModel["RatedFlow"]);
            double dblBedArea = ToDouble(drModel["DesiccantBedArea"]);

            dblRating[2] = dblRatedFlow * CorrectionFactor(dtCorrections, "Pressure", dblInletPressure);
            dblRating[1] = dblRating[2] * CorrectionFactor(dtCorrections, "InletTemp", dblInletTemp)
                * CorrectionFactor(dtCorrections, "AmbientTemp", dblAmbientTemp)
                * CorrectionFactor(dtCorrections, "DewPoint", intDewPoint)
                * CorrectionFactor(dtCorrections, "Condensor", intCondensorId);
            dblRating[0] = dblRating[1] > 0 ? ToDouble(drModel["RatedPressureDrop"]) * Math.Pow(dblFlow / dblRating[1], 2) : 0;
            if (dblBedArea > 0)
            {
                dblRating[4] = dblFlow * (14.7 / (14.7 + dblInletPressure)) * ((460 + dblInletTemp) / 530) / dblBedArea;
                dblRating[5] = Moisture(dblRatedFlow, 100, 100);
                dblRating[6] = Moisture(dblFlow, dblInletPressure, dblInletTemp);
                dblRating[3] = dblRating[6] / dblRating[5];
            }
            return dblRating;
        }

        /// <summary>
        /// The factor of one condition, interpolated between the points of its curve and held at
        /// the end points; 1 when the curve has no points.
        /// </summary>
        private static double CorrectionFactor(DataTable dtCorrections, string strConditionName, double dblValue)
        {
            DataRow[] drPoints = dtCorrections.Select("ConditionName = '" + strConditionName + "'", "ConditionValue");
            double dblFactor = 1.0;
            for (int intPoint = 0; intPoint < drPoints.Length; intPoint++)
            {
                double dblPointValue = ToDouble(drPoints[intPoint]["ConditionValue"]);
                dblFactor = ToDouble(drPoints[intPoint]["Factor"]);
                if (dblValue <= dblPointValue)
                {
                    if (intPoint > 0)
                    {
                        double dblLastValue = ToDouble(drPoints[intPoint - 1]["ConditionValue"]);
                        double dblLastFactor = ToDouble(drPoints[intPoint - 1]["Factor"]);
                        dblFactor = dblLastFactor + (dblFactor - dblLastFactor) * (dblValue - dblLastValue) / (dblPointValue - dblLastValue);
                    }
                    break;
                }
            }
            return dblFactor;
        }

        /// <summary>
        /// The water (lb/min) in a flow (SCFM) of air saturated at the pressure (psig) and
        /// temperature (F), through the moisture chain of the energy calculations.
        /// </summary>
        private static double Moisture(double dblFlow, double dblPressure, double dblTemperature)
        {
            MELRONIXFormulas objFormulas = new MELRONIXFormulas();
            double dblI93 = objFormulas.GetI93(dblTemperature);
            double dblI94 = objFormulas.GetI94(dblPressure);
            double dblF108 = objFormulas.GetF108(dblTemperature, objFormulas.GetF106(dblI93), objFormulas.GetF105(dblI93));
            return objFormulas.GetCalculatedMoisture(dblFlow, objFormulas.GetF111(objFormulas.GetF109(dblF108, dblI94, dblI93), dblI94));
        }

        private static double ToDouble(object objValue)
        {
            return objValue == DBNull.Value ? 0 : Convert.ToDouble(objValue);
        }

        /// <summary>
        /// Runs one query through OleDb with the values as its "?" parameters, in order, and returns
        /// its rows. The SQL goes to the trace log; a failure is logged there and thrown on to the
        /// caller.
        /// </summary>
        private DataTable GetDataTable(string strConnectionString, string strSql, params object[] objValues)
        {
            DataTable dtResult = new DataTable();
            try
            {
                Logger.LogText(strSql, strLoggerPath);
                using (OleDbConnection conDatabase = new OleDbConnection(strConnectionString))
                using (OleDbCommand cmdQuery = new OleDbCommand(strSql, conDatabase))
                using (OleDbDataAdapter daQuery = new OleDbDataAdapter(cmdQuery))
                {
                    foreach (object objValue in objValues)
                    {
                        cmdQuery.Parameters.AddWithValue("?", objValue);
                    }
                    conDatabase.Open();
                    daQuery.Fill(dtResult);
                }
                return dtResult;
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, strLoggerPath);
                throw;
            }
        }

        #endregion
    }
}
