using System;

namespace MelronixComponents.MelronixFormulas
{
    /// <summary>
    /// The engineering formulas of the program. Most names are the cells of the energy-cost sheet
    /// they stand for. Units: flows in SCFM, pressures in psig, temperatures in °F, power in kW,
    /// costs in $ and $/kWh, unless a member says otherwise.
    /// </summary>
    public class MELRONIXFormulas
    {
        public MELRONIXFormulas()
        {
        }

        #region EnergySavings

        /// <summary>Hours in a year: every yearly cost is priced around the clock.</summary>
        private const double dHoursPerYear = 8760;
        /// <summary>Hours in a week: the usage profile is one week of shifts.</summary>
        private const double dHoursPerWeek = 168;
        /// <summary>Compressor specific power: 20 kW for each 100 SCFM of compressed air.</summary>
        private const double dCompressorKWPerSCFM = 0.2;
        /// <summary>Standard atmosphere, psia.</summary>
        private const double dAtmosphere = 14.696;
        /// <summary>Gas constants of dry air and of water vapour, ft·lbf/(lb·°R).</summary>
        private const double dAirGasConstant = 53.352;
        private const double dVapourGasConstant = 85.778;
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
            return dTemperature + 459.67;
        }

        /// <summary>I94: the absolute pressure (psia).</summary>
        public double GetI94(double dPressure)
        {
            return dPressure + dAtmosphere;
        }

        /// <summary>F106: ln of the saturation pressure of water vapour over water (psia) at I93 (°R), ASHRAE Fundamentals.</summary>
        public double GetF106(double dI93)
        {
            return -1.0440397E+04 / dI93 - 1.1294650E+01 - 2.7022355E-02 * dI93 + 1.2890360E-05 * dI93 * dI93
                - 2.4780681E-09 * Math.Pow(dI93, 3) + 6.5459673E+00 * Math.Log(dI93);
        }

        /// <summary>F105: ln of the saturation pressure of water vapour over ice (psia) at I93 (°R), ASHRAE Fundamentals.</summary>
        public double GetF105(double dI93)
        {
            return -1.0214165E+04 / dI93 - 4.8932428E+00 - 5.3765794E-03 * dI93 + 1.9202377E-07 * dI93 * dI93
                + 3.5575832E-10 * Math.Pow(dI93, 3) - 9.0344688E-14 * Math.Pow(dI93, 4) + 4.1635019E+00 * Math.Log(dI93);
        }

        /// <summary>F108: the saturation pressure (psia) at the temperature (°F): over water from 32 °F, over ice below.</summary>
        public double GetF108(double dTemperature, double dF106, double dF105)
        {
            return Math.Exp(dTemperature >= 32 ? dF106 : dF105);
        }

        /// <summary>
        /// F109: the water in one actual cubic foot of saturated air at line conditions (lb/ft³):
        /// the humidity ratio times the density of the dry air, at F108 (psia), I94 (psia) and I93 (°R).
        /// </summary>
        public double GetF109(double dF108, double dI94, double dI93)
        {
            double dHumidityRatio = 0.621945 * dF108 / (dI94 - dF108);
            double dDryAirDensity = 144 * (dI94 - dF108) / (dAirGasConstant * dI93);
            return dHumidityRatio * dDryAirDensity;
        }

        /// <summary>F111: the water in each standard cubic foot (lb/SCF): one SCF takes 14.696 / I94 actual cubic feet at line pressure.</summary>
        public double GetF111(double dF109, double dI94)
        {
            return dF109 * dAtmosphere / dI94;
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
