using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using BLL_MELRONIXClient;
using Microsoft.Data.Sqlite;
using Xunit;

namespace DalroVia.Tests
{
    /// <summary>
    /// The business layer's database members on a database built from src/Data/DB/MELRONIX.sql with
    /// these tests' rows, through the connection string the program builds.
    /// </summary>
    public class DatabaseTests
    {
        /// <summary>
        /// The tables are filled by position, so each tuple must match the column order of the
        /// schema script. The verbatim string keeps the image path's backslashes as typed.
        /// </summary>
        private const string strRows = @"
INSERT INTO Category VALUES (1, 'Refrigerated Dryers'), (3, 'Desiccant Dryers'), (4, 'Filters');
INSERT INTO SubCategory VALUES (1, 1, 'Cycling', 1), (3, 1, 'Non-Cycling', 1), (17, 3, 'Heatless', 2), (54, 4, 'Coalescing', 3), (7, 1, 'Parts', 1);
INSERT INTO Product VALUES
 (1, 1, '125HSA', 'C:\Data\MELRONIXDocument\125.jpg', 125, 4, NULL), (2, 1, '50HSB', '', 75, 4, NULL), (3, 1, '50HSA', '', 50, 4, NULL),
 (4, 3, '100HSAW', '', 100, 4, NULL), (5, 3, '20HSAW', '', 20, 4, NULL),
 (6, 17, '100ZHA', '', 200, 1, 1.0), (7, 17, '20ZHA', '', 60, 1, 0.5),
 (8, 54, 'FLP100', '', 100, 2, NULL), (9, 54, 'FLG20', '', 20, 2, NULL), (10, 54, 'FLA20', '', 20, 2, NULL),
 (11, 7, 'B2', '', NULL, NULL, NULL), (12, 7, 'A10', '', NULL, NULL, NULL);
INSERT INTO Specification VALUES
 (1, 3, 0, 'Base Price', '1000', '$', 'N'), (2, 3, 1, 'Fan Motor', '0.5', 'HP', 'N'), (3, 3, 2, 'Cooling Water', '2', 'GPM', 'N'),
 (4, 3, 0, 'Drain', 'Timed', 'TEXT', 'Y'), (5, 1, 0, 'Base Price', 'Con. Fac.', '$', 'N');
INSERT INTO OptionalEquipmentType VALUES (1, 'Condenser'), (5, 'Controls'), (10, 'Dew Point');
INSERT INTO OptionalEquipment VALUES
 (3, 1, 1, 'Air Cooled', '0', 'Y'), (3, 2, 1, 'Water Cooled', '250', 'N'), (3, 3, 5, 'Pneumatic Control', 'Con. Fac.', 'N'),
 (3, 4, 5, 'Removal Head Cond.', '120', 'N'), (1, 1, 1, 'Air Cooled', '0', 'Y');
INSERT INTO OptionalEquipmentIncExl VALUES (3, 1, 1, 'No'), (3, 2, 1, 'No'), (3, 3, 2, 'Yes'), (3, 4, 2, 'Yes'), (1, 1, 1, 'No');
INSERT INTO SizingCondition VALUES
 (1, 1, 1, 0, 'Flow', 'SCFM'), (2, 1, 1, 0, 'Inlet Pressure', 'psig'), (3, 1, 1, 0, 'Inlet Temp', '°F'),
 (4, 1, 1, 1, 'Ambient Temp', '°F'), (5, 1, 1, 2, 'Water Temp', '°F'), (6, 3, 2, 0, 'Flow', 'SCFM');
INSERT INTO CapacityCorrection VALUES (1, 'Pressure', 50, 0.8), (1, 'Pressure', 100, 1.0), (1, 'Pressure', 200, 1.2),
 (1, 'InletTemp', 100, 1.0), (1, 'InletTemp', 120, 0.8), (1, 'Condensor', 1, 1.0), (1, 'Condensor', 2, 1.1);
";

        private string strConnectionString;
        private string strLoggerPath;
        private BLL_MELRONIX objBLL;

        public DatabaseTests()
        {
            // A new GUID folder per instance lets the missing-database test expect exactly one
            // error log.
            string strFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(strFolder);
            strConnectionString = BuildDatabase(strFolder, strRows);
            strLoggerPath = Path.Combine(strFolder, "Logs");
            objBLL = new BLL_MELRONIX(strLoggerPath);
        }

