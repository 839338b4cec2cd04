using System;
using System.Collections.Generic;

namespace MelronixComponents.MelronixFormulas
{
    /// <summary>
    /// The engineering formulas of the program: the Toolbox unit converters and its Cost of
    /// Pressure Drop, Pressure Drop, ACFM to SCFM and Moisture Removal calculators, and the
    /// Energy Calculations, whose names are the cells of the energy-cost sheet they stand for.
    /// Temperatures are in °F, pressures in psig unless named absolute (psia), flows in SCFM,
    /// power in kW, costs in $ and $/kWh.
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

        #region EnergySavings

        /// <summary>Hours in a year: every yearly cost is priced around the clock.</summary>
        private const double dHoursPerYear = 8760;
        /// <summary>Hours in a week: the usage profile is one week of shifts.</summary>
        private const double dHoursPerWeek = 168;
        /// <summary>Compressor specific power: 20 kW for each 100 SCFM of compressed air.</summary>
        private const double dCompressorKWPerSCFM = 0.2;
        /// <summary>Gas constant of dry air, ft·lbf/(lb·°R).</summary>
        private const double dAirGasConstant = 53.352;
        /// <summary>Rated dryer conditions: 100 °F inlet, 100 psig.</summary>
        private const double dRatedTemperature = 100;
        private const double dRatedPressure = 100;
        /// <summary>Refrigeration: evaporator at 35 °F, condenser 20 °F above the ambient.</summary>
        private const double dEvaporatorTemperature = 35;
        private const double dCondenserApproach = 20;
        /// <summary>Desiccant regeneration: air heated to 350 °F during the heating half of the regeneration.</summary>
        private const double dRegenerationTemperature = 350;
        private const double dHeatingShare = 0.5;

        /// <summary>
        /// C31: the cost of 1000 standard cubic feet of compressed air ($/1000 SCF) from the kWh
        /// cost. Making 1000 SCF takes 1000 / 60 SCFM-hours at 0.2 kW a SCFM, 3.33 kWh.
        /// </summary>
        public double GetCmpressedAirCost(double dKWHCost)
        {
            return dKWHCost * dCompressorKWPerSCFM * 1000 / 60;
        }

        /// <summary>
        /// C59: the air used in one week (SCFM-hours): each shift's flow times its hours, for five
        /// weekdays, a Saturday and a Sunday.
        /// </summary>
        public double GetC59(double dWeekdays1, double dWeekdays2, double dWeekdays3, double dSaturday1, double dSaturday2, double dSaturday3,
            double dSunday1, double dSunday2, double dSunday3, double dShiftHours1, double dShiftHours2, double dShiftHours3)
        {
            return 5 * (dWeekdays1 * dShiftHours1 + dWeekdays2 * dShiftHours2 + dWeekdays3 * dShiftHours3)
                + dSaturday1 * dShiftHours1 + dSaturday2 * dShiftHours2 + dSaturday3 * dShiftHours3
                + dSunday1 * dShiftHours1 + dSunday2 * dShiftHours2 + dSunday3 * dShiftHours3;
        }

        /// <summary>C58: the air the max flow gives in one week around the clock (SCFM-hours).</summary>
        public double GetC58(double dMaxFlow)
        {
            return dMaxFlow * dHoursPerWeek;
        }

        /// <summary>C23: the usage factor, the week's air used (C59) over the week at max flow (C58).</summary>
        public double GetUsageFactor(double dC59, double dC58)
        {
            return dC59 / dC58;
        }

        /// <summary>The MLC usage factor: the week's air used (C59) over the dryer's nominal flow around the clock.</summary>
        public double GetUsageFacHWMLC(double dC59, double dNominalFlow)
        {
            return dC59 / GetC58(dNominalFlow);
        }

        /// <summary>C74: the average ambient temperature (°F) of the minimum and the max.</summary>
        public double GetC74(double dMinAmbient, double dMaxAmbient)
        {
            return (dMinAmbient + dMaxAmbient) / 2;
        }

        /// <summary>
        /// E74: refrigeration power at the ambient temperature over its power at the rated 100 °F.
        /// The power of a refrigeration cycle goes with the lift from evaporator to condenser, and
        /// the air-cooled condenser runs 20 °F above the ambient.
        /// </summary>
        public double GetE74(double dAmbient)
        {
            return (dAmbient + dCondenserApproach - dEvaporatorTemperature) / (dRatedTemperature + dCondenserApproach - dEvaporatorTemperature);
        }

        /// <summary>
        /// D74: refrigeration capacity at the ambient temperature over its capacity at 100 °F, the
        /// ambient term of the dryers' capacity formula (1 at 100 °F, 1.65 % less each °F above).
        /// </summary>
        public double GetD74(double dAmbient)
        {
            return 2.6505 - 0.0165 * dAmbient;
        }

        /// <summary>
        /// E24: the ambient factor of a cycling dryer. It runs only as long as its capacity needs,
        /// so its energy goes with the power (E74) over the capacity (D74).
        /// </summary>
        public double GetAmbientAirFactor(double dE74, double dD74)
        {
            return dE74 / dD74;
        }

