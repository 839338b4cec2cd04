using System;
using System.Collections.Generic;

namespace MelronixComponents.MelronixFormulas
{
    /// <summary>
    /// The engineering formulas of the program: the Toolbox unit converters and its Cost of
    /// Pressure Drop, Pressure Drop, ACFM to SCFM and Moisture Removal calculators. Temperatures
    /// are in °F, pressures in psig unless named absolute (psia), flows in SCFM.
    /// </summary>
    public class MELRONIXFormulas
    {
        #region Toolbox constants
        /// <summary>Standard atmosphere (psia), added to a gauge pressure to make it absolute.</summary>
        private const double dATMOSPHERE_PSIA = 14.696;
        /// <summary>Added to °F to make the absolute temperature in °R.</summary>
        private const double dRANKINE_OFFSET = 459.67;
        /// <summary>Standard air of the Toolbox (its ACFM to SCFM defaults): 14.5 psia and 68 °F.</summary>
        private const double dSTANDARD_PSIA = 14.5;
        private const double dSTANDARD_RANKINE = 68 + dRANKINE_OFFSET;
        /// <summary>Gas constant of water vapour, ft·lbf/(lb·°R).</summary>
        private const double dWATER_VAPOUR_R = 85.78;
        /// <summary>Ratio of specific heats of air, for adiabatic compression.</summary>
        private const double dAIR_K = 1.4;
        #endregion

        #region Toolbox unit converters
        // Each table gives how much of its base unit one of the named units is. The keys are spelled
        // as Toolbox.xaml.cs passes them.
        private static readonly Dictionary<string, double> dictArea = new Dictionary<string, double>
        {
            { "Sq Feet", 0.09290304 }, { "Sq Inches", 0.00064516 }, { "Sq Meter", 1 }, { "Sq Millimeters", 0.000001 }
        };
        private static readonly Dictionary<string, double> dictLength = new Dictionary<string, double>
        {
            { "Centimeters", 0.01 }, { "Feet", 0.3048 }, { "Inches", 0.0254 }, { "Meters", 1 }, { "Millimeters", 0.001 }
        };
        private static readonly Dictionary<string, double> dictWeight = new Dictionary<string, double>
        {
            { "Kilograms", 1 }, { "Pound", 0.45359237 }
        };
        private static readonly Dictionary<string, double> dictPower = new Dictionary<string, double>
        {
            { "Watts", 1 }, { "BTUHour", 1055.05585262 / 3600 }, { "HorsePower", 745.69987158 }
        };
        // Base unit cubic feet per minute; cubic meters per minute comes under both spellings.
        private static readonly Dictionary<string, double> dictFlow = new Dictionary<string, double>
        {
            { "Cufeetpmin", 1 }, { "Cufeetpsec", 60 }, { "Cumeterpmin", 1 / 0.028316846592 },
            { "CuMeterspmin", 1 / 0.028316846592 }, { "Cumeterphour", 1 / 0.028316846592 / 60 }
        };
        private static readonly Dictionary<string, double> dictPressure = new Dictionary<string, double>
        {
            { "Atmosphere", 101325 }, { "Ftofwater", 2989.067 }, { "Poundspsqinch", 6894.757293168 }, { "Bar", 100000 }, { "Dynessqcm", 0.1 }
        };
        private static readonly Dictionary<string, double> dictVolume = new Dictionary<string, double>
        {
            { "Cu meters", 1 }, { "Cu Inches", 0.000016387064 }, { "Cu Feet", 0.028316846592 }, { "Litres", 0.001 }
        };
        // "Foot lbs" and "Foot Pound" are both the foot-pound force.
        private static readonly Dictionary<string, double> dictEnergy = new Dictionary<string, double>
        {
            { "BTU", 1055.05585262 }, { "Foot lbs", 1.3558179483 }, { "Kilowatt Hours", 3600000 }, { "Foot Pound", 1.3558179483 }
        };

        public MELRONIXFormulas()
        {
        }

        /// <summary>
        /// Reads strValue as Convert.ToDouble does and converts it from strFromKey to strToKey
        /// through the table's base unit. Text that does not parse throws a FormatException, and
        /// an unknown key a KeyNotFoundException, into the caller's catch.
        /// </summary>
        private static double ConvertByFactor(Dictionary<string, double> dictFactors, string strFromKey, string strToKey, string strValue)
        {
            return Convert.ToDouble(strValue) * dictFactors[strFromKey] / dictFactors[strToKey];
        }

        public double GetAreaConversion(string strFromKey, string strToKey, string strValue)
        {
            return ConvertByFactor(dictArea, strFromKey, strToKey, strValue);
        }

        public double GetLengthConversion(string strFromKey, string strToKey, string strValue)
        {
            return ConvertByFactor(dictLength, strFromKey, strToKey, strValue);
        }

        public double GetWeightConversion(string strFromKey, string strToKey, string strValue)
        {
            return ConvertByFactor(dictWeight, strFromKey, strToKey, strValue);
        }

