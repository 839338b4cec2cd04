/*
 * Checks the MELRONIXFormulas calculations behind the Toolbox tabs against hand-worked values
 * rounded to two places. Unit conversions go through one dispatcher chosen by family. They are
 * checked forward and back, and text that does not parse must throw FormatException. The
 * compressed-air tests chain several formula calls the way the tabs do: annual compressor cost and
 * the saving from a pressure drop, pressure drop at a second condition, ACFM to SCFM through
 * partial pressures and factors, and moisture removal through a long chain of single-step methods.
 */
using System;
using MelronixComponents.MelronixFormulas;
using Xunit;

namespace DalroVia.Tests
{
    /// <summary>
    /// The Toolbox tabs, each called as Toolbox.xaml.cs calls MELRONIXFormulas and rounded to the
    /// 2 places that it shows.
    /// </summary>
    public class ToolboxFormulasTests
    {
        private readonly MELRONIXFormulas objFormulas = new MELRONIXFormulas();

        #region Unit Conversion
        /// <summary>
        /// Any family name not matched, including Energy, falls to GetEnergyUnitConversion.
        /// </summary>
        private double Convert(string strFamily, string strFromKey, string strToKey, string strValue)
        {
            switch (strFamily)
            {
                case "Area": return objFormulas.GetAreaConversion(strFromKey, strToKey, strValue);
                case "Length": return objFormulas.GetLengthConversion(strFromKey, strToKey, strValue);
                case "Weight": return objFormulas.GetWeightConversion(strFromKey, strToKey, strValue);
                case "Power": return objFormulas.GetPowerConversion(strFromKey, strToKey, strValue);
                case "Flow": return objFormulas.GetFlowConversion(strFromKey, strToKey, strValue);
                case "Pressure": return objFormulas.GetPressureConversion(strFromKey, strToKey, strValue);
                case "Temperature": return objFormulas.GetTemperatureConversion(strFromKey, strToKey, strValue);
                case "Volume": return objFormulas.GetVolumeConversion(strFromKey, strToKey, strValue);
                default: return objFormulas.GetEnergyUnitConversion(strFromKey, strToKey, strValue);
            }
        }

        /// <summary>
        /// Each row gives the family, the from key, the to key, the input text and the result
        /// rounded to 2 places. Fahrenheit −40 tests the offset as well as the scale, since −40
        /// reads the same in both scales. 60 Cumeterphour equals 1 CuMeterspmin, so it also gives
        /// 35.31.
        /// </summary>
        [Theory]
        [InlineData("Area", "Sq Feet", "Sq Inches", "1", 144)]
        [InlineData("Area", "Sq Meter", "Sq Millimeters", "2", 2000000)]
        [InlineData("Length", "Feet", "Centimeters", "1", 30.48)]
        [InlineData("Length", "Meters", "Inches", "1", 39.37)]
        [InlineData("Weight", "Kilograms", "Pound", "1", 2.2)]
        [InlineData("Power", "HorsePower", "BTUHour", "1", 2544.43)]
        [InlineData("Power", "HorsePower", "Watts", "1", 745.7)]
        [InlineData("Flow", "CuMeterspmin", "Cufeetpmin", "1", 35.31)]
        [InlineData("Flow", "Cufeetpsec", "Cumeterpmin", "1", 1.7)]
        [InlineData("Flow", "Cumeterphour", "Cufeetpmin", "60", 35.31)]
        [InlineData("Pressure", "Atmosphere", "Poundspsqinch", "1", 14.7)]
        [InlineData("Pressure", "Atmosphere", "Ftofwater", "1", 33.9)]
        [InlineData("Pressure", "Bar", "Dynessqcm", "1", 1000000)]
        [InlineData("Temperature", "Fahrenheit", "Celsius", "212", 100)]
        [InlineData("Temperature", "Fahrenheit", "Celsius", "-40", -40)]
        [InlineData("Volume", "Cu meters", "Litres", "1", 1000)]
        [InlineData("Volume", "Cu Feet", "Cu Inches", "1", 1728)]
        [InlineData("Energy", "Kilowatt Hours", "BTU", "1", 3412.14)]
        [InlineData("Energy", "BTU", "Foot lbs", "1", 778.17)]
        [InlineData("Energy", "Foot Pound", "Foot lbs", "5", 5)]
        public void ConverterGivesTheKnownValueAndBack(string strFamily, string strFromKey, string strToKey, string strValue, double dExpected)
        {
            double dResult = Convert(strFamily, strFromKey, strToKey, strValue);

            Assert.Equal(dExpected, Math.Round(dResult, 2));
            // The "R" format keeps every digit, so the reverse conversion starts from the exact
            // double; to 9 places it must give back the input, for example 30.48 Centimeters back
            // to 1 Feet.
            Assert.Equal(double.Parse(strValue), Convert(strFamily, strToKey, strFromKey, dResult.ToString("R")), 9);
        }

        /// <summary>
        /// Each text fails number parsing: it is empty, has two decimal points, or has a space
        /// inside.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData("1..2")]
        [InlineData("1 2")]
        public void ConverterThrowsOnTextThatDoesNotParseSoTheCallerLogsIt(string strValue)
        {
            // The box filter lets digits, spaces and periods through, and when every box is empty
            // the last branch converts the empty text.
            Assert.Throws<FormatException>(() => objFormulas.GetLengthConversion("Millimeters", "Feet", strValue));
        }
        #endregion