        /// <summary>E63: the pressure term of the dryers' capacity formula at the given pressure (1 at 100 psig).</summary>
        public double GetE63(double dPressure)
        {
            return 0.00000002 * Math.Pow(dPressure, 3) - 0.00002 * dPressure * dPressure + 0.0065 * dPressure + 0.52999;
        }

        /// <summary>E64: the inlet-temperature term of the dryers' capacity formula at the given temperature (about 1 at 100 °F).</summary>
        public double GetE64(double dInletTemperature)
        {
            return 20758 * Math.Pow(dInletTemperature, -2.1535);
        }

        /// <summary>
        /// C32: the load factor, the heat load at the given conditions over the load at rated
        /// conditions: the reciprocal of the capacity terms E63 and E64.
        /// </summary>
        public double GetC32(double dE63, double dE64)
        {
            return 1 / (dE63 * dE64);
        }

        /// <summary>
        /// C34: the load factor of a non-cycling dryer. Its compressor runs all the time and its
        /// hot-gas bypass saves little: 70 % of full power with no load, rising with the load.
        /// </summary>
        public double GetLoadFactorNonCyclic(double dE22)
        {
            return 0.7 + 0.3 * dE22;
        }

        /// <summary>C63: the yearly refrigeration cost of a cycling dryer ($).</summary>
        public double GetRefrigerationcost(double dKWHCost, double dLoadFactor, double dAmbientFactor, double dUsageFactor, double dRefrigerationKW)
        {
            return dKWHCost * dRefrigerationKW * dHoursPerYear * dLoadFactor * dAmbientFactor * dUsageFactor;
        }

        /// <summary>NCC63: the yearly refrigeration cost of a non-cycling dryer, which runs whatever the usage ($).</summary>
        public double GetRefrigerationcostNoncyclic(double dKWHCost, double dC34, double dC36, double dRefrigerationKW)
        {
            return dKWHCost * dRefrigerationKW * dHoursPerYear * dC34 * dC36;
        }

        /// <summary>C62: the yearly cost of the dryer controls, on all year ($).</summary>
        public double GetDryerControls(double dKWHCost, double dControlKW)
        {
            return dKWHCost * dControlKW * dHoursPerYear;
        }

        /// <summary>C65: the annual operating cost, controls plus refrigeration ($).</summary>
        public double GetAnnualOperatingCost(double dDryerControls, double dRefrigerationCost)
        {
            return dDryerControls + dRefrigerationCost;
        }

        /// <summary>NCC65: the annual operating cost of a non-cycling dryer, controls plus its refrigeration ($).</summary>
        public double GetAnnualOperatingCostNonCyclic(double dC62, double dNCC63)
        {
            return GetAnnualOperatingCost(dC62, dNCC63);
        }

        /// <summary>C64: the cost of ownership, the yearly cost over the lifecycle plus the purchase price once ($).</summary>
        public double GetCostofOwnerShip(double dLifecycleYears, double dAnnualOperatingCost, double dPurchasePrice)
        {
            return dAnnualOperatingCost * dLifecycleYears + dPurchasePrice;
        }

        /// <summary>I93: the absolute temperature (°R).</summary>
        public double GetI93(double dTemperature)
        {
            return GetTabs(dTemperature);
        }

        /// <summary>I94: the absolute pressure (psia).</summary>
        public double GetI94(double dPressure)
        {
            return GetPabs(dPressure);
        }

        /// <summary>F106: the saturation pressure of water vapour over water (psia) at I93 (°R).</summary>
        public double GetF106(double dI93)
        {
            return GetB69(dI93);
        }

        /// <summary>F105: the saturation pressure of water vapour over ice (psia) at I93 (°R).</summary>
        public double GetF105(double dI93)
        {
            return GetB68(dI93);
        }

        /// <summary>F108: the saturation pressure (psia) at the temperature (°F): over water from 32 °F, over ice below.</summary>
        public double GetF108(double dTemperature, double dF106, double dF105)
        {
            return GetB71(dTemperature, dF106, dF105);
        }

        /// <summary>
        /// F109: the water of saturated air at line conditions (lb/ft³): the humidity ratio times the
        /// density of the dry air, at F108 (psia), I94 (psia) and I93 (°R), brought to the standard
        /// temperature at line pressure (times I93 / Tstd), as GetB72 does. The step to the standard
        /// pressure follows in F111.
        /// </summary>
        public double GetF109(double dF108, double dI94, double dI93)
        {
            double dHumidityRatio = 0.621945 * dF108 / (dI94 - dF108);
            double dDryAirDensity = 144 * (dI94 - dF108) / (dAirGasConstant * dI93);
            return dHumidityRatio * dDryAirDensity * dI93 / dSTANDARD_RANKINE;
        }

        /// <summary>F111: the water in each standard cubic foot (lb/SCF): one SCF takes 14.696 / I94 · I93 / Tstd actual cubic feet at line conditions.</summary>
        public double GetF111(double dF109, double dI94)
        {
            return dF109 * dATMOSPHERE_PSIA / dI94;
        }

