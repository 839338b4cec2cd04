using System;
using System.Data;
using System.IO;
using BLL_MELRONIXClient;
using MelronixComponents.MelronixFormulas;
using Xunit;

namespace DalroVia.Tests
{
    /// <summary>
    /// The Energy Calculations window's chain of formulas, in its order and with its roundings, on
    /// inputs worked out by hand: $0.10 a kWh, 500 SCFM max, 100 psig minimum pressure and 100 °F
    /// max inlet temperature, 500 SCFM in each of three 8-hour weekday shifts and none at the
    /// weekend, 5 lifecycle years and no purchase price.
    /// </summary>
    public class EnergyFormulasTests
    {
        private static readonly string strEnergySaving = Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "..", "src", "EnergySaving");
        private readonly MELRONIXFormulas objFormulas = new MELRONIXFormulas();
        private readonly BLL_MELRONIX objBLL = new BLL_MELRONIX(Path.GetTempPath());

        private DataTable GetModels(string strFile)
        {
            return objBLL.GetDataSetFromXML(Path.Combine(strEnergySaving, strFile)).Tables[0];
        }

        private double GetUsageHours()
        {
            return objFormulas.GetC59(500, 500, 500, 0, 0, 0, 0, 0, 0, 8, 8, 8);
        }

        [Fact]
        public void HeatSinkColumnPricesTheRefrigerationAndControls()
        {
            // HS-500, the model the window offers for these inputs: 3.6 kW rated, 0.2 kW controls.
            DataRow drModel = GetModels("EnergyCalculation.xml").Rows[1];
            double dRefrigerationKW = Math.Round(Convert.ToDouble(drModel[14]) - Convert.ToDouble(drModel[13]), 2);
            double dControlKW = Convert.ToDouble(drModel[13]);

            // 60000 of 84000 SCFM-hours a week: 0.714 gives 0.7.
            double C23 = Math.Round(objFormulas.GetUsageFactor(Math.Round(GetUsageHours(), 2), Math.Round(objFormulas.GetC58(500), 2)), 1, MidpointRounding.AwayFromZero);
            // Ambient 60 to 100 °F, 80 °F on average: power (80 + 20 - 35) / 85 = 0.765 over
            // capacity 2.6505 - 0.0165 × 80 = 1.3305 is 0.575, giving 0.6.
            double D74 = objFormulas.GetC74(60, 100);
            double E24 = Math.Round(objFormulas.GetAmbientAirFactor(objFormulas.GetE74(D74), objFormulas.GetD74(D74)), 1, MidpointRounding.AwayFromZero);
            // At 100 psig and 100 °F on average the capacity terms are 1.000 and 1.024: 0.977 gives 1.0.
            double E22 = Math.Round(objFormulas.GetC32(objFormulas.GetE63(100), objFormulas.GetE64(100)), 1, MidpointRounding.AwayFromZero);
            double C63 = Math.Round(objFormulas.GetRefrigerationcost(0.10, E22, E24, C23, dRefrigerationKW), 2);
            double C62 = Math.Round(objFormulas.GetDryerControls(0.10, dControlKW), 2);
            double C65 = Math.Round(objFormulas.GetAnnualOperatingCost(C62, C63), 2);
            double C64 = Math.Round(objFormulas.GetCostofOwnerShip(5, C65, 0), 2);

            Assert.Equal(new[] { 0.7, 0.6, 1.0, 3.4 }, new[] { C23, E24, E22, dRefrigerationKW });
            // 0.10 × 3.4 kW × 8760 h × 1.0 × 0.6 × 0.7, and 0.10 × 0.2 kW × 8760 h.
            Assert.Equal(1250.93, C63);
            Assert.Equal(175.2, C62);
            Assert.Equal(1426.13, C65);
            Assert.Equal(7130.65, C64);
        }