        public double GetPowerConversion(string strFromKey, string strToKey, string strValue)
        {
            return ConvertByFactor(dictPower, strFromKey, strToKey, strValue);
        }

        public double GetFlowConversion(string strFromKey, string strToKey, string strValue)
        {
            return ConvertByFactor(dictFlow, strFromKey, strToKey, strValue);
        }

        public double GetPressureConversion(string strFromKey, string strToKey, string strValue)
        {
            return ConvertByFactor(dictPressure, strFromKey, strToKey, strValue);
        }

        public double GetVolumeConversion(string strFromKey, string strToKey, string strValue)
        {
            return ConvertByFactor(dictVolume, strFromKey, strToKey, strValue);
        }

        public double GetEnergyUnitConversion(string strFromKey, string strToKey, string strValue)
        {
            return ConvertByFactor(dictEnergy, strFromKey, strToKey, strValue);
        }

        /// <summary>
        /// "Fahrenheit" to "Celsius", or "Celsius" to "Fahrenheit", the two ways the Toolbox asks.
        /// </summary>
        public double GetTemperatureConversion(string strFromKey, string strToKey, string strValue)
        {
            double dValue = Convert.ToDouble(strValue);
            return strFromKey == "Fahrenheit" ? (dValue - 32) * 5 / 9 : dValue * 9 / 5 + 32;
        }
        #endregion

        #region Cost of Pressure Drop
        /// <summary>
        /// Yearly energy cost ($) of compressing dFlow SCFM from the atmosphere to
        /// dCompressorPressure psig for dHours hours at dEnergyCost $/kWh. The power is that of
        /// adiabatic compression: k/(k-1) · P1 · Q · ((P2/P1)^((k-1)/k) - 1).
        /// </summary>
        public double GetAnnualcost(double dHours, double dFlow, double dCompressorPressure, double dEnergyCost)
        {
            double dExponent = (dAIR_K - 1) / dAIR_K;
            double dPressureRatio = (dCompressorPressure + dATMOSPHERE_PSIA) / dATMOSPHERE_PSIA;
            // psia · 144 gives lbf/ft², SCFM / 60 gives ft³/s, so the power is in ft·lbf/s.
            double dFootPoundPerSec = dATMOSPHERE_PSIA * 144 * dFlow / 60 / dExponent * (Math.Pow(dPressureRatio, dExponent) - 1);
            double dKilowatt = dFootPoundPerSec * 1.3558179483 / 1000;
            return dKilowatt * dHours * dEnergyCost;
        }

        /// <summary>
        /// Yearly saving ($) from lowering the pressure by dPressureDropReduction psi: each 2 psi
        /// saves 1% of the compressor's energy cost, the usual rule for plant air near 100 psig.
        /// </summary>
        public double GetCostPressureDrop(double dAnnualCost, double dPressureDropReduction)
        {
            return dAnnualCost * dPressureDropReduction * 0.005;
        }
        #endregion

        #region Pressure Drop
        /// <summary>
        /// Pressure drop (psid) at Condition 2 from the known drop at Condition 1. The drop goes
        /// with the density times the square of the actual velocity, so for a flow given in SCFM
        /// it scales as Q² · T / P, with absolute temperature and pressure.
        /// </summary>
        public double GetPressureDrop(double dFlow1, double dPressure1, double dTemperature1, double dPressureDrop1, double dFlow2, double dPressure2, double dTemperature2)
        {
            return dPressureDrop1 * Math.Pow(dFlow2 / dFlow1, 2)
                * (dPressure1 + dATMOSPHERE_PSIA) / (dPressure2 + dATMOSPHERE_PSIA)
                * (dTemperature2 + dRANKINE_OFFSET) / (dTemperature1 + dRANKINE_OFFSET);
        }
        #endregion

        #region ACFM to SCFM
        /// <summary>Saturation pressure of water (psia) at the site temperature (°F).</summary>
        public double GetPartialPressure1(double dSiteTemperature)
        {
            double dTabs = GetTabs(dSiteTemperature);
            return GetB71(dSiteTemperature, GetB69(dTabs), GetB68(dTabs));
        }

        /// <summary>Saturation pressure of water (psia) at the standard temperature (°F).</summary>
        public double GetPartialPressure2(double dStandardTemperature)
        {
            return GetPartialPressure1(dStandardTemperature);
        }

        /// <summary>Standard over site absolute temperature.</summary>
        public double GetTemperatureFactor(double dSiteTemperature, double dStandardTemperature)
        {
            return (dStandardTemperature + dRANKINE_OFFSET) / (dSiteTemperature + dRANKINE_OFFSET);
        }

        /// <summary>
        /// Share of the site pressure (psia) left at the compressor suction after the inlet drop
        /// (psi). Throttling scales the dry-air and vapour partial pressures alike.
        /// </summary>
        public double GetSuctionPressureFactor(double dSitePressure, double dInletPressureDrop)
        {
            return (dSitePressure - dInletPressureDrop) / dSitePressure;
        }

