/*
 * Converts a numeric value between two units of one physical quantity, such as distance,
 * temperature, pressure, torque or FFT amplitude, with one public method per quantity. Each method
 * returns the value untouched when both units are equal. Otherwise it builds a fresh table of
 * directed converters, each pairing a source unit, a target unit and a formula, and hands the
 * table to InvokeConverter, which finds the entry for the exact pair and applies it. Conversions
 * are never chained through an intermediate unit, so only pairs listed in a table work and any
 * other distinct pair throws from the lookup. Calls share only the constants, and some tables
 * capture call arguments such as a timebase rate or resistance.
 */
using System;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// This class defines the unit conversion formulae between units.
    /// </summary>
    public static class UnitConverterUtility
    {
        #region Distance Units

        /// <summary>
        /// Inches in one meter, equal to 1 / 0.0254. The same ratio links millimeters to mils,
        /// since a mil is a thousandth of an inch, so the distance table uses it for both. For
        /// example, 2 m gives 78.74 in.
        /// </summary>
        private const double InchesPerMeter = 39.37007874015748;

        /// <summary>
        /// Converts the distance.
        /// </summary>
        /// <param name="fromUnits">The from units.</param>
        /// <param name="toUnits">To units.</param>
        /// <param name="distance">The distance.</param>
        /// <returns>returns converted distance.</returns>
        public static double ConvertDistanceUnits(Units fromUnits, Units toUnits, double distance)
        {
            // No table holds a unit-to-itself entry, so without this check an equal pair would
            // make the lookup throw. Because the check comes first, any unit, even one from
            // another quantity, passes through unchanged when both arguments match.
            if (fromUnits == toUnits)
            {
                return distance;
            }

            // Meters and inches convert to each other, and mils, millimeters and microns convert
            // among themselves, but no entry links the two groups, so a pair such as meters to
            // millimeters throws. Example: 5 mils gives 5 / 39.37 ≈ 0.127 mm and 5 × 25.4 = 127
            // microns.
            var distanceUnitConverters = new Internal.UnitConverter[]
            {
                new Internal.UnitConverter(Units.Meters, Units.Inches, (meter) => InchesPerMeter * meter),
                new Internal.UnitConverter(Units.Inches, Units.Meters, (inches) => inches / InchesPerMeter),
                new Internal.UnitConverter(Units.Mils, Units.MilliMeters, (mils) => mils / InchesPerMeter),
                new Internal.UnitConverter(Units.Mils, Units.Microns, (mils) => 25.4 * mils),
                new Internal.UnitConverter(Units.MilliMeters, Units.Mils, (mm) => InchesPerMeter * mm),
                new Internal.UnitConverter(Units.MilliMeters, Units.Microns, (mm) => 1000 * mm),
                new Internal.UnitConverter(Units.Microns, Units.Mils, (microns) => 0.03937007874015748 * microns),
                new Internal.UnitConverter(Units.Microns, Units.MilliMeters, (microns) => microns / 1000)
            };

            // The table is local to this call, so each call allocates its eight converters anew
            // before the lookup.
            return InvokeConverter(fromUnits, toUnits, distance, distanceUnitConverters);
        }
        #endregion

        #region Angular velocity Units

        /// <summary>
        /// Converts the angular velocity.
        /// </summary>
        /// <param name="fromUnits">The from units.</param>
        /// <param name="toUnits">To units.</param>
        /// <param name="angularVelocity">The angular velocity.</param>
        /// <returns>returns angular converted velocity.</returns>
        public static double ConvertAngularVelocityUnits(Units fromUnits, Units toUnits, double angularVelocity)
        {
            // The table below has no identity entries, so this shortcut is what lets equal units
            // through.
            if (fromUnits == toUnits)
            {
                return angularVelocity;
            }

            // Every ordered pair of the three units has an entry, six in all. One revolution is 2π
            // radians or 360 degrees, so 60 rpm gives 2π ≈ 6.283 rad/s or 360 deg/s, and 180 deg/s
            // gives π rad/s.
            var angularVelocityUnitConverters = new Internal.UnitConverter[]
            {
                new Internal.UnitConverter(
                    Units.RadiansPerSecond,
                    Units.DegreesPerSecond,
                    (g) => g / (Math.PI / 180)),

                new Internal.UnitConverter(
                    Units.DegreesPerSecond,
                    Units.RadiansPerSecond,
                    (g) => g * (Math.PI / 180)),

                new Internal.UnitConverter(
                    Units.RadiansPerSecond,
                    Units.RevolutionsPerMinute,
                    (g) => (g * 60) / (2 * Math.PI)),

                new Internal.UnitConverter(
                    Units.DegreesPerSecond,
                    Units.RevolutionsPerMinute,
                    (g) => (g * 60) / 360),

                new Internal.UnitConverter(
                    Units.RevolutionsPerMinute,
                    Units.RadiansPerSecond,
                    (g) => (g * (2 * Math.PI)) / 60),

                new Internal.UnitConverter(
                    Units.RevolutionsPerMinute,
                    Units.DegreesPerSecond,
                    (g) => (g * 360) / 60)
            };

            // Any unit outside these three, paired with a different unit, makes the lookup throw.
            return InvokeConverter(fromUnits, toUnits, angularVelocity, angularVelocityUnitConverters);
        }

        #endregion

        #region Acceleration Units

        private const double MetersPerSecondSquaredPerG = 9.80665;

        /// <summary>
        /// Converts the acceleration.
        /// </summary>
        /// <param name="fromUnits">The from units.</param>
        /// <param name="toUnits">To units.</param>
        /// <param name="acceleration">The acceleration.</param>
        /// <returns>returns converted acceleration.</returns>
        public static double ConvertAccelerationUnits(Units fromUnits, Units toUnits, double acceleration)
        {
            // Equal units return before the table is built, so no formula runs on them.
            if (fromUnits == toUnits)
            {
                return acceleration;
            }
            // All six ordered pairs of the three units are present. The inch figure is 9.80665 /
            // 0.0254, standard gravity in inches per second squared. So 1 g gives 9.80665 m/s² or
            // about 386.09 in/s², and 1 in/s² gives 0.0254 m/s².
            var accelerationUnitConverters = new Internal.UnitConverter[]
            {
                new Internal.UnitConverter(Units.Gravity, Units.InchesPerSecondSquared, (g) => g * 386.08858267716533070866),
                new Internal.UnitConverter(Units.Gravity, Units.MetersPerSecondSquared, (g) => g * 9.80665),
                new Internal.UnitConverter(Units.InchesPerSecondSquared, Units.Gravity, (inPerS2) => inPerS2 / 386.08858267716533070866),
                new Internal.UnitConverter(Units.InchesPerSecondSquared, Units.MetersPerSecondSquared, (inPerS2) => inPerS2 * 0.0254),
                new Internal.UnitConverter(Units.MetersPerSecondSquared, Units.Gravity, (mPerS2) => mPerS2 / 9.80665),
                new Internal.UnitConverter(Units.MetersPerSecondSquared, Units.InchesPerSecondSquared, (mPerS2) => mPerS2 / 0.0254)
            };

            // The lookup needs an exact match on both units.
            return InvokeConverter(fromUnits, toUnits, acceleration, accelerationUnitConverters);
        }

        #endregion

        #region Force Units

        /// <summary>
        /// Newtons per kilogram-force, the standard gravity value. For example, 2 kgf gives 19.6133
        /// N, and dividing by the same constant reverses it.
        /// </summary>
        private const double NewtonPerKilogramForce = 9.80665;

        /// <summary>
        /// Converts the force.
        /// </summary>
        /// <param name="fromUnits">The from units.</param>
        /// <param name="toUnits">To units.</param>
        /// <param name="force">The force.</param>
        /// <returns>returns converted force.</returns>
        public static double ConvertForceUnits(Units fromUnits, Units toUnits, double force)
        {
            // Returns before any table is built, so no formula runs on equal units.
            if (fromUnits == toUnits)
            {
                return force;
            }

            // All six ordered pairs are present. The Pounds entries use 4.44822161525803 newtons
            // per pound, the pound-force value, and kilogram-force to pounds uses
            // PoundsPerKilogram. Example: 1 kgf gives about 2.2046 lb, and 10 N gives about 2.248
            // lb.
            var forceUnitConverters = new Internal.UnitConverter[]
            {
                new Internal.UnitConverter(Units.Newtons, Units.Pounds, (newtons) => newtons / 4.44822161525803),
                new Internal.UnitConverter(Units.Newtons, Units.KilogramForce, (newtons) => newtons / NewtonPerKilogramForce),
                new Internal.UnitConverter(Units.KilogramForce, Units.Newtons, (kgf) => kgf * NewtonPerKilogramForce),
                new Internal.UnitConverter(Units.KilogramForce, Units.Pounds, (kgf) => kgf * PoundsPerKilogram),
                new Internal.UnitConverter(Units.Pounds, Units.Newtons, (lbs) => lbs * 4.44822161525803),
                new Internal.UnitConverter(Units.Pounds, Units.KilogramForce, (lbs) => lbs / PoundsPerKilogram)
            };
            // Forward and reverse entries use the same factor, multiplied one way and divided the
            // other, so a round trip returns the input up to floating-point rounding.
            return InvokeConverter(fromUnits, toUnits, force, forceUnitConverters);
        }

        /// <summary>
        /// Declared after its use, which is valid because C# resolves class constants regardless of
        /// member order. It is applied here as pounds per kilogram-force.
        /// </summary>
        private const double PoundsPerKilogram = 2.20462262185;

        #endregion

        #region Temperature Units

        /// <summary>
        /// Converts the temperature.
        /// </summary>
        /// <param name="fromUnits">The from units.</param>
        /// <param name="toUnits">To units.</param>
        /// <param name="temperature">The temperature.</param>
        /// <returns>returns converted temperature.</returns>
        public static double ConvertTemperatureUnits(Units fromUnits, Units toUnits, double temperature)
        {
            // Checked first so equal scales skip the offset arithmetic entirely.
            if (fromUnits == toUnits)
            {
                return temperature;
            }

            // All twelve ordered pairs among four scales are present. Rankine counts
            // Fahrenheit-sized degrees from absolute zero, so it differs from Fahrenheit by 459.67
            // and from Kelvin by the factor 1.8. Subtracting a negative offset simply adds it.
            // Example: 100 °C gives 212 °F, 373.15 K and 671.67 °R.
            var temperatureUnitConverters = new Internal.UnitConverter[]
            {
                new Internal.UnitConverter(Units.DegreesRankine, Units.DegreesCelsius, (rankine) => ((rankine / 1.8) - 273.15)),
                new Internal.UnitConverter(Units.DegreesRankine, Units.DegreesFahrenheit, (rankine) => (rankine - 459.67)),
                new Internal.UnitConverter(Units.DegreesRankine, Units.Kelvin, (rankine) => (rankine / 1.8)),
                new Internal.UnitConverter(Units.Kelvin, Units.DegreesCelsius, (kelvin) => (kelvin - 273.15)),
                new Internal.UnitConverter(Units.Kelvin, Units.DegreesFahrenheit, (kelvin) => ((kelvin * 1.8) - 459.67)),
                new Internal.UnitConverter(Units.Kelvin, Units.DegreesRankine, (kelvin) => (kelvin * 1.8)),
                new Internal.UnitConverter(Units.DegreesFahrenheit, Units.DegreesCelsius, (f) => ((f - 32) / 1.8)),
                new Internal.UnitConverter(Units.DegreesFahrenheit, Units.Kelvin, (f) => ((f - (-459.67)) / 1.8)),
                new Internal.UnitConverter(Units.DegreesFahrenheit, Units.DegreesRankine, (f) => (f - (-459.67))),
                new Internal.UnitConverter(Units.DegreesCelsius, Units.DegreesFahrenheit, (c) => ((c * 1.8) + 32)),
                new Internal.UnitConverter(Units.DegreesCelsius, Units.Kelvin, (c) => (c - (-273.15))),
                new Internal.UnitConverter(Units.DegreesCelsius, Units.DegreesRankine, (c) => ((c - (-273.15)) * 1.8))
            };

            // Because temperature scales have offsets, these formulas suit absolute temperatures,
            // not temperature differences.
            return InvokeConverter(fromUnits, toUnits, temperature, temperatureUnitConverters);
        }

        #endregion

        #region Pressure Units

        /// <summary>
        /// Converts the pressure.
        /// </summary>
        /// <param name="fromUnits">The from units.</param>
        /// <param name="toUnits">To units.</param>
        /// <param name="pressure">The pressure.</param>
        /// <returns>returns converted pressure.</returns>
        public static double ConvertPressureUnits(Units fromUnits, Units toUnits, double pressure)
        {
            if (fromUnits == toUnits)
            {
                return pressure;
            }

            // All six ordered pairs are present. 1 bar equals 100000 Pa, about 14.5038 psi, and 1
            // psi equals about 6894.757 Pa, or 0.06894757 bar.
            var pressureUnitConverters = new Internal.UnitConverter[]
            {
                new Internal.UnitConverter(Units.Bar, Units.Pascals, (bar) => bar * 100000),
                new Internal.UnitConverter(Units.Bar, Units.PoundsPerSquareInch, (bar)=> 14.503773773021683 * bar),
                new Internal.UnitConverter(Units.PoundsPerSquareInch, Units.Pascals, (psi)=> psi * 6894.757293168),
                new Internal.UnitConverter(Units.PoundsPerSquareInch, Units.Bar, (psi) => 0.06894757293168 * psi),
                new Internal.UnitConverter(Units.Pascals, Units.PoundsPerSquareInch,(pa)=> pa / 6894.757293168),
                new Internal.UnitConverter(Units.Pascals, Units.Bar, (pa) => pa / 100000)
            };

            // Only Bar, Pascals and PoundsPerSquareInch are accepted as distinct pairs.
            return InvokeConverter(fromUnits, toUnits, pressure, pressureUnitConverters);
        }
        #endregion

        #region Velocity Units

        /// <summary>
        /// Converts the velocity.
        /// </summary>
        /// <param name="fromUnits">The from units.</param>
        /// <param name="toUnits">To units.</param>
        /// <param name="velocity">The velocity.</param>
        /// <returns>returns converted velocity.</returns>
        public static double ConvertVelocityUnits(Units fromUnits, Units toUnits, double velocity)
        {
            // Returns before the table is built, so equal units always succeed.
            if (fromUnits == toUnits)
            {
                return velocity;
            }

            // Only four directed pairs exist: meters per second and millimeters per second each
            // convert only to and from inches per second. Any other distinct pair throws. Example:
            // 1 m/s gives about 39.37 in/s, and 25.4 mm/s gives 1 in/s.
            var velocityUnitConverters = new Internal.UnitConverter[]
            {
                new Internal.UnitConverter(Units.MetersPerSecond, Units.InchesPerSecond, (ms) => ms / 0.0254),
                new Internal.UnitConverter(Units.InchesPerSecond, Units.MetersPerSecond, (ins) => ins * 0.0254),
                new Internal.UnitConverter(Units.MilliMetersPerSecond, Units.InchesPerSecond, (ms) => ms * 0.03937007874015748),
                new Internal.UnitConverter(Units.InchesPerSecond, Units.MilliMetersPerSecond, (ins) => ins / 0.03937007874015748)
            };

            // The lookup needs an exact match on both units.
            return InvokeConverter(fromUnits, toUnits, velocity, velocityUnitConverters);
        }
        #endregion

        #region Torque Units

        /// <summary>
        /// Converts the torque.
        /// </summary>
        /// <param name="fromUnits">The from units.</param>
        /// <param name="toUnits">To units.</param>
        /// <param name="torque">The torque.</param>
        /// <returns>returns converted torque.</returns>
        public static double ConvertTorqueUnits(Units fromUnits, Units toUnits, double torque)
        {
            // Equal units return before any formula or lookup runs.
            if (fromUnits == toUnits)
            {
                return torque;
            }

            // All twelve ordered pairs among four units are present. There are 16 ounces per pound
            // and 12 inches per foot, so 1 lb·ft is 192 oz·in. Example: 1 N·m gives about 141.61
            // oz·in, 8.851 lb·in or 0.7376 lb·ft. Each reverse entry divides by the factor its
            // forward entry multiplies by.
            var torqueUnitConverters = new Internal.UnitConverter[]
            {
                new Internal.UnitConverter(Units.OunceInch, Units.NewtonMeter, (ozinch) => ozinch / 141.61193266131360),
                new Internal.UnitConverter(Units.OunceInch, Units.PoundInch, (ozinch) => ozinch / 16),
                new Internal.UnitConverter(Units.OunceInch, Units.PoundFoot, (ozinch) => ozinch / 192),
                new Internal.UnitConverter(Units.PoundInch, Units.NewtonMeter, (lbin) => lbin / 8.85074579133210),
                new Internal.UnitConverter(Units.PoundInch, Units.OunceInch, (lbin) => lbin * 16),
                new Internal.UnitConverter(Units.PoundInch, Units.PoundFoot, (lbin) => lbin / 12),
                new Internal.UnitConverter(Units.PoundFoot, Units.NewtonMeter, (lbft) => lbft / 0.7375621492776749),
                new Internal.UnitConverter(Units.PoundFoot, Units.OunceInch, (lbft) => lbft * 192),
                new Internal.UnitConverter(Units.PoundFoot, Units.PoundInch, (lbft) => lbft * 12),
                new Internal.UnitConverter(Units.NewtonMeter, Units.OunceInch, (nm) => nm * 141.61193266131360),
                new Internal.UnitConverter(Units.NewtonMeter, Units.PoundInch, (nm) => nm * 8.85074579133210),
                new Internal.UnitConverter(Units.NewtonMeter, Units.PoundFoot, (nm) => nm * 0.7375621492776749)
            };

            // Any unit outside these four, paired with a different unit, makes the lookup throw.
            return InvokeConverter(fromUnits, toUnits, torque, torqueUnitConverters);
        }
        #endregion

        #region Angles Units

        /// <summary>
        /// Converts the angle.
        /// </summary>
        /// <param name="fromUnits">The from units.</param>
        /// <param name="toUnits">To units.</param>
        /// <param name="angle">The angle.</param>
        /// <returns>returns converted angle.</returns>
        public static double ConvertAngleUnits(Units fromUnits, Units toUnits, double angle)
        {
            // Returns before the lookup, so equal units always succeed.
            if (fromUnits == toUnits)
            {
                return angle;
            }

            // Uses 180 / π degrees per radian in both directions. For example, π rad gives 180
            // degrees, and 90 degrees gives about 1.5708 rad.
            var angleUnitConverters = new Internal.UnitConverter[]
            {
                new Internal.UnitConverter(Units.Radians, Units.AngleDegrees, (radian) =>  radian * (180 / Math.PI)),
                new Internal.UnitConverter(Units.AngleDegrees, Units.Radians, (degree) =>  degree / (180 / Math.PI))
            };

            // Only Radians and AngleDegrees are accepted as distinct pairs.
            return InvokeConverter(fromUnits, toUnits, angle, angleUnitConverters);
        }
        #endregion

        #region Charge Units

        /// <summary>
        /// Converts the charge.
        /// </summary>
        /// <param name="fromUnits">The from units.</param>
        /// <param name="toUnits">To units.</param>
        /// <param name="charge">The charge.</param>
        /// <returns>returns converted charge.</returns>
        public static double ConvertChargeUnits(Units fromUnits, Units toUnits, double charge)
        {
            // Returns before the table is built, so equal units always succeed.
            if (fromUnits == toUnits)
            {
                return charge;
            }

            // Dividing by 1e-12 scales by 10¹², so 1 C gives 1e12 pC, and 5 pC gives 5e-12 C.
            var chargeUnitConverters = new Internal.UnitConverter[]
            {
                // base Unit = Coulomb
                new Internal.UnitConverter(Units.Coulombs, Units.PicoCoulombs, (C) => C / 0.000000000001),
                new Internal.UnitConverter(Units.PicoCoulombs, Units.Coulombs, (pC) => pC * 0.000000000001)
            };

            // Only Coulombs and PicoCoulombs are accepted as distinct pairs.
            return InvokeConverter(fromUnits, toUnits, charge, chargeUnitConverters);
        }
        #endregion

        #region Time Units

        /// <summary>
        /// Converts the time.
        /// </summary>
        /// <param name="fromUnits">The from units.</param>
        /// <param name="toUnits">To units.</param>
        /// <param name="time">The time.</param>
        /// <param name="timebaseRate">Rate the timebase.</param>
        /// <returns>returns converted time.</returns>
        public static double ConvertTimeUnits(Units fromUnits, Units toUnits, double time, double timebaseRate)
        {
            // Equal units return time even when timebaseRate is zero or negative, because no
            // formula runs.
            if (fromUnits == toUnits)
            {
                return time;
            }

            // The lambdas capture timebaseRate, taken as ticks per second, which is why the table
            // is built inside the call. Example: 0.5 s at a rate of 1000 gives 500 ticks. With a
            // zero rate, ticks to seconds divides by zero, giving infinity, or NaN for zero ticks.
            var timeUnitConverters = new Internal.UnitConverter[]
            {
                new Internal.UnitConverter(Units.Seconds, Units.Ticks, (seconds) => seconds * timebaseRate),
                new Internal.UnitConverter(Units.Ticks, Units.Seconds, (ticks) => ticks / timebaseRate)
            };

            // Only Seconds and Ticks are accepted as distinct pairs.
            return InvokeConverter(fromUnits, toUnits, time, timeUnitConverters);
        }

        #endregion

        #region Amplitude Units

        /// <summary>
        /// Converts the FFT amplitude.
        /// </summary>
        /// <param name="fromUnits">The from units.</param>
        /// <param name="toUnits">To units.</param>
        /// <param name="amplitude">The amplitude.</param>
        /// <param name="rmsRange">The RMS range.</param>
        /// <param name="resistance">The resistance.</param>
        /// <param name="rbw">The rbw.</param>
        /// <returns>returns converted amplitude.</returns>
        public static double ConvertFFTAmplitudeUnits(Units fromUnits, Units toUnits, double amplitude, double rmsRange, double resistance, double rbw)
        {
            // Equal units return here before any logarithm, so even zero or negative amplitudes
            // come back unchanged.
            if (fromUnits == toUnits)
            {
                return amplitude;
            }

            // All 42 ordered pairs of the seven units are present, and the lambdas capture
            // rmsRange as full scale in volts RMS, resistance in ohms and rbw in hertz. dBV is
            // 20·log10(V), dBmV is dBV + 60, dBm is 10·log10(V²/R) + 30, dBFS is relative to
            // rmsRange, and per-hertz units divide by √rbw or subtract 10·log10(rbw). Example with
            // 1 V, R = 50, rmsRange = 10, rbw = 100: 0 dBV, 60 dBmV, about 13.01 dBm, −20 dBFS,
            // 0.1 V/√Hz, about −6.99 dBm/Hz.
            var fftAplitudeUnitConverters = new Internal.UnitConverter[]
            {
                // VRMS
                new Internal.UnitConverter(Units.VoltsRMS, Units.DbV, (V) => 20 * Math.Log10(V)),
                new Internal.UnitConverter(Units.VoltsRMS, Units.DbmV, (V) => 20 * Math.Log10(V * 1000)),
                new Internal.UnitConverter(Units.VoltsRMS, Units.Dbm, (V) => 10 * Math.Log10(V * V / resistance) + 30),
                new Internal.UnitConverter(Units.VoltsRMS, Units.DbFS, (V) => 20 * Math.Log10(V / rmsRange)),
                new Internal.UnitConverter(Units.VoltsRMS, Units.VoltsPerRootHertz, (V) => V / Math.Sqrt(rbw)),
                new Internal.UnitConverter(Units.VoltsRMS, Units.DbmPerHertz, (V) => 10 * Math.Log10(1000 * V * V / (resistance * rbw))),

                // dBV
                new Internal.UnitConverter(Units.DbV, Units.VoltsRMS, (dBV) => Math.Pow(10, dBV / 20)),
                new Internal.UnitConverter(Units.DbV, Units.DbmV, (dBV) => dBV + 60),
                new Internal.UnitConverter(Units.DbV, Units.Dbm, (dBV) => dBV - 10 * Math.Log10(resistance) + 30),
                new Internal.UnitConverter(Units.DbV, Units.DbFS, (dBV) => dBV - 20 * Math.Log10(rmsRange)),
                new Internal.UnitConverter(Units.DbV, Units.VoltsPerRootHertz, (dBV) => Math.Pow(10, dBV / 20) / Math.Sqrt(rbw)),
                new Internal.UnitConverter(Units.DbV, Units.DbmPerHertz, (dBV) => dBV + 30 - 10 * Math.Log10(resistance * rbw)),

                // dBmV
                new Internal.UnitConverter(Units.DbmV, Units.VoltsRMS, (dBmV) => (Math.Pow(10, dBmV / 20) / 1000)),
                new Internal.UnitConverter(Units.DbmV, Units.DbV, (dBmV) => dBmV - 60),
                new Internal.UnitConverter(Units.DbmV, Units.Dbm, (dBmV) => dBmV - 10 * Math.Log10(resistance) - 30),
                new Internal.UnitConverter(Units.DbmV, Units.DbFS, (dBmV) => dBmV - 60 - 20 * Math.Log10(rmsRange)),
                new Internal.UnitConverter(Units.DbmV, Units.VoltsPerRootHertz, (dBmV) => Math.Pow(10, dBmV / 20) / (1000 * Math.Sqrt(rbw))),
                new Internal.UnitConverter(Units.DbmV, Units.DbmPerHertz, (dBmV) => dBmV - 30 - 10 * Math.Log10(resistance * rbw)),

                // dBm
                new Internal.UnitConverter(Units.Dbm, Units.VoltsRMS, (dBm) => Math.Sqrt(Math.Pow(10, (dBm / 10) - 3) * resistance)),
                new Internal.UnitConverter(Units.Dbm, Units.DbV, (dBm) => dBm - 30 + 10 * Math.Log10(resistance)),
                new Internal.UnitConverter(Units.Dbm, Units.DbmV, (dBm) => dBm + 30 + 10 * Math.Log10(resistance)),
                new Internal.UnitConverter(Units.Dbm, Units.DbFS, (dBm) => dBm - 20 * Math.Log10(rmsRange) + 10 * Math.Log10(resistance) -30),
                new Internal.UnitConverter(Units.Dbm, Units.VoltsPerRootHertz, (dBm) => Math.Sqrt(Math.Pow(10, ((dBm / 10) - 3)) * resistance / rbw)),
                new Internal.UnitConverter(Units.Dbm, Units.DbmPerHertz, (dbm) => dbm - 10 * Math.Log10(rbw)),

                // dbFS
                new Internal.UnitConverter(Units.DbFS, Units.VoltsRMS, dBFS => Math.Pow(10, dBFS / 20) * rmsRange),
                new Internal.UnitConverter(Units.DbFS, Units.DbV, dBFS => dBFS + 20 * Math.Log10(rmsRange)),
                new Internal.UnitConverter(Units.DbFS, Units.DbmV, dBFS => dBFS + 20 * Math.Log10(rmsRange) + 60),
                new Internal.UnitConverter(Units.DbFS, Units.Dbm, dBFS => dBFS + 20 * Math.Log10(rmsRange) - 10 * Math.Log10(resistance) + 30),
                new Internal.UnitConverter(Units.DbFS, Units.VoltsPerRootHertz, dBFS => Math.Pow(10, dBFS / 20) * rmsRange / Math.Sqrt(rbw)),
                new Internal.UnitConverter(Units.DbFS, Units.DbmPerHertz, dbFS => dbFS + 20 * Math.Log10(rmsRange) - 10 * Math.Log10(resistance * rbw) + 30),

                // VPerRootHertz
                new Internal.UnitConverter(Units.VoltsPerRootHertz, Units.VoltsRMS, (double VPerRootHz) => VPerRootHz * Math.Sqrt(rbw)),
                new Internal.UnitConverter(Units.VoltsPerRootHertz, Units.DbV, (double VPerRootHz) => 20 * Math.Log10(VPerRootHz * Math.Sqrt(rbw))),
                new Internal.UnitConverter(Units.VoltsPerRootHertz, Units.DbmV, (double VPerRootHz) => 20 * Math.Log10(1000 * VPerRootHz * Math.Sqrt(rbw))),
                new Internal.UnitConverter(Units.VoltsPerRootHertz, Units.Dbm, (double VPerRootHz) => 10 * Math.Log10(VPerRootHz * VPerRootHz * rbw / resistance) + 30),
                new Internal.UnitConverter(Units.VoltsPerRootHertz, Units.DbFS, (double VPerRootHz) => 20 * Math.Log10(VPerRootHz * Math.Sqrt(rbw) / rmsRange)),
                new Internal.UnitConverter(Units.VoltsPerRootHertz, Units.DbmPerHertz, (double VPerRootHz) => 10 * Math.Log10(VPerRootHz * VPerRootHz / resistance) + 30),

                // DbmPerHertz
                new Internal.UnitConverter(Units.DbmPerHertz, Units.VoltsRMS, (double dBmPerHertz) => Math.Sqrt(Math.Pow(10, ((dBmPerHertz / 10) - 3)) * resistance * rbw)),
                new Internal.UnitConverter(Units.DbmPerHertz, Units.DbV, (double dBmPerHertz) => dBmPerHertz - 30 + 10 * Math.Log10(resistance * rbw)),
                new Internal.UnitConverter(Units.DbmPerHertz, Units.DbmV, (double dBmPerHertz) => dBmPerHertz + 30 + 10 * Math.Log10(resistance * rbw)),
                new Internal.UnitConverter(Units.DbmPerHertz, Units.Dbm, (double dBmPerHertz) => dBmPerHertz + 10 * Math.Log10(rbw)),
                new Internal.UnitConverter(Units.DbmPerHertz, Units.DbFS, (double dBmPerHertz) => dBmPerHertz - 20 * Math.Log10(rmsRange) + 10 * Math.Log10(resistance * rbw) - 30),
                new Internal.UnitConverter(Units.DbmPerHertz, Units.VoltsPerRootHertz, (double dBmPerHertz) => Math.Sqrt(Math.Pow(10, ((dBmPerHertz / 10) - 3)) * resistance))
            };

            // The double arithmetic above does not throw. Math.Log10 gives negative infinity for
            // zero and NaN for negative input, and dividing by zero gives infinity, so a zero
            // amplitude, resistance, rbw or rmsRange shows up only as an infinite or NaN result.
            // Only a pair outside the seven units throws.
            return InvokeConverter(fromUnits, toUnits, amplitude, fftAplitudeUnitConverters);
        }

        #endregion

        #region Other Helpers

        /// <summary>
        /// This helper method does nothing and returns the same result that was passed in.
        /// </summary>
        /// <param name="fromUnits">The from units.</param>
        /// <param name="toUnits">To units.</param>
        /// <param name="value">The value.</param>
        /// <returns>This method will return the same value that was passed in.</returns>
        public static double NoopUnitConverter(Units fromUnits, Units toUnits, double value)
        {
            // Ignores both units, so unlike the other converters it never throws for an unlisted
            // pair. It has the same three-argument shape as the converters that take no extra
            // parameters.
            return value;
        }

        /// <summary>
        /// The shared lookup for every table above. It only selects and applies an entry, and
        /// performs no chaining or fallback.
        /// </summary>
        private static double InvokeConverter(
            Units fromUnits,
            Units toUnits,
            double value,
            Internal.UnitConverter[] table)
        {
            // Single throws InvalidOperationException when no entry matches or when more than one
            // does. Each table lists each directed pair at most once, so the throw comes from an
            // unlisted pair. The search is a linear scan over a handful of entries, and the
            // matched entry's Convert is then called with the value.
            return table.Single((c) => c.FromUnits == fromUnits && c.ToUnits == toUnits).Convert(value);
        }
        #endregion
    }
}