        /// <summary>The water the air brings into the dryer at the flow (lb/min).</summary>
        public double GetCalculatedMoisture(double dFlow, double dF111)
        {
            return dFlow * dF111;
        }

        /// <summary>
        /// The load factor of a desiccant dryer: the water load at the average inlet temperature and
        /// pressure over the load at rated conditions.
        /// </summary>
        public double GetLoadFactorDesiccant(double dInletTemperature, double dPressure)
        {
            return GetMoisturePerSCF(dInletTemperature, dPressure) / GetMoisturePerSCF(dRatedTemperature, dRatedPressure);
        }

        /// <summary>The moisture chain from the temperature (°F) and pressure (psig) to F111 (lb/SCF).</summary>
        private double GetMoisturePerSCF(double dTemperature, double dPressure)
        {
            double dI93 = GetI93(dTemperature);
            double dI94 = GetI94(dPressure);
            double dF108 = GetF108(dTemperature, GetF106(dI93), GetF105(dI93));
            return GetF111(GetF109(dF108, dI94, dI93), dI94);
        }

        /// <summary>The purge of a heatless dryer: 15 % of its nominal flow (SCFM).</summary>
        public double GetPurgeAirFlow(double dNominalFlow)
        {
            return dNominalFlow * 0.15;
        }

        /// <summary>The ambient air the blower of a blower-purge dryer moves through the regenerating tower: 20 % of the nominal flow (SCFM).</summary>
        public double GetACBlowerFlowRate(double dNominalFlow)
        {
            return dNominalFlow * 0.2;
        }

        /// <summary>
        /// The average heater power (kW) to heat an air flow (SCFM) from a temperature (°F) to the
        /// regeneration temperature: 1.08 BTU/h for each SCFM and °F, 3412 BTU/h a kW, during the
        /// heating half of the regeneration.
        /// </summary>
        private double GetAverageHeaterKW(double dFlow, double dTemperature)
        {
            return 1.08 * dFlow * (dRegenerationTemperature - dTemperature) / 3412 * dHeatingShare;
        }

        /// <summary>The average heater kW of a heated-purge dryer, heating the purge from the max inlet temperature.</summary>
        public double GetAverageHeaterHP(double dPurgeFlow, double dInletTemperature)
        {
            return GetAverageHeaterKW(dPurgeFlow, dInletTemperature);
        }

        /// <summary>The average heater kW of a heated-purge dryer with moisture load control, scaled by the load and usage factors.</summary>
        public double GetAverageHeaterHPWMLC(double dLoadFactor, double dUsageFactor, double dInletTemperature, double dPurgeFlow)
        {
            return GetAverageHeaterHP(dPurgeFlow, dInletTemperature) * dLoadFactor * dUsageFactor;
        }

        /// <summary>The average heater kW of a blower-purge dryer, heating the blower's ambient air from the max ambient temperature.</summary>
        public double GetAverageHeaterBP(double dAmbient, double dBlowerFlow)
        {
            return GetAverageHeaterKW(dBlowerFlow, dAmbient);
        }

        /// <summary>The average heater kW of a blower-purge dryer with moisture load control, scaled by the load and usage factors.</summary>
        public double GetAverageHeaterBPMLC(double dAmbient, double dBlowerFlow, double dLoadFactor, double dUsageFactor)
        {
            return GetAverageHeaterBP(dAmbient, dBlowerFlow) * dLoadFactor * dUsageFactor;
        }

        /// <summary>The yearly cost of the purge ($): the purge flow all year, in thousands of SCF, priced at C31 ($/1000 SCF).</summary>
        public double GetCompressedAirCostH(double dPurgeFlow, double dC31)
        {
            return dPurgeFlow * 60 * dHoursPerYear / 1000 * dC31;
        }

        /// <summary>The yearly purge cost with moisture load control, scaled by the load and usage factors ($).</summary>
        public double GetCompressedAirCostHWLC(double dPurgeCost, double dLoadFactor, double dUsageFactor)
        {
            return dPurgeCost * dLoadFactor * dUsageFactor;
        }

        /// <summary>The yearly cost of a heater's average kW ($).</summary>
        public double GetHeatedElectricCost(double dAverageHeaterKW, double dKWHCost)
        {
            return dAverageHeaterKW * dHoursPerYear * dKWHCost;
        }

        /// <summary>The average blower kW: the blower's HP at 0.7457 kW each; it runs through the whole regeneration.</summary>
        public double GetAverageBlower(double dBlowerHP)
        {
            return dBlowerHP * 0.7457;
        }

        /// <summary>The average blower kW with moisture load control, scaled by the load and usage factors.</summary>
        public double GetAverageBlowerWMLC(double dAverageBlower, double dLoadFactor, double dUsageFactor)
        {
            return dAverageBlower * dLoadFactor * dUsageFactor;
        }

        /// <summary>The yearly cost of the blower's average kW ($).</summary>
        public double GetBlowerElectricCost(double dAverageBlowerKW, double dKWHCost)
        {
            return dAverageBlowerKW * dHoursPerYear * dKWHCost;
        }

        #endregion
    }
}