        /// <summary>
        /// Builds MELRONIX.mdb in the folder from the shipped schema script and the rows, and gives
        /// the connection string the program builds for it.
        /// </summary>
        internal static string BuildDatabase(string strFolder, string strRows)
        {
            string strDatabase = Path.Combine(strFolder, "MELRONIX.mdb");
            // With pooling off, disposing the connection closes the file, so the program's own
            // connection opens it afterwards.
            using (SqliteConnection conDatabase = new SqliteConnection("Data Source=" + strDatabase + ";Pooling=False"))
            {
                conDatabase.Open();
                SqliteCommand cmdScript = conDatabase.CreateCommand();
                // The schema script and the rows run as one multi-statement command, so the rows
                // see the tables the script has just created.
                cmdScript.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "MELRONIX.sql")) + strRows;
                cmdScript.ExecuteNonQuery();
            }
            return "Provider=Microsoft.ACE.OLEDB.12.0;" + "Data Source=" + strDatabase;
        }

        /// <summary>
        /// Reads a property of a list item by reflection, as the Quotation window does.
        /// </summary>
        private static object Read(object objItem, string strProperty)
        {
            // A property name that the item lacks makes GetProperty return null and this call
            // throw, so a renamed property fails the test.
            return objItem.GetType().GetProperty(strProperty).GetValue(objItem, null);
        }

        [Fact]
        public void CategoriesAndSubCategoriesAreItemsWithIntIds()
        {
            object[] objCategories = objBLL.FillCategoryListBox(strConnectionString).Cast<object>().ToArray();
            object[] objSubCategories = objBLL.FillSubCategoryListBox(strConnectionString, 1).Cast<object>().ToArray();

            Assert.Equal(new[] { 1, 3, 4 }, objCategories.Select(objItem => (int)Read(objItem, "CatId")));
            Assert.Equal("Desiccant Dryers", Read(objCategories[1], "CategoryName"));
            // Subcategories 1, 3 and 7 are the ones of category 1; 17 and 54 belong to other
            // categories.
            Assert.Equal(new[] { 1, 3, 7 }, objSubCategories.Select(objItem => (int)Read(objItem, "SubCatId")));
            Assert.Equal(1, (int)Read(objSubCategories[0], "SizingConditionGroupID"));
            Assert.Equal("Non-Cycling", Read(objSubCategories[1], "SubCategoryName"));
            Assert.Equal("Heatless", objBLL.GetSubCategory(strConnectionString, 17));
        }

        /// <summary>
        /// Subcategory 1 sorts by the number before the last three letters, then by those letters:
        /// Mid("50HSB", 1, 2) gives 50, the same as 50HSA, and "HSA" before "HSB" decides. For 54,
        /// Mid("FLP100", 4, 3) is "100". REPLACE drops "zha" regardless of case, leaving 100 and
        /// 20. With no order, the expected order is B2 then A10, the order of their ids.
        /// </summary>
        [Theory]
        [InlineData(1, "Cint(Mid(ProductName, 1, len(ProductName)-3)), right(ProductName, 3) ", "50HSA,50HSB,125HSA")]
        [InlineData(3, "Cint(Mid(ProductName, 1, len(ProductName)-4)), right(ProductName, 4) ", "20HSAW,100HSAW")]
        [InlineData(54, "Cint(Mid(ProductName, 4, len(ProductName)-3)), left(ProductName, 3) ", "FLA20,FLG20,FLP100")]
        [InlineData(17, "Cint(REPLACE(productname, \"zha\", \"\")) ", "20ZHA,100ZHA")]
        [InlineData(7, "ProductName", "A10,B2")]
        [InlineData(7, "", "B2,A10")]
        public void FillModelsSortsByTheCallersOrderBy(int intSubCatId, string strOrderBy, string strExpected)
        {
            IEnumerable objModels = objBLL.FillModels(strConnectionString, intSubCatId, strOrderBy);

            Assert.Equal(strExpected, string.Join(",", objModels.Cast<object>().Select(objItem => (string)Read(objItem, "ModelName"))));
            // SQLite returns integers as Int64, so this asserts that the item carries an int.
            Assert.IsType<int>(Read(objModels.Cast<object>().First(), "ModelId"));
        }

        [Fact]
        public void ModelDetailsGivesTheCondenserSetOrAllForThree()
        {
            // Product 3's specifications carry 0, 1 or 2 in their third column. Choice 1 keeps
            // Base Price, Fan Motor and Drain and leaves out the Cooling Water row marked 2, while
            // choice 3 keeps all four rows.
            DataTable dtAirCooled = objBLL.ModelDetails(strConnectionString, 3, 1);
            DataTable dtAll = objBLL.ModelDetails(strConnectionString, 3, 3);

            Assert.Equal("50HSA", dtAirCooled.Rows[0]["ProductName"]);
            Assert.Equal(new[] { "Base Price", "Fan Motor" }, dtAirCooled.Select("StandardFeatureFlag<>'Y'").Select(drRow => (string)drRow["SpecificationName"]));
            Assert.Equal(4, dtAll.Rows.Count);
            // Product 1 is used because it alone has an image path; its Base Price of "Con. Fac."
            // stays text.
            Assert.Equal("C:\\Data\\MELRONIXDocument\\125.jpg", objBLL.ModelDetails(strConnectionString, 1, 0).Rows[0]["ImagePath"]);
            Assert.Equal("Con. Fac.", objBLL.GetModelInfo(strConnectionString, 1).Rows[0]["BasePrice"]);
        }

        [Fact]
        public void OptionsComeByTypeWithTheirRows()
        {
            DataTable dtTypes = objBLL.DistinctOEID(strConnectionString, 3);
            DataTable dtOptions = objBLL.OptionalEquipDtls(strConnectionString, 3);

            Assert.Equal(new[] { "Condenser", "Controls" }, dtTypes.Rows.Cast<DataRow>().Select(drRow => (string)drRow["OptionalEquipmentType"]));
            // The Type column is expected to repeat the type id, here 5 for Controls.
            Assert.Equal(dtTypes.Rows[1]["OptionalEquipmentTypeID"].ToString(), dtTypes.Rows[1]["Type"].ToString());
            DataRow[] drControls = dtOptions.Select("ProdID IN(3) AND OptionalEquipmentTypeID = 5");
            Assert.Equal(new[] { 3, 4 }, drControls.Select(drRow => Convert.ToInt32(drRow["OEID"])));
            Assert.Equal("Con. Fac.", drControls[0]["Price"]);
            // The window's condenser re-sort deletes rows while it walks them: they come unchanged.
            Assert.All(dtOptions.Rows.Cast<DataRow>(), drRow => Assert.Equal(DataRowState.Unchanged, drRow.RowState));
        }

        [Fact]
        public void IncExlGivesTheWholeGroupOfTheOptionForThatModelOnly()
        {
            // Option 1 of product 3 is in group 1, which also holds option 2. Product 1's option 1
            // is in group 1 too, but stays out.
            DataTable dtGroup = objBLL.OptionalEquipIncExl(strConnectionString, 3, 1);

            Assert.Equal(new[] { 1, 2 }, dtGroup.Rows.Cast<DataRow>().Select(drRow => Convert.ToInt32(drRow["OEId"])));
            Assert.Equal(2, dtGroup.Select("InclusiveExclusive = 1").Length);
            Assert.Equal("No", dtGroup.Select("OEId = 1")[0]["Flag"]);
            Assert.Equal("Condenser", dtGroup.Rows[1]["OptionalEquipmentType"]);
        }

        [Fact]
        public void SizingConditionRowsFollowTheCondenser()
        {
            // The rows marked 0 come first. Air cooled adds Ambient Temp, marked 1, and water
            // cooled adds Water Temp, marked 2, as the fourth row.
            DataTable dtAirCooled = objBLL.GetSizingConditionRT(strConnectionString, 1, 1, 1);
            DataTable dtWaterCooled = objBLL.GetSizingConditionRT(strConnectionString, 1, 2, 1);

            Assert.Equal(new[] { "Flow", "Inlet Pressure", "Inlet Temp", "Ambient Temp" }, dtAirCooled.Rows.Cast<DataRow>().Select(drRow => (string)drRow["SizingConditionName"]));
            Assert.Equal("Water Temp", dtWaterCooled.Rows[3]["SizingConditionName"]);
            Assert.Equal("psig", dtWaterCooled.Rows[1]["UnitName"]);
        }

        [Fact]
        public void SizingPicksTheSmallestModelThatFitsAtTheCorrectedCapacity()
        {
            // At 100 psig, 100 °F and condenser 1, every curve gives 1.0. Model 3's 50 SCFM is too
            // small for 60, so model 2's 75 SCFM is the smallest that fits. The second value is
            // the model's 4 times (60 / 75)², which is 4 × 0.64.
            double[] dblAtRating = objBLL.SizingConditions(strConnectionString, 60, 100, 100, 100, 1, 1, 0, 0, 1);
            double[] dblAtHighPressure = objBLL.SizingConditions(strConnectionString, 60, 150, 100, 100, 1, 1, 0.5, 0, 1);

            Assert.Equal(2, dblAtRating[0]);
            Assert.Equal(4 * 0.64, dblAtRating[1], 9);
            Assert.Equal(75, dblAtRating[2]);
            // 1.1 times 50 at 150 psig is 55, too small; the 75 SCFM model gives 82.5.
            Assert.Equal(2, dblAtHighPressure[0]);
            // The window keeps P (0.5) checked for a dryer too; only a filter group takes the factor.
            Assert.Equal(4 * Math.Pow(60 / 82.5, 2), dblAtHighPressure[1], 9);
            // The 20 SCFM filters match the 20 SCFM flow. The expected value is the 0.5 factor
            // times the filters' 2.
            Assert.Equal(0.5 * 2, objBLL.SizingConditions(strConnectionString, 20, 100, 100, 100, 3, 54, 0.5, 0, 1)[1], 9);
            // Above the last point of the curve its factor holds: 1.2 times 50 is 60.
            Assert.Equal(3, objBLL.SizingConditions(strConnectionString, 58, 210, 100, 100, 1, 1, 0, 0, 1)[0]);
        }

        [Fact]
        public void SizingGivesZeroWhenNoModelFits()
        {
            // 200 SCFM exceeds the largest refrigerated model's 125, so the first value is 0.
            Assert.Equal(0, objBLL.SizingConditions(strConnectionString, 200, 100, 100, 100, 1, 1, 0, 0, 1)[0]);
            // The 60 SCFM desiccant model passes 60 SCFM, but not the water of 60 SCFM at 120 F.
            Assert.Equal(6, objBLL.SizingConditions(strConnectionString, 60, 100, 100, 120, 2, 17, 0, 1, 1)[0]);
        }

        [Fact]
        public void ManualSelectionReportsOverCapacity()
        {
            // At 120 °F inlet the curve gives 0.8, so model 3's rated 50 SCFM carries 40. The
            // first value is the model's 4 times (100 / 40)², which is 25.
            double[] dblRefrigerated = objBLL.ManualSelection(strConnectionString, 100, 100, 100, 120, 1, 1, 3, 0, 1);
            // The desiccant cases are checked only by comparisons: 1.0 at rating, and the fifth
            // value below 66 at 200 SCFM and above 66 at 600.
            double[] dblDesiccantAtRating = objBLL.ManualSelection(strConnectionString, 200, 100, 100, 100, 2, 3, 6, 1, 1);
            double[] dblDesiccantHot = objBLL.ManualSelection(strConnectionString, 200, 100, 100, 120, 2, 3, 6, 1, 1);

            Assert.Equal(7, dblRefrigerated.Length);
            Assert.Equal(40, dblRefrigerated[1], 9);
            Assert.Equal(50, dblRefrigerated[2], 9);
            Assert.Equal(4 * 6.25, dblRefrigerated[0], 9);
            Assert.Equal(1.0, dblDesiccantAtRating[3], 9);
            Assert.True(dblDesiccantAtRating[4] < 66.0);
            Assert.True(dblDesiccantHot[5] < dblDesiccantHot[6] - 0.01);
            Assert.True(objBLL.ManualSelection(strConnectionString, 600, 100, 100, 100, 2, 3, 6, 1, 1)[4] > 66.0);
        }

        [Fact]
        public void AMissingDatabaseIsNotCreatedAndTheFailureIsLogged()
        {
            // The database file's name appears only in Data Source, so only that part changes.
            string strMissing = strConnectionString.Replace("MELRONIX.mdb", "Missing.mdb");

            Assert.ThrowsAny<Exception>(() => objBLL.FillCategoryListBox(strMissing));
            Assert.False(File.Exists(strMissing.Substring(strMissing.IndexOf("Data Source=") + 12)));
            Assert.Single(Directory.GetFiles(strLoggerPath, "ErrorLog_*"));
        }
    }
}