        /// <summary>
        /// SCFM = ACFM · (P - RH·Ps) / (Pstd - RHstd·Ps,std) · Tstd / T · suction factor: the flow
        /// scaled by the partial pressure of the dry air and the absolute temperature. Pressures in
        /// psia, RH as fractions.
        /// </summary>
        public double GetACFMtoSCFMConversion(double dFlow, double dTemperatureFactor, double dSitePressure, double dPartialPressure1, double dRH1, double dStandardPressure, double dRH2, double dPartialPressure2, double dSuctionPressureFactor)
        {
            return dFlow * dTemperatureFactor * dSuctionPressureFactor
                * (dSitePressure - dRH1 * dPartialPressure1) / (dStandardPressure - dRH2 * dPartialPressure2);
        }
        #endregion

        #region Moisture Removal
        // The outlet chain (Tabs, Pabs, B68 … B74) and the inlet chain (E34, E35, B46 … B52) are
        // the same steps: absolute temperature and pressure, the saturation pressure of water over
        // ice and over water, the one that applies, and the water that a standard cubic foot of the
        // saturated air carries. C52 applies the inlet humidity.

        /// <summary>Absolute temperature (°R) of a temperature in °F.</summary>
        public double GetTabs(double dTemperature)
        {
            return dTemperature + dRANKINE_OFFSET;
        }

        /// <summary>Absolute pressure (psia) of a pressure in psig.</summary>
        public double GetPabs(double dPressure)
        {
            return dPressure + dATMOSPHERE_PSIA;
        }

        /// <summary>
        /// Saturation pressure of water vapour over ice (psia) at dTabs °R, from the Hyland and
        /// Wexler relation as ASHRAE gives it.
        /// </summary>
        public double GetB68(double dTabs)
        {
            return Math.Exp(-1.0214165E+04 / dTabs - 4.8932428 - 5.3765794E-03 * dTabs + 1.9202377E-07 * dTabs * dTabs
                + 3.5575832E-10 * Math.Pow(dTabs, 3) - 9.0344688E-14 * Math.Pow(dTabs, 4) + 4.1635019 * Math.Log(dTabs));
        }

        /// <summary>Saturation pressure of water vapour over liquid water (psia) at dTabs °R (Hyland and Wexler).</summary>
        public double GetB69(double dTabs)
        {
            return Math.Exp(-1.0440397E+04 / dTabs - 11.294650 - 2.7022355E-02 * dTabs + 1.2890360E-05 * dTabs * dTabs
                - 2.4780681E-09 * Math.Pow(dTabs, 3) + 6.5459673 * Math.Log(dTabs));
        }

        /// <summary>The saturation pressure that applies: over water from 32 °F up, else over ice.</summary>
        public double GetB71(double dTemperature, double dOverWater, double dOverIce)
        {
            return dTemperature >= 32 ? dOverWater : dOverIce;
        }

        /// <summary>
        /// Density of the saturated vapour (lb/ft³) at dTabs, Ps · 144 / (Rv · Tabs), brought to the
        /// standard temperature at the same pressure (times Tabs / Tstd). The step to the standard
        /// pressure follows in B74, so dPabs is not needed here.
        /// </summary>
        public double GetB72(double dSaturationPressure, double dPabs, double dTabs)
        {
            double dVapourDensity = dSaturationPressure * 144 / (dWATER_VAPOUR_R * dTabs);
            return dVapourDensity * dTabs / dSTANDARD_RANKINE;
        }

        /// <summary>Water (lb) in one standard cubic foot of the saturated air at dPabs psia.</summary>
        public double GetB74(double dB72, double dPabs)
        {
            return dB72 * dSTANDARD_PSIA / dPabs;
        }

        public double GetE34(double dInletTemperature)
        {
            return GetTabs(dInletTemperature);
        }

        public double GetE35(double dInletPressure)
        {
            return GetPabs(dInletPressure);
        }

        public double GetB46(double dE34)
        {
            return GetB68(dE34);
        }

        public double GetB47(double dE34)
        {
            return GetB69(dE34);
        }

        public double GetB49(double dInletTemperature, double dOverWater, double dOverIce)
        {
            return GetB71(dInletTemperature, dOverWater, dOverIce);
        }

        public double GetB50(double dSaturationPressure, double dE35, double dE34)
        {
            return GetB72(dSaturationPressure, dE35, dE34);
        }

        public double GetB52(double dB50, double dE35)
        {
            return GetB74(dB50, dE35);
        }

        /// <summary>Water (lb) in one standard cubic foot of the inlet air at its relative humidity (fraction).</summary>
        public double GetC52(double dB52, double dRH)
        {
            return dB52 * dRH;
        }

        /// <summary>
        /// Water removed (lb/hr) from dFlow SCFM: the inlet water less what the air still holds
        /// saturated at the outlet, per minute times 60.
        /// </summary>
        public double GetMoistureRemoval(double dFlow, double dC52, double dB74)
        {
            return dFlow * (dC52 - dB74) * 60;
        }
        #endregion
    }
}