        #region Cost of Pressure Drop
        [Fact]
        public void CostOfPressureDropGivesTheSavings()
        {
            // 100 SCFM to 100 psig, adiabatic: 3.5 · 14.696 · 144 · 100/60 · ((114.696/14.696)^(0.4/1.4) - 1)
            // = 9860 ft·lbf/s = 13.368 kW; · 8760 h · $0.10 = $11,710.18 a year; 2 psi saves 1%.
            double dAnnualCost = objFormulas.GetAnnualcost(8760, 100, 100, 0.10);

            Assert.Equal(11710.18, Math.Round(dAnnualCost, 2));
            // GetCostPressureDrop takes the annual cost and the drop in psi: 1% of 11,710.18
            // rounds to 117.10.
            Assert.Equal(117.10, Math.Round(objFormulas.GetCostPressureDrop(dAnnualCost, 2), 2));
        }
        #endregion

        #region Pressure Drop
        [Fact]
        public void PressureDropAtCondition2ScalesWithFlowSquaredAndAbsoluteTemperatureOverPressure()
        {
            // 2 psid · (200/100)² · 114.696/100 psia · 619.67/559.67 °R = 10.16 psid
            double dDrop = System.Convert.ToDouble(objFormulas.GetPressureDrop(100, 100, 100, 2, 200, 85.304, 160));

            // System.Convert was named in full above because this class's own Convert helper hides
            // it. In the comment's terms, 85.304 psig plus 14.696 is 100 psia, and 160 °F plus
            // 459.67 is 619.67 °R.
            Assert.Equal(10.16, Math.Round(dDrop, 2));
        }
        #endregion

        #region ACFM to SCFM
        [Fact]
        public void AcfmToScfmUsesTheDryAirPartialPressureTemperatureAndSuction()
        {
            // 100 ACFM at 14.7 psia, 100 °F, 60% RH (Ps 0.9503 psia), 0.2 psi inlet drop, to the
            // 14.5 psia, 68 °F, dry standard: 100 · 527.67/559.67 · 14.5/14.7 · (14.7 - 0.6 · 0.9503)/14.5
            double dPS1 = objFormulas.GetPartialPressure1(100);
            double dPS2 = objFormulas.GetPartialPressure2(68);
            double dTempFactor = objFormulas.GetTemperatureFactor(100, 68);
            double dSuctionFactor = objFormulas.GetSuctionPressureFactor(14.7, 0.2);

            // Worked through: 527.67/559.67 = 0.9428, 14.5/14.7 = 0.9864 and 14.12982/14.5 =
            // 0.9745, so 100 · 0.9428 · 0.9864 · 0.9745 = 90.63.
            double dScfm = objFormulas.GetACFMtoSCFMConversion(100, dTempFactor, 14.7, dPS1, 0.6, 14.5, 0, dPS2, dSuctionFactor);

            Assert.Equal(90.63, Math.Round(dScfm, 2));
        }

        [Theory]
        [InlineData(100, 0.9503)]
        [InlineData(32, 0.0886)]
        [InlineData(20, 0.0505)]
        public void SaturationPressureIsOverWaterFrom32FAndOverIceBelow(double dTemperature, double dExpectedPsia)
        {
            // The third argument compares to four decimal places. 100 and 32 °F sit on or above
            // freezing, while 20 °F lies below it.
            Assert.Equal(dExpectedPsia, objFormulas.GetPartialPressure1(dTemperature), 4);
        }
        #endregion

        #region Moisture Removal
        /// <summary>The chain of butcalcumrc_Click; RH in percent as typed.</summary>
        private double MoistureRemoval(double dFlow, double dInletTemp, double dInletPress, double dRH, double dOutletTemp, double dOutletPress)
        {
            // The outlet side (dB71, dB74) comes from the outlet temperature and pressure alone,
            // so it stays saturated. Only GetC52 applies the humidity to the inlet side, turned
            // from percent into a fraction.
            double dTabs = objFormulas.GetTabs(dOutletTemp);
            double dPabs = objFormulas.GetPabs(dOutletPress);
            double dE34 = objFormulas.GetE34(dInletTemp);
            double dE35 = objFormulas.GetE35(dInletPress);
            double dB71 = objFormulas.GetB71(dOutletTemp, objFormulas.GetB69(dTabs), objFormulas.GetB68(dTabs));
            double dB74 = objFormulas.GetB74(objFormulas.GetB72(dB71, dPabs, dTabs), dPabs);
            double dB49 = objFormulas.GetB49(dInletTemp, objFormulas.GetB47(dE34), objFormulas.GetB46(dE34));
            double dB52 = objFormulas.GetB52(objFormulas.GetB50(dB49, dE35, dE34), dE35);
            // Rounded to 2 places here so the tests compare exact values: 6000 · 0.00033694 =
            // 2.0216 gives 2.02.
            return Math.Round(objFormulas.GetMoistureRemoval(dFlow, objFormulas.GetC52(dB52, dRH / 100), dB74), 2);
        }

        [Fact]
        public void MoistureRemovalIsTheInletWaterLessTheOutletSaturation()
        {
            // Inlet 100 °F, 100 psig, saturated: 0.9503 psia · 144 / (85.78 · 527.67) · 14.5/114.696
            // = 0.00038222 lb/scf; outlet 38 °F, 100 psig: 0.11257 psia gives 0.00004528 lb/scf.
            // 100 SCFM · 60 · (0.00038222 - 0.00004528) = 2.02 lb/hr.
            Assert.Equal(2.02, MoistureRemoval(100, 100, 100, 100, 38, 100));
        }

        /// <summary>
        /// 6000 · 0.00014583 = 0.87498, which rounds to 0.87.
        /// </summary>
        [Fact]
        public void MoistureRemovalAppliesTheHumidityOnTheInletSideOnly()
        {
            // Half the inlet water, the outlet still saturated: 100 · 60 · (0.00019111 - 0.00004528)
            Assert.Equal(0.87, MoistureRemoval(100, 100, 100, 50, 38, 100));
        }
        #endregion
    }
}