        [Fact]
        public void HeatedPurgeMLCColumnSizesOnMoistureAndScalesTheCosts()
        {
            DataTable dtModels = GetModels("HeatedPurge.xml");
            double dNominalFlow = Convert.ToDouble(dtModels.Rows[1][2]);

            // Saturated air at 100 °F holds water at 0.9503 psia: 0.62195 × 0.9503 / 113.746 lb a lb
            // of dry air, 144 × 113.746 / (53.352 × 559.67) lb/ft³ of it. One SCF (14.696 psia,
            // 68 °F) is 14.696 / 114.696 × 559.67 / 527.67 ft³ at 100 psig and 100 °F: 0.0003874 lb
            // a SCF, 0.1937 lb/min at 500 SCFM. HP-500 takes 0.1959, HP-250 0.0980.
            double I93 = objFormulas.GetI93(100);
            double I94 = objFormulas.GetI94(100);
            double F108 = objFormulas.GetF108(100, objFormulas.GetF106(I93), objFormulas.GetF105(I93));
            double dMoisture = objFormulas.GetCalculatedMoisture(500, objFormulas.GetF111(objFormulas.GetF109(F108, I94, I93), I94));
            Assert.Equal(0.9503, F108, 4);
            Assert.Equal(0.1937, dMoisture, 4);
            Assert.True(dNominalFlow * 0.000391875 >= dMoisture - 0.01);
            Assert.False(Convert.ToDouble(dtModels.Rows[0][2]) * 0.000391875 >= dMoisture - 0.01);

            // Average 80 °F and 110 psig carry 0.491 of the rated water: 0.49. Usage against the
            // 500 SCFM nominal flow: 0.71.
            double dLoadFactor = Math.Round(objFormulas.GetLoadFactorDesiccant(80, 110), 2);
            double dUsageFactor = Math.Round(objFormulas.GetUsageFacHWMLC(GetUsageHours(), dNominalFlow), 2);
            double dPurgeFlow = Math.Round(dNominalFlow * 0.075, 2);
            // The purge heated from 100 to 350 °F: 1.08 × 37.5 × 250 / 3412 = 2.967 kW for half
            // the regeneration, 1.484 kW, × 0.49 × 0.71 = 0.52 kW.
            double dHeaterKW = Math.Round(objFormulas.GetAverageHeaterHPWMLC(dLoadFactor, dUsageFactor, 100, dPurgeFlow), 2);
            // 0.10 × 3.333 kWh = $0.33 for 1000 SCF; 37.5 SCFM all year is 19710 thousand SCF.
            double C31 = Math.Round(objFormulas.GetCmpressedAirCost(0.10), 2);
            double dPurgeCost = objFormulas.GetCompressedAirCostH(dPurgeFlow, C31);
            double dPurgeCostMLC = Math.Round(objFormulas.GetCompressedAirCostHWLC(dPurgeCost, dLoadFactor, dUsageFactor), 2);
            double dHeaterCost = Math.Round(objFormulas.GetHeatedElectricCost(dHeaterKW, 0.10), 2);
            double dControls = Math.Round(objFormulas.GetDryerControls(0.10, 0.1), 2);

            Assert.Equal(new[] { 0.49, 0.71, 0.52, 0.33 }, new[] { dLoadFactor, dUsageFactor, dHeaterKW, C31 });
            Assert.Equal(6504.3, dPurgeCost, 6);
            Assert.Equal(2262.85, dPurgeCostMLC);
            Assert.Equal(455.52, dHeaterCost);
            Assert.Equal(2805.97, dControls + dPurgeCostMLC + dHeaterCost, 6);
            Assert.Equal(14029.85, Math.Round((dControls + dPurgeCostMLC + dHeaterCost) * 5 + 0, 2));
        }

        [Theory]
        [InlineData("EnergyCalculation.xml", new[] { 3, 7, 13, 14 }, new string[0])]
        [InlineData("EnergySavingsNoncyclic.xml", new[] { 3, 7, 13, 14 }, new string[0])]
        [InlineData("Desiccant.xml", new[] { 2, 6, 8, 10 }, new[] { "DewPoint", "BlowerBlowerHP" })]
        [InlineData("HeatedPurge.xml", new[] { 2, 6, 8, 10 }, new[] { "DewPoint", "BlowerBlowerHP", "HeatedHeaterKW", "BlowerHeaterKW" })]
        [InlineData("BlowerPurge.xml", new[] { 2, 6, 8, 10 }, new[] { "DewPoint", "BlowerBlowerHP", "HeatedHeaterKW", "BlowerHeaterKW" })]
        public void ShippedModelFileHoldsTheColumnsTheWindowReads(string strFile, int[] intColumns, string[] strColumns)
        {
            DataTable dtModels = GetModels(strFile);

            // The window writes up to column 14 of each row.
            Assert.True(dtModels.Columns.Count >= 15);
            Assert.NotEmpty(dtModels.Rows);
            foreach (DataRow drModel in dtModels.Rows)
            {
                foreach (int intColumn in intColumns)
                {
                    Assert.True(Convert.ToDouble(drModel[intColumn]) > 0, strFile + " column " + intColumn);
                }
                foreach (string strColumn in strColumns)
                {
                    Convert.ToDouble(drModel[strColumn]);
                }
            }
        }
    }
}
