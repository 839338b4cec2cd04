using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using MelronixComponents;
using MelronixComponents.MelronixFormulas;
using Window = System.Windows.Window;
using Point = System.Windows.Point;
using System.Text.RegularExpressions;

namespace DalroVia
{
    /// <summary>
    /// Interaction logic for Toolbox.xaml
    /// </summary>
    public partial class Toolbox : Window
    {
        /// <summary>
        /// One GlobalModule per window, shared by every handler. It supplies SendLogs for start/end
        /// trace messages and strErrorLoggerPath, the target passed to ErrorLogger.LogError in each
        /// catch block.
        /// </summary>
        GlobalModule gcGlobalConfiguration = new GlobalModule();

        /// <summary>
        /// The XAML-declared controls named throughout this class (group boxes, radio buttons, text
        /// boxes, buttons, scvMain) exist only after InitializeComponent runs, so no handler may
        /// touch them before this call.
        /// </summary>
        public Toolbox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Empty handler that leaves e.Cancel untouched, so closing is never blocked. The work on
        /// close happens in winToolbox_Closed instead.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        /// <summary>
        /// Checked handler for the area radio button. Showing grpArea is delegated to
        /// pm_GroupBoxVisibility, and any exception is logged rather than shown.
        /// </summary>
        private void radAres_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                pm_GroupBoxVisibility(grpArea);
            }
            catch (Exception err)
            {
                ErrorLogger.LogError(err, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Shows the length group box when its radio button is checked. The same pattern is
        /// repeated for each unit category.
        /// </summary>
        private void radLength_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                pm_GroupBoxVisibility(grpLength);
            }
            catch (Exception err)
            {
                ErrorLogger.LogError(err, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Unlike its siblings, this handler has no try/catch of its own. pm_GroupBoxVisibility
        /// still catches and logs anything thrown inside it.
        /// </summary>
        private void radVolume_Checked(object sender, RoutedEventArgs e)
        {
            pm_GroupBoxVisibility(grpVolume);
        }

        /// <summary>
        /// Shows the power group box when its radio button is checked.
        /// </summary>
        private void radPower_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                pm_GroupBoxVisibility(grpPower);
            }
            catch (Exception err)
            {
                ErrorLogger.LogError(err, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Shows the weight group box when its radio button is checked.
        /// </summary>
        private void radWeight_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                pm_GroupBoxVisibility(grpWeight);
            }
            catch (Exception err)
            {
                ErrorLogger.LogError(err, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Shows the energy group box when its radio button is checked.
        /// </summary>
        private void radEnergy_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                pm_GroupBoxVisibility(grpEnergy);
            }
            catch (Exception err)
            {
                ErrorLogger.LogError(err, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Shows the pressure group box when its radio button is checked.
        /// </summary>
        private void radPressure_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                pm_GroupBoxVisibility(grpPressure);
            }
            catch (Exception err)
            {
                ErrorLogger.LogError(err, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Shows the temperature group box when its radio button is checked.
        /// </summary>
        private void radTemp_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                pm_GroupBoxVisibility(grpTemp);
            }
            catch (Exception err)
            {
                ErrorLogger.LogError(err, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Shows the flow group box when its radio button is checked.
        /// </summary>
        private void radFlow_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                pm_GroupBoxVisibility(grpFlow);
            }
            catch (Exception err)
            {
                ErrorLogger.LogError(err, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Makes exactly one of the nine unit group boxes visible. Every box is hidden first and
        /// only then is the requested one shown, so the order matters: showing before hiding would
        /// immediately hide the box again because it is one of the nine. Passing a group box
        /// outside the nine would leave that one visible alongside no others.
        /// </summary>
        private void pm_GroupBoxVisibility(System.Windows.Controls.GroupBox grpbox)
        {
            try
            {
                // Hidden, not Collapsed, keeps each box's layout space reserved while it is not
                // displayed.
                grpFlow.Visibility = Visibility.Hidden;
                grpTemp.Visibility = Visibility.Hidden;
                grpPressure.Visibility = Visibility.Hidden;
                grpEnergy.Visibility = Visibility.Hidden;
                grpWeight.Visibility = Visibility.Hidden;
                grpPower.Visibility = Visibility.Hidden;
                grpLength.Visibility = Visibility.Hidden;
                grpArea.Visibility = Visibility.Hidden;
                grpVolume.Visibility = Visibility.Hidden;
                // Must come after all the Hidden assignments above, since grpbox is always one of
                // those nine boxes.
                grpbox.Visibility = Visibility.Visible;
                // Every shown box is moved to the same margin, 70 from the left and 205 from the
                // top. The categories therefore appear in one shared spot, whatever their
                // positions in the XAML.
                grpbox.Margin = new Thickness(70, 205, 0, 0);
            }
            catch (Exception err)
            {
                ErrorLogger.LogError(err, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Shows a warning when none of the nine category radio buttons is checked. It returns true
        /// whether or not the message appeared, so the dialog is its only effect. btnconvert_Click
        /// calls it without reading the result and goes on to test each radio button itself.
        /// </summary>
        private bool blGetValidationRad()
        {
            // IsChecked is a bool?, and comparing with == false is true only for an explicit
            // false. A radio button whose IsChecked is null would not count as unchecked here.
            if (radArea.IsChecked == false && radEnergy.IsChecked == false && radFlow.IsChecked == false && radLength.IsChecked == false && radPower.IsChecked == false && radTemp.IsChecked == false && radVolume.IsChecked == false && radWeight.IsChecked == false && radPressure.IsChecked == false)
            {
                System.Windows.MessageBox.Show("Please select the type for which unit needs to be converted.", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            // Reached on both paths, so a caller cannot tell from the return value whether input
            // was missing.
            return true;
        }

        /// <summary>
        /// Warns when all four area boxes are empty. The result is always true, and
        /// btnconvert_Click continues to its else branch either way.
        /// </summary>
        private bool blGetValidationArea()
        {
            // Compares with string.Empty exactly, so a box holding only spaces counts as filled
            // and is passed on to the formula as the source value.
            if (txtsqfeet.Text == string.Empty && txtsqinches.Text == string.Empty && txtsqmeter.Text == string.Empty && txtsqmillimeters.Text == string.Empty)
            {
                System.Windows.MessageBox.Show("Please enter Valid input", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            return true;
        }

        /// <summary>
        /// Warns when all four volume boxes are empty. It returns true regardless, so conversion
        /// still proceeds.
        /// </summary>
        private bool blGetValidationVolume()
        {
            if (txtcumeter.Text == string.Empty && txtcuinches.Text == string.Empty && txtcufeet.Text == string.Empty && txtlitres.Text == string.Empty)
            {
                System.Windows.MessageBox.Show("Please enter Valid input", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            return true;
        }

        /// <summary>
        /// Warns when all five length boxes are empty. It returns true regardless.
        /// </summary>
        private bool blGetValidationLength()
        {
            if (txtcentimeters.Text == string.Empty && txtfeet.Text == string.Empty && txtinches.Text == string.Empty && txtmeters.Text == string.Empty && txtmillimeters.Text == string.Empty)
            {
                System.Windows.MessageBox.Show("Please enter Valid input", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            return true;
        }

        /// <summary>
        /// Warns when all three power boxes are empty. It returns true regardless.
        /// </summary>
        private bool blGetValidationPower()
        {
            if (txtBTUHour.Text == string.Empty && txtwatts.Text == string.Empty && txthorsepower.Text == string.Empty)
            {
                System.Windows.MessageBox.Show("Please enter Valid input", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            return true;
        }

        /// <summary>
        /// Warns when both weight boxes are empty. It returns true regardless.
        /// </summary>
        private bool blGetValidationWeight()
        {
            if (txtkilograms.Text == string.Empty && txtpound.Text == string.Empty)
            {
                System.Windows.MessageBox.Show("Please enter Valid input", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            return true;
        }

        /// <summary>
        /// Warns when all four energy boxes are empty. It returns true regardless.
        /// </summary>
        private bool blGetValidationEnergy()
        {
            if (txtBTU.Text == string.Empty && txtfootlbs.Text == string.Empty && txtkilowatt.Text == string.Empty && txtfootpound.Text == string.Empty)
            {
                System.Windows.MessageBox.Show("Please enter Valid input", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            return true;
        }

        /// <summary>
        /// Warns when all five pressure boxes are empty. It returns true regardless.
        /// </summary>
        private bool blGetValidationPressure()
        {
            if (txtAtmosphere.Text == string.Empty && txtFtofwater.Text == string.Empty && txtPoundspsqinch.Text == string.Empty && txtBar.Text == string.Empty && txtDynessqcm.Text == string.Empty)
            {
                System.Windows.MessageBox.Show("Please enter Valid input", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            return true;
        }

        /// <summary>
        /// Warns when both temperature boxes are empty. It returns true regardless.
        /// </summary>
        private bool blGetValidationTemperature()
        {
            if (txtF.Text == string.Empty && txtC.Text == string.Empty)
            {
                System.Windows.MessageBox.Show("Please enter Valid input", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            return true;
        }

        /// <summary>
        /// Warns when all four flow boxes are empty. It returns true regardless.
        /// </summary>
        private bool blGetValidationFlow()
        {
            if (txtCufeetpmin.Text == string.Empty && txtCufeetpsec.Text == string.Empty && txtCumeterpmin.Text == string.Empty && txtCumetersphour.Text == string.Empty)
            {
                System.Windows.MessageBox.Show("Please enter Valid input", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            return true;
        }

        /// <summary>
        /// Converts the value in the checked category into every other unit of that category.
        /// Within a category, the first non-empty box in a fixed order is the source, and all other
        /// boxes are overwritten. Because results stay in the boxes, a second click without Reset
        /// may take a computed box as the source. For example, typing 1 in square meters fills
        /// square feet, and the next click converts from square feet instead, compounding rounding.
        /// Each result comes from one formula call, so targets are not derived from one another.
        /// </summary>
        private void btnconvert_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Trace entry paired with the End message at the bottom. If an exception jumps to
                // the catch, the End message is not written.
                gcGlobalConfiguration.SendLogs("Start of btnconvert_Click event");

                // A new formula object is created on every click, so no state carries over between
                // conversions through it.
                MELRONIXFormulas objMelronixFormulas = new MELRONIXFormulas();
                // Only shows a message when no radio button is checked. With nothing checked, none
                // of the branches below matches, so nothing converts, but Reset is still enabled.
                blGetValidationRad();

                // Exactly one branch runs, tested in this fixed order. Each branch validates its
                // boxes, picks a source by priority and writes the remaining boxes.
                if (radArea.IsChecked == true)
                {
                    // If all area boxes are empty, the warning appears and execution still falls
                    // through to the final else. That branch converts the empty millimeter text,
                    // and whatever the formula does with it decides the outcome; any exception is
                    // logged by the outer catch.
                    blGetValidationArea();
                    // Locals start at 0 but are always assigned by a formula call before being
                    // displayed, since each branch writes only the values it computes.
                    double Feet = 0;
                    double Inches = 0, Meter = 0, MillimetersArea = 0;
                    // Source priority for area is square feet, then square inches, then square
                    // meters, then square millimeters. The raw text is passed as-is, and parsing
                    // is left to GetAreaConversion.
                    if (txtsqfeet.Text != string.Empty)
                    {
                        Inches = objMelronixFormulas.GetAreaConversion("Sq Feet", "Sq Inches", txtsqfeet.Text);
                        // Math.Round with two digits uses banker's rounding by default, so an
                        // exact midpoint goes to the even digit: 0.125 becomes 0.12, not 0.13.
                        // Convert.ToString then formats with the current culture, so the decimal
                        // separator follows the user's locale.
                        txtsqinches.Text = Convert.ToString(Math.Round(Inches, 2));
                        Meter = objMelronixFormulas.GetAreaConversion("Sq Feet", "Sq Meter", txtsqfeet.Text);
                        txtsqmeter.Text = Convert.ToString(Math.Round(Meter, 2));
                        MillimetersArea = objMelronixFormulas.GetAreaConversion("Sq Feet", "Sq Millimeters", txtsqfeet.Text);
                        txtsqmillimeters.Text = Convert.ToString(Math.Round(MillimetersArea, 2));
                    }
                    else if (txtsqinches.Text != string.Empty)
                    {
                        Feet = objMelronixFormulas.GetAreaConversion("Sq Inches", "Sq Feet", txtsqinches.Text);
                        txtsqfeet.Text = Convert.ToString(Math.Round(Feet, 2));
                        Meter = objMelronixFormulas.GetAreaConversion("Sq Inches", "Sq Meter", txtsqinches.Text);
                        txtsqmeter.Text = Convert.ToString(Math.Round(Meter, 2));
                        MillimetersArea = objMelronixFormulas.GetAreaConversion("Sq Inches", "Sq Millimeters", txtsqinches.Text);
                        txtsqmillimeters.Text = Convert.ToString(Math.Round(MillimetersArea, 2));
                    }
                    else if (txtsqmeter.Text != string.Empty)
                    {
                        Feet = objMelronixFormulas.GetAreaConversion("Sq Meter", "Sq Feet", txtsqmeter.Text);
                        txtsqfeet.Text = Convert.ToString(Math.Round(Feet, 2));
                        Inches = objMelronixFormulas.GetAreaConversion("Sq Meter", "Sq Inches", txtsqmeter.Text);
                        txtsqinches.Text = Convert.ToString(Math.Round(Inches, 2));
                        MillimetersArea = objMelronixFormulas.GetAreaConversion("Sq Meter", "Sq Millimeters", txtsqmeter.Text);
                        txtsqmillimeters.Text = Convert.ToString(Math.Round(MillimetersArea, 2));
                    }
                    else
                    {
                        // Reached when the three earlier area boxes are empty, so square
                        // millimeters is treated as the source even if it too is empty.
                        Feet = objMelronixFormulas.GetAreaConversion("Sq Millimeters", "Sq Feet", txtsqmillimeters.Text);
                        txtsqfeet.Text = Convert.ToString(Math.Round(Feet, 2));
                        Inches = objMelronixFormulas.GetAreaConversion("Sq Millimeters", "Sq Inches", txtsqmillimeters.Text);
                        txtsqinches.Text = Convert.ToString(Math.Round(Inches, 2));
                        Meter = objMelronixFormulas.GetAreaConversion("Sq Millimeters", "Sq Meter", txtsqmillimeters.Text);
                        txtsqmeter.Text = Convert.ToString(Math.Round(Meter, 2));
                    }
                }
                else if (radLength.IsChecked == true)
                {
                    // Same advisory check as the other categories, and it doesn't stop the
                    // conversion.
                    blGetValidationLength();
                    double Feet = 0;
                    double Inches = 0, Meters = 0, Millimeters = 0, Centimeters = 0;
                    // Length priority is centimeters, then feet, then inches, then meters, then
                    // millimeters. The first non-empty box wins even if the user typed into a
                    // later one.
                    if (txtcentimeters.Text != string.Empty)
                    {
                        Feet = objMelronixFormulas.GetLengthConversion("Centimeters", "Feet", txtcentimeters.Text);
                        txtfeet.Text = Convert.ToString(Math.Round(Feet, 2));
                        Inches = objMelronixFormulas.GetLengthConversion("Centimeters", "Inches", txtcentimeters.Text);
                        txtinches.Text = Convert.ToString(Math.Round(Inches, 2));
                        Meters = objMelronixFormulas.GetLengthConversion("Centimeters", "Meters", txtcentimeters.Text);
                        txtmeters.Text = Convert.ToString(Math.Round(Meters, 2));
                        Millimeters = objMelronixFormulas.GetLengthConversion("Centimeters", "Millimeters", txtcentimeters.Text);
                        txtmillimeters.Text = Convert.ToString(Math.Round(Millimeters, 2));
                    }
                    else if (txtfeet.Text != string.Empty)
                    {
                        Centimeters = objMelronixFormulas.GetLengthConversion("Feet", "Centimeters", txtfeet.Text);
                        txtcentimeters.Text = Convert.ToString(Math.Round(Centimeters, 2));
                        Inches = objMelronixFormulas.GetLengthConversion("Feet", "Inches", txtfeet.Text);
                        txtinches.Text = Convert.ToString(Math.Round(Inches, 2));
                        Meters = objMelronixFormulas.GetLengthConversion("Feet", "Meters", txtfeet.Text);
                        txtmeters.Text = Convert.ToString(Math.Round(Meters, 2));
                        Millimeters = objMelronixFormulas.GetLengthConversion("Feet", "Millimeters", txtfeet.Text);
                        txtmillimeters.Text = Convert.ToString(Math.Round(Millimeters, 2));
                    }
                    else if (txtinches.Text != string.Empty)
                    {
                        // This branch computes all four values before writing any box. Either
                        // order gives the same result here, because every call reads only
                        // txtinches, which is never written in this branch.
                        Centimeters = objMelronixFormulas.GetLengthConversion("Inches", "Centimeters", txtinches.Text);
                        Feet = objMelronixFormulas.GetLengthConversion("Inches", "Feet", txtinches.Text);
                        Meters = objMelronixFormulas.GetLengthConversion("Inches", "Meters", txtinches.Text);
                        Millimeters = objMelronixFormulas.GetLengthConversion("Inches", "Millimeters", txtinches.Text);
                        txtcentimeters.Text = Convert.ToString(Math.Round(Centimeters, 2));
                        txtfeet.Text = Convert.ToString(Math.Round(Feet, 2));
                        txtmeters.Text = Convert.ToString(Math.Round(Meters, 2));
                        txtmillimeters.Text = Convert.ToString(Math.Round(Millimeters, 2));
                    }
                    else if (txtmeters.Text != string.Empty)
                    {
                        // Meters is the source only when centimeters, feet and inches are all
                        // empty.
                        Centimeters = objMelronixFormulas.GetLengthConversion("Meters", "Centimeters", txtmeters.Text);
                        Feet = objMelronixFormulas.GetLengthConversion("Meters", "Feet", txtmeters.Text);
                        Inches = objMelronixFormulas.GetLengthConversion("Meters", "Inches", txtmeters.Text);
                        Millimeters = objMelronixFormulas.GetLengthConversion("Meters", "Millimeters", txtmeters.Text);
                        txtcentimeters.Text = Convert.ToString(Math.Round(Centimeters, 2));
                        txtfeet.Text = Convert.ToString(Math.Round(Feet, 2));
                        txtinches.Text = Convert.ToString(Math.Round(Inches, 2));
                        txtmillimeters.Text = Convert.ToString(Math.Round(Millimeters, 2));
                    }
                    else
                    {
                        // Fallback for length: millimeters is converted even if empty, with the
                        // outcome left to GetLengthConversion or the outer catch.
                        Centimeters = objMelronixFormulas.GetLengthConversion("Millimeters", "Centimeters", txtmillimeters.Text);
                        Feet = objMelronixFormulas.GetLengthConversion("Millimeters", "Feet", txtmillimeters.Text);
                        Inches = objMelronixFormulas.GetLengthConversion("Millimeters", "Inches", txtmillimeters.Text);
                        Meters = objMelronixFormulas.GetLengthConversion("Millimeters", "Meters", txtmillimeters.Text);
                        txtcentimeters.Text = Convert.ToString(Math.Round(Centimeters, 2));
                        txtfeet.Text = Convert.ToString(Math.Round(Feet, 2));
                        txtinches.Text = Convert.ToString(Math.Round(Inches, 2));
                        txtmeters.Text = Convert.ToString(Math.Round(Meters, 2));
                    }
                }
                else if (radWeight.IsChecked == true)
                {
                    blGetValidationWeight();
                    double Kilograms = 0;
                    double PoundMass = 0;
                    // Kilograms takes priority over pounds. When both are filled, the pound box is
                    // overwritten from kilograms.
                    if (txtkilograms.Text != string.Empty)
                    {
                        PoundMass = objMelronixFormulas.GetWeightConversion("Kilograms", "Pound", txtkilograms.Text);
                        txtpound.Text = Convert.ToString(Math.Round(PoundMass, 2));
                    }
                    else
                    {
                        // Reached when the kilograms box is empty, including when both are empty,
                        // in which case the empty pound text is converted.
                        Kilograms = objMelronixFormulas.GetWeightConversion("Pound", "Kilograms", txtpound.Text);
                        txtkilograms.Text = Convert.ToString(Math.Round(Kilograms, 2));
                    }
                }
                else if (radPower.IsChecked == true)
                {
                    blGetValidationPower();
                    double BTUHour = 0;
                    double Watts = 0, HorsePower = 0;
                    // Power priority is BTU per hour, then watts, then horsepower. Both other
                    // boxes are computed before either is written.
                    if (txtBTUHour.Text != string.Empty)
                    {
                        Watts = objMelronixFormulas.GetPowerConversion("BTUHour", "Watts", txtBTUHour.Text);
                        HorsePower = objMelronixFormulas.GetPowerConversion("BTUHour", "HorsePower", txtBTUHour.Text);

                        txtwatts.Text = Convert.ToString(Math.Round(Watts, 2));
                        txthorsepower.Text = Convert.ToString(Math.Round(HorsePower, 2));
                    }
                    else if (txtwatts.Text != string.Empty)
                    {
                        BTUHour = objMelronixFormulas.GetPowerConversion("Watts", "BTUHour", txtwatts.Text);
                        HorsePower = objMelronixFormulas.GetPowerConversion("Watts", "HorsePower", txtwatts.Text);

                        txtBTUHour.Text = Convert.ToString(Math.Round(BTUHour, 2));
                        txthorsepower.Text = Convert.ToString(Math.Round(HorsePower, 2));
                    }
                    else
                    {
                        // Horsepower is the fallback source and is used even when its box is
                        // empty.
                        BTUHour = objMelronixFormulas.GetPowerConversion("HorsePower", "BTUHour", txthorsepower.Text);
                        Watts = objMelronixFormulas.GetPowerConversion("HorsePower", "Watts", txthorsepower.Text);

                        txtBTUHour.Text = Convert.ToString(Math.Round(BTUHour, 2));
                        txtwatts.Text = Convert.ToString(Math.Round(Watts, 2));
                    }
                }
                else if (radFlow.IsChecked == true)
                {
                    blGetValidationFlow();
                    double Cufeetpsec = 0;
                    double Cumeterpmin = 0, Cumeterphour = 0, Cufeetpmin = 0;
                    // Flow priority is cubic feet per minute, cubic feet per second, cubic meters
                    // per minute, then cubic meters per hour. The unit names passed here are the
                    // keys GetFlowConversion receives, so changing their spelling changes which
                    // conversion it selects.
                    if (txtCufeetpmin.Text != string.Empty)
                    {
                        Cufeetpsec = objMelronixFormulas.GetFlowConversion("Cufeetpmin", "Cufeetpsec", txtCufeetpmin.Text);
                        Cumeterpmin = objMelronixFormulas.GetFlowConversion("Cufeetpmin", "Cumeterpmin", txtCufeetpmin.Text);
                        Cumeterphour = objMelronixFormulas.GetFlowConversion("Cufeetpmin", "Cumeterphour", txtCufeetpmin.Text);

                        txtCufeetpsec.Text = Convert.ToString(Math.Round(Cufeetpsec, 2));
                        txtCumeterpmin.Text = Convert.ToString(Math.Round(Cumeterpmin, 2));
                        txtCumetersphour.Text = Convert.ToString(Math.Round(Cumeterphour, 2));
                    }
                    else if (txtCufeetpsec.Text != string.Empty)
                    {
                        Cufeetpmin = objMelronixFormulas.GetFlowConversion("Cufeetpsec", "Cufeetpmin", txtCufeetpsec.Text);
                        Cumeterpmin = objMelronixFormulas.GetFlowConversion("Cufeetpsec", "Cumeterpmin", txtCufeetpsec.Text);
                        Cumeterphour = objMelronixFormulas.GetFlowConversion("Cufeetpsec", "Cumeterphour", txtCufeetpsec.Text);

                        txtCufeetpmin.Text = Convert.ToString(Math.Round(Cufeetpmin, 2));
                        txtCumeterpmin.Text = Convert.ToString(Math.Round(Cumeterpmin, 2));
                        txtCumetersphour.Text = Convert.ToString(Math.Round(Cumeterphour, 2));
                    }
                    else if (txtCumeterpmin.Text != string.Empty)
                    {
                        Cufeetpmin = objMelronixFormulas.GetFlowConversion("CuMeterspmin", "Cufeetpmin", txtCumeterpmin.Text);
                        Cufeetpsec = objMelronixFormulas.GetFlowConversion("CuMeterspmin", "Cufeetpsec", txtCumeterpmin.Text);
                        Cumeterphour = objMelronixFormulas.GetFlowConversion("CuMeterspmin", "Cumeterphour", txtCumeterpmin.Text);

                        txtCufeetpmin.Text = Convert.ToString(Math.Round(Cufeetpmin, 2));
                        txtCufeetpsec.Text = Convert.ToString(Math.Round(Cufeetpsec, 2));
                        txtCumetersphour.Text = Convert.ToString(Math.Round(Cumeterphour, 2));
                    }
                    else
                    {
                        // Fallback flow source, taken from txtCumetersphour. It is used even when
                        // that box is empty.
                        Cufeetpmin = objMelronixFormulas.GetFlowConversion("Cumeterphour", "Cufeetpmin", txtCumetersphour.Text);
                        Cufeetpsec = objMelronixFormulas.GetFlowConversion("Cumeterphour", "Cufeetpsec", txtCumetersphour.Text);
                        Cumeterpmin = objMelronixFormulas.GetFlowConversion("Cumeterphour", "Cumeterpmin", txtCumetersphour.Text);

                        txtCufeetpmin.Text = Convert.ToString(Math.Round(Cufeetpmin, 2));
                        txtCufeetpsec.Text = Convert.ToString(Math.Round(Cufeetpsec, 2));
                        txtCumeterpmin.Text = Convert.ToString(Math.Round(Cumeterpmin, 2));
                    }
                }
                else if (radPressure.IsChecked == true)
                {
                    blGetValidationPressure();
                    double Atmosphere = 0;
                    double Poundspsqinch = 0, Ftofwater = 0, Bar = 0, Dynessqcm = 0;
                    // Pressure priority is atmosphere, feet of water, pounds per square inch, bar,
                    // then dynes per square centimeter. All four targets are computed before any
                    // box is written.
                    if (txtAtmosphere.Text != string.Empty)
                    {
                        Ftofwater = objMelronixFormulas.GetPressureConversion("Atmosphere", "Ftofwater", txtAtmosphere.Text);
                        Poundspsqinch = objMelronixFormulas.GetPressureConversion("Atmosphere", "Poundspsqinch", txtAtmosphere.Text);
                        Bar = objMelronixFormulas.GetPressureConversion("Atmosphere", "Bar", txtAtmosphere.Text);
                        Dynessqcm = objMelronixFormulas.GetPressureConversion("Atmosphere", "Dynessqcm", txtAtmosphere.Text);

                        txtFtofwater.Text = Convert.ToString(Math.Round(Ftofwater, 2));
                        txtPoundspsqinch.Text = Convert.ToString(Math.Round(Poundspsqinch, 2));
                        txtBar.Text = Convert.ToString(Math.Round(Bar, 2));
                        txtDynessqcm.Text = Convert.ToString(Math.Round(Dynessqcm, 2));
                    }
                    else if (txtFtofwater.Text != string.Empty)
                    {
                        Atmosphere = objMelronixFormulas.GetPressureConversion("Ftofwater", "Atmosphere", txtFtofwater.Text);
                        Poundspsqinch = objMelronixFormulas.GetPressureConversion("Ftofwater", "Poundspsqinch", txtFtofwater.Text);
                        Bar = objMelronixFormulas.GetPressureConversion("Ftofwater", "Bar", txtFtofwater.Text);
                        Dynessqcm = objMelronixFormulas.GetPressureConversion("Ftofwater", "Dynessqcm", txtFtofwater.Text);

                        txtAtmosphere.Text = Convert.ToString(Math.Round(Atmosphere, 2));
                        txtPoundspsqinch.Text = Convert.ToString(Math.Round(Poundspsqinch, 2));
                        txtBar.Text = Convert.ToString(Math.Round(Bar, 2));
                        txtDynessqcm.Text = Convert.ToString(Math.Round(Dynessqcm, 2));
                    }
                    else if (txtPoundspsqinch.Text != string.Empty)
                    {
                        Atmosphere = objMelronixFormulas.GetPressureConversion("Poundspsqinch", "Atmosphere", txtPoundspsqinch.Text);
                        Ftofwater = objMelronixFormulas.GetPressureConversion("Poundspsqinch", "Ftofwater", txtPoundspsqinch.Text);
                        Bar = objMelronixFormulas.GetPressureConversion("Poundspsqinch", "Bar", txtPoundspsqinch.Text);
                        Dynessqcm = objMelronixFormulas.GetPressureConversion("Poundspsqinch", "Dynessqcm", txtPoundspsqinch.Text);

                        txtAtmosphere.Text = Convert.ToString(Math.Round(Atmosphere, 2));
                        txtFtofwater.Text = Convert.ToString(Math.Round(Ftofwater, 2));
                        txtBar.Text = Convert.ToString(Math.Round(Bar, 2));
                        txtDynessqcm.Text = Convert.ToString(Math.Round(Dynessqcm, 2));
                    }
                    else if (txtBar.Text != string.Empty)
                    {
                        Atmosphere = objMelronixFormulas.GetPressureConversion("Bar", "Atmosphere", txtBar.Text);
                        Ftofwater = objMelronixFormulas.GetPressureConversion("Bar", "Ftofwater", txtBar.Text);
                        Poundspsqinch = objMelronixFormulas.GetPressureConversion("Bar", "Poundspsqinch", txtBar.Text);
                        Dynessqcm = objMelronixFormulas.GetPressureConversion("Bar", "Dynessqcm", txtBar.Text);

                        txtAtmosphere.Text = Convert.ToString(Math.Round(Atmosphere, 2));
                        txtFtofwater.Text = Convert.ToString(Math.Round(Ftofwater, 2));
                        txtPoundspsqinch.Text = Convert.ToString(Math.Round(Poundspsqinch, 2));
                        txtDynessqcm.Text = Convert.ToString(Math.Round(Dynessqcm, 2));
                    }
                    else
                    {
                        // Final pressure fallback, converting from the dynes box even when it is
                        // empty.
                        Atmosphere = objMelronixFormulas.GetPressureConversion("Dynessqcm", "Atmosphere", txtDynessqcm.Text);
                        Ftofwater = objMelronixFormulas.GetPressureConversion("Dynessqcm", "Ftofwater", txtDynessqcm.Text);
                        Poundspsqinch = objMelronixFormulas.GetPressureConversion("Dynessqcm", "Poundspsqinch", txtDynessqcm.Text);
                        Bar = objMelronixFormulas.GetPressureConversion("Dynessqcm", "Bar", txtDynessqcm.Text);

                        txtAtmosphere.Text = Convert.ToString(Math.Round(Atmosphere, 2));
                        txtFtofwater.Text = Convert.ToString(Math.Round(Ftofwater, 2));
                        txtPoundspsqinch.Text = Convert.ToString(Math.Round(Poundspsqinch, 2));
                        txtBar.Text = Convert.ToString(Math.Round(Bar, 2));
                    }
                }
                else if (radTemp.IsChecked == true)
                {
                    blGetValidationTemperature();
                    double Fahrenheit = 0;
                    double Celsius = 0;
                    // Fahrenheit takes priority. When both temperature boxes hold values, Celsius
                    // is overwritten from Fahrenheit.
                    if (txtF.Text != string.Empty)
                    {
                        Celsius = objMelronixFormulas.GetTemperatureConversion("Fahrenheit", "Celsius", txtF.Text);
                        txtC.Text = Convert.ToString(Math.Round(Celsius, 2));
                    }
                    else
                    {
                        // Reached when the Fahrenheit box is empty, so Celsius is the source,
                        // empty or not.
                        Fahrenheit = objMelronixFormulas.GetTemperatureConversion("Celsius", "Fahrenheit", txtC.Text);
                        txtF.Text = Convert.ToString(Math.Round(Fahrenheit, 2));
                    }
                }
                else if (radVolume.IsChecked == true)
                {
                    blGetValidationVolume();
                    double Inches = 0;
                    double Feet = 0;
                    double Meter = 0;
                    double Liter = 0;
                    // Volume priority is cubic meters, cubic inches, cubic feet, then litres.
                    if (txtcumeter.Text != string.Empty)
                    {
                        Inches = objMelronixFormulas.GetVolumeConversion("Cu meters", "Cu Inches", txtcumeter.Text);
                        Feet = objMelronixFormulas.GetVolumeConversion("Cu meters", "Cu Feet", txtcumeter.Text);
                        Liter = objMelronixFormulas.GetVolumeConversion("Cu meters", "Litres", txtcumeter.Text);

                        txtcuinches.Text = Convert.ToString(Math.Round(Inches, 2));
                        txtcufeet.Text = Convert.ToString(Math.Round(Feet, 2));
                        txtlitres.Text = Convert.ToString(Math.Round(Liter, 2));
                    }
                    else if (txtcuinches.Text != string.Empty)
                    {
                        Meter = objMelronixFormulas.GetVolumeConversion("Cu Inches", "Cu meters", txtcuinches.Text);
                        Feet = objMelronixFormulas.GetVolumeConversion("Cu Inches", "Cu Feet", txtcuinches.Text);
                        Liter = objMelronixFormulas.GetVolumeConversion("Cu Inches", "Litres", txtcuinches.Text);

                        txtcumeter.Text = Convert.ToString(Math.Round(Meter, 2));
                        txtcufeet.Text = Convert.ToString(Math.Round(Feet, 2));
                        txtlitres.Text = Convert.ToString(Math.Round(Liter, 2));
                    }
                    else if (txtcufeet.Text != string.Empty)
                    {
                        Meter = objMelronixFormulas.GetVolumeConversion("Cu Feet", "Cu meters", txtcufeet.Text);
                        Inches = objMelronixFormulas.GetVolumeConversion("Cu Feet", "Cu Inches", txtcufeet.Text);
                        Liter = objMelronixFormulas.GetVolumeConversion("Cu Feet", "Litres", txtcufeet.Text);

                        txtcumeter.Text = Convert.ToString(Math.Round(Meter, 2));
                        txtcuinches.Text = Convert.ToString(Math.Round(Inches, 2));
                        txtlitres.Text = Convert.ToString(Math.Round(Liter, 2));
                    }
                    else
                    {
                        // Litres is the volume fallback and is converted even when empty.
                        Meter = objMelronixFormulas.GetVolumeConversion("Litres", "Cu meters", txtlitres.Text);
                        Inches = objMelronixFormulas.GetVolumeConversion("Litres", "Cu Inches", txtlitres.Text);
                        Feet = objMelronixFormulas.GetVolumeConversion("Litres", "Cu Feet", txtlitres.Text);
                        txtcumeter.Text = Convert.ToString(Math.Round(Meter, 2));
                        txtcuinches.Text = Convert.ToString(Math.Round(Inches, 2));
                        txtcufeet.Text = Convert.ToString(Math.Round(Feet, 2));
                    }
                }
                else if (radEnergy.IsChecked == true)
                {
                    blGetValidationEnergy();
                    double FootLbs = 0;
                    double KilowattHours = 0;
                    double FootPound = 0;
                    double BTU = 0;
                    // Energy priority is BTU, foot-pounds ("Foot lbs"), kilowatt hours, then the
                    // "Foot Pound" box. The two foot-based boxes are distinct keys to
                    // GetEnergyUnitConversion and are filled separately.
                    if (txtBTU.Text != string.Empty)
                    {
                        FootLbs = objMelronixFormulas.GetEnergyUnitConversion("BTU", "Foot lbs", txtBTU.Text);
                        KilowattHours = objMelronixFormulas.GetEnergyUnitConversion("BTU", "Kilowatt Hours", txtBTU.Text);
                        FootPound = objMelronixFormulas.GetEnergyUnitConversion("BTU", "Foot Pound", txtBTU.Text);

                        txtfootlbs.Text = Convert.ToString(Math.Round(FootLbs, 2));
                        txtkilowatt.Text = Convert.ToString(Math.Round(KilowattHours, 2));
                        txtfootpound.Text = Convert.ToString(Math.Round(FootPound, 2));
                    }
                    else if (txtfootlbs.Text != string.Empty)
                    {
                        BTU = objMelronixFormulas.GetEnergyUnitConversion("Foot lbs", "BTU", txtfootlbs.Text);
                        KilowattHours = objMelronixFormulas.GetEnergyUnitConversion("Foot lbs", "Kilowatt Hours", txtfootlbs.Text);
                        FootPound = objMelronixFormulas.GetEnergyUnitConversion("Foot lbs", "Foot Pound", txtfootlbs.Text);

                        txtBTU.Text = Convert.ToString(Math.Round(BTU, 2));
                        txtkilowatt.Text = Convert.ToString(Math.Round(KilowattHours, 2));
                        txtfootpound.Text = Convert.ToString(Math.Round(FootPound, 2));
                    }
                    else if (txtkilowatt.Text != string.Empty)
                    {
                        BTU = objMelronixFormulas.GetEnergyUnitConversion("Kilowatt Hours", "BTU", txtkilowatt.Text);
                        FootLbs = objMelronixFormulas.GetEnergyUnitConversion("Kilowatt Hours", "Foot lbs", txtkilowatt.Text);
                        FootPound = objMelronixFormulas.GetEnergyUnitConversion("Kilowatt Hours", "Foot Pound", txtkilowatt.Text);

                        txtBTU.Text = Convert.ToString(Math.Round(BTU, 2));
                        txtfootlbs.Text = Convert.ToString(Math.Round(FootLbs, 2));
                        txtfootpound.Text = Convert.ToString(Math.Round(FootPound, 2));
                    }
                    else
                    {
                        // Fallback energy source, read from txtfootpound even when empty.
                        BTU = objMelronixFormulas.GetEnergyUnitConversion("Foot Pound", "BTU", txtfootpound.Text);
                        FootLbs = objMelronixFormulas.GetEnergyUnitConversion("Foot Pound", "Foot lbs", txtfootpound.Text);
                        KilowattHours = objMelronixFormulas.GetEnergyUnitConversion("Foot Pound", "Kilowatt Hours", txtfootpound.Text);

                        txtBTU.Text = Convert.ToString(Math.Round(BTU, 2));
                        txtfootlbs.Text = Convert.ToString(Math.Round(FootLbs, 2));
                        txtkilowatt.Text = Convert.ToString(Math.Round(KilowattHours, 2));
                    }
                }
                // Runs after any branch, or after none when no category is checked, so Reset
                // becomes available once a conversion attempt finishes without an exception.
                btnReset.IsEnabled = true;
                // Written only when no exception occurred; otherwise the catch below logs the
                // error instead.
                gcGlobalConfiguration.SendLogs("End of btnconvert_Click event");
            }
            catch (Exception err)
            {
                // Any exception from parsing inside the formula calls or from the controls ends
                // the click silently for the user and is written to the error log path.
                ErrorLogger.LogError(err, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Computes a cost figure in two steps. GetAnnualcost combines annual hours, flow,
        /// compressor pressure and energy cost, then GetCostPressureDrop scales that annual cost by
        /// the pressure-drop reduction. The result is shown with exactly two decimals. All five
        /// inputs must be non-empty before any parsing happens.
        /// </summary>
        private void btncalculatecopd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                gcGlobalConfiguration.SendLogs("Start of btncalculatecopd_Click event");

                // Any single empty field shows the warning and skips the calculation entirely,
                // unlike the unit converter, which continues after its warning.
                if (txtenergycost.Text == string.Empty || txtflow.Text == string.Empty || txtcompressureflow.Text == string.Empty || txtpressdrpreductn.Text == string.Empty || txtannualhours.Text == string.Empty)
                {
                    System.Windows.MessageBox.Show("Please enter Valid input", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                else
                {
                    MELRONIXFormulas objMelronixFormulas = new MELRONIXFormulas();
                    double ECost = Convert.ToDouble(txtenergycost.Text);
                    double Flow = Convert.ToDouble(txtflow.Text);
                    double CompPress = Convert.ToDouble(txtcompressureflow.Text);
                    double PressDrop = Convert.ToDouble(txtpressdrpreductn.Text);
                    double Hours = Convert.ToDouble(txtannualhours.Text);
                    // Hours, flow, compressor pressure and energy cost are passed in this order,
                    // which differs from the order in which the boxes are read above. The argument
                    // order must match GetAnnualcost's parameters.
                    double annulCost = objMelronixFormulas.GetAnnualcost(Hours, Flow, CompPress, ECost);
                    // Uses the annual cost from the previous call, so the two calls must stay in
                    // this order.
                    double PressCost = objMelronixFormulas.GetCostPressureDrop(annulCost, PressDrop);
                    PressCost = Math.Round(PressCost, 2);
                    // The "0.00" format always shows two decimals, for example 5 becomes "5.00".
                    // Other results in this window use Convert.ToString, which would show "5".
                    txtsavings.Text = PressCost.ToString("0.00");
                    // Enabled only after a successful calculation; btnResetcopd_Click disables it
                    // again.
                    btnResetcopd.IsEnabled = true;
                }
                gcGlobalConfiguration.SendLogs("End of btncalculatecopd_Click event");
            }
            catch (Exception err)
            {
                ErrorLogger.LogError(err, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Computes a pressure drop from two sets of air flow, pressure and temperature plus a
        /// known pressure difference. The seven boxes must all be filled before anything is parsed.
        /// </summary>
        private void btncalculatepd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                gcGlobalConfiguration.SendLogs("Start of btncalculatepd_Click event");
                if (txtAirFlowC1.Text == string.Empty || txtAirFlowC2.Text == string.Empty || txtAirPressureC1.Text == string.Empty || txtAirPressureC2.Text == string.Empty || txtAirTempC1.Text == string.Empty || txtAirTempC2.Text == string.Empty || txtDeltaPcond.Text == string.Empty)
                {
                    System.Windows.MessageBox.Show("Please enter Valid input", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                else
                {
                    MELRONIXFormulas objMelronixFormulas = new MELRONIXFormulas();
                    double AirFlowC1 = Convert.ToDouble(txtAirFlowC1.Text);  //(Q1)
                    double AirFlowC2 = Convert.ToDouble(txtAirFlowC2.Text);  // (Q2))
                    double AirPressureC1 = Convert.ToDouble(txtAirPressureC1.Text);   //(P1)
                    double AirPressureC2 = Convert.ToDouble(txtAirPressureC2.Text);   //(P2)
                    double AirTempC1 = Convert.ToDouble(txtAirTempC1.Text);   //(T1)
                    double AirTempC2 = Convert.ToDouble(txtAirTempC2.Text);   //(T2)
                    double DeltaPcond = Convert.ToDouble(txtDeltaPcond.Text);    //(DeltaP1)
                    // Arguments are grouped by condition: flow, pressure and temperature of the
                    // first condition, then the known delta, then flow, pressure and temperature
                    // of the second condition. This is not the order the boxes are read in, and
                    // swapping groups changes the result.
                    double PressureDrop = objMelronixFormulas.GetPressureDrop(AirFlowC1, AirPressureC1, AirTempC1, DeltaPcond, AirFlowC2, AirPressureC2, AirTempC2);
                    PressureDrop = Math.Round(PressureDrop, 2);
                    // Rounded to two places with banker's rounding, then shown via
                    // Convert.ToString, so trailing zeros are dropped (2.50 shows as "2.5").
                    txtPressureDrop.Text = Convert.ToString(PressureDrop);
                    btnResetpd.IsEnabled = true;
                }
                gcGlobalConfiguration.SendLogs("End of btncalculatepd_Click event");
            }
            catch (Exception err)
            {
                ErrorLogger.LogError(err, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Converts a flow rate between a local air condition and a reference condition. Each
        /// condition supplies pressure, temperature and relative humidity, and the local side also
        /// has a pressure drop to the inlet. Intermediate factors are computed first and then
        /// combined in one GetACFMtoSCFMConversion call.
        /// </summary>
        private void btncalcACFM_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                gcGlobalConfiguration.SendLogs("Start of btncalcACFM_Click event");

                // All eight boxes are required. The reference boxes are pre-filled by
                // btnResetACFM_Click after a reset, so normally only the local values and flow
                // rate need typing then.
                if (txtflowrate.Text == string.Empty || txtPressureloc.Text == string.Empty || txttemploc.Text == string.Empty || txtRHloc.Text == string.Empty || txtPressurestd.Text == string.Empty || txttempstd.Text == string.Empty || txtRHstd.Text == string.Empty || txtPressuredroptoinlet.Text == string.Empty)
                {
                    System.Windows.MessageBox.Show("Please enter Valid input", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                else
                {
                    MELRONIXFormulas objMelronixFormulas = new MELRONIXFormulas();

                    double FlowLoc = Convert.ToDouble(txtflowrate.Text);
                    double PressLoc = Convert.ToDouble(txtPressureloc.Text);
                    double TempLoc = Convert.ToDouble(txttemploc.Text);
                    double RHLoc = Convert.ToDouble(txtRHloc.Text);
                    // Relative humidity is entered as a percentage and turned into a fraction, for
                    // example 50 becomes 0.5 before it reaches the formula.
                    double RH1 = RHLoc / 100;
                    double PressStd = Convert.ToDouble(txtPressurestd.Text);
                    double TempStd = Convert.ToDouble(txttempstd.Text);
                    double RHstd = Convert.ToDouble(txtRHstd.Text);
                    // The same percentage-to-fraction step for the reference humidity; the default
                    // of 0 stays 0.
                    double RH2 = RHstd / 100;
                    double Pdroptoinlet = Convert.ToDouble(txtPressuredroptoinlet.Text);
                    // PS1 depends only on the local temperature and PS2 only on the reference
                    // temperature. Both are computed before the final conversion, which takes them
                    // as inputs.
                    double PS1 = objMelronixFormulas.GetPartialPressure1(TempLoc);
                    double PS2 = objMelronixFormulas.GetPartialPressure2(TempStd);
                    double TempFactor = objMelronixFormulas.GetTemperatureFactor(TempLoc, TempStd);
                    // Combines the local pressure with the pressure drop to the inlet; the default
                    // drop after reset is 0.
                    double SuctionPressureFactor = objMelronixFormulas.GetSuctionPressureFactor(PressLoc, Pdroptoinlet);
                    // The argument order (flow, temperature factor, local pressure, PS1, local RH
                    // fraction, reference pressure, reference RH fraction, PS2, suction factor)
                    // must match the formula's parameters, because all of them are plain doubles
                    // and a swap would still compile.
                    double ConvertedFlow = objMelronixFormulas.GetACFMtoSCFMConversion(FlowLoc, TempFactor, PressLoc, PS1, RH1, PressStd, RH2, PS2, SuctionPressureFactor);
                    ConvertedFlow = Math.Round(ConvertedFlow, 2);
                    txtConvertedFlow.Text = Convert.ToString(ConvertedFlow);
                    btnResetACFM.IsEnabled = true;
                }
                gcGlobalConfiguration.SendLogs("End of btncalcACFM_Click event");
            }
            catch (Exception err)
            {
                ErrorLogger.LogError(err, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Computes moisture removal from an air flow, inlet temperature, pressure and humidity,
        /// plus outlet temperature and pressure. It runs two chains of intermediate formula calls,
        /// one from the outlet values and one from the inlet values, and combines them with the
        /// flow in GetMoistureRemoval. Unlike the other calculators, it writes no start/end trace
        /// messages.
        /// </summary>
        private void butcalcumrc_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if ((txtAirFlow.Text == string.Empty || txtInletAirTemp.Text == string.Empty || txtInletAirPress.Text == string.Empty || txtRHm.Text == string.Empty || txtOutletAirTemp.Text == string.Empty || txtOutletAirPress.Text == string.Empty))
                {
                    System.Windows.MessageBox.Show("Please enter Valid input", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                else
                {
                    MELRONIXFormulas objMelronixFormulas = new MELRONIXFormulas();
                    double Qi1 = Convert.ToDouble(txtAirFlow.Text);    //(Qi1)
                    double Ti1 = Convert.ToDouble(txtInletAirTemp.Text);
                    double Pi1 = Convert.ToDouble(txtInletAirPress.Text);
                    double RHm = Convert.ToDouble(txtRHm.Text);
                    // The humidity percentage is turned into a fraction, for example 80 becomes
                    // 0.8, and is used only at the C52 step.
                    double RHmm = RHm / 100;
                    double Od51 = Convert.ToDouble(txtOutletAirTemp.Text);
                    double Od52 = Convert.ToDouble(txtOutletAirPress.Text);
                    // Outlet chain: Tabs and Pabs come from the outlet temperature and pressure.
                    // B68 and B69 come from Tabs, B71 from the outlet temperature with B69 and
                    // B68, B72 from B71, Pabs and Tabs, and B74 from B72 and Pabs. Each step needs
                    // the previous ones, so the order of these calls can't change.
                    double Tabs = objMelronixFormulas.GetTabs(Od51);
                    double Pabs = objMelronixFormulas.GetPabs(Od52);
                    // E34 and E35 are derived from the inlet temperature and inlet pressure and
                    // feed the inlet chain below.
                    double E34 = objMelronixFormulas.GetE34(Ti1);
                    double E35 = objMelronixFormulas.GetE35(Pi1);
                    double B68 = objMelronixFormulas.GetB68(Tabs);
                    double B69 = objMelronixFormulas.GetB69(Tabs);
                    double B71 = objMelronixFormulas.GetB71(Od51, B69, B68);
                    double B72 = objMelronixFormulas.GetB72(B71, Pabs, Tabs);
                    double B74 = objMelronixFormulas.GetB74(B72, Pabs);
                    // Inlet chain: B46 and B47 come from E34, B49 from the inlet temperature with
                    // B47 and B46, B50 from B49, E35 and E34, B52 from B50 and E35, and finally
                    // C52 from B52 and the humidity fraction.
                    double B46 = objMelronixFormulas.GetB46(E34);
                    double B47 = objMelronixFormulas.GetB47(E34);
                    double B49 = objMelronixFormulas.GetB49(Ti1, B47, B46);
                    double B50 = objMelronixFormulas.GetB50(B49, E35, E34);
                    double B52 = objMelronixFormulas.GetB52(B50, E35);
                    double C52 = objMelronixFormulas.GetC52(B52, RHmm);
                    // The inlet chain's result (C52) and the outlet chain's result (B74) meet only
                    // here, together with the raw air flow.
                    double MoistureRemoval = objMelronixFormulas.GetMoistureRemoval(Qi1, C52, B74);
                    MoistureRemoval = Math.Round(MoistureRemoval, 2);
                    txtMoistureRemoval.Text = Convert.ToString(MoistureRemoval);
                    // Enabled only after a successful calculation; butResetmr_Click disables it
                    // again.
                    butResetmr.IsEnabled = true;
                }
            }
            catch (Exception err)
            {
                ErrorLogger.LogError(err, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Clears every unit-converter text box across all nine categories and re-enables the
        /// Convert button. The checked radio button and the visible group box are left unchanged,
        /// so the same category stays selected.
        /// </summary>
        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Convert is re-enabled here, but nothing in this class disables it, so this only
                // matters if it was disabled elsewhere.
                btnconvert.IsEnabled = true;
                txtsqfeet.Text = string.Empty;
                txtsqinches.Text = string.Empty;
                txtsqmeter.Text = string.Empty;
                txtsqmillimeters.Text = string.Empty;

                txtcumeter.Text = string.Empty;
                txtcuinches.Text = string.Empty;
                txtcufeet.Text = string.Empty;
                txtlitres.Text = string.Empty;

                txtcentimeters.Text = string.Empty;
                txtfeet.Text = string.Empty;
                txtinches.Text = string.Empty;
                txtmeters.Text = string.Empty;
                txtmillimeters.Text = string.Empty;

                txtBTUHour.Text = string.Empty;
                txtwatts.Text = string.Empty;
                txthorsepower.Text = string.Empty;

                txtkilograms.Text = string.Empty;
                txtpound.Text = string.Empty;

                txtBTU.Text = string.Empty;
                txtfootlbs.Text = string.Empty;
                txtkilowatt.Text = string.Empty;
                txtfootpound.Text = string.Empty;

                txtAtmosphere.Text = string.Empty;
                txtFtofwater.Text = string.Empty;
                txtPoundspsqinch.Text = string.Empty;
                txtBar.Text = string.Empty;
                txtDynessqcm.Text = string.Empty;

                txtF.Text = string.Empty;
                txtC.Text = string.Empty;

                txtCufeetpmin.Text = string.Empty;
                txtCufeetpsec.Text = string.Empty;
                txtCumeterpmin.Text = string.Empty;
                txtCumetersphour.Text = string.Empty;

                ((System.Windows.Controls.Button)sender).IsEnabled = false;
            }
            catch (Exception err)
            {
                ErrorLogger.LogError(err, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Clears the moisture-removal inputs and result, then disables the clicked reset button
        /// until butcalcumrc_Click succeeds again.
        /// </summary>
        private void butResetmr_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                txtAirFlow.Text = string.Empty;
                txtInletAirTemp.Text = string.Empty;
                txtInletAirPress.Text = string.Empty;
                txtRHm.Text = string.Empty;
                txtOutletAirTemp.Text = string.Empty;
                txtOutletAirPress.Text = string.Empty;
                txtMoistureRemoval.Text = string.Empty;

                ((System.Windows.Controls.Button)sender).IsEnabled = false;
            }
            catch (Exception err)
            {
                ErrorLogger.LogError(err, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Clears the local inputs and the result, but restores fixed default values in the four
        /// reference boxes instead of emptying them. The required-field check in btncalcACFM_Click
        /// therefore passes for those boxes without retyping.
        /// </summary>
        private void btnResetACFM_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                txtflowrate.Text = string.Empty;
                txtPressureloc.Text = string.Empty;
                txttemploc.Text = string.Empty;
                txtRHloc.Text = string.Empty;
                txtPressurestd.Text = "14.5";
                txttempstd.Text = "68";
                txtRHstd.Text = "0";
                txtPressuredroptoinlet.Text = "0";
                txtConvertedFlow.Text = string.Empty;

                ((System.Windows.Controls.Button)sender).IsEnabled = false;
            }
            catch (Exception err)
            {
                ErrorLogger.LogError(err, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Clears all seven pressure-drop inputs and its result, then disables the clicked reset
        /// button.
        /// </summary>
        private void btnResetpd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                txtAirFlowC1.Text = string.Empty;
                txtAirFlowC2.Text = string.Empty;
                txtAirPressureC1.Text = string.Empty;
                txtAirPressureC2.Text = string.Empty;
                txtAirTempC1.Text = string.Empty;
                txtAirTempC2.Text = string.Empty;
                txtDeltaPcond.Text = string.Empty;
                txtPressureDrop.Text = string.Empty;

                ((System.Windows.Controls.Button)sender).IsEnabled = false;
            }
            catch (Exception err)
            {
                ErrorLogger.LogError(err, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// Clears the cost calculator's five inputs and its result, then disables the clicked reset
        /// button.
        /// </summary>
        private void btnResetcopd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                txtenergycost.Text = string.Empty;
                txtflow.Text = string.Empty;
                txtcompressureflow.Text = string.Empty;
                txtpressdrpreductn.Text = string.Empty;
                txtannualhours.Text = string.Empty;
                txtsavings.Text = string.Empty;

                ((System.Windows.Controls.Button)sender).IsEnabled = false;
            }
            catch (Exception err)
            {
                ErrorLogger.LogError(err, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        /// <summary>
        /// When this window closes, every open window named "winMainWindow" is made visible and
        /// focused again. If none exists, nothing happens apart from the trace messages.
        /// </summary>
        private void winToolbox_Closed(object sender, EventArgs e)
        {
            try
            {
                gcGlobalConfiguration.SendLogs("Start of winToolbox_Closed event");
                // Application.Current.Windows is read at close time, so it holds the windows open
                // at that moment.
                var ExistingWindow = System.Windows.Application.Current.Windows;

                foreach (Window w in ExistingWindow)
                {
                    // Matching is by the XAML Name property, so renaming the main window's x:Name
                    // stops it from being restored.
                    if (w.Name == "winMainWindow")
                    {
                        w.Visibility = Visibility.Visible;
                        w.Focus();
                    }
                }
                gcGlobalConfiguration.SendLogs("End of winToolbox_Closed event");
            }
            catch (Exception err)
            {
                ErrorLogger.LogError(err, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9 .]+"); //regex that matches disallowed text
            // The pattern matches any run of characters outside digits, space and '.'; IsMatch is
            // true if such a character appears anywhere in the composed text.
            e.Handled = regex.IsMatch(e.Text);
            // Reads the live keyboard state rather than the event text, so a blocked character
            // typed while Return happens to be held raises no message.
            bool key = Keyboard.IsKeyDown(Key.Return);
            if (e.Handled == true && key == false)
            {
                System.Windows.MessageBox.Show("Please enter Numeric Values only", "MELRONIXPro 3.1", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            // Return moves focus as Tab would. This runs whether or not the text was blocked.
            if (key == true)
            {
                UIElement element = sender as UIElement;
                // The 'as' cast yields null for a non-UIElement sender, in which case focus stays
                // where it is.
                if (element != null) element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

            }
        }

        /// <summary>
        /// Empty load handler; nothing is initialized on load beyond the constructor's
        /// InitializeComponent.
        /// </summary>
        private void winToolbox_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Keeps the scroll viewer sized to the window minus fixed allowances. For example, a
        /// 800x600 window gives a viewer of 792 wide by 574 high. A window narrower than 8 or lower
        /// than 26 would give a negative size, which WPF rejects.
        /// </summary>
        private void winToolbox_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            scvMain.Height = this.Height - 26;
            scvMain.Width = this.Width - 8;
        }

        /// <summary>
        /// On maximize, the window is sized to the desktop work area, with 26 taken off the height
        /// and the full width kept. With a work area 1040 high, the window height becomes 1014.
        /// Other state changes, such as restore or minimize, leave the size alone.
        /// </summary>
        private void winToolbox_StateChanged(object sender, EventArgs e)
        {
            if (WindowState == WindowState.Maximized)
            {
                this.Height = (System.Windows.SystemParameters.WorkArea.Height) - 26;
                // Changing Width and Height here also raises SizeChanged, which then resizes
                // scvMain to match.
                this.Width = (System.Windows.SystemParameters.WorkArea.Width);
            }
        }

        /// <summary>
        /// Selects all existing text when a text box gains focus, so typing replaces the old value
        /// instead of appending to it.
        /// </summary>
        private void txtControl_GotFocus(object sender, RoutedEventArgs e)
        {
            // The direct cast throws InvalidCastException if this handler is attached to a control
            // other than a TextBox, and there is no try/catch here to log it.
            System.Windows.Controls.TextBox currentTb = (System.Windows.Controls.TextBox)sender;
            currentTb.SelectAll();
        }
    }
}
